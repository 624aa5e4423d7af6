using System.Windows;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for MaintenanceSelectUserView.xaml
    /// </summary>
    public partial class MaintenanceSelectUserView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public MaintenanceSelectUserView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes the window, so the window must be opened with ShowDialog.
        /// The caller reads true for OK; Cancel (IsCancel) closes it with false.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
