using System.Windows;

namespace JW_Scheduler.Views.MeViews
{
    /// <summary>
    /// Interaction logic for RegistrationPurchaseWaitingView.xaml
    /// </summary>
    public partial class RegistrationPurchaseWaitingView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public RegistrationPurchaseWaitingView()
        {
            InitializeComponent();
        }
    }
}
