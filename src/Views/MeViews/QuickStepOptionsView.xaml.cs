using System.Windows;

namespace JW_Scheduler.Views.MeViews
{
    /// <summary>
    /// Interaction logic for QuickStepOptionsView.xaml
    /// </summary>
    public partial class QuickStepOptionsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public QuickStepOptionsView()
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
