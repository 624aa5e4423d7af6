/*
 * Code-behind that only loads the tasks view's markup, with no behavior of its own.
 */
using System.Windows.Controls;
using System.Windows;
using JW_Scheduler.ViewModels.MeViewModels;

namespace JW_Scheduler.Views.MeViews
{
    public partial class TasksView
    {
        public TasksView()
        {
            this.InitializeComponent();
        }
    }
}
