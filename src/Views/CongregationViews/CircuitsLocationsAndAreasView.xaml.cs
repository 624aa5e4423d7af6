using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CircuitsLocationsAndAreasView.xaml
    /// </summary>
    public partial class CircuitsLocationsAndAreasView : UserControl
    {
        public CircuitsLocationsAndAreasView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
