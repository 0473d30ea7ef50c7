/*
 * Reads a revision number from a ".svn\entries" file under the given directory, falling back to
 * "_svn\entries". It returns "0" when neither file exists or the number does not parse.
 */
using System;
using System.IO;

namespace BralaDex.SCV
{
    public class AutoVersion
    {
        public static string GetVersion(string path)
        {
            string version = "0";
            string entriesPath = path + "\\.svn\\entries";
            if (!File.Exists(entriesPath))
            {
                entriesPath = path + "\\_svn\\entries";
            }

            if (File.Exists(entriesPath))
            {
                string contentAll = File.ReadAllText(entriesPath);
                // Empty lines are dropped, so index 2 is the third non-empty line, not always the
                // file's third line.
                string[] lines = contentAll.Split(new char[] { '\n' },
                    StringSplitOptions.RemoveEmptyEntries);

                int v = 0;
                if (lines.Length > 2)
                {
                    // A failed parse leaves v at 0, so the method returns "0".
                    int.TryParse(lines[2], out v);
                }

                version = v.ToString().Trim();
            }
            return version;
        }
    }
}
