using System.Windows.Controls;

namespace JW_Scheduler.Views.PrintingViews
{
    /// <summary>
    /// Interaction logic for EmailView.xaml
    /// </summary>
    public partial class EmailView : UserControl
    {
        public EmailView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
