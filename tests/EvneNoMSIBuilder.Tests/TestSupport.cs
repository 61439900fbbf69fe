using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// The builder works with relative .\ paths in the working folder and one log file there, so
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvneNo.Deployment.Tests
{
    /// <summary>
    /// Runs the built program as a user does and reads the packages it writes with msitools.
    /// </summary>
    public static class TestSupport
    {
        public static readonly string Repo = FindRepo();
        public static readonly string Setup = Path.Combine(Repo, "stubs", "EvneNoSetup.exe");
        public static readonly string SetupOCR = Path.Combine(Repo, "stubs", "EvneNoSetupOCR.exe");
        public static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvneNoMSIBuilder.exe");

        public class Run
        {
            public int ExitCode;
            public string Output;
            public string Log;
        }

        private static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        /// <summary>
        /// A new empty folder for one test.
        /// </summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "msib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs "mono EvneNoMSIBuilder.exe args" in workDir, with stdin holding one line for the
        /// closing "Press any key".
        /// </summary>
        public static Run Builder(string workDir, params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.WriteLine();
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "the builder did not finish");
                string log = Path.Combine(workDir, "EvneNoMSIBuilder.log");
                return new Run
                {
                    ExitCode = p.ExitCode,
                    Output = output,
                    Log = File.Exists(log) ? File.ReadAllText(log) : null
                };
            }
        }

        /// <summary>
        /// Runs a command and returns its standard output; it must exit 0.
        /// </summary>
        public static string Command(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, file + " " + args + " failed");
                return output;
            }
        }

        /// <summary>
        /// The rows of a package's table, as msiinfo exports them, each as its fields.
        /// </summary>
        public static List<string[]> Rows(string msi, string table)
        {
            string text = Command("msiinfo", "export \"" + msi + "\" " + table);
            return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Skip(3).Select(line => line.Split('\t')).ToList();
        }

        /// <summary>
        /// The row of a table whose first field is key, or null.
        /// </summary>
        public static string[] Row(string msi, string table, string key)
        {
            return Rows(msi, table).FirstOrDefault(r => r[0] == key);
        }

        /// <summary>
        /// A Property's value, or null when the package lacks it.
        /// </summary>
        public static string Property(string msi, string name)
        {
            string[] row = Row(msi, "Property", name);
            return row == null ? null : row[1];
        }

        public static List<string> Streams(string msi)
        {
            return Command("msiinfo", "streams \"" + msi + "\"")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// The entry names of a cabinet stored in the package.
        /// </summary>
        public static List<string> CabinetEntries(string msi, string stream)
        {
            string cab = Path.Combine(NewFolder(), stream);
            var psi = new ProcessStartInfo("sh", "-c \"msiinfo extract '" + msi + "' " + stream + " > '" + cab + "'\"") { UseShellExecute = false };
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
            }
            return Command("gcab", "-l \"" + cab + "\"")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(' ')[0]).ToList();
        }
    }
}
