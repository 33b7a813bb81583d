/*
 * Appends each message as a line to debug.log, opening and closing the file on every call.
 */
using System.IO;

namespace drarira.util
{
    public class Logger
    {
        public static void log(string msg)
        {
            StreamWriter w = new StreamWriter("debug.log", true);
            w.WriteLine(msg);
            w.Flush();
            w.Close();
        }
    }
}
