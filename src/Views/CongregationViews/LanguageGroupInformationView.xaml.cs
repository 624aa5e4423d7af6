using System.Windows;

namespace JW_Scheduler.Views.CongregationViews
{
    /// <summary>
    /// Interaction logic for LanguageGroupInformationView.xaml
    /// </summary>
    public partial class LanguageGroupInformationView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public LanguageGroupInformationView()
        {
            InitializeComponent();
        }
    }
}
