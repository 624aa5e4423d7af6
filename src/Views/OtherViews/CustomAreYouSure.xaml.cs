using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomAreYouSure.xaml
    /// </summary>
    public partial class CustomAreYouSure : Window
    {
        /// <summary>
        /// The caller sets its view model as DataContext; the texts bind to its
        /// JWSchedulerDataObject.ProgramUI.
        /// </summary>
        public CustomAreYouSure()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }

        /// <summary>
        /// Setting DialogResult closes the window; the caller of ShowDialog reads true for Yes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Setting DialogResult to false closes the dialog and reports No to the caller.
        /// </summary>
        private void Button_ClickNo(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
