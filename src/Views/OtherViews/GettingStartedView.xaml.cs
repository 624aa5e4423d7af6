using JW_Scheduler.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.OtherViews
{
    /// <summary>
    /// Interaction logic for GettingStartedView.xaml
    /// </summary>
    public partial class GettingStartedView : UserControl
    {
        public GettingStartedView()
        {
            // Loads the markup.
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message of the way to start under the mouse, named by the button's Tag.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            ((MainViewModel)((Button)sender).DataContext).UpdateGettingStartedMessage.Execute(((Button)sender).Tag);
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            ((MainViewModel)((Button)sender).DataContext).ClearGettingStartedMessage.Execute(null);
        }
    }
}
