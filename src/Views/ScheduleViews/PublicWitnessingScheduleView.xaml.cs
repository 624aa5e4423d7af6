/*
 * Code-behind for a user control with no handlers; its XAML markup defines it.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicWitnessingScheduleView.xaml
    /// </summary>
    public partial class PublicWitnessingScheduleView : UserControl
    {
        public PublicWitnessingScheduleView()
        {
            // Loads the markup; without it the control shows no content.
            InitializeComponent();
        }
    }
}
