using System.Windows;

namespace JW_Scheduler.Views.ImportExportViews
{
    /// <summary>
    /// Interaction logic for ImportPublicSpeakerCongregationsView.xaml
    /// </summary>
    public partial class ImportPublicSpeakerCongregationsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public ImportPublicSpeakerCongregationsView()
        {
            InitializeComponent();
        }
    }
}
