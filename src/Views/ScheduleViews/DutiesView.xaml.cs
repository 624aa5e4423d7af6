using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for DutiesView.xaml
    /// </summary>
    public partial class DutiesView : UserControl
    {
        public DutiesView()
        {
            // Must run before the selection handler can touch the grid field.
            InitializeComponent();
        }

        // Automatically scroll to selected item in DutiesScheduleDataGrid
        private void DutiesScheduleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection means nothing to scroll to, and ScrollIntoView would throw on it.
            if (DutiesScheduleDataGrid.SelectedItem != null)
            {
                DutiesScheduleDataGrid.ScrollIntoView(DutiesScheduleDataGrid.SelectedItem);
            }
        }
    }
}
