using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomQuestionBigView.xaml
    /// </summary>
    public partial class CustomQuestionBigView : Window
    {
        /// <summary>
        /// An empty question (callers pass "") leaves Question collapsed, as the XAML declares.
        /// </summary>
        public CustomQuestionBigView(string message, string question)
        {
            InitializeComponent();
            Message.Text = message;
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
