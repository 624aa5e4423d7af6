using System;
using System.Globalization;
using System.IO;
using System.Threading;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;

namespace JW_Scheduler.Tests.Data
{
    /// <summary>
    /// A data object set up as after loading: default configuration, settings, access and an
    /// empty congregation. Files the tests write go to a fresh temporary folder.
    /// </summary>
    internal static class DataFixture
    {
        public static JWSchedulerDataObject NewDataObject()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            return new JWSchedulerDataObject
            {
                Config = new Config(),
                Settings = new Settings(),
                UserAccess = new UserAccess(),
                Congregation = new Congregation { ID = "TEST-1", LanguageCode = "E" },
                ProgramUI = new ProgramUI(),
            };
        }

        public static string NewFolder()
        {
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
