using System.Windows;

namespace JW_Scheduler.Views.CongregationSharingViews
{
    /// <summary>
    /// Interaction logic for CongregationSharingLogsView.xaml
    /// </summary>
    public partial class CongregationSharingLogsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public CongregationSharingLogsView()
        {
            InitializeComponent();
        }
    }
}
