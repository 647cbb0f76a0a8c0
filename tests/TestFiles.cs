using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace SPA.Tests
{
    /// <summary>
    /// What the test classes share: the files of tests/data, and a run of the start program with
    /// what it writes caught.
    /// </summary>
    static class TestFiles
    {
        public static string Data(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "data", name);
        }

        /// <summary>
        /// Runs SPA.exe with the arguments; output gets what it wrote to standard output and error.
        /// </summary>
        public static int RunProgram(out string output, params string[] args)
        {
            TextWriter savedOut = Console.Out, savedError = Console.Error;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            Console.SetError(writer);
            try
            {
                return Program.Main(args);
            }
            finally
            {
                Console.SetOut(savedOut);
                Console.SetError(savedError);
                output = writer.ToString();
            }
        }
    }
}
