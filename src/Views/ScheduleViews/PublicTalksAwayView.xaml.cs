/*
 * Code-behind for a user control whose one piece of logic keeps the away-schedule grid's selected
 * row scrolled into view.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    ///     Interaction logic for PublicTalksAwayView.xaml
    /// </summary>
    public partial class PublicTalksAwayView : UserControl
    {
        public PublicTalksAwayView()
        {
            InitializeComponent();
        }

        private void AwayScheduleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The scroll is skipped when the selection is cleared, because SelectedItem is then
            // null.
            if (AwayScheduleDataGrid.SelectedItem != null)
                AwayScheduleDataGrid.ScrollIntoView(AwayScheduleDataGrid.SelectedItem);
        }
    }
}
