/*
 * Gives the data tests a uniquely named temporary folder and writes text files into it, returning
 * each file's path.
 */
using System;
using System.IO;

namespace JW_Scheduler.Tests.Data
{
    /// <summary>
    /// Files the tests write go to a fresh temporary folder.
    /// </summary>
    internal static class DataFixture
    {
        public static string NewFolder()
        {
            // A GUID in "N" form keeps folders from colliding, and the path ends with a separator.
            string folder = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string WriteFile(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
