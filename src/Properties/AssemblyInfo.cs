using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Runner")]
[assembly: AssemblyDescription("A side-scrolling runner")]
[assembly: AssemblyProduct("Runner")]
[assembly: ComVisible(false)]
[assembly: Guid("bd51d5c1-8c7d-47e4-bf4e-4f64141acb8d")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("en-US")]
