using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomMessageInformationBig.xaml
    /// </summary>
    public partial class CustomMessageInformationBig : Window
    {
        /// <summary>
        /// Shows a heading message and a second, longer text; an empty second text (callers pass
        /// "") stays collapsed.
        /// </summary>
        public CustomMessageInformationBig(string message, string message2)
        {
            InitializeComponent();
            Message.Text = message;
            if (!string.IsNullOrWhiteSpace(message2))
            {
                Message2.Text = message2;
                Message2.Visibility = Visibility.Visible;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }
    }
}
