using System.Windows.Controls;

namespace JW_Scheduler.Views.PersonsViews
{
    /// <summary>
    /// Interaction logic for PersonsView.xaml
    /// </summary>
    public partial class PersonsView : UserControl
    {
        public PersonsView()
        {
            // Loads the markup; the pane that the main window selects (SelectedPersonsViewModel) is shown
            // through the main window's templates.
            InitializeComponent();
        }
    }
}
