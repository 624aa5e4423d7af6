using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for TerritoryMapView.xaml
    /// </summary>
    public partial class TerritoryMapView : UserControl
    {
        public TerritoryMapView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
