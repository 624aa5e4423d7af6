using System.Windows;

namespace JW_Scheduler.Views.GroupsAndFamilies
{
    /// <summary>
    /// Interaction logic for FieldServiceGroupsAddEditRemoveView.xaml
    /// </summary>
    public partial class FieldServiceGroupsAddEditRemoveView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public FieldServiceGroupsAddEditRemoveView()
        {
            InitializeComponent();
        }
    }
}
