using System.Windows;

namespace JW_Scheduler.Views.CongregationSharingViews
{
    /// <summary>
    /// Interaction logic for CongregationSharingAddSharedPersonView.xaml
    /// </summary>
    public partial class CongregationSharingAddSharedPersonView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public CongregationSharingAddSharedPersonView()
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
