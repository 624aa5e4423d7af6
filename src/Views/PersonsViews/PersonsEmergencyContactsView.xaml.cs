using System.Windows;

namespace JW_Scheduler.Views.PersonsViews
{
    /// <summary>
    /// Interaction logic for PersonsEmergencyContactsView.xaml
    /// </summary>
    public partial class PersonsEmergencyContactsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public PersonsEmergencyContactsView()
        {
            InitializeComponent();
        }
    }
}
