using System.Windows;

namespace JW_Scheduler.Views.PublicSpeakerSharingViews
{
    /// <summary>
    /// Interaction logic for PublicSpeakerSharingAvailabilityView.xaml
    /// </summary>
    public partial class PublicSpeakerSharingAvailabilityView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public PublicSpeakerSharingAvailabilityView()
        {
            InitializeComponent();
        }
    }
}
