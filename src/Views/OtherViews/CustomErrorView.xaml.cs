using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for CustomErrorView.xaml
    /// </summary>
    public partial class CustomErrorView : Window
    {
        /// <summary>
        /// Message is copied once, so later changes to the caller's string do not update the
        /// dialog.
        /// </summary>
        public CustomErrorView(string message)
        {
            // Must run before Message is used, because named XAML elements are null until the
            // markup loads.
            InitializeComponent();
            Message.Text = message;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base handler runs first. DragMove then takes over while the left button is still
            // held, which is the state it requires.
            base.OnMouseLeftButtonDown(e);

            DragMove(); // Permet de déplacer la fenêtre en cliquant et en faisant glisser
        }
    }
}
