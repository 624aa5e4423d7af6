using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for CleaningView.xaml
    /// </summary>
    public partial class CleaningView : UserControl
    {
        public CleaningView()
        {
            // Must run before handlers fire, since they read the grid field it sets.
            InitializeComponent();
        }

        // Automatically scroll to selected item in CleaningScheduleDataGrid
        private void CleaningScheduleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared or reset selection gives null, which ScrollIntoView would reject, so skip
            // it.
            if (CleaningScheduleDataGrid.SelectedItem != null)
            {
                CleaningScheduleDataGrid.ScrollIntoView(CleaningScheduleDataGrid.SelectedItem);
            }
        }
    }
}
