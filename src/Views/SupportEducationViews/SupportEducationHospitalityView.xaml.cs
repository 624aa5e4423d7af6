/*
 * Code-behind for a WPF user control; the constructor just builds the XAML layout through
 * InitializeComponent.
 */
using JW_Scheduler.ViewModels;
using System.Windows.Controls;

namespace JW_Scheduler.Views.SupportEducationViews
{
    public partial class SupportEducationHospitalityView : UserControl
    {
        public SupportEducationHospitalityView()
        {
            InitializeComponent();
        }
    }
}
