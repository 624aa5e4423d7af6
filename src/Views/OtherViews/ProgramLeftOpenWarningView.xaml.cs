using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for ProgramLeftOpenWarningView.xaml
    /// </summary>
    public partial class ProgramLeftOpenWarningView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public ProgramLeftOpenWarningView()
        {
            InitializeComponent();
        }
    }
}
