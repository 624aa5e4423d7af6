/*
 * Backs a dialog window for picking a chairman and a reader from two data grids, each of which
 * scrolls its selected row into view when the selection changes. The button closes the dialog as
 * accepted, and the window can be dragged with the left mouse button.
 */
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicTalksLocalSelectChairmanWatchtowerMembersView.xaml
    /// </summary>
    public partial class PublicTalksLocalSelectChairmanWatchtowerPersonsView : Window
    {
        public PublicTalksLocalSelectChairmanWatchtowerPersonsView()
        {
            InitializeComponent();
        }

        private void SelectChairmanDataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Skipped when the selection is cleared, since there is no row to scroll to.
            if (this.SelectChairmanDataGrid.SelectedItem != null)
            {
                this.SelectChairmanDataGrid.ScrollIntoView(this.SelectChairmanDataGrid.SelectedItem);
            }
        }

        private void SelectReaderDataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.SelectReaderDataGrid.SelectedItem != null)
            {
                this.SelectReaderDataGrid.ScrollIntoView(this.SelectReaderDataGrid.SelectedItem);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held down, which is the case inside this handler.
            this.DragMove();
        }

    }
}
