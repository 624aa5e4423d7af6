/*
 * Makes the Return key in the record grid move focus to the next element, as Tab does, instead of
 * leaving the key to the grid.
 */
using System.Windows.Input;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JW_Scheduler.Views.PersonsViews
{
    public partial class PersonsPublisherRecordView
    {
        public PersonsPublisherRecordView()
        {
            this.InitializeComponent();
        }

        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown runs before the grid's own KeyDown handling, so marking the key
            // handled here keeps that handling from running.
            if (e.Key == Key.Return)
            {
                var uiElement = e.OriginalSource as UIElement;
                // A source that is not a UIElement is left alone, and Return then keeps its normal
                // handling.
                if (uiElement != null)
                {
                    e.Handled = true;
                    // Next follows tab order, starting from the element that raised the key.
                    uiElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
