// Stand-in for Windows' Microsoft.Deployment.Compression.Cab (the cabinet.dll wrapper) on this
// Linux/Mono host. Cabinets are written by running Debian's gcab command-line tool.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Deployment.WindowsInstaller;

namespace Microsoft.Deployment.Compression.Cab
{
    /// <summary>
    /// A cabinet file on disk.
    /// </summary>
    public class CabInfo
    {
        private readonly string path;

        /// <summary>
        /// Refers to the cabinet at path (Windows-style paths such as ".\lic.cab" are fine);
        /// nothing is read or written yet.
        /// </summary>
        public CabInfo(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Deletes the cabinet file; does nothing when it does not exist.
        /// </summary>
        public void Delete()
        {
            string cabPath = NativeMethods.NativePath(path);
            if (File.Exists(cabPath))
            {
                File.Delete(cabPath);
            }
        }

        /// <summary>
        /// Packs the files with MSZIP compression and no progress reports.
        /// </summary>
        public void PackFiles(string sourceDirectory, IList<string> sourceFileNames, IList<string> fileNames)
        {
            PackFiles(sourceDirectory, sourceFileNames, fileNames, CompressionLevel.Normal, null);
        }

        /// <summary>
        /// Writes the cabinet, replacing any old one. Source file i goes in under the name
        /// fileNames[i]. A null sourceDirectory means the source names are full paths. The handler
        /// (may be null) gets StartFile as gcab starts on each file.
        /// </summary>
        public void PackFiles(string sourceDirectory, IList<string> sourceFileNames, IList<string> fileNames,
            CompressionLevel compLevel, EventHandler<ArchiveProgressEventArgs> progressHandler)
        {
            // gcab names each entry by the path it is given, so every source is copied under its
            // cabinet name into a scratch folder and gcab runs inside that folder.
            string stagingDir = Path.Combine(Path.GetTempPath(), "cab-" + Path.GetRandomFileName());
            Directory.CreateDirectory(stagingDir);

            try
            {
                for (int i = 0; i < sourceFileNames.Count; i++)
                {
                    string source = sourceDirectory == null ? sourceFileNames[i] : Path.Combine(sourceDirectory, sourceFileNames[i]);
                    File.Copy(NativeMethods.NativePath(source), Path.Combine(stagingDir, fileNames[i]));
                }

                StringBuilder arguments = new StringBuilder(compLevel == CompressionLevel.None ? "-c -v " : "-c -v -z ");
                arguments.Append(Quote(NativeMethods.NativePath(path)));
                foreach (string name in fileNames)
                {
                    arguments.Append(' ').Append(Quote(name));
                }

                ProcessStartInfo startInfo = new ProcessStartInfo("gcab", arguments.ToString());
                startInfo.WorkingDirectory = stagingDir;
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;

                StringBuilder errors = new StringBuilder();
                using (Process gcab = Process.Start(startInfo))
                {
                    gcab.ErrorDataReceived += (sender, e) => { if (e.Data != null) errors.AppendLine(e.Data); };
                    gcab.BeginErrorReadLine();

                    // With -v gcab prints each file's name as it starts writing that file. Lines
                    // are read here, on the caller's thread, so the handler can touch the UI.
                    string line;
                    while ((line = gcab.StandardOutput.ReadLine()) != null)
                    {
                        if (progressHandler != null)
                        {
                            progressHandler(this, new ArchiveProgressEventArgs(ArchiveProgressType.StartFile));
                        }
                    }

                    gcab.WaitForExit();
                    if (gcab.ExitCode != 0)
                    {
                        throw new IOException(string.Format("gcab failed (exit code {0}) creating {1}: {2}",
                            gcab.ExitCode, path, errors.ToString().Trim()));
                    }
                }
            }
            finally
            {
                Directory.Delete(stagingDir, true);
            }
        }


        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }
    }
}
