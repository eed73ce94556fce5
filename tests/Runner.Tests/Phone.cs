using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Runner.Tests
{
    /// <summary>
    /// Runs the host as a user would, in a process of its own (the app's state is static), with
    /// its isolated storage in a folder of the test's.
    /// </summary>
    public class Phone
    {
        public readonly string Store = Directory.CreateTempSubdirectory("runner").FullName;

        /// <summary>The screens: the start page's, then one after each line.</summary>
        public string[] Run(params string[] lines)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Runner.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.Environment["XDG_DATA_HOME"] = Store;
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Write(string.Join("\n", lines) + "\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output.Split("\n\n");
            }
        }

        public string SaveFile
        {
            get { return Directory.GetFiles(Store, "*SavedFile.txt", SearchOption.AllDirectories).Single(); }
        }

        /// <summary>Writes the progress lines of the given levels (1-based) into the saved file.</summary>
        public void Save(params (int level, string line)[] levels)
        {
            string[] lines = File.ReadAllLines(SaveFile);
            foreach ((int level, string line) in levels)
                lines[level - 1] = line;
            File.WriteAllLines(SaveFile, lines);
        }
    }
}
