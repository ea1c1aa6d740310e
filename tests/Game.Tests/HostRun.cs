/*
 * Starts the built game as a separate dotnet process, feeds it a command script on standard input
 * and returns everything it printed. Each instance owns one temporary data folder, and every Run
 * on that instance reuses it, so saves and prefs carry over from one run to the next.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// <summary>
    /// Runs the host program as a user would, with its own data folder and a script of commands.
    /// </summary>
    public sealed class HostRun
    {
        /// <summary>
        /// Created once per HostRun and never deleted here; --data points the game at it on every
        /// Run.
        /// </summary>
        public readonly string data = Directory.CreateTempSubdirectory("game-test-").FullName;

        public string Run(string script, string platform = "Windows", string scene = "Title", string network = null, string lang = "en_US.UTF-8")
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            foreach (string arg in new[] { "--data", data, "--platform", platform, "--scene", scene })
                start.ArgumentList.Add(arg);
            if (network != null)
            {
                start.ArgumentList.Add("--network");
                start.ArgumentList.Add(network);
            }
            start.Environment["LANG"] = lang;
            using (Process process = Process.Start(start))
            {
                // Carriage returns are removed and the script ends in a single newline; closing
                // stdin then marks the end of the script.
                process.StandardInput.Write(script.Replace("\r", string.Empty).Trim() + "\n");
                process.StandardInput.Close();
                // Both pipes are read at the same time before the wait, so a full pipe buffer
                // cannot stall the process.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                // After two minutes the process is killed; whatever it printed up to then is still
                // returned.
                if (!process.WaitForExit(120000))
                    process.Kill();
                // Standard error is appended after standard output, not merged line by line.
                return output.Result + error.Result;
            }
        }

        public string File(string name)
        {
            return System.IO.File.ReadAllText(Path.Combine(data, name));
        }

        /// <summary>
        /// The lines of the screen print that came last in the output.
        /// </summary>
        public static string LastScreen(string output)
        {
            // The result starts at the last marker and stops before the end marker; output with no
            // screen print gives -1 here, which IndexOf rejects with an exception.
            int start = output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
            int end = output.IndexOf("--- end ---", start, StringComparison.Ordinal);
            return output.Substring(start, end - start);
        }
    }
}
