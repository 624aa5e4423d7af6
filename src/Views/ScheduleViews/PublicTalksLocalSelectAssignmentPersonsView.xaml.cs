/*
 * Dialog window code-behind with three selection grids, two custom ones and one for hospitality.
 * Each grid scrolls its selected row into view. The button confirms with DialogResult true, and a
 * left-button press on the window body drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.ScheduleViews
{
    public partial class PublicTalksLocalSelectAssignmentPersonsView : Window
    {
        public PublicTalksLocalSelectAssignmentPersonsView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window and makes the ShowDialog call return true.
            DialogResult = true;
        }

        private void SelectCustom1DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectCustom1DataGrid.SelectedItem != null)
                SelectCustom1DataGrid.ScrollIntoView(SelectCustom1DataGrid.SelectedItem);
        }

        private void SelectCustom2DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectCustom2DataGrid.SelectedItem != null)
                SelectCustom2DataGrid.ScrollIntoView(SelectCustom2DataGrid.SelectedItem);
        }

        private void SelectHospitalityDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectHospitalityDataGrid.SelectedItem != null)
                SelectHospitalityDataGrid.ScrollIntoView(SelectHospitalityDataGrid.SelectedItem);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base handler runs first, then DragMove moves the window with the mouse until the
            // button is released.
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }
    }
}
