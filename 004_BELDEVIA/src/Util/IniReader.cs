/*
 * Reads values from Windows INI files through kernel32 GetPrivateProfileString. Text comes back
 * trimmed, and integers are parsed with a fallback to the caller's default.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BELDEVIA.Util
{
    static class IniReader
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, byte[] retVal, int size, string filePath);

        public static string ReadString(string fileName, string Section, string Ident, string Default)
        {
            byte[] buffer = new byte[512];
            // The call returns the count of characters copied, without the terminating null. At
            // most 511 fit in the 512-byte buffer, so longer values come back cut short.
            Int32 bufLen = GetPrivateProfileString(Section, Ident, Default, buffer, buffer.Length, fileName);
            //必须设定0（系统默认的代码页）的编码方式，否则无法支持中文
            string s = Encoding.GetEncoding(0).GetString(buffer, 0, bufLen);
            return s.Trim();
        }

        public static int ReadInteger(string fileName, string Section, string Ident, int Default)
        {
            // The default goes in as text, so a missing key parses back to Default. A present but
            // non-numeric value such as abc fails Convert.ToInt32 and also yields Default.
            string intStr = ReadString(fileName, Section, Ident, Convert.ToString(Default));
            try
            {
                return Convert.ToInt32(intStr);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return Default;
            }
        }
    }
}
