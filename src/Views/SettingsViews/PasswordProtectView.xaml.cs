using JW_Scheduler.ViewModels.MeViewModels;
using System.Windows;

namespace JW_Scheduler.Views.SettingsViews
{
    /// <summary>
    /// Interaction logic for PasswordProtectView.xaml
    /// </summary>
    public partial class PasswordProtectView : Window
    {
        /// <summary>
        /// The caller sets Owner and DataContext (its view model), which the markup binds to.
        /// </summary>
        public PasswordProtectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes the window, so the window must be opened with ShowDialog.
        /// The caller reads true for OK; Cancel (IsCancel) closes it with false.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// A PasswordBox cannot be bound, so the typed password is handed to the view model
        /// here; its NewPassword is what the caller saves.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is SettingsViewModel settingsViewModel)
                settingsViewModel.NewPassword = PasswordBox.Password;
        }
    }
}
