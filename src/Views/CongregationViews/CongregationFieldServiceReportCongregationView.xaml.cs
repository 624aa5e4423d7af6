/*
 * Code-behind for a WPF user control; its only work is loading the visual layout declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationFieldServiceReportCongregationView.xaml
    /// </summary>
    public partial class CongregationFieldServiceReportCongregationView : UserControl
    {
        public CongregationFieldServiceReportCongregationView()
        {
            // Loads the XAML markup and creates its named elements before the control is shown.
            InitializeComponent();
        }
    }
}
