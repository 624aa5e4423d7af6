using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for TerritoryAssignmentRecordsView.xaml
    /// </summary>
    public partial class TerritoryAssignmentRecordsView : UserControl
    {
        public TerritoryAssignmentRecordsView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
