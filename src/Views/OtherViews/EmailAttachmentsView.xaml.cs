using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for EmailAttachmentsView.xaml
    /// </summary>
    public partial class EmailAttachmentsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public EmailAttachmentsView()
        {
            InitializeComponent();
        }
    }
}
