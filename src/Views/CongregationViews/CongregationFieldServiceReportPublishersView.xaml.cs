/*
 * Code-behind for a WPF user control; the constructor only loads its XAML layout, with no other
 * logic.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationFieldServiceReportPublishersView.xaml
    /// </summary>
    public partial class CongregationFieldServiceReportPublishersView : UserControl
    {
        public CongregationFieldServiceReportPublishersView()
        {
            // Builds the element tree declared in the matching XAML markup file.
            InitializeComponent();
        }
    }
}
