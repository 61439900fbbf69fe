using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EvneNo.Deployment
{
    /// <summary>
    /// Reads a file exported by the registry editor ("Windows Registry Editor Version 5.00", or the
    /// older "REGEDIT4") into its keys and their values. Each value keeps its data as written, such
    /// as "text", dword:0000000a or hex(7):41,00,..., for the caller to convert.
    /// </summary>
    public class RegistryFileParser
    {
        #region Properties

        /// <summary>
        /// Each key path, in file order, with its (value name, data) pairs in file order. The
        /// default value (@) has a null name.
        /// </summary>
        public Dictionary<string, List<KeyValuePair<string, string>>> RegistryKeyEntries { get; private set; }

        /// <summary>
        /// True for a file exported from the 64-bit view of the registry: there the 32-bit
        /// program's keys stand under Wow6432Node, which the 32-bit view never shows.
        /// </summary>
        public bool Has64BitEntries
        {
            get
            {
                foreach (string key in RegistryKeyEntries.Keys)
                {
                    if (key.IndexOf(@"\Wow6432Node", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Reads the whole file; a byte order mark picks its encoding (UTF-16 for version 5.00).
        /// </summary>
        public RegistryFileParser(FileInfo regFile)
        {
            RegistryKeyEntries = new Dictionary<string, List<KeyValuePair<string, string>>>();

            List<KeyValuePair<string, string>> values = null;
            using (StreamReader reader = new StreamReader(regFile.FullName, Encoding.Default, true))
            {
                string line;
                while ((line = ReadLogicalLine(reader)) != null)
                {
                    if (line.StartsWith("["))
                    {
                        // A [-KEY] line deletes a key: it has no values to install.
                        string key = line.TrimEnd().TrimEnd(']').Substring(1);
                        values = null;
                        if (!key.StartsWith("-"))
                        {
                            if (!RegistryKeyEntries.TryGetValue(key, out values))
                            {
                                values = new List<KeyValuePair<string, string>>();
                                RegistryKeyEntries.Add(key, values);
                            }
                        }
                    }
                    else if (values != null && (line.StartsWith("\"") || line.StartsWith("@=")))
                    {
                        values.Add(ParseValue(line));
                    }
                }
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Turns hex(7) data (UTF-16LE strings, each ending in a null) into the Registry table's
        /// REG_MULTI_SZ form, the strings joined by [~].
        /// </summary>
        public static string HexStringRegMultiSz(string hexValue)
        {
            string[] parts = HexToString(hexValue).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join("[~]", parts);
        }

        /// <summary>
        /// Turns hex(2) data (a UTF-16LE string ending in a null) into the Registry table's
        /// REG_EXPAND_SZ form, the text after #%.
        /// </summary>
        public static string HexStringRegExpandSz(string hexValue)
        {
            return "#%" + HexToString(hexValue).TrimEnd('\0');
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the next line with its continuations joined, skipping blank lines and ;
        /// comments; null at the end of the file. Only hex data is continued: its line ends in a
        /// backslash, while a string always ends in its closing quote.
        /// </summary>
        private static string ReadLogicalLine(StreamReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }

                string next;
                while (line.EndsWith("\\") && (next = reader.ReadLine()) != null)
                {
                    line = line.Substring(0, line.Length - 1) + next.Trim();
                }
                return line;
            }
            return null;
        }

        /// <summary>
        /// The index of the data after "name"= or @=, or -1.
        /// </summary>
        private static int DataStart(string line)
        {
            if (line.StartsWith("@="))
            {
                return 2;
            }

            for (int i = 1; i < line.Length; i++)
            {
                if (line[i] == '\\')
                {
                    i++;
                }
                else if (line[i] == '"')
                {
                    return (i + 1 < line.Length && line[i + 1] == '=') ? i + 2 : -1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Splits "name"=data or @=data. The name and a string's text lose the file's escapes
        /// (\" and \\); a string keeps its quotes.
        /// </summary>
        private static KeyValuePair<string, string> ParseValue(string line)
        {
            int start = DataStart(line);
            string name = line.StartsWith("@=") ? null : Unescape(line.Substring(1, start - 3));
            string data = line.Substring(start).Trim();

            if (data.StartsWith("\"") && data.EndsWith("\"") && data.Length > 1)
            {
                data = "\"" + Unescape(data.Substring(1, data.Length - 2)) + "\"";
            }
            return new KeyValuePair<string, string>(name, data);
        }

        private static string Unescape(string text)
        {
            return text.Replace("\\\\", "\0").Replace("\\\"", "\"").Replace("\0", "\\");
        }

        /// <summary>
        /// Decodes the comma-separated bytes after the colon as UTF-16LE text.
        /// </summary>
        private static string HexToString(string hexValue)
        {
            string hex = hexValue.Substring(hexValue.IndexOf(':') + 1);
            List<byte> bytes = new List<byte>();
            foreach (string part in hex.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                bytes.Add(Convert.ToByte(part.Trim(), 16));
            }
            return Encoding.Unicode.GetString(bytes.ToArray());
        }

        #endregion Private Methods
    }
}
