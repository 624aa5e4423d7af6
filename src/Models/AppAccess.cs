/*
 * Holds an app username and password as two plain, unvalidated strings.
 */
namespace JW_Scheduler.Models
{
    public class AppAccess
    {
        public string AppUsername { get; set; }
        public string AppPassword { get; set; }
    }
}
