using System.Windows.Controls;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for PublicSpeakersView.xaml
    /// </summary>
    public partial class PublicSpeakersView : UserControl
    {
        public PublicSpeakersView()
        {
            // Loads the markup; this view has no behaviour of its own.
            InitializeComponent();
        }
    }
}
