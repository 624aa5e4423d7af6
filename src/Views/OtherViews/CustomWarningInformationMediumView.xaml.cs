using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomWarningInformationMediumView.xaml
    /// </summary>
    public partial class CustomWarningInformationMediumView : Window
    {
        /// <summary>
        /// The text is shown as given, wrapped by the TextBlock, with no length limit.
        /// </summary>
        public CustomWarningInformationMediumView(string message)
        {
            // Must run before Message is used, because named XAML elements are null until the
            // markup loads.
            InitializeComponent();
            Message.Text = message;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Because it runs on left button down, a click anywhere on the window that reaches
            // this override starts a drag.
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }
    }
}
