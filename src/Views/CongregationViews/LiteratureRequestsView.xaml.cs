/*
 * Code-behind for a WPF user control; it holds no logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for LiteratureRequestsView.xaml
    /// </summary>
    public partial class LiteratureRequestsView : UserControl
    {
        public LiteratureRequestsView()
        {
            // Builds the element tree from the matching XAML.
            InitializeComponent();
        }
    }
}
