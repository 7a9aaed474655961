using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;

// Harmony patches, the campaign and the modules' static fields are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts module folders in the stand-in host, as `dotnet run --project stubs/Host` does.</summary>
    public static class Game
    {
        private static readonly string Root = FindRoot(AppContext.BaseDirectory);

        private static string FindRoot(string folder) => Directory.Exists(Path.Combine(folder, "stubs")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        /// <summary>Loads the modules, runs the commands and returns what the host printed.</summary>
        public static string Run(string modules, params string[] commands)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                GameHost host = new GameHost(modules.Split(' ').Select(m => Path.Combine(Root, m)), Path.Combine(AppContext.BaseDirectory, "world.xml"));
                foreach (string command in commands)
                    host.Execute(command);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
