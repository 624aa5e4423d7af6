using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for TestInternetConnectionView.xaml
    /// </summary>
    public partial class TestInternetConnectionView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public TestInternetConnectionView()
        {
            InitializeComponent();
        }
    }
}
