/*
 * Code-behind for a WPF user control that keeps no state and only loads its XAML.
 */
using JW_Scheduler.ViewModels.ScheduleViewModels;
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for MaintenanceView.xaml
    /// </summary>
    public partial class MaintenanceView : UserControl
    {
        public MaintenanceView()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
