using System.Windows;

namespace JW_Scheduler
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public partial class App : Application
    {
    }
}
