using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using MicroMvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The Life and Ministry meeting screen. It lists the meetings (CLM schedules) of the selected
    /// language group and holds the one selected.
    /// </summary>
    public class CLMViewModel : ObservableObject
    {
        private int _selectedLanguageGroupIndex;
        private ObservableCollection<CLMSchedule> _meetings = new ObservableCollection<CLMSchedule>();
        private CLMSchedule _selectedMeeting;

        public CLMViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Changing the group rebuilds the meetings for that group.
        /// </summary>
        public int SelectedLanguageGroupIndex
        {
            get { return _selectedLanguageGroupIndex; }
            set
            {
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;
                    RaisePropertyChanged("SelectedLanguageGroupIndex");
                    RaisePropertyChanged("SelectedLanguageGroup");
                    SetMeetings();
                }
            }
        }

        /// <summary>
        /// Null when the index is out of range; the meetings are then those of the congregation's
        /// own language (group ID -2).
        /// </summary>
        public OtherGroup SelectedLanguageGroup => JWSchedulerDataObject.LanguageGroupsMidweekMeeting.ElementAtOrDefault(SelectedLanguageGroupIndex);

        public ObservableCollection<CLMSchedule> Meetings
        {
            get { return _meetings; }
            set
            {
                if (_meetings != value)
                {
                    _meetings = value;
                    RaisePropertyChanged("Meetings");
                }
            }
        }

        public CLMSchedule SelectedMeeting
        {
            get { return _selectedMeeting; }
            set
            {
                if (_selectedMeeting != value)
                {
                    _selectedMeeting = value;
                    RaisePropertyChanged("SelectedMeeting");
                }
            }
        }

        /// <summary>
        /// Builds the meetings of the selected language group from the CLM schedules, in date
        /// order, and selects the meeting of the week holding the given date. Without a date the
        /// meeting of the current week is selected, or the next one when this week has none.
        /// </summary>
        public void SetMeetings(DateTime? date = null)
        {
            int languageGroupID = SelectedLanguageGroup?.ID ?? -2;

            Meetings = new ObservableCollection<CLMSchedule>(JWSchedulerDataObject.CLMSchedules.Where(x => x.LanguageGroupID == languageGroupID).OrderBy(x => x.Date));

            // A meeting is dated on the Monday of its week.
            DateTime monday = HelperMethods.GetPreviousWeekday((date ?? DateTime.Now).Date, DayOfWeek.Monday);
            if (date != null)
            {
                SelectedMeeting = Meetings.FirstOrDefault(x => x.Date.Date == monday.Date);
            }
            else
            {
                SelectedMeeting = Meetings.FirstOrDefault(x => x.Date.Date >= monday.Date);
            }
        }
    }
}
