using JW_Scheduler.ViewModels;
using System.Windows;

namespace JW_Scheduler
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Opens the main window with a MainViewModel as its DataContext. The window is made the
        /// MainWindow first, because the view model hooks its Loaded event and its dialogs use it
        /// as their Owner.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            MainWindow = new MainWindow();
            MainWindow.DataContext = new MainViewModel();
            MainWindow.Show();
        }
    }
}
