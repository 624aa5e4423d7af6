using System.Windows;

namespace JW_Scheduler.Views.ImportExportViews
{
    /// <summary>
    /// Interaction logic for ExportPublicSpeakerCongregationsView.xaml
    /// </summary>
    public partial class ExportPublicSpeakerCongregationsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public ExportPublicSpeakerCongregationsView()
        {
            InitializeComponent();
        }
    }
}
