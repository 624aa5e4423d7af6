using System.Windows;

namespace JW_Scheduler.Views.ImportExportViews
{
    /// <summary>
    /// Interaction logic for ExportPublicSpeakersView.xaml
    /// </summary>
    public partial class ExportPublicSpeakersView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public ExportPublicSpeakersView()
        {
            InitializeComponent();
        }
    }
}
