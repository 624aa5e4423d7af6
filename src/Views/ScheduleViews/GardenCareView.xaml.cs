/*
 * Code-behind for a user control that only loads its markup.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    public partial class GardenCareView : UserControl
    {
        public GardenCareView()
        {
            InitializeComponent();
        }
    }
}
