/*
 * Code-behind for a user control whose only logic keeps the weekend schedule grid's selected row
 * visible.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    ///     Interaction logic for PublicTalksLocalView.xaml
    /// </summary>
    public partial class PublicTalksLocalView : UserControl
    {
        public PublicTalksLocalView()
        {
            InitializeComponent();
        }

        private void WeekendScheduleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null SelectedItem means the selection was cleared, and scrolling is then skipped.
            if (WeekendScheduleDataGrid.SelectedItem != null)
                WeekendScheduleDataGrid.ScrollIntoView(WeekendScheduleDataGrid.SelectedItem);
        }
    }
}
