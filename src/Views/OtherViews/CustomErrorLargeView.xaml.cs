using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomErrorLargeView.xaml
    /// </summary>
    public partial class CustomErrorLargeView : Window
    {
        /// <summary>
        /// For long errors (a method name, a line number and the exception text); the text
        /// scrolls.
        /// </summary>
        public CustomErrorLargeView(string message)
        {
            InitializeComponent();
            Message.Text = message;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }
    }
}
