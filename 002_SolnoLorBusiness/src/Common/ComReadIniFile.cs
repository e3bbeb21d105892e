using System;
using System.IO;
using System.Text;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// Reads one value from an INI file (UTF-8): "[section]" headers, "key=value" lines, ";"
    /// comments. Section and key names compare case-insensitively, as the Windows profile API
    /// does.
    /// </summary>
    public static class ComReadIniFile
    {
        /// <summary>
        /// Returns defaultValue when the file, the section or the key is missing.
        /// </summary>
        public static string readMessageIni(string section, string key, string defaultValue, string iniFilePath)
        {
            if (!File.Exists(iniFilePath))
            {
                return defaultValue;
            }
            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(iniFilePath, Encoding.UTF8))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (inSection && eq > 0 && !line.StartsWith(";") && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return defaultValue;
        }
    }
}
