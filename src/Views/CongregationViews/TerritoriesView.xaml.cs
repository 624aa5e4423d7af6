using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for TerritoriesView.xaml
    /// </summary>
    public partial class TerritoriesView : UserControl
    {
        public TerritoriesView()
        {
            // Loads the markup; the pane that the main window selects (SelectedTerritoriesViewModel) is shown
            // through the main window's templates.
            InitializeComponent();
        }
    }
}
