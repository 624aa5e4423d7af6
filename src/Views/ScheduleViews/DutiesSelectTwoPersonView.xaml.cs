/*
 * The same person picker with two grids instead of four. A selection change scrolls the chosen row
 * into view, the button confirms the dialog with DialogResult true, and a left-button press on the
 * window body drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.ScheduleViews
{
    public partial class DutiesSelectTwoPersonView : Window
    {
        public DutiesSelectTwoPersonView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void SelectPerson1DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPerson1DataGrid.SelectedItem != null)
                SelectPerson1DataGrid.ScrollIntoView(SelectPerson1DataGrid.SelectedItem);
        }

        private void SelectPerson2DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPerson2DataGrid.SelectedItem != null)
                SelectPerson2DataGrid.ScrollIntoView(SelectPerson2DataGrid.SelectedItem);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove only works while the left button is held down. That holds here, because
            // this override runs on that press.
            DragMove();
        }
    }
}
