using System.Windows.Controls;

namespace JW_Scheduler.Views.PublicSpeakerSharingViews
{
    /// <summary>
    /// Interaction logic for PublicSpeakerSharingRequestsReceivedView.xaml
    /// </summary>
    public partial class PublicSpeakerSharingRequestsReceivedView : UserControl
    {
        public PublicSpeakerSharingRequestsReceivedView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
