using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for LiteratureView.xaml
    /// </summary>
    public partial class LiteratureView : UserControl
    {
        public LiteratureView()
        {
            // Loads the markup; the pane that the main window selects (SelectedLiteratureViewModel) is shown
            // through the main window's templates.
            InitializeComponent();
        }
    }
}
