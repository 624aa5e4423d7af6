using System.Windows;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicTalksLocalEnterPastHistoryView.xaml
    /// </summary>
    public partial class PublicTalksLocalEnterPastHistoryView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public PublicTalksLocalEnterPastHistoryView()
        {
            InitializeComponent();
        }
    }
}
