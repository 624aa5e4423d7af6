using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for TerritoryInformationView.xaml
    /// </summary>
    public partial class TerritoryInformationView : UserControl
    {
        public TerritoryInformationView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
