using System.Windows;

namespace JW_Scheduler.Views.MeViews
{
    /// <summary>
    /// Interaction logic for RegistrationFeaturesView.xaml
    /// </summary>
    public partial class RegistrationFeaturesView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public RegistrationFeaturesView()
        {
            InitializeComponent();
        }
    }
}
