using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomWarningView.xaml
    /// </summary>
    public partial class CustomWarningView : Window
    {
        public CustomWarningView(string message, string question = "")
        {
            InitializeComponent();
            Message.Text = message;
            // A null, empty or whitespace-only question leaves Question collapsed, as the XAML
            // declares.
            if (!string.IsNullOrWhiteSpace(question))
            {
                Question.Text = question;
                Question.Visibility = Visibility.Visible;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }

        /// <summary>
        /// Setting DialogResult closes the window, so the window must be opened with ShowDialog.
        /// The caller reads true for Yes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Setting DialogResult to false closes the dialog and reports No to the caller of
        /// ShowDialog.
        /// </summary>
        private void Button_ClickNo(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
