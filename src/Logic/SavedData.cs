/*
 * Persists level progress and the best infinity distance in one text file in isolated storage. The
 * layout is 15 lines from NormalLevel.Save in level order, followed by InfinityLevel.MaxDist.
 * LoadAll and SaveAll must keep this same line order.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace Runner.Logic
{
    public class SavedData
    {
        private const string FOLDER = "RunnerSaveFolder";
        private const string FILE = FOLDER + "\\SavedFile.txt";

        public static void LoadAll()
        {
            IsolatedStorageFile f = IsolatedStorageFile.GetUserStoreForApplication();
            // The folder's absence marks a first run. In that case the in-memory defaults are
            // written out as the initial file instead of being read.
            if (!f.DirectoryExists(FOLDER))
            {
                f.CreateDirectory(FOLDER);
                StreamWriter sw = new StreamWriter(new IsolatedStorageFileStream(FILE, FileMode.CreateNew, f));
                for (int i = 0; i < NormalLevel.Count; i++)
                    sw.WriteLine(NormalLevel.getLevel(i).Save());
                sw.WriteLine(InfinityLevel.MaxDist);
                sw.Close();
            }
            else
            {
                using (StreamReader sr = new StreamReader(new IsolatedStorageFileStream(FILE, FileMode.Open, f)))
                {
                    // Reads the lines in the order they were written: each level's progress line,
                    // then the distance parsed as a double.
                    for (int i = 0; i < NormalLevel.Count; i++)
                        NormalLevel.getLevel(i).Load(sr.ReadLine());
                    InfinityLevel.MaxDist = double.Parse(sr.ReadLine());
                }
            }
        }

        /// <summary>
        /// Rewrites the whole file with the current state of every level and the best distance.
        /// </summary>
        public static void SaveAll()
        {
            IsolatedStorageFile f = IsolatedStorageFile.GetUserStoreForApplication();
            StreamWriter sw = new StreamWriter(new IsolatedStorageFileStream(FILE, FileMode.OpenOrCreate, f));
            for (int i = 0; i < NormalLevel.Count; i++)
                sw.WriteLine(NormalLevel.getLevel(i).Save());
            sw.WriteLine(InfinityLevel.MaxDist);
            sw.Close();
        }
    }
}
