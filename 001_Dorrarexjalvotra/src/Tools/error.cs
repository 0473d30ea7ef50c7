/*
 * Appends lines to a GB2312-encoded log file or empties it, taking one static lock for both
 * operations so that writers within the process do not interleave.
 */
using System.Text;
using System.IO;

namespace Dorrarex.jalvotra.Tools
{
    public static class error
    {
        static object ctx = new object();

        public static void setLog(string path, string content)
        {
            lock (ctx)
            {
                FileStream outputStream = new FileStream(path, FileMode.Append);
                StreamWriter sw = new StreamWriter(outputStream, Encoding.GetEncoding("GB2312"));
                sw.WriteLine(content);
                sw.Close();
                outputStream.Close();
            }
        }

        public static void clearLog(string path)
        {

            lock (ctx)
            {
                // FileMode.Create truncates the file, and one empty line is then written with the
                // writer's default encoding, so the file is left holding a single line break.
                FileStream outputStream = new FileStream(path, FileMode.Create);
                StreamWriter sw = new StreamWriter(outputStream);
                sw.WriteLine("");
                sw.Close();
                outputStream.Close();
            }
        }
    }
}
