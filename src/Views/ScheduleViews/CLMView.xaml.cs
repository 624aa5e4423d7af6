using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for CLMView.xaml
    /// </summary>
    public partial class CLMView : UserControl
    {
        public CLMView()
        {
            // Loads the XAML layout; the control holds no other code-behind logic.
            InitializeComponent();
        }
    }
}
