/*
 * Exposes a congregation's settings to a bound view, reading and writing through the shared
 * JWSchedulerDataObject instead of keeping its own copies. NextYearSelected switches SelectedYear
 * and both meeting-day properties between the current-year and next-year fields, and it raises
 * change notifications for each of them so the bindings stay in step. Two commands act on the
 * congregation: one copies its ID to the clipboard and shows a confirmation dialog, and the other
 * flips its Sample flag.
 */
using JW_Scheduler.Models;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    internal class CongregationViewModel : ObservableObject
    {
        /// <summary>
        /// Filled with 1, 2 and 3 by Enumerable.Range(1, 3).
        /// </summary>
        public List<int> UsualSchoolsList { get; set; } = [.. Enumerable.Range(1, 3)];
        /// <summary>
        /// Read once from the local clock when the instance is created; NextYear is always one more
        /// than this value.
        /// </summary>
        public int ThisYear { get; set; } = DateTime.Now.Year;
        public int NextYear { get; set; } = DateTime.Now.Year + 1;
        private bool _nextYearSelected;
        public CongregationViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;       
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public string ID { get; set; }

        /// <summary>
        /// True when the congregation ID has at least one non-whitespace character; a null, empty
        /// or blank ID gives false.
        /// </summary>
        public bool IsCongregation => !string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.ID);

        /// <summary>
        /// Changing the flag also re-raises SelectedYear and both meeting days, because their
        /// getters read different fields depending on it. Setting the same value again raises
        /// nothing.
        /// </summary>
        public bool NextYearSelected
        {
            get => _nextYearSelected;
            set
            {
                if (_nextYearSelected != value)
                {
                    _nextYearSelected = value;
                    this.RaisePropertyChanged(nameof(NextYearSelected));
                    this.RaisePropertyChanged(nameof(SelectedYear));
                    this.RaisePropertyChanged(nameof(WeekendMeetingDay));
                    this.RaisePropertyChanged(nameof(MidweekMeetingDay));
                }
            }
        }

        public int SelectedYear
        {
            get
            {
                if (!NextYearSelected)
                    return ThisYear;
                else
                    return NextYear;
            }
        }

        /// <summary>
        /// Values are DayOfWeek numbers, from 0 for Sunday through 6 for Saturday.
        /// </summary>
        public int WeekendMeetingDay
        {
            get
            {
                if (!NextYearSelected)
                    return (int)JWSchedulerDataObject.Congregation.WeekendMeetingDay;
                else
                    return (int)JWSchedulerDataObject.Congregation.WeekendMeetingDayNextYear;
            }

            // With next year selected, only the next-year field changes. With the current year
            // selected, both fields take the value, so setting 6 makes Saturday the day for this
            // year and next year until next year is edited on its own. An unchanged value with
            // next year selected does nothing.
            set
            {
                if (NextYearSelected && (int)JWSchedulerDataObject.Congregation.WeekendMeetingDayNextYear != value)
                {
                    JWSchedulerDataObject.Congregation.WeekendMeetingDayNextYear = (DayOfWeek)value;
                    this.RaisePropertyChanged(nameof(WeekendMeetingDay));
                }
                else if (!NextYearSelected)
                {
                    if ((int)JWSchedulerDataObject.Congregation.WeekendMeetingDay != value)
                    {
                        JWSchedulerDataObject.Congregation.WeekendMeetingDay = (DayOfWeek)value;
                        JWSchedulerDataObject.Congregation.WeekendMeetingDayNextYear = (DayOfWeek)value;
                        this.RaisePropertyChanged(nameof(WeekendMeetingDay));
                    }
                }
            }
        }

        public int MidweekMeetingDay
        {
            get
            {
                if (!NextYearSelected)
                    return (int)JWSchedulerDataObject.Congregation.MidweekMeetingDay;
                else
                    return (int)JWSchedulerDataObject.Congregation.MidweekMeetingDayNextYear;
            }

            // Follows the weekend setter, except that a current-year change writes only
            // MidweekMeetingDay and leaves MidweekMeetingDayNextYear as it was.
            set
            {
                if (NextYearSelected && (int)JWSchedulerDataObject.Congregation.MidweekMeetingDayNextYear != value)
                {
                    JWSchedulerDataObject.Congregation.MidweekMeetingDayNextYear = (DayOfWeek)value;
                    this.RaisePropertyChanged(nameof(MidweekMeetingDay));
                }
                else if (!NextYearSelected)
                {
                    if ((int)JWSchedulerDataObject.Congregation.MidweekMeetingDay != value)
                    {
                        JWSchedulerDataObject.Congregation.MidweekMeetingDay = (DayOfWeek)value;
                        this.RaisePropertyChanged(nameof(MidweekMeetingDay));
                    }
                }
            }
        }

        public string MyCircuitName
        {
            get
            {
                // Finds the circuit whose ID matches the congregation's CircuitID; when none
                // matches, the name is an empty string.
                Circuit myCircuit = JWSchedulerDataObject.CircuitsList.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Congregation.CircuitID);
                return myCircuit == null ? "" : myCircuit.Name;
            }
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand.
        /// </summary>
        public ICommand CopySerial => new RelayCommand(CopySerialExecute);

        /// <summary>
        /// Puts the congregation ID on the clipboard, then shows a modal message with the
        /// CopiedClipboard text, owned by the main window, which blocks until it is closed. Any
        /// exception from these steps is caught and dropped, so no message appears when one occurs.
        /// </summary>
        private void CopySerialExecute()
        {
            try
            {
                Clipboard.SetText(JWSchedulerDataObject.Congregation.ID);
                Views.OtherViews.CustomMessageInformationSmallView infView = new(JWSchedulerDataObject.ProgramUI.CopiedClipboard)
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                infView.ShowDialog();
            }
            catch { }
        }

        public ICommand ChangeSampleCongregation => new RelayCommand(ChangeSampleCongregationExecute);

        /// <summary>
        /// Toggles the flag; no change notification for it is raised here.
        /// </summary>
        private void ChangeSampleCongregationExecute()
        {
            JWSchedulerDataObject.Congregation.Sample = !JWSchedulerDataObject.Congregation.Sample;
        }

        /// <summary>
        /// True only when the stored settings email equals one fixed address.
        /// </summary>
        public bool ShowChangeSampleCongregation => JWSchedulerDataObject.Settings.Email == "admin@mail.example";
    }
}
