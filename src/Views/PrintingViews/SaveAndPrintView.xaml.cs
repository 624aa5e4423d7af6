using System.Windows.Controls;

namespace JW_Scheduler.Views.PrintingViews
{
    /// <summary>
    /// Interaction logic for SaveAndPrintView.xaml
    /// </summary>
    public partial class SaveAndPrintView : UserControl
    {
        public SaveAndPrintView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
