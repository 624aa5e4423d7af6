/*
 * Code-behind for a WPF user control; it adds no behaviour beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationEventsView.xaml
    /// </summary>
    public partial class CongregationEventsView : UserControl
    {
        public CongregationEventsView()
        {
            // Builds the element tree declared in the matching XAML file.
            InitializeComponent();
        }
    }
}
