/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout via
 * InitializeComponent.
 */
using JW_Scheduler.ViewModels;
using System.Windows.Controls;

namespace JW_Scheduler.Views.SupportEducationViews
{
    public partial class SupportEducationHospitalitySettingsView : UserControl
    {
        public SupportEducationHospitalitySettingsView()
        {
            InitializeComponent();
        }
    }
}
