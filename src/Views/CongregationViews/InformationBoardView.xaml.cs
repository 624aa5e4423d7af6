/*
 * Code-behind for a WPF user control whose only work is loading its XAML layout.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for InformationBoardView.xaml
    /// </summary>
    public partial class InformationBoardView : UserControl
    {
        public InformationBoardView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
