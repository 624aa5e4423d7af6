/*
 * Code-behind that only loads the registration view's markup and adds no behavior of its own.
 */
using System.Windows.Controls;
using System.Windows;
using JW_Scheduler.ViewModels.MeViewModels;

namespace JW_Scheduler.Views.MeViews
{
    public partial class RegistrationView
    {
        public RegistrationView()
        {
            this.InitializeComponent();
        }
    }
}
