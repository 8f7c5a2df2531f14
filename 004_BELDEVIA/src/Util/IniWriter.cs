/*
 * Writes string and integer values into Windows INI files through kernel32
 * WritePrivateProfileString.
 */
using System;
using System.Runtime.InteropServices;

namespace BELDEVIA.Util
{
    static class IniWriter
    {
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filepath);

        public static int WriteString(string fileName, string Section, string key, string val)
        {
            // Values that do not already start with a quote are wrapped in double quotes, so abc
            // is written as "abc". GetPrivateProfileString drops enclosing quotes on reading, so
            // IniReader.ReadString returns abc. val must not be null.
            if (!val.StartsWith("\""))
            {
                val = '"' + val + '"';
            }
            return WritePrivateProfileString(Section, key, val, fileName);
        }

        public static int WriteInteger(string fileName, string Section, string key, Int32 val)
        {
            // Integers are written without quotes.
            return WritePrivateProfileString(Section, key, val.ToString(), fileName);
        }
    }
}
