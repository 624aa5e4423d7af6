using System.Windows;

namespace JW_Scheduler.Views.AppViews
{
    /// <summary>
    /// Interaction logic for AppLogsView.xaml
    /// </summary>
    public partial class AppLogsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public AppLogsView()
        {
            InitializeComponent();
        }
    }
}
