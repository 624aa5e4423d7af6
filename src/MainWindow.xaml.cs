using JW_Scheduler.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace JW_Scheduler
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the program's window. It shows
    /// MainViewModel.SelectedViewModel through its templates and offers the Select...View commands.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The typed password goes to the view model, whose EnterPassword compares its hash.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is MainViewModel mainViewModel)
                mainViewModel.Password = ((PasswordBox)sender).Password;
        }

        /// <summary>
        /// Hands the close to the view model, which saves, sends and backs up; it may cancel the
        /// close (data for the app still pending, beta report).
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (DataContext is MainViewModel mainViewModel)
                mainViewModel.CloseProgram(e);
        }
    }
}
