using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationView.xaml
    /// </summary>
    public partial class CongregationView : UserControl
    {
        public CongregationView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
