using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for GroupsAndFamiliesView.xaml
    /// </summary>
    public partial class GroupsAndFamiliesView : UserControl
    {
        public GroupsAndFamiliesView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
