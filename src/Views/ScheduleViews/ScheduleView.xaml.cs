using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    ///     Interaction logic for ScheduleView.xaml
    /// </summary>
    public partial class ScheduleView : UserControl
    {
        public ScheduleView()
        {
            // Builds the controls declared in ScheduleView.xaml; nothing else happens here.
            InitializeComponent();
        }
    }
}
