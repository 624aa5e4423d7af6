/*
 * Code-behind for a WPF user control; it adds nothing beyond loading the layout declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for CongregationResponsibilitiesView.xaml
    /// </summary>
    public partial class CongregationResponsibilitiesView : UserControl
    {
        public CongregationResponsibilitiesView()
        {
            // Loads the XAML markup and builds its element tree.
            InitializeComponent();
        }
    }
}
