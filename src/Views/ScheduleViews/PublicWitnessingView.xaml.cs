using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicWitnessingView.xaml
    /// </summary>
    public partial class PublicWitnessingView : UserControl
    {
        public PublicWitnessingView()
        {
            // Loads the markup; the pane that the main window selects (SelectedPublicWitnessingViewModel) is shown
            // through the main window's templates.
            InitializeComponent();
        }
    }
}
