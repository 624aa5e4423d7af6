using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for BetaVersionTestingOnLoadView.xaml
    /// </summary>
    public partial class BetaVersionTestingOnLoadView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public BetaVersionTestingOnLoadView()
        {
            InitializeComponent();
        }
    }
}
