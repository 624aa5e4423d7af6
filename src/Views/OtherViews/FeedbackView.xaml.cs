using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for FeedbackView.xaml
    /// </summary>
    public partial class FeedbackView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public FeedbackView()
        {
            InitializeComponent();
        }
    }
}
