/*
 * Backs a dialog window for picking a public talk outline and a speaker's congregation from two
 * data grids, each of which scrolls its selected row into view when the selection changes. The
 * button closes the dialog as accepted, and the window can be dragged with the left mouse button.
 */
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicTalksAwaySelectPublicTalkView.xaml
    /// </summary>
    public partial class PublicTalksAwaySelectPublicTalkView : Window
    {
        public PublicTalksAwaySelectPublicTalkView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;
        }

        private void SelectPublicTalkOutlineDataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Skipped when the selection is cleared, since there is no row to scroll to.
            if (this.SelectPublicTalkOutlineDataGrid.SelectedItem != null)
            {
                this.SelectPublicTalkOutlineDataGrid.ScrollIntoView(this.SelectPublicTalkOutlineDataGrid.SelectedItem);
            }
        }

        private void SelectPublicSpeakerCongregationDataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.SelectPublicSpeakerCongregationDataGrid.SelectedItem != null)
            {
                this.SelectPublicSpeakerCongregationDataGrid.ScrollIntoView(this.SelectPublicSpeakerCongregationDataGrid.SelectedItem);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held down, which is the case inside this handler.
            this.DragMove();
        }
    }
}
