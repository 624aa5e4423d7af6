using System.Windows;

namespace JW_Scheduler.Views.ImportExportViews
{
    /// <summary>
    /// Interaction logic for ImportPublicSpeakerView.xaml
    /// </summary>
    public partial class ImportPublicSpeakerView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public ImportPublicSpeakerView()
        {
            InitializeComponent();
        }
    }
}
