using System;

namespace GallaDor.Flash.Common
{
    /// <summary>
    /// Progress log of the flash tasks, written to the console with a time stamp.
    /// </summary>
    internal static class JYLog
    {
        public static void Print(string message)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, message);
        }
    }
}
