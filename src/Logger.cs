/*
 * Appends lines to a log file named relative to the current working directory, opening and closing
 * the file on every call. WriteTimeStamp writes a blank line and an arrow marker followed by the
 * local date and time in the current culture's short formats.
 */
using System;
using System.IO;
using System.Text;

namespace EvneNo.Deployment
{
    public static class Logger
    {
        private const string LOG_FILE = "EvneNoMSIBuilder.log";
        public static void Writeline(string info)
        {
            // Any failure, such as a locked file or a directory that cannot be written, is
            // swallowed, so logging never throws to the caller.
            try
            {
                using (FileStream fs = new FileStream(LOG_FILE, FileMode.Append))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(info);
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }
            catch (Exception) { }
        }

        public static void WriteTimeStamp()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Environment.NewLine + "--> ");
            sb.Append(System.DateTime.Now.ToShortDateString());
            sb.Append(" ");
            sb.Append(System.DateTime.Now.ToShortTimeString());
            Writeline(sb.ToString());
        }
    }
}
