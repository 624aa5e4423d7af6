using Google.Cloud.Firestore;
using MicroMvvm;
using System.Linq;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// A backup file entry shown in a list; DisplayName is computed from FileName each time it is
    /// read.
    /// </summary>
    public class AutomaticBackup : ObservableObject
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string DisplayName
        {
            get
            {
                // FileName must not be null or this throws. Example: "2024-01-05_13-30-00.bak"
                // shows as "2024/01/05 13:30:00.bak"; only the first two underscore parts are
                // used.
                string[] parts = FileName.Split('_');
                if (parts.Count() >= 2)
                {
                    return parts[0].Replace('-', '/') + " " + parts[1].Replace('-', ':');
                }
                return FileName;
            }
        }
    }
}
