/*
 * Code-behind with no logic beyond its constructor loading the XAML-declared content.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.ViewModels.MeViewModels;
using System.Windows;

namespace JW_Scheduler.Views.MeViews
{
    public partial class MeView
    {
        public MeView()
        {
            InitializeComponent();
        }
    }
}
