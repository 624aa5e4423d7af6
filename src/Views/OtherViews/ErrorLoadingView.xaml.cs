using System.Windows.Controls;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for ErrorLoadingView.xaml
    /// </summary>
    public partial class ErrorLoadingView : UserControl
    {
        public ErrorLoadingView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
