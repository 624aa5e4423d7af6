/*
 * Window that shows the description text passed to its constructor and can be dragged by pressing
 * the left mouse button on it.
 */
using System.Windows.Input;
using System.Windows;

namespace JW_Scheduler.Views.MeViews
{
    public partial class TasksDescriptionView
    {
        public TasksDescriptionView(string description)
        {
            this.InitializeComponent();
            Description.Text = description;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove needs the left button held down, which is true inside this handler.
            DragMove();
        }
    }
}
