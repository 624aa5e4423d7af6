using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for InternetConnectionProblemView.xaml
    /// </summary>
    public partial class InternetConnectionProblemView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public InternetConnectionProblemView()
        {
            InitializeComponent();
        }
    }
}
