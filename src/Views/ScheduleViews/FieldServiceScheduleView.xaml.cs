using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace JW_Scheduler.Views.ScheduleViews
{
    /// <summary>
    /// Interaction logic for FieldServiceScheduleView.xaml
    /// </summary>
    public partial class FieldServiceScheduleView : UserControl
    {
        /// <summary>
        /// True while the groups list is being set from the view model, so that its own
        /// selection events are not written back.
        /// </summary>
        private bool _showingGroups;

        public FieldServiceScheduleView()
        {
            // Builds the XAML-defined visual tree; without it this control renders empty.
            InitializeComponent();

            DataContextChanged += (sender, e) =>
            {
                if (e.OldValue is INotifyPropertyChanged oldViewModel)
                    oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                if (e.NewValue is INotifyPropertyChanged newViewModel)
                    newViewModel.PropertyChanged += ViewModel_PropertyChanged;
            };
        }

        // A ListBox cannot bind its selected items, so the selected meeting's groups are shown as
        // the list's selection each time the view model loads them.
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedFieldServiceGroups")
                return;

            FieldServiceScheduleViewModel viewModel = (FieldServiceScheduleViewModel)sender;
            _showingGroups = true;
            FieldServiceGroupsListBox.SelectedItems.Clear();
            foreach (FieldServiceGroup group in FieldServiceGroupsListBox.Items)
            {
                if (viewModel.SelectedFieldServiceGroups.Any(x => x.ID == group.ID))
                    FieldServiceGroupsListBox.SelectedItems.Add(group);
            }
            _showingGroups = false;
        }

        // Ticking or unticking a group changes the selected meeting's groups through the view
        // model's collection.
        private void FieldServiceGroupsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_showingGroups || !(DataContext is FieldServiceScheduleViewModel viewModel) || viewModel.SelectedFieldServiceMeeting == null)
                return;

            foreach (FieldServiceGroup group in e.RemovedItems)
            {
                FieldServiceGroup removed = viewModel.SelectedFieldServiceGroups.FirstOrDefault(x => x.ID == group.ID);
                if (removed != null)
                    viewModel.SelectedFieldServiceGroups.Remove(removed);
            }
            foreach (FieldServiceGroup group in e.AddedItems)
            {
                if (!viewModel.SelectedFieldServiceGroups.Any(x => x.ID == group.ID))
                    viewModel.SelectedFieldServiceGroups.Add(group);
            }
        }
    }
}
