using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for BetaVersionTestingSendView.xaml
    /// </summary>
    public partial class BetaVersionTestingSendView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public BetaVersionTestingSendView()
        {
            InitializeComponent();
        }
    }
}
