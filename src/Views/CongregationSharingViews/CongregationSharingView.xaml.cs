using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationSharingViews
{
    /// <summary>
    /// Interaction logic for CongregationSharingView.xaml
    /// </summary>
    public partial class CongregationSharingView : UserControl
    {
        public CongregationSharingView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
