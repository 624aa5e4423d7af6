using System.Windows;

namespace JW_Scheduler.Views.PublicSpeakerSharingViews
{
    /// <summary>
    /// Interaction logic for PublicSpeakerSharingRequestStatusView.xaml
    /// </summary>
    public partial class PublicSpeakerSharingRequestStatusView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public PublicSpeakerSharingRequestStatusView()
        {
            InitializeComponent();
        }
    }
}
