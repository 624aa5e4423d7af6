using System.Windows;

namespace JW_Scheduler.Views.AppViews
{
    /// <summary>
    /// Interaction logic for AppSendAppDataMessageView.xaml
    /// </summary>
    public partial class AppSendAppDataMessageView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public AppSendAppDataMessageView()
        {
            InitializeComponent();
        }
    }
}
