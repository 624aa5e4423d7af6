using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationMeetingAttendanceView.xaml
    /// </summary>
    public partial class CongregationMeetingAttendanceView : UserControl
    {
        public CongregationMeetingAttendanceView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
