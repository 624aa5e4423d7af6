/*
 * Code-behind whose constructor only loads this view's XAML-declared content.
 */
using JW_Scheduler.Helpers;
using System.Windows;

namespace JW_Scheduler.Views.OtherViews
{
    public partial class WelcomeView
    {
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
