using System.Windows.Controls;

namespace JW_Scheduler.Views.PublicSpeakerSharingViews
{
    /// <summary>
    /// Interaction logic for PublicSpeakerSharingView.xaml
    /// </summary>
    public partial class PublicSpeakerSharingView : UserControl
    {
        public PublicSpeakerSharingView()
        {
            // Loads the markup; the pane that the main window selects (SelectedPublicSpeakerSharingViewModel) is shown
            // through the main window's templates.
            InitializeComponent();
        }
    }
}
