/*
 * Dialog window code-behind with three selection grids: talk outlines, speakers and speaker
 * congregations. Each grid scrolls its selected row into view when the selection changes. A
 * left-button press on the window body drags the window. No code here sets DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.ScheduleViews
{
    public partial class PublicTalksLocalSelectPublicTalkView : Window
    {
        public PublicTalksLocalSelectPublicTalkView()
        {
            InitializeComponent();
        }

        private void SelectPublicTalkOutlineDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections made from code also raise this event, so a row chosen programmatically is
            // brought into view as well.
            if (SelectPublicTalkOutlineDataGrid.SelectedItem != null)
                SelectPublicTalkOutlineDataGrid.ScrollIntoView(SelectPublicTalkOutlineDataGrid.SelectedItem);
        }

        private void SelectPublicSpeakerDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPublicSpeakerDataGrid.SelectedItem != null)
                SelectPublicSpeakerDataGrid.ScrollIntoView(SelectPublicSpeakerDataGrid.SelectedItem);
        }

        private void SelectPublicSpeakerCongregationDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectPublicSpeakerCongregationDataGrid.SelectedItem != null)
                SelectPublicSpeakerCongregationDataGrid.ScrollIntoView(SelectPublicSpeakerCongregationDataGrid.SelectedItem);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }
    }
}
