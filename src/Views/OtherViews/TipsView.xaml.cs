using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for TipsView.xaml
    /// </summary>
    public partial class TipsView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public TipsView()
        {
            InitializeComponent();
        }
    }
}
