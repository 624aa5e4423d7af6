using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomWarningInformationView.xaml
    /// </summary>
    public partial class CustomWarningInformationView : Window
    {
        /// <summary>
        /// The text is shown as given, wrapped by the TextBlock, with no length limit.
        /// </summary>
        public CustomWarningInformationView(string message)
        {
            // Must run before Message is used, because named XAML elements are null until the
            // markup loads.
            InitializeComponent();
            Message.Text = message;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base handler runs first. DragMove then starts the drag while the left button is
            // still down.
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }
    }
}
