using System.Windows;

namespace JW_Scheduler.Views.ImportExportViews
{
    /// <summary>
    /// Interaction logic for ImportLogView.xaml
    /// </summary>
    public partial class ImportLogView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public ImportLogView()
        {
            InitializeComponent();
        }
    }
}
