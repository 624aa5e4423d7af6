/*
 * Code-behind for a WPF user control; it holds no logic apart from loading its XAML layout.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationFieldServiceReportJWorgView.xaml
    /// </summary>
    public partial class CongregationFieldServiceReportJWorgView : UserControl
    {
        public CongregationFieldServiceReportJWorgView()
        {
            // Creates the controls declared in the XAML and connects their named fields.
            InitializeComponent();
        }
    }
}
