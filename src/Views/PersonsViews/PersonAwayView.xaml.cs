/*
 * Dialog window that closes with a true result when the button wired to Button_Click is pressed,
 * and can be dragged with the left mouse button.
 */
using System.Windows.Input;
using System.Windows;

namespace JW_Scheduler.Views.PersonsViews
{
    public partial class PersonAwayView
    {
        public PersonAwayView()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and returns true to that
            // caller.
            this.DialogResult = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }
    }
}
