/*
 * Finds the solution folder, then starts a built program's single .exe under mono in a working
 * folder. It feeds the program the given text on standard input and returns standard output with
 * standard error appended, plus the exit code. The assembly attribute makes xUnit run tests one
 * after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts a built program with mono, as ./run.sh does, and collects what it prints.</summary>
    static class ProgramRunner
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory ends in a separator, and GetDirectoryName("/a/b/") yields "/a/b",
            // which is the same folder; trimming first makes each pass climb one level.
            while (!File.Exists(Path.Combine(dir, "Games.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public static string OutputFolder(string program) => Path.Combine(Root, program, "bin", "Debug");

        /// <summary>
        /// Single throws when the folder holds no .exe or more than one.
        /// </summary>
        public static string Exe(string program) => Directory.GetFiles(OutputFolder(program), "*.exe").Single();

        public static string FreshFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "run-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs the program in workDir (a fresh folder when null) and returns its output and exit code.</summary>
        public static (string Output, int ExitCode) Run(string program, string input, string workDir = null)
        {
            string exe = Exe(program);
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                WorkingDirectory = workDir ?? FreshFolder(),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // The child starts without MONO_IOMAP even when this process has it set.
            info.EnvironmentVariables.Remove("MONO_IOMAP");
            using (var process = Process.Start(info))
            {
                // Standard error drains in the background while stdout is read, so a program that
                // writes a lot to it cannot stall on a full pipe.
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(input);
                // Closing the stream gives the program end of input.
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000), program + " did not end");
                // Only stdout has its CRLF turned into LF; the stderr text follows it unchanged.
                return (output.Replace("\r\n", "\n") + error.Result, process.ExitCode);
            }
        }
    }
}
