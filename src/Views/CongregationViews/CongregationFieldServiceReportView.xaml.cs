/*
 * Code-behind for a WPF user control that loads its XAML layout and makes the Return key in a data
 * grid move focus onward instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.CongregationViews
{

    /// <summary>
    /// Interaction logic for CongregationFieldServiceReportView.xaml
    /// </summary>
    public partial class CongregationFieldServiceReportView : UserControl
    {
        public CongregationFieldServiceReportView()
        {
            InitializeComponent();
        }

        private void DataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement element = e.OriginalSource as UIElement;
            // Other keys, or a source that is not a UIElement, pass through unchanged.
            if (e.Key == Key.Return && element != null)
            {
                // Handling the preview event keeps the grid's own Return behaviour from running.
                e.Handled = true;

                // Focus moves to the next element in tab order.
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
