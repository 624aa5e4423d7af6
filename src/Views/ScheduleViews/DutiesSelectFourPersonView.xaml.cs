/*
 * Code-behind for a dialog window with four person-selection grids. Each grid's selection handler
 * scrolls its chosen row into view. A button confirms the dialog by setting DialogResult. A
 * left-button press on any part of the window that a child does not handle drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.ScheduleViews
{
    public partial class DutiesSelectFourPersonView : Window
    {
        public DutiesSelectFourPersonView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult to true closes the window and makes ShowDialog return true. This is
        /// only valid when the window was opened with ShowDialog.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void SelectPerson1DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and then there is nothing to
            // scroll to.
            if (SelectPerson1DataGrid.SelectedItem != null)
                SelectPerson1DataGrid.ScrollIntoView(SelectPerson1DataGrid.SelectedItem);
        }

        private void SelectPerson2DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPerson2DataGrid.SelectedItem != null)
                SelectPerson2DataGrid.ScrollIntoView(SelectPerson2DataGrid.SelectedItem);
        }

        private void SelectPerson3DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPerson3DataGrid.SelectedItem != null)
                SelectPerson3DataGrid.ScrollIntoView(SelectPerson3DataGrid.SelectedItem);
        }

        private void SelectPerson4DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPerson4DataGrid.SelectedItem != null)
                SelectPerson4DataGrid.ScrollIntoView(SelectPerson4DataGrid.SelectedItem);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }
    }
}
