/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for LiteratureItemsView.xaml
    /// </summary>
    public partial class LiteratureItemsView : UserControl
    {
        public LiteratureItemsView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
