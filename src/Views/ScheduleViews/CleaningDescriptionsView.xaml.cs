using System.Windows;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for CleaningDescriptionsView.xaml
    /// </summary>
    public partial class CleaningDescriptionsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public CleaningDescriptionsView()
        {
            InitializeComponent();
        }
    }
}
