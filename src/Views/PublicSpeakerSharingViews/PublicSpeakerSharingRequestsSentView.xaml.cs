using System.Windows.Controls;

namespace JW_Scheduler.Views.PublicSpeakerSharingViews
{
    /// <summary>
    /// Interaction logic for PublicSpeakerSharingRequestsSentView.xaml
    /// </summary>
    public partial class PublicSpeakerSharingRequestsSentView : UserControl
    {
        public PublicSpeakerSharingRequestsSentView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
