using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DorreTor
{
    static class IniReader
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, Byte[] retVal, int size, string filePath);

        public static String ReadString(string fileName, string Section, string Ident, string Default)
        {
            // The native call receives one byte less than the buffer length, so the result is
            // always followed by at least one zero byte.
            Byte[] Buffer = new Byte[65535];
            int bufLen = GetPrivateProfileString(Section, Ident, Default, Buffer, Buffer.GetUpperBound(0), fileName);
            // Code page 0 is the system ANSI page, matching the ANSI GetPrivateProfileString entry
            // point.
            // bufLen is the number of bytes copied, so only those bytes are decoded and the
            // trailing zero padding is dropped before trimming.
            string sReturn = Encoding.GetEncoding(0).GetString(Buffer, 0, bufLen);
            sReturn = sReturn.Trim();
            return sReturn;
        }

        public static int ReadInteger(string fileName, string Section, string Ident, int Default)
        {
            // The default goes through as text so a missing key parses back to the same integer.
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
