using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicTalksCombinedView.xaml
    /// </summary>
    public partial class PublicTalksCombinedView : UserControl
    {
        public PublicTalksCombinedView()
        {
            // Must run first so the grid fields exist before any selection event fires.
            InitializeComponent();
        }

        // Automatically scroll to selected item in WeekendScheduleDataGrid
        private void WeekendScheduleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection can be cleared to null, and ScrollIntoView would throw on a null item, so
            // skip it.
            if (WeekendScheduleDataGrid.SelectedItem != null)
            {
                WeekendScheduleDataGrid.ScrollIntoView(WeekendScheduleDataGrid.SelectedItem);
            }
        }

        // Automatically scroll to selected item in AwayScheduleDataGrid
        private void AwayScheduleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same null guard for the away grid; a cleared selection leaves nothing to scroll to.
            if (AwayScheduleDataGrid.SelectedItem != null)
            {
                AwayScheduleDataGrid.ScrollIntoView(AwayScheduleDataGrid.SelectedItem);
            }
        }
    }
}
