/*
 * Code-behind that adds no handlers or state and only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for PublicWitnessingCartsView.xaml
    /// </summary>
    public partial class PublicWitnessingCartsView : UserControl
    {
        public PublicWitnessingCartsView()
        {
            // Connects names and event handlers declared in markup to this instance.
            InitializeComponent();
        }
    }
}
