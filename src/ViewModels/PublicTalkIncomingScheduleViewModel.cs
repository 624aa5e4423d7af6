/*
 * Backs the incoming public talk schedule screen for one language group. It builds one row per
 * Saturday, and the user edits the selected row's speaker, outline, song, chairman, Watchtower
 * reader, two custom assignments and hospitality through modal dialogs whose DataContext is this
 * same object. Each edit is written to the assignments, duties and requests held by
 * JWSchedulerDataObject. SetPublicTalkIncomingSchedule then rebuilds the rows and reselects the
 * week stored in UpdatedDate, which reloads SelectedPublicSpeakerAssignment and the properties
 * derived from it. Speakers of shared congregations are requested or cancelled through the sharing
 * connector, and only a Connected reply changes the stored request and assignment. The class also
 * auto-assigns a run of weeks, swaps talks between two weeks and keeps a month-by-month history of
 * outlines given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using JW_Scheduler.Models;
using JW_Scheduler.Helpers;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.ScheduleViews;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Views.PublicSpeakerSharingViews;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Every change notice names its property as a string. Renaming a property therefore means
    /// renaming each RaisePropertyChanged call that names it, including calls in other setters and
    /// in RefreshDisplay; a missed one leaves bound views showing old values without any error.
    /// </summary>
    class PublicTalkIncomingScheduleViewModel : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Kept in a field so SelectPublicTalkPersonOKButtonExecute, which runs from inside the
        /// dialog, can close the window that SelectPublicSpeakerTalkExecute opened. It stays set
        /// after the dialog closes.
        /// </summary>
        PublicTalksLocalSelectPublicTalkView PublicTalkPersonView;
        int _selectedLanguageGroupIndex;
        int _selectedDisplayWeekendScheduleIndex;
        List<SelectAssignmentPersonItem> _selectChairmanPersonsList, _selectWatchtowerReaderPersonsList, _selectCustom1PersonsList, _selectCustom2PersonsList;
        SelectAssignmentPersonItem _selectedChairmanPersonItem, _selectedWatchtowerReaderPersonItem, _selectedCustom1PersonItem;
        string _custom1PersonName;
        SelectAssignmentPersonItem _selectedCustom2PersonItem;
        string _custom2PersonName;
        SelectDutyPersonItem _selectedHospitalityItem;
        Assignment _selectedPublicSpeakerAssignment;
        bool _otherSpeakerSelected, _specialOutlineSelected;
        string _publicSpeakerSearchText;
        PublicSpeakerCongregation _selectedPublicSpeakerCongregation;
        Person _selectedPublicSpeaker;
        Outline _selectedOutline;
        string _visitingSpeakerName, _visitingSpeakerCongregation;
        string _specialTalkTheme;
        bool _filterBySelectedOutline;
        int _selectedPublicTalkOutlineFilter, _selectedGroupTypeIndex;
        int _selectedSwapToDateIndex, _selectedSwapFromDateIndex;
        int _selectedPastMonthIndex;
        Outline _selectedPastHistoryOutline;
        PublicSpeakerSharingStatus _sharingStatus;
        PublicSpeakerRequest _selectedPublicSpeakerRequest;
        string _selectedPublicSpeakerAvailabilityText;

        /// <summary>
        /// SetPublicSpeakerCongregationList treats the value "0001-0001" as matching every circuit,
        /// so this default lists congregations from all circuits until another circuit ID is
        /// chosen.
        /// </summary>
        string _selectedCircuitID = "0001-0001";
        ObservableCollection<DisplayWeekendSchedule> _publicTalkIncomingSchedule = new ObservableCollection<DisplayWeekendSchedule>();
        ObservableCollection<SelectDutyPersonItem> _hospitalityList = new ObservableCollection<SelectDutyPersonItem>();
        ObservableCollection<PublicSpeakerCongregation> _publicSpeakerCongregationList = new ObservableCollection<PublicSpeakerCongregation>();
        ObservableCollection<Person> _publicSpeakers = new ObservableCollection<Person>();
        /// <summary>
        /// Default week count passed to SetAutoAssign. Its loop runs while the date is on or before
        /// startDate plus 7 × weeks, so the default 3 covers the start weekend and the three after
        /// it, four weekends in all.
        /// </summary>
        int _autoAssignWeeks = 3;
        public bool AutoAssignChairman { get; set; } = true;
        public bool AutoAssignWatchtowerReader { get; set; } = true;
        public bool AutoAssignHospitality { get; set; } = true;
        List<string> _swapDatesDisplay = new List<string>();
        /// <summary>
        /// Year that the past-history lookups start on. With SelectedPastMonthIndex at 0, the
        /// history opens on January two years before the current year.
        /// </summary>
        int _selectedPastHistoryYear = DateTime.Now.Year - 2;
        /// <summary>
        /// Display names for the month picker. Position i holds month i + 1, the same offset that
        /// SelectedPastMonthIndex adds wherever it builds a date.
        /// </summary>
        public List<string> PastHistoryMonths { get; set; } = new List<string>();
        string _errorMessage = "";
        string _selectedRequestMessage = "";

        /// <summary>
        /// Keeps the shared data object that every lookup and edit below goes through. The schedule
        /// is not built here: PublicTalkIncomingSchedule stays empty until
        /// SetPublicTalkIncomingSchedule runs, either called directly or through a change of
        /// SelectedLanguageGroupIndex.
        /// </summary>
        public PublicTalkIncomingScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            // Stops at 12 because DateTimeFormat.MonthNames holds thirteen entries, the last one
            // empty for twelve-month calendars, so only real month names reach PastHistoryMonths.
            for (int i = 0; i < 12; i++)
            {
                PastHistoryMonths.Add(JWSchedulerDataObject.ProgramLanguageCultureInfo.DateTimeFormat.MonthNames[i]);
            }
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Switching language group rebuilds the whole schedule, because every assignment lookup
        /// filters on SelectedLanguageGroup?.ID. Setting the same index again does nothing, so the
        /// first build for index 0 has to come from a direct SetPublicTalkIncomingSchedule call.
        /// </summary>
        public int SelectedLanguageGroupIndex
        {
            get
            {
                return _selectedLanguageGroupIndex;
            }
            set
            {
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;
                    RaisePropertyChanged("SelectedLanguageGroupIndex");
                    RaisePropertyChanged("SelectedLanguageGroup");
                    SetPublicTalkIncomingSchedule();
                }
            }
        }
        /// <summary>
        /// ElementAtOrDefault yields null for an index past the end. Then SelectedLanguageGroup?.ID
        /// is null, and comparing it with an assignment's LanguageGroupID gives false, so no stored
        /// assignment matches and every row comes out blank. Records created in that state are
        /// written with LanguageGroupID -2 through the ?? -2 fallbacks.
        /// </summary>
        public OtherGroup SelectedLanguageGroup => JWSchedulerDataObject.LanguageGroupsWeekendMeeting.ElementAtOrDefault(SelectedLanguageGroupIndex);

        /// <summary>
        /// SetPublicTalkIncomingSchedule replaces this collection as a whole rather than editing it
        /// in place. Row objects read earlier, such as a previous SelectedDisplayWeekendSchedule,
        /// belong to the old collection after a rebuild.
        /// </summary>
        public ObservableCollection<DisplayWeekendSchedule> PublicTalkIncomingSchedule
        {
            get
            {
                return _publicTalkIncomingSchedule;
            }
            set
            {
                if (_publicTalkIncomingSchedule != value)
                {
                    _publicTalkIncomingSchedule = value;
                    RaisePropertyChanged("PublicTalkIncomingSchedule");
                }
            }
        }
        /// <summary>
        /// Selecting a different row loads that week. The setter ignores an unchanged value, so
        /// when a rebuild lands on the same index, SetDefaultSelectedDisplayWeekendScheduleIndex
        /// calls LoadSelectedWeek itself and the freshly built row still gets loaded.
        /// </summary>
        public int SelectedDisplayWeekendScheduleIndex
        {
            get
            {
                return _selectedDisplayWeekendScheduleIndex;
            }
            set
            {
                if (_selectedDisplayWeekendScheduleIndex != value)
                {
                    _selectedDisplayWeekendScheduleIndex = value;
                    RaisePropertyChanged("SelectedDisplayWeekendScheduleIndex");
                    LoadSelectedWeek();
                }
            }
        }

        /// <summary>
        /// Order matters here. The notices come first so SelectedDisplayWeekendSchedule is read
        /// again. SetSelectedPublicSpeakerAssignment then finds or creates this week's talk
        /// assignment, and only after that does RefreshDisplay raise the properties that read the
        /// week and its assignment.
        /// </summary>
        private void LoadSelectedWeek()
        {
            RaisePropertyChanged("SelectedDisplayWeekendSchedule");
            RaisePropertyChanged("CanSendEmailReminderConfirmationOrInvitation");

            SetSelectedPublicSpeakerAssignment();
            RefreshDisplay();
        }
        /// <summary>
        /// Gives null for -1, which FindIndex returns when a date is not among the rows, and for
        /// any index past the end. Every consumer below checks for null before reading Date or
        /// other fields.
        /// </summary>
        public DisplayWeekendSchedule SelectedDisplayWeekendSchedule
        {
            get
            {
                if (SelectedDisplayWeekendScheduleIndex < 0 || SelectedDisplayWeekendScheduleIndex >= PublicTalkIncomingSchedule.Count())
                {
                    return null;
                }
                else
                {
                    return PublicTalkIncomingSchedule[SelectedDisplayWeekendScheduleIndex];
                }
            }
        }

        public bool CanSendEmailReminderConfirmationOrInvitation
        {
            get
            {
                if (SelectedDisplayWeekendSchedule != null)
                {
                    // The cut-off is the Saturday that HelperMethods.GetNextWeekday returns for
                    // the moment six days ago, compared by date only, and rows before it give
                    // false. A row on or after it qualifies only when its PublicSpeaker text is
                    // not blank, so a week with no speaker, or no selected week at all, gives
                    // false.
                    if (SelectedDisplayWeekendSchedule.Date.Date >= HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday).Date)
                    {
                        return !string.IsNullOrWhiteSpace(SelectedDisplayWeekendSchedule.PublicSpeaker);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Index n of this list is the text of song n. Entry 0 is the empty string for no song, and
        /// entries 1 to 200 are "1" to "200", 201 items in all, which is why SelectedSongIndex can
        /// use the song number directly as the index.
        /// </summary>
        public List<string> SongList => Enumerable.Range(1, 200).Select(x => x.ToString()).Prepend(string.Empty).ToList();

        public List<SelectAssignmentPersonItem> SelectChairmanPersonsList
        {
            get
            {
                return _selectChairmanPersonsList;
            }
            set
            {
                if (_selectChairmanPersonsList != value)
                {
                    _selectChairmanPersonsList = value;
                    RaisePropertyChanged("SelectChairmanPersonsList");
                }
            }
        }
        public List<SelectAssignmentPersonItem> SelectWatchtowerReaderPersonsList
        {
            get
            {
                return _selectWatchtowerReaderPersonsList;
            }
            set
            {
                if (_selectWatchtowerReaderPersonsList != value)
                {
                    _selectWatchtowerReaderPersonsList = value;
                    RaisePropertyChanged("SelectWatchtowerReaderPersonsList");
                }
            }
        }
        public List<SelectAssignmentPersonItem> SelectCustom1PersonsList
        {
            get
            {
                return _selectCustom1PersonsList;
            }
            set
            {
                if (_selectCustom1PersonsList != value)
                {
                    _selectCustom1PersonsList = value;
                    RaisePropertyChanged("SelectCustom1PersonsList");
                }
            }
        }
        public List<SelectAssignmentPersonItem> SelectCustom2PersonsList
        {
            get
            {
                return _selectCustom2PersonsList;
            }
            set
            {
                if (_selectCustom2PersonsList != value)
                {
                    _selectCustom2PersonsList = value;
                    RaisePropertyChanged("SelectCustom2PersonsList");
                }
            }
        }
        public ObservableCollection<SelectDutyPersonItem> HospitalityList
        {
            get
            {
                return _hospitalityList;
            }
            set
            {
                if (_hospitalityList != value)
                {
                    _hospitalityList = value;
                    RaisePropertyChanged("HospitalityList");
                }
            }
        }
        /// <summary>
        /// 0 = no song; 1 = Song 1; 2 = Song 2...etc
        /// </summary>
        public int SelectedSongIndex
        {
            get
            {
                if (SelectedDisplayWeekendSchedule == null || SelectedDisplayWeekendSchedule.Song == null)
                {
                    return 0;
                }
                else
                {
                    return (int)SelectedDisplayWeekendSchedule.Song;
                }
            }
            set
            {
                // Writes only on a real change: a stored song that differs from value, or no song
                // and a nonzero value. For example, Song null with value 0 does nothing, Song 12
                // with value 0 stores null, and Song null with value 5 stores 5. With no selected
                // week nothing happens.
                if (SelectedDisplayWeekendSchedule != null && ((SelectedDisplayWeekendSchedule.Song != null && SelectedDisplayWeekendSchedule.Song != value) || (SelectedDisplayWeekendSchedule.Song == null && value != 0)))
                {
                    // Set before the rebuild so that SetDefaultSelectedDisplayWeekendScheduleIndex
                    // reselects this same week instead of jumping to the upcoming Saturday.
                    UpdatedDate = SelectedDisplayWeekendSchedule.Date;

                    if (value == 0)
                    {
                        SelectedDisplayWeekendSchedule.Song = null;
                    }
                    else
                    {
                        SelectedDisplayWeekendSchedule.Song = value;
                    }
                    // The stored value is written here; the row edit above lasts only until the
                    // rebuild below replaces all rows. If the week has no local public talk
                    // assignment, nothing is stored and the rebuilt row shows no song.
                    UpdateAssignmentSong(SelectedDisplayWeekendSchedule.Date, value);

                    SetPublicTalkIncomingSchedule();

                    // Raised after the rebuild so the binding reads the song again from the newly
                    // selected row, whose value now comes from the stored assignment.
                    RaisePropertyChanged("SelectedSongIndex");
                }
            }
        }
        public bool CanSelectSong
        {
            get
            {
                // SetPublicTalkIncomingSchedule gives rows without a talk assignment an empty
                // PublicSpeaker string, so this stays false until a speaker is set.
                return SelectedDisplayWeekendSchedule != null && SelectedDisplayWeekendSchedule.PublicSpeaker != "";
            }
        }

        public bool SpeakerConfirmed
        {
            get
            {
                return SelectedDisplayWeekendSchedule != null && SelectedDisplayWeekendSchedule.SpeakerConfirmed;
            }
            set
            {
                // Same pattern as SelectedSongIndex. It writes only when the flag changes, stores
                // it on the week's local public talk assignment, and rebuilds so the row shows the
                // stored value; a week without that assignment shows false again after the
                // rebuild.
                if (SelectedDisplayWeekendSchedule != null && SelectedDisplayWeekendSchedule.SpeakerConfirmed != value)
                {
                    UpdatedDate = SelectedDisplayWeekendSchedule.Date;

                    UpdateSpeakerConfirmed(SelectedDisplayWeekendSchedule.Date, value);

                    SetPublicTalkIncomingSchedule();

                    RaisePropertyChanged("SpeakerConfirmed");
                }
            }
        }

        public SelectAssignmentPersonItem SelectedChairmanPersonItem
        {
            get
            {
                return _selectedChairmanPersonItem;
            }
            set
            {
                if (_selectedChairmanPersonItem != value)
                {
                    _selectedChairmanPersonItem = value;
                    RaisePropertyChanged("SelectedChairmanPersonItem");
                }
            }
        }

        public SelectAssignmentPersonItem SelectedWatchtowerReaderPersonItem
        {
            get
            {
                return _selectedWatchtowerReaderPersonItem;
            }
            set
            {
                if (_selectedWatchtowerReaderPersonItem != value)
                {
                    _selectedWatchtowerReaderPersonItem = value;
                    RaisePropertyChanged("SelectedWatchtowerReaderPersonItem");
                }
            }
        }

        public SelectAssignmentPersonItem SelectedCustom1PersonItem
        {
            get
            {
                return _selectedCustom1PersonItem;
            }
            set
            {
                if (_selectedCustom1PersonItem != value)
                {
                    _selectedCustom1PersonItem = value;
                    RaisePropertyChanged("SelectedCustom1PersonItem");
                    // Custom1PersonNotSelected is computed from this item, so its notice has to
                    // follow every change here or bindings on it keep the old value.
                    RaisePropertyChanged("Custom1PersonNotSelected");
                }
            }
        }
        /// <summary>
        /// True when no listed person is chosen for the first custom assignment.
        /// SelectOtherWeekendPersonsExecute then uses Custom1PersonName instead, if it is not
        /// blank.
        /// </summary>
        public bool Custom1PersonNotSelected => SelectedCustom1PersonItem == null;

        public string Custom1PersonName
        {
            get
            {
                return _custom1PersonName;
            }
            set
            {
                if (_custom1PersonName != value)
                {
                    _custom1PersonName = value;
                    RaisePropertyChanged("Custom1PersonName");
                    RaisePropertyChanged("NoCustom1PersonName");
                }
            }
        }
        /// <summary>
        /// Uses IsNullOrWhiteSpace, the same test SelectOtherWeekendPersonsExecute applies before
        /// storing a free-text name, so a name made only of spaces counts as no name in both
        /// places.
        /// </summary>
        public bool NoCustom1PersonName => string.IsNullOrWhiteSpace(Custom1PersonName);

        public SelectAssignmentPersonItem SelectedCustom2PersonItem
        {
            get
            {
                return _selectedCustom2PersonItem;
            }
            set
            {
                if (_selectedCustom2PersonItem != value)
                {
                    _selectedCustom2PersonItem = value;
                    RaisePropertyChanged("SelectedCustom2PersonItem");
                    RaisePropertyChanged("Custom2PersonNotSelected");
                }
            }
        }
        public bool Custom2PersonNotSelected => SelectedCustom2PersonItem == null;

        public string Custom2PersonName
        {
            get
            {
                return _custom2PersonName;
            }
            set
            {
                if (_custom2PersonName != value)
                {
                    _custom2PersonName = value;
                    RaisePropertyChanged("Custom2PersonName");
                    RaisePropertyChanged("NoCustom2PersonName");
                }
            }
        }
        public bool NoCustom2PersonName => string.IsNullOrWhiteSpace(Custom2PersonName);

        public SelectDutyPersonItem SelectedHospitalityItem
        {
            get
            {
                return _selectedHospitalityItem;
            }
            set
            {
                if (_selectedHospitalityItem != value)
                {
                    _selectedHospitalityItem = value;
                    RaisePropertyChanged("SelectedHospitalityItem");
                }
            }
        }

        public List<Assignment> AssignmentHistoryList
        {
            get
            {
                // Returns assignments of every type for the chosen history month and year in the
                // selected language group. SelectedPastMonthIndex is zero-based, so index 2 with
                // year Y matches dates in March of Y.
                return JWSchedulerDataObject.Assignments.Where(x => x.Date.Year == SelectedPastHistoryYear && x.Date.Month == SelectedPastMonthIndex + 1 && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList();
            }
        }
        /// <summary>
        /// The week to reselect after the next rebuild. Each edit sets it before calling
        /// SetPublicTalkIncomingSchedule, and ProcessSendRequest also uses it as the date of the
        /// new talk assignment, so it must hold the week the speaker dialog was opened for. Nothing
        /// in this class sets it back to null.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// The stored local public talk assignment for the selected week, found or created by
        /// SetSelectedPublicSpeakerAssignment. The OK button writes its fields directly, so when it
        /// was found in JWSchedulerDataObject.Assignments the edits land on that stored object.
        /// </summary>
        public Assignment SelectedPublicSpeakerAssignment
        {
            get
            {
                return _selectedPublicSpeakerAssignment;
            }
            set
            {
                if (_selectedPublicSpeakerAssignment != value)
                {
                    _selectedPublicSpeakerAssignment = value;
                    RaisePropertyChanged("SelectedPublicSpeakerAssignment");
                }
            }
        }
        public bool OtherSpeakerSelected
        {
            get
            {
                return _otherSpeakerSelected;
            }
            set
            {
                // Switches between a listed speaker and a typed visiting speaker, and keeps the
                // two exclusive. Turning it on clears the selected congregation and speaker;
                // turning it off clears both visiting-speaker texts. The clearing runs only when
                // the flag actually changes.
                if (_otherSpeakerSelected != value)
                {
                    _otherSpeakerSelected = value;
                    RaisePropertyChanged("OtherSpeakerSelected");
                    if (value)
                    {
                        SelectedPublicSpeakerCongregation = null;
                        SelectedPublicSpeaker = null;
                    }
                    else
                    {
                        VisitingSpeakerName = VisitingSpeakerCongregation = "";
                    }
                }
            }
        }
        public bool SpecialOutlineSelected
        {
            get
            {
                return _specialOutlineSelected;
            }
            set
            {
                // Same pattern for the talk, where a special theme and a numbered outline exclude
                // each other. Turning it on clears SelectedOutline and turning it off clears
                // SpecialTalkTheme; only a real change triggers either.
                if (_specialOutlineSelected != value)
                {
                    _specialOutlineSelected = value;
                    RaisePropertyChanged("SpecialOutlineSelected");
                    if (value)
                    {
                        SelectedOutline = null;
                    }
                    else
                    {
                        SpecialTalkTheme = "";
                    }
                }
            }
        }

        public string PublicSpeakerSearchText
        {
            get
            {
                return _publicSpeakerSearchText;
            }
            set
            {
                // Each change of text filters both lists again. The congregation list is rebuilt
                // first, and SetPublicSpeakers then filters the speakers of whatever congregation
                // is still selected, even if that congregation has dropped out of the rebuilt
                // list.
                if (_publicSpeakerSearchText != value)
                {
                    _publicSpeakerSearchText = value;
                    RaisePropertyChanged("PublicSpeakerSearchText");

                    SetPublicSpeakerCongregationList();
                    SetPublicSpeakers();
                }
            }
        }
        public PublicSpeakerCongregation SelectedPublicSpeakerCongregation
        {
            get
            {
                return _selectedPublicSpeakerCongregation;
            }
            set
            {
                if (_selectedPublicSpeakerCongregation != value)
                {
                    _selectedPublicSpeakerCongregation = value;
                    RaisePropertyChanged("SelectedPublicSpeakerCongregation");
                    // Refilling PublicSpeakers here, before any speaker is chosen, is what lets
                    // SetPublicTalkExisting look up the stored speaker in PublicSpeakers right
                    // after it sets the congregation. ShowSharingView depends on this
                    // congregation, so its notice follows.
                    SetPublicSpeakers();
                    RaisePropertyChanged("ShowSharingView");
                }
            }
        }
        public Person SelectedPublicSpeaker
        {
            get
            {
                return _selectedPublicSpeaker;
            }
            set
            {
                if (_selectedPublicSpeaker != value)
                {
                    _selectedPublicSpeaker = value;
                    RaisePropertyChanged("SelectedPublicSpeaker");
                    // The availability text and colour and the request status text and colour are
                    // all computed from the selected speaker, so each gets a notice.
                    RaisePropertyChanged("SelectedPublicSpeakerAvailabilityStatusText");
                    RaisePropertyChanged("SelectedPublicSpeakerAvailabilityStatusColor");
                    RaisePropertyChanged("SelectedRequestStatusText");
                    RaisePropertyChanged("SelectedRequestStatusColor");

                    // History filter 1 shows the outlines the selected speaker can give, so the
                    // history is refreshed only in that mode and only for a non-null speaker;
                    // clearing the speaker leaves the last list on screen.
                    if (value != null && SelectedPublicTalkOutlineFilter == 1)
                    {
                        RaisePropertyChanged("CongregationPublicTalkHistory");
                    }
                }
            }
        }
        public Outline SelectedOutline
        {
            get
            {
                return _selectedOutline;
            }
            set
            {
                if (_selectedOutline != value)
                {
                    _selectedOutline = value;
                    RaisePropertyChanged("SelectedOutline");
                    // With outline filtering on, a new outline changes which congregations and
                    // speakers qualify, so both lists are rebuilt.
                    if (FilterBySelectedOutline)
                    {
                        SetPublicSpeakerCongregationList();
                        SetPublicSpeakers();
                    }

                    // An outline whose Notes differ from "" opens a modal dialog showing them.
                    // This also happens when SetPublicTalkExisting assigns an existing outline, so
                    // loading such a week shows the notes before the speaker dialog opens.
                    if (value != null && value.Notes != "")
                    {
                        // Dispatcher.Invoke runs the dialog on the UI thread and returns only
                        // after it closes, so the setter waits until the user dismisses it.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            CustomMessageInformationBig customMessageInformationBig = new CustomMessageInformationBig(value.DisplayName, value.Notes)
                            {
                                Owner = Application.Current.MainWindow,
                                DataContext = this
                            };
                            customMessageInformationBig.ShowDialog();
                        }));
                    }
                }
            }
        }

        public string VisitingSpeakerName
        {
            get
            {
                return _visitingSpeakerName;
            }
            set
            {
                if (_visitingSpeakerName != value)
                {
                    _visitingSpeakerName = value;
                    RaisePropertyChanged("VisitingSpeakerName");
                }
            }
        }

        public string VisitingSpeakerCongregation
        {
            get
            {
                return _visitingSpeakerCongregation;
            }
            set
            {
                if (_visitingSpeakerCongregation != value)
                {
                    _visitingSpeakerCongregation = value;
                    RaisePropertyChanged("VisitingSpeakerCongregation");
                }
            }
        }

        public string DisplayDate
        {
            get
            {
                // Rows are keyed by Saturday. SaturdayDateToCongregationWeekendMeetingDateTime
                // moves that date to the congregation's own meeting day, which is then formatted
                // with the DateFormat from settings. The text is empty when no week is selected.
                return SelectedDisplayWeekendSchedule == null ? "" : SelectedDisplayWeekendSchedule.Date.SaturdayDateToCongregationWeekendMeetingDateTime(JWSchedulerDataObject.Congregation).ToString(JWSchedulerDataObject.Settings.DateFormat);
            }
        }

        /// <summary>
        /// Looks up an event for the selected week, passing -2 when no language group is selected,
        /// the same fallback used when writing assignments.
        /// </summary>
        public CongregationEvent SpecialEvent => SelectedDisplayWeekendSchedule == null ? null : JWSchedulerDataObject.GetEventThisWeekend(SelectedDisplayWeekendSchedule.Date, SelectedLanguageGroup?.ID ?? -2);
        /// <summary>
        /// Shows the event type's program-language name in brackets, taken from
        /// ProgramUI.EventTypes at the position EventTypeToIndex gives. The text is empty when
        /// there is no event.
        /// </summary>
        public string SpecialEventName => SpecialEvent == null ? "" : $"({JWSchedulerDataObject.ProgramUI.EventTypes[JWSchedulerDataObject.EventTypeToIndex(SpecialEvent.Type)]})";
        public bool IsCOEvent => SpecialEvent != null && SpecialEvent.Type == EventTypes.CircuitOverseer;

        public string SelectedCircuitID
        {
            get
            {
                return _selectedCircuitID;
            }
            set
            {
                if (_selectedCircuitID != value)
                {
                    _selectedCircuitID = value;
                    RaisePropertyChanged("SelectedCircuitID");
                    // Only the congregation list follows a circuit change; PublicSpeakers keeps
                    // the selected congregation's speakers until that selection changes.
                    SetPublicSpeakerCongregationList();
                }
            }
        }

        public ObservableCollection<PublicSpeakerCongregation> PublicSpeakerCongregationList
        {
            get
            {
                return _publicSpeakerCongregationList;
            }
            set
            {
                if (_publicSpeakerCongregationList != value)
                {
                    _publicSpeakerCongregationList = value;
                    RaisePropertyChanged("PublicSpeakerCongregationList");
                }
            }
        }
        /// <summary>
        /// Rebuilds the congregation list in place from PublicSpeakerCongregationsWithSelf, which
        /// includes the user's own congregation. A congregation stays only if it passes the circuit
        /// test and, when they are active, the outline and search filters; each of these asks
        /// whether at least one of its speakers qualifies.
        /// </summary>
        private void SetPublicSpeakerCongregationList()
        {
            PublicSpeakerCongregationList.Clear();

            // Null entries are dropped, and the circuit value "0001-0001" admits every circuit.
            // Ordering by descending ID == own ID puts the own congregation first, because true
            // sorts after false and the order is reversed. The rest follow by name, so the list
            // reads: own congregation, then A, then B.
            foreach (PublicSpeakerCongregation publicSpeakerCongregation in JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf.Where(x => x != null && (x.CircuitID == SelectedCircuitID || SelectedCircuitID == "0001-0001")).OrderByDescending(x => x.ID == JWSchedulerDataObject.Congregation.ID).ThenBy(x => x.Name))
            {
                // Filter by selected Outline: skip congregations with no public speakers that can give that outline
                if (FilterBySelectedOutline && SelectedOutline != null)
                {
                    // The own congregation's speakers are Persons flagged UseForPublicTalksLocal;
                    // other congregations' speakers are PublicSpeakers records matched on
                    // CongregationID. For example, outline 15 keeps congregation X only if one of
                    // its speakers lists 15 in PublicTalkNumbersCanGive.
                    if (publicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID)
                    {
                        if (!JWSchedulerDataObject.Persons.Any(x => x.UseForPublicTalksLocal && x.PublicTalkNumbersCanGive.Contains(SelectedOutline.Number)))
                        {
                            continue;
                        }
                    }
                    else if (!JWSchedulerDataObject.PublicSpeakers.Any(x => x.CongregationID == publicSpeakerCongregation.ID && x.PublicTalkNumbersCanGive.Contains(SelectedOutline.Number)))
                    {
                        continue;
                    }
                }

                // Filter by Search Text
                if (!string.IsNullOrWhiteSpace(PublicSpeakerSearchText))
                {
                    if (publicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID)
                    {
                        // Matching is a case-insensitive substring test on DisplayName or
                        // FullName, done by upper-casing both sides. The text "ann" therefore
                        // keeps a congregation that has a speaker whose full name contains "ANN"
                        // in any letter case.
                        if (!JWSchedulerDataObject.Persons.Any(x => x.UseForPublicTalksLocal && (x.DisplayName.ToUpper().Contains(PublicSpeakerSearchText.ToUpper()) || x.FullName.ToUpper().Contains(PublicSpeakerSearchText.ToUpper()))))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (!JWSchedulerDataObject.PublicSpeakers.Any(x => x.CongregationID == publicSpeakerCongregation.ID && (x.DisplayName.ToUpper().Contains(PublicSpeakerSearchText.ToUpper()) || x.FullName.ToUpper().Contains(PublicSpeakerSearchText.ToUpper()))))
                        {
                            continue;
                        }
                    }
                }

                PublicSpeakerCongregationList.Add(publicSpeakerCongregation);
            }
        }

        public ObservableCollection<Person> PublicSpeakers
        {
            get
            {
                return _publicSpeakers;
            }
            set
            {
                if (_publicSpeakers != value)
                {
                    _publicSpeakers = value;
                    RaisePropertyChanged("PublicSpeakers");
                }
            }
        }
        /// <summary>
        /// Builds the speaker list for the selected congregation, then narrows it by outline and by
        /// search text with the same rules as SetPublicSpeakerCongregationList. With no
        /// congregation selected, the result is empty.
        /// </summary>
        private void SetPublicSpeakers()
        {
            PublicSpeakers.Clear();

            List<Person> speakerList = new List<Person>();

            if (SelectedPublicSpeakerCongregation != null)
            {
                if (SelectedPublicSpeakerCongregation.ID == JWSchedulerDataObject.Congregation.ID)
                {
                    // For the own congregation, local persons count if they are flagged for talks
                    // away or for local talks. Both branches sort speakers by last name.
                    speakerList = JWSchedulerDataObject.PersonsListHere.Where(x => x.UseForPublicTalksAway || x.UseForPublicTalksLocal).OrderBy(x => x.LastName).ToList();
                }
                else
                {
                    speakerList = JWSchedulerDataObject.PublicSpeakers.Where(x => x.CongregationID == SelectedPublicSpeakerCongregation.ID).OrderBy(x => x.LastName).ToList();
                }

                if (FilterBySelectedOutline && SelectedOutline != null)
                {
                    speakerList = speakerList.Where(x => x.PublicTalkNumbersCanGive.Contains(SelectedOutline.Number)).ToList();
                }

                if (!string.IsNullOrWhiteSpace(PublicSpeakerSearchText))
                {
                    speakerList = speakerList.Where(x => x.DisplayName.ToUpper().Contains(PublicSpeakerSearchText.ToUpper()) || x.FullName.ToUpper().Contains(PublicSpeakerSearchText.ToUpper())).ToList();
                }
            }
            // The old collection is emptied first and then replaced with a new one built from the
            // filtered list. The setter raises PublicSpeakers so that bindings pick up the new
            // object.
            PublicSpeakers = speakerList.ToObservableCollection();
        }

        public string SpecialTalkTheme
        {
            get
            {
                return _specialTalkTheme;
            }
            set
            {
                if (_specialTalkTheme != value)
                {
                    _specialTalkTheme = value;
                    RaisePropertyChanged("SpecialTalkTheme");
                }
            }
        }

        public List<Outline> CongregationPublicTalkHistory
        {
            get
            {
                // ToList copies the list but not the Outline objects. The LastGiven and
                // LastGivenName written below therefore stay on the shared outlines after the
                // getter returns. They are cleared first, so each call reflects only the selected
                // group's assignments; the loop then only moves LastGiven later.
                List<Outline> congregationPublicTalkHistory = JWSchedulerDataObject.ProgramLanguageOutlines.ToList();
                foreach (Outline historyOutline in congregationPublicTalkHistory)
                {
                    historyOutline.LastGiven = null;
                    historyOutline.LastGivenName = "";
                }

                // Only local public talk assignments of the selected group count, and each outline
                // keeps the latest date seen. For example, outline 30 given on two dates ends with
                // the later date and the last name of that later speaker, whatever order the
                // assignments come in.
                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList())
                {
                    Outline outline = congregationPublicTalkHistory.FirstOrDefault(x => x.Number == assignment.OutlineNumber);
                    if (outline != null)
                    {
                        if (outline.LastGiven == null || outline.LastGiven < assignment.Date)
                        {
                            outline.LastGiven = assignment.Date;
                            // Speakers of the own congregation are looked up as persons; others
                            // are looked up as public speakers, with the assignment passed along.
                            outline.LastGivenName = assignment.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID ? JWSchedulerDataObject.GetPersonLastName(assignment.SpeakerID) : JWSchedulerDataObject.GetPublicSpeakerLastName(assignment.SpeakerID, assignment);
                        }
                    }
                }

                // Filter values above 1 keep outlines last given on or before now minus (filter −
                // 1) years; filter 3 keeps those last given two or more years ago. An outline
                // never given has a null LastGiven, and a lifted <= with null is false, so it is
                // left out of this list.
                if (SelectedPublicTalkOutlineFilter > 1)
                {
                    return congregationPublicTalkHistory.Where(x => x.LastGiven <= DateTime.Now.AddYears(1 - SelectedPublicTalkOutlineFilter)).ToList();
                }
                else if (SelectedPublicTalkOutlineFilter == 1 && SelectedPublicSpeaker != null)
                {
                    // Filter 1 with a speaker keeps only the outlines whose numbers the speaker
                    // lists. Filter 1 without a speaker, and filter 0, fall through to the full
                    // list.
                    return congregationPublicTalkHistory.Where(x => SelectedPublicSpeaker.PublicTalkNumbersCanGive.Any(y => y == x.Number)).ToList();
                }

                return congregationPublicTalkHistory;
            }
        }
        public bool FilterBySelectedOutline
        {
            get
            {
                return _filterBySelectedOutline;
            }
            set
            {
                if (_filterBySelectedOutline != value)
                {
                    _filterBySelectedOutline = value;
                    RaisePropertyChanged("FilterBySelectedOutline");
                    // Turning the filter on or off changes which congregations and speakers
                    // qualify for SelectedOutline, so both lists are rebuilt.
                    SetPublicSpeakerCongregationList();
                    SetPublicSpeakers();
                }
            }
        }
        /// <summary>
        /// Chooses the mode that CongregationPublicTalkHistory uses: 0 shows all outlines, 1 shows
        /// the outlines the selected speaker can give, and values above 1 show outlines not given
        /// within the last (value − 1) years.
        /// </summary>
        public int SelectedPublicTalkOutlineFilter
        {
            get
            {
                return _selectedPublicTalkOutlineFilter;
            }
            set
            {
                if (_selectedPublicTalkOutlineFilter != value)
                {
                    _selectedPublicTalkOutlineFilter = value;
                    RaisePropertyChanged("SelectedPublicTalkOutlineFilter");
                    RaisePropertyChanged("CongregationPublicTalkHistory");
                }
            }
        }

        public int SelectedGroupTypeIndex
        {
            get
            {
                return _selectedGroupTypeIndex;
            }
            set
            {
                if (_selectedGroupTypeIndex != value)
                {
                    _selectedGroupTypeIndex = value;
                    RaisePropertyChanged("SelectedGroupTypeIndex");
                    RaisePropertyChanged("HospitalityAssignedToType");

                    // Rebuilds the hospitality choices for the new type and clears the selection,
                    // because a person ID and a group ID cannot stand in for each other.
                    SelectedGroupTypeIndexUpdated();
                }
            }
        }
        /// <summary>
        /// The index is cast straight to DutyAssignedToTypes, so the picker's item order must
        /// follow the enum's numeric values. SetDefaultHospitality writes (int)AssignTo back into
        /// the index with the same mapping.
        /// </summary>
        public DutyAssignedToTypes HospitalityAssignedToType => (DutyAssignedToTypes)SelectedGroupTypeIndex;

        /// <summary>
        /// The week counts from 1 to 12 offered by the auto-assign dialog.
        /// </summary>
        public List<int> AutoAssignWeeksAvailable => Enumerable.Range(1, 12).ToList();
        public int AutoAssignWeeks
        {
            get
            {
                return _autoAssignWeeks;
            }
            set
            {
                if (_autoAssignWeeks != value)
                {
                    _autoAssignWeeks = value;
                    RaisePropertyChanged("AutoAssignWeeks");
                }
            }
        }

        public bool AutoAssignCustom1 { get; set; }
        public bool AutoAssignCustom2 { get; set; }

        /// <summary>
        /// Display texts for the swap pickers, filled by SwapExecute. Position i matches position i
        /// of the local swapDates list there, so the two selected indexes map straight back to
        /// dates.
        /// </summary>
        public List<string> SwapDatesDisplay
        {
            get
            {
                return _swapDatesDisplay;
            }
            set
            {
                if (_swapDatesDisplay != value)
                {
                    _swapDatesDisplay = value;
                    RaisePropertyChanged("SwapDatesDisplay");
                }
            }
        }
        public int SelectedSwapToDateIndex
        {
            get
            {
                return _selectedSwapToDateIndex;
            }
            set
            {
                if (_selectedSwapToDateIndex != value)
                {
                    _selectedSwapToDateIndex = value;
                    RaisePropertyChanged("SelectedSwapToDateIndex");
                }
            }
        }
        public int SelectedSwapFromDateIndex
        {
            get
            {
                return _selectedSwapFromDateIndex;
            }
            set
            {
                if (_selectedSwapFromDateIndex != value)
                {
                    _selectedSwapFromDateIndex = value;
                    RaisePropertyChanged("SelectedSwapFromDateIndex");
                }
            }
        }

        public int SelectedPastHistoryYear
        {
            get
            {
                return _selectedPastHistoryYear;
            }
            set
            {
                if (_selectedPastHistoryYear != value)
                {
                    _selectedPastHistoryYear = value;
                    RaisePropertyChanged("SelectedPastHistoryYear");
                    // PastHistoryList and DisplayPastHistoryDate are computed from the year and
                    // month, so both are refreshed here and in the month setter.
                    RaisePropertyChanged("PastHistoryList");
                    RaisePropertyChanged("DisplayPastHistoryDate");
                }
            }
        }
        public int SelectedPastMonthIndex
        {
            get
            {
                return _selectedPastMonthIndex;
            }
            set
            {
                if (_selectedPastMonthIndex != value)
                {
                    _selectedPastMonthIndex = value;
                    RaisePropertyChanged("SelectedPastMonthIndex");
                    RaisePropertyChanged("PastHistoryList");
                    RaisePropertyChanged("DisplayPastHistoryDate");
                }
            }
        }
        public Outline SelectedPastHistoryOutline
        {
            get
            {
                return _selectedPastHistoryOutline;
            }
            set
            {
                if (_selectedPastHistoryOutline != value)
                {
                    _selectedPastHistoryOutline = value;
                    RaisePropertyChanged("SelectedPastHistoryOutline");
                }
            }
        }
        /// <summary>
        /// Outline number typed into the past-history dialog; AddPublicTalkGiven is enabled only
        /// while it is above zero.
        /// </summary>
        public int PublicTalkHistoryNumber { get; set; }

        /// <summary>
        /// Program-language outlines that were given as local public talks in the chosen month and
        /// year for the selected group. An outline given twice that month appears once, because the
        /// outline list is filtered rather than the assignments listed.
        /// </summary>
        public List<Outline> PastHistoryList => JWSchedulerDataObject.ProgramLanguageOutlines.Where(y => JWSchedulerDataObject.Assignments.Where(x => x.Date.Month == SelectedPastMonthIndex + 1 && x.Date.Year == SelectedPastHistoryYear && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList().Any(z => z.OutlineNumber == y.Number)).ToList();
        /// <summary>
        /// Builds the first day of the chosen month and formats it with the current culture's month
        /// name; SelectedPastMonthIndex 0 with year Y gives January Y.
        /// </summary>
        public string DisplayPastHistoryDate => new DateTime(SelectedPastHistoryYear, SelectedPastMonthIndex + 1, 1).ToString("MMMM yyyy");



        /// <summary>
        /// Set to Connecting while ProcessSendRequest or ProcessCancelRequest waits for the sharing
        /// connector, then to the status the connector returns; ErrorMessage takes the text
        /// returned with it.
        /// </summary>
        public PublicSpeakerSharingStatus SharingStatus
        {
            get
            {
                return _sharingStatus;
            }
            set
            {
                if (_sharingStatus != value)
                {
                    _sharingStatus = value;
                    RaisePropertyChanged("SharingStatus");
                }
            }
        }
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        public PublicSpeakerRequest SelectedPublicSpeakerRequest
        {
            get
            {
                return _selectedPublicSpeakerRequest;
            }
            set
            {
                if (_selectedPublicSpeakerRequest != value)
                {
                    _selectedPublicSpeakerRequest = value;
                    RaisePropertyChanged("SelectedPublicSpeakerRequest");
                    RaisePropertyChanged("NoPendingRequest");
                    RaisePropertyChanged("SelectedRequestStatusText");
                    RaisePropertyChanged("SelectedRequestStatusColor");
                }
            }
        }
        /// <summary>
        /// True only for a congregation other than the user's own whose Shared flag is set. The
        /// same three conditions make the OK button warn when no request has been sent.
        /// </summary>
        public bool ShowSharingView => SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID && SelectedPublicSpeakerCongregation.Shared;

        /// <summary>
        /// A request counts as pending whenever a request object is selected. ClearPerson and
        /// ClearOutline stay disabled while one is, so the fields sent with it are not cleared.
        /// </summary>
        public bool NoPendingRequest => SelectedPublicSpeakerRequest == null;
        public string SelectedPublicSpeakerAvailabilityText
        {
            get
            {
                return _selectedPublicSpeakerAvailabilityText;
            }
            set
            {
                if (_selectedPublicSpeakerAvailabilityText != value)
                {
                    _selectedPublicSpeakerAvailabilityText = value;
                    RaisePropertyChanged("SelectedPublicSpeakerAvailabilityText");
                }
            }
        }
        public string SelectedPublicSpeakerAvailabilityStatusText
        {
            get
            {
                if (SelectedPublicSpeaker != null)
                {
                    // The speaker counts as not available when any unavailable period contains the
                    // selected week's date, with both ends inclusive.
                    if (SelectedPublicSpeaker.UnavailablePeriods.Any(x => x.FromDate <= SelectedDisplayWeekendSchedule.Date && SelectedDisplayWeekendSchedule.Date <= x.ToDate))
                    {
                        return JWSchedulerDataObject.ProgramUI.NotAvailable;
                    }
                    return JWSchedulerDataObject.ProgramUI.Available;
                }
                return "";
            }
        }
        /// <summary>
        /// The colour is derived from the status text, so it turns red only when that text equals
        /// ProgramUI.NotAvailable.
        /// </summary>
        public Brush SelectedPublicSpeakerAvailabilityStatusColor => SelectedPublicSpeakerAvailabilityStatusText == JWSchedulerDataObject.ProgramUI.NotAvailable ? Brushes.Red : Brushes.Black;

        /// <summary>
        /// Plain properties that raise no change notice. SendRequestExecute and
        /// CancelRequestExecute set them before the confirm dialog is created, so a view bound to
        /// them gets the values when it binds.
        /// </summary>
        public string SelectedRequestHeading { get; set; }
        public string SelectedRequestSummary { get; set; }

        public string SelectedRequestMessage
        {
            get
            {
                return _selectedRequestMessage;
            }
            set
            {
                if (_selectedRequestMessage != value)
                {
                    _selectedRequestMessage = value;
                    RaisePropertyChanged("SelectedRequestMessage");
                }
            }
        }

        public string SelectedRequestStatusText
        {
            get
            {
                if (SelectedPublicSpeaker != null)
                {
                    // A selected speaker with no request shows NotRequested. Otherwise the request
                    // status enum's numeric value indexes ProgramUI.PublicSpeakerRequestStatus, so
                    // that array must follow the enum order.
                    return SelectedPublicSpeakerRequest == null ? JWSchedulerDataObject.ProgramUI.NotRequested : JWSchedulerDataObject.ProgramUI.PublicSpeakerRequestStatus[(int)SelectedPublicSpeakerRequest.Status];
                }
                return "";
            }
        }
        public Brush SelectedRequestStatusColor
        {
            get
            {
                if (SelectedPublicSpeaker != null && SelectedPublicSpeakerRequest != null)
                {
                    // Requested shows dark orange and Approved dark green. Every other status, and
                    // the case of no speaker or no request, shows black.
                    if (SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Requested)
                    {
                        return Brushes.DarkOrange;
                    }
                    else if (SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Approved)
                    {
                        return Brushes.DarkGreen;
                    }
                }
                return Brushes.Black;
            }
        }
















        /// <summary>
        /// Each read creates a new RelayCommand around the same two methods; the command holds no
        /// state of its own.
        /// </summary>
        public ICommand SelectPublicSpeakerTalk
        {
            get
            {
                return new MicroMvvm.RelayCommand(SelectPublicSpeakerTalkExecute, CanSelectPublicSpeakerTalkExecute);
            }
        }
        bool CanSelectPublicSpeakerTalkExecute()
        {
            // Needs a selected week, its talk assignment and edit access. For a user without edit
            // access, a week with no stored talk assignment has none, because
            // SetSelectedPublicSpeakerAssignment creates a blank one only for editors.
            return SelectedDisplayWeekendSchedule != null && SelectedPublicSpeakerAssignment != null && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }
        public void SelectPublicSpeakerTalkExecute()
        {
            // UpdatedDate is set first so that the rebuild after OK, or after a sent request,
            // returns to this week. The congregation list is refreshed before
            // SetPublicTalkExisting so the stored congregation and speaker are selected against
            // current data.
            UpdatedDate = SelectedDisplayWeekendSchedule.Date;
            SetPublicSpeakerCongregationList();
            SetPublicTalkExisting();

            PublicTalkPersonView = new PublicTalksLocalSelectPublicTalkView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            // ShowDialog blocks until the window closes. SelectPublicTalkPersonOKButtonExecute
            // closes it after writing the assignment.
            PublicTalkPersonView.ShowDialog();
            // The request is cleared whether or not OK was pressed; the next SetPublicTalkExisting
            // reloads it from the assignment's RequestID.
            SelectedPublicSpeakerRequest = null;
        }
        public ICommand SelectPublicTalkPersonOKButton
        {
            get
            {
                return new MicroMvvm.RelayCommand(SelectPublicTalkPersonOKButtonExecute);
            }
        }
        /// <summary>
        /// Copies the dialog's selections onto SelectedPublicSpeakerAssignment field by field,
        /// rebuilds the schedule, then clears the selections for the next week. Each field is
        /// written in both branches, so a cleared selection also clears the stored value.
        /// </summary>
        void SelectPublicTalkPersonOKButtonExecute()
        {
            // A speaker from another shared congregation chosen without a request asks for
            // confirmation. Any result other than true returns here and leaves both the speaker
            // dialog and the assignment untouched.
            if (SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID && SelectedPublicSpeakerCongregation.Shared && SelectedPublicSpeaker != null && SelectedPublicSpeakerRequest == null)
            {
                // Warn no Public Speaker Request Sent for shared congregation
                CustomWarningView customWarningView = new CustomWarningView(JWSchedulerDataObject.ProgramUI.CongregationSharedButRequestNotSent, JWSchedulerDataObject.ProgramUI.AreYouSureScheduleWithoutRequest)
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };
                if (customWarningView.ShowDialog() != true)
                {
                    return;
                }
            }

            // Continue with update
            if (PublicTalkPersonView != null)
            {
                // The speaker dialog is closed before the writes; they still complete in this
                // method call.
                PublicTalkPersonView.Close();
            }

            if (SelectedPublicSpeaker != null)
            {
                SelectedPublicSpeakerAssignment.PersonID = SelectedPublicSpeaker.PersonID;
            }
            else
            {
                // Removing a speaker who was set logs an AppData Remove entry before PersonID
                // drops to 0; the entry holds the assignment ID, the old person and the assignment
                // name with its short date. A week that had no speaker logs nothing.
                if (SelectedPublicSpeakerAssignment.PersonID != 0)
                {
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Assignment, Action = AppDataActions.Remove, DataID = SelectedPublicSpeakerAssignment.ID, PersonID = SelectedPublicSpeakerAssignment.PersonID, Description = $"{JWSchedulerDataObject.GetAssignmentName(SelectedPublicSpeakerAssignment.Type)} - {SelectedPublicSpeakerAssignment.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat)}" });
                }
                SelectedPublicSpeakerAssignment.PersonID = 0;
            }

            if (SelectedPublicSpeakerCongregation != null)
            {
                // An empty string, not null, marks no congregation; SetPublicTalkExisting tests
                // for "" when it reads the value back.
                SelectedPublicSpeakerAssignment.PublicSpeakerCongregationID = SelectedPublicSpeakerCongregation.ID;
            }
            else
            {
                SelectedPublicSpeakerAssignment.PublicSpeakerCongregationID = "";
            }


            // RequestID 0 with status NotRequested marks a talk that has no request. With a
            // request, its ID and current status are copied so the row can show that status.
            if (SelectedPublicSpeakerRequest != null)
            {
                SelectedPublicSpeakerAssignment.RequestID = SelectedPublicSpeakerRequest.ID;
            }
            else
            {
                SelectedPublicSpeakerAssignment.RequestID = 0;
            }


            if (SelectedPublicSpeakerRequest != null)
            {
                SelectedPublicSpeakerAssignment.Status = SelectedPublicSpeakerRequest.Status;
            }
            else
            {
                SelectedPublicSpeakerAssignment.Status = PublicSpeakerRequestStatus.NotRequested;
            }

            // Visiting names are stored only when not blank; otherwise empty strings are stored,
            // and SetPublicTalkExisting reads those as no visiting speaker.
            if (!string.IsNullOrWhiteSpace(VisitingSpeakerName))
            {
                SelectedPublicSpeakerAssignment.VisitingSpeakerName = VisitingSpeakerName;
            }
            else
            {
                SelectedPublicSpeakerAssignment.VisitingSpeakerName = "";
            }
            if (!string.IsNullOrWhiteSpace(VisitingSpeakerCongregation))
            {
                SelectedPublicSpeakerAssignment.VisitingCongregationName = VisitingSpeakerCongregation;
            }
            else
            {
                SelectedPublicSpeakerAssignment.VisitingCongregationName = "";
            }

            // OutlineNumber 0 means no numbered outline, and a theme goes to OutlineName. The two
            // are written independently, and SetPublicTalkExisting prefers the number when both
            // are present.
            if (SelectedOutline != null)
            {
                SelectedPublicSpeakerAssignment.OutlineNumber = SelectedOutline.Number;
            }
            else
            {
                SelectedPublicSpeakerAssignment.OutlineNumber = 0;
            }

            if (SpecialTalkTheme != "")
            {
                SelectedPublicSpeakerAssignment.OutlineName = SpecialTalkTheme;
            }
            else
            {
                SelectedPublicSpeakerAssignment.OutlineName = "";
            }

            // The rebuild reselects UpdatedDate's week and reloads SelectedPublicSpeakerAssignment
            // from storage. The selections are cleared only afterwards, and clearing the
            // congregation also empties PublicSpeakers.
            SetPublicTalkIncomingSchedule();

            SelectedPublicSpeakerCongregation = null;
            SelectedPublicSpeaker = null;
            SelectedOutline = null;
            SelectedPublicSpeakerRequest = null;
            VisitingSpeakerName = VisitingSpeakerCongregation = SpecialTalkTheme = "";
        }

        public ICommand SelectWeekendChairmanWatchtower
        {
            get
            {
                return new MicroMvvm.RelayCommand(SelectWeekendChairmanWatchtowerExecute, CanSelectWeekendChairmanWatchtowerExecute);
            }
        }
        bool CanSelectWeekendChairmanWatchtowerExecute()
        {
            return SelectedDisplayWeekendSchedule != null && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Chairman and Watchtower reader dialog: it builds candidate lists for the week,
        /// preselects the people already stored, and after OK replaces, removes or keeps each of
        /// the two assignments.
        /// </summary>
        private void SelectWeekendChairmanWatchtowerExecute()
        {
            SelectChairmanPersonsList = GetAssignmentPersonList(SelectedDisplayWeekendSchedule.Date, AssignmentTypes.Chairman, DutyAssignedToTypes.Person);
            SelectWatchtowerReaderPersonsList = GetAssignmentPersonList(SelectedDisplayWeekendSchedule.Date, AssignmentTypes.WatchtowerReader, DutyAssignedToTypes.Person);
            // Must come after the list building above, because the preselection searches those
            // lists. Each call returns the stored person, or null if there is none, and that
            // result is used after the dialog to detect a change.
            Person existingChairmanPerson = SetDefaultChairmanPerson(SelectedDisplayWeekendSchedule.Date);
            Person existingWatchtowerReaderPerson = SetDefaultWatchtowerReaderPerson(SelectedDisplayWeekendSchedule.Date);

            PublicTalksLocalSelectChairmanWatchtowerPersonsView publicTalksLocalSelectChairmanWatchtowerPersonsView = new PublicTalksLocalSelectChairmanWatchtowerPersonsView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (publicTalksLocalSelectChairmanWatchtowerPersonsView.ShowDialog() == true)
            {
                // Only a true dialog result writes anything; Cancel goes straight to clearing the
                // selections.
                UpdatedDate = SelectedDisplayWeekendSchedule.Date;

                Person selectedChairmanPerson = GetPersonFromAssignmentPersonList(SelectedChairmanPersonItem);
                Person selectedWatchtowerReaderPerson = GetPersonFromAssignmentPersonList(SelectedWatchtowerReaderPersonItem);

                if (selectedChairmanPerson == null)
                {
                    // Remove
                    Assignment existingAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == UpdatedDate.Value.Date && x.Type == AssignmentTypes.Chairman && x.LanguageGroupID == SelectedLanguageGroup?.ID);
                    // With no selection, the stored chairman assignment for this week and group is
                    // removed, if one exists.
                    if (existingAssignment != null)
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignment.ID, false);
                    }
                }
                else if (selectedChairmanPerson != existingChairmanPerson)
                {
                    // Add or Update
                    Assignment existingAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == UpdatedDate.Value.Date && x.Type == AssignmentTypes.Chairman && x.LanguageGroupID == SelectedLanguageGroup?.ID);
                    if (existingAssignment != null)
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignment.ID, false);
                    }

                    // A different person replaces the stored assignment: the old record is removed
                    // and a new one with a fresh ID is added. Choosing the same person as before
                    // leaves the stored assignment as it is.
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = AssignmentTypes.Chairman, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = selectedChairmanPerson.PersonID }, false);
                }

                // The Watchtower reader follows the same rules, independently of what happened to
                // the chairman.
                if (selectedWatchtowerReaderPerson == null)
                {
                    // Remove
                    Assignment existingAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == UpdatedDate.Value.Date && x.Type == AssignmentTypes.WatchtowerReader && x.LanguageGroupID == SelectedLanguageGroup?.ID);
                    if (existingAssignment != null)
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignment.ID, false);
                    }
                }
                else if (selectedWatchtowerReaderPerson != existingWatchtowerReaderPerson)
                {
                    // Add or Update
                    Assignment existingAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == UpdatedDate.Value.Date && x.Type == AssignmentTypes.WatchtowerReader && x.LanguageGroupID == SelectedLanguageGroup?.ID);
                    if (existingAssignment != null)
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignment.ID, false);
                    }

                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = AssignmentTypes.WatchtowerReader, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = selectedWatchtowerReaderPerson.PersonID }, false);
                }

                SetPublicTalkIncomingSchedule();
            }

            // Cleared after both outcomes, so the next opening starts from the values that
            // SetDefaultChairmanPerson and SetDefaultWatchtowerReaderPerson set.
            SelectedChairmanPersonItem = SelectedWatchtowerReaderPersonItem = null;
        }

        public ICommand SelectOtherWeekendPersons
        {
            get
            {
                return new MicroMvvm.RelayCommand(SelectOtherWeekendPersonsExecute, CanSelectOtherWeekendPersonsExecute);
            }
        }
        bool CanSelectOtherWeekendPersonsExecute()
        {
            return SelectedDisplayWeekendSchedule != null && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Dialog for the two custom assignments and hospitality. Each custom slot holds either a
        /// listed person, stored by PersonID, or a free-text PersonName. The stored state is loaded
        /// first, and after OK it is compared with the dialog's choice to decide what to remove and
        /// what to add.
        /// </summary>
        private void SelectOtherWeekendPersonsExecute()
        {
            #region get data
            SelectCustom1PersonsList = GetAssignmentPersonList(SelectedDisplayWeekendSchedule.Date, AssignmentTypes.Custom1, DutyAssignedToTypes.Person);
            SelectedCustom1PersonItem = null;
            Person existingCustom1Person = null;
            Custom1PersonName = "";
            // Looks up the stored first custom assignment for the week and group. A nonzero
            // PersonID preselects that person from the list; PersonID 0 puts the stored free-text
            // name into Custom1PersonName instead.
            Assignment existingAssignmentCustom1 = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == SelectedDisplayWeekendSchedule.Date.Date && x.Type == AssignmentTypes.Custom1 && x.LanguageGroupID == SelectedLanguageGroup?.ID);
            if (existingAssignmentCustom1 != null)
            {
                if (existingAssignmentCustom1.PersonID != 0)
                {
                    existingCustom1Person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == existingAssignmentCustom1.PersonID);
                }
                else
                {
                    Custom1PersonName = existingAssignmentCustom1.PersonName;
                }

                if (existingCustom1Person != null)
                {
                    // FirstOrDefault gives null when the person is not in the candidate list, for
                    // example someone no longer flagged for this custom assignment.
                    SelectedCustom1PersonItem = SelectCustom1PersonsList.FirstOrDefault(x => x.PersonID == existingCustom1Person.PersonID);
                }
            }

            SelectCustom2PersonsList = GetAssignmentPersonList(SelectedDisplayWeekendSchedule.Date, AssignmentTypes.Custom2, DutyAssignedToTypes.Person);
            SelectedCustom2PersonItem = null;
            Person existingCustom2Person = null;
            Custom2PersonName = "";
            Assignment existingAssignmentCustom2 = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == SelectedDisplayWeekendSchedule.Date.Date && x.Type == AssignmentTypes.Custom2 && x.LanguageGroupID == SelectedLanguageGroup?.ID);
            if (existingAssignmentCustom2 != null)
            {
                if (existingAssignmentCustom2.PersonID != 0)
                {
                    existingCustom2Person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == existingAssignmentCustom2.PersonID);
                }
                else
                {
                    Custom2PersonName = existingAssignmentCustom2.PersonName;
                }

                if (existingCustom2Person != null)
                {
                    SelectedCustom2PersonItem = SelectCustom2PersonsList.FirstOrDefault(x => x.PersonID == existingCustom2Person.PersonID);
                }
            }



            // The list is built for the current group type before SetDefaultHospitality runs. If
            // the stored duty has another type, setting SelectedGroupTypeIndex there rebuilds the
            // list for that type before the item is picked.
            SetHospitalityList(SelectedDisplayWeekendSchedule.Date, HospitalityAssignedToType);
            Duty existingHospitality = SetDefaultHospitality(SelectedDisplayWeekendSchedule.Date);
            #endregion

            PublicTalksLocalSelectAssignmentPersonsView publicTalksLocalSelectAssignmentPersonsView = new PublicTalksLocalSelectAssignmentPersonsView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (publicTalksLocalSelectAssignmentPersonsView.ShowDialog() == true)
            {
                UpdatedDate = SelectedDisplayWeekendSchedule.Date;
                Person selectedCustom1Person = GetPersonFromAssignmentPersonList(SelectedCustom1PersonItem);
                #region Custom 1 Person
                // Removal rules: a stored person is removed when the selection was cleared or
                // changed, and a stored free-text name is removed in every case, then added again
                // below if a name remains. For example, if the user keeps a stored name, that
                // record is replaced by a new one with a new ID.
                if (existingAssignmentCustom1 != null)
                {
                    if (existingCustom1Person != null && (selectedCustom1Person == null || existingCustom1Person != selectedCustom1Person))
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignmentCustom1.ID, false);
                    }
                    else if (!string.IsNullOrWhiteSpace(existingAssignmentCustom1.PersonName))
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignmentCustom1.ID, false);
                    }
                }

                // A newly chosen person is added by PersonID; otherwise a non-blank free-text name
                // is added. When the person is the same as before, nothing is added, which matches
                // the record kept above.
                if (selectedCustom1Person != null && selectedCustom1Person != existingCustom1Person)
                {
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = AssignmentTypes.Custom1, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = selectedCustom1Person.PersonID }, false);
                }
                else if (!string.IsNullOrWhiteSpace(Custom1PersonName))
                {
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = AssignmentTypes.Custom1, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonName = Custom1PersonName }, false);
                }
                #endregion

                Person selectedCustom2Person = GetPersonFromAssignmentPersonList(SelectedCustom2PersonItem);
                #region Custom 2 Person
                // The second custom slot follows the same rules as the first.
                if (existingAssignmentCustom2 != null)
                {
                    if (existingCustom2Person != null && (selectedCustom2Person == null || existingCustom2Person != selectedCustom2Person))
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignmentCustom2.ID, false);
                    }
                    else if (!string.IsNullOrWhiteSpace(existingAssignmentCustom2.PersonName))
                    {
                        JWSchedulerDataObject.RemoveAssignment(existingAssignmentCustom2.ID, false);
                    }
                }

                if (selectedCustom2Person != null && selectedCustom2Person != existingCustom2Person)
                {
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = AssignmentTypes.Custom2, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = selectedCustom2Person.PersonID }, false);
                }
                else if (!string.IsNullOrWhiteSpace(Custom2PersonName))
                {
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = AssignmentTypes.Custom2, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonName = Custom2PersonName }, false);
                }
                #endregion

                #region Hospitality
                // For persons, the duty's UserID holds a PersonID; for groups it holds a GroupID,
                // so both the comparison and the new duty use the field that matches the type. A
                // changed or cleared choice, or no stored duty, removes the old duty if there is
                // one and adds the selection if there is one; an unchanged choice keeps the stored
                // duty.
                if (HospitalityAssignedToType == DutyAssignedToTypes.Person)
                {
                    if (SelectedHospitalityItem == null || existingHospitality == null || existingHospitality.UserID != SelectedHospitalityItem.PersonID)
                    {
                        if (existingHospitality != null)
                        {
                            JWSchedulerDataObject.RemoveDuty(existingHospitality.ID, false);
                        }

                        if (SelectedHospitalityItem != null)
                        {
                            JWSchedulerDataObject.AddUpdateDuty(new Duty { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = DutyTypes.Hospitality, UserID = SelectedHospitalityItem.PersonID, AssignTo = HospitalityAssignedToType }, false);
                        }
                    }
                }
                else
                {
                    if (SelectedHospitalityItem == null || existingHospitality == null || existingHospitality.UserID != SelectedHospitalityItem.GroupID)
                    {
                        if (existingHospitality != null)
                        {
                            JWSchedulerDataObject.RemoveDuty(existingHospitality.ID, false);
                        }

                        if (SelectedHospitalityItem != null)
                        {
                            JWSchedulerDataObject.AddUpdateDuty(new Duty { ID = JWSchedulerDataObject.DutyNextID(), Date = SelectedDisplayWeekendSchedule.Date, Type = DutyTypes.Hospitality, UserID = SelectedHospitalityItem.GroupID, AssignTo = HospitalityAssignedToType }, false);
                        }
                    }
                }
                #endregion

                SetPublicTalkIncomingSchedule();
            }

            // Selections are cleared after both outcomes so they do not carry over into the next
            // week.
            SelectedCustom1PersonItem = SelectedCustom2PersonItem = null;
            SelectedHospitalityItem = null;
        }

        public ICommand ShowSelectedPublicSpeakerAvailability
        {
            get
            {
                return new MicroMvvm.RelayCommand(ShowSelectedPublicSpeakerAvailabilityExecute, CanShowSelectedPublicSpeakerAvailabilityExecute);
            }
        }
        private bool CanShowSelectedPublicSpeakerAvailabilityExecute()
        {
            return SelectedPublicSpeaker != null;
        }
        private void ShowSelectedPublicSpeakerAvailabilityExecute()
        {
            // The text is fetched before the dialog is created, so the window shows it at once;
            // CanShowSelectedPublicSpeakerAvailabilityExecute makes sure a speaker is selected.
            SelectedPublicSpeakerAvailabilityText = JWSchedulerDataObject.GetAllPublicSpeakerAvailabilityText(SelectedPublicSpeaker);

            PublicSpeakerSharingAvailabilityView publicSpeakerSharingAvailabilityView = new PublicSpeakerSharingAvailabilityView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            publicSpeakerSharingAvailabilityView.ShowDialog();
        }

        public ICommand ShowPublicSpeakerRequestStatus
        {
            get
            {
                return new MicroMvvm.RelayCommand(ShowPublicSpeakerRequestStatusExecute, CanShowPublicSpeakerRequestStatusExecute);
            }
        }
        private bool CanShowPublicSpeakerRequestStatusExecute()
        {
            return SelectedPublicSpeaker != null;
        }
        private void ShowPublicSpeakerRequestStatusExecute()
        {
            PublicSpeakerSharingRequestStatusView publicSpeakerSharingRequestsView = new PublicSpeakerSharingRequestStatusView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            publicSpeakerSharingRequestsView.ShowDialog();
        }

        public ICommand SendRequest
        {
            get
            {
                return new MicroMvvm.RelayCommand(SendRequestExecute, CanSendRequestExecute);
            }
        }
        private bool CanSendRequestExecute()
        {
            // Needs a congregation, a speaker and an outline, since all three go into the request;
            // a special theme alone is not enough.
            return SelectedPublicSpeakerCongregation != null && SelectedPublicSpeaker != null && SelectedOutline != null;
        }
        private void SendRequestExecute()
        {
            // Check if Public Speaker Unavailable
            if (JWSchedulerDataObject.IsUnavailable(SelectedPublicSpeaker.ID, SelectedDisplayWeekendSchedule.Date))
            {
                // An unavailable speaker stops here with a message and no request is sent. The
                // check uses the public speaker's ID and the selected week's Saturday date.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomMessageInformationBig customMessageInformationBig = new CustomMessageInformationBig(JWSchedulerDataObject.ProgramUI.PublicSpeakerUnavailable, "")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customMessageInformationBig.ShowDialog();
                }));
                return;
            }

            // Confirm Request and Send
            SelectedRequestMessage = "";
            // The heading, summary and a blank message are prepared before the confirm dialog, so
            // it can show the date, congregation, speaker and outline and take a message;
            // ProcessSendRequest writes that message into the request log.
            SelectedRequestHeading = JWSchedulerDataObject.ProgramUI.SendRequest;
            SelectedRequestSummary = $"{JWSchedulerDataObject.ProgramUI.Date}: {DisplayDate}{Environment.NewLine}{JWSchedulerDataObject.ProgramUI.Congregation}: {SelectedPublicSpeakerCongregation.Name}{Environment.NewLine}{JWSchedulerDataObject.ProgramUI.PublicSpeaker}: {SelectedPublicSpeaker.DisplayName}{Environment.NewLine}{JWSchedulerDataObject.ProgramUI.Outline}: {SelectedOutline.DisplayName}";

            PublicSpeakerSharingConfirmRequestView publicSpeakerSharingConfirmRequestView = new PublicSpeakerSharingConfirmRequestView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (publicSpeakerSharingConfirmRequestView.ShowDialog() == true)
            {
                // ProcessSendRequest is async void, so this call returns as soon as its first
                // await starts; the result arrives later through SharingStatus and ErrorMessage.
                ProcessSendRequest();
            }
        }

        public ICommand CancelRequest
        {
            get
            {
                return new MicroMvvm.RelayCommand(CancelRequestExecute, CanCancelRequestExecute);
            }
        }
        private bool CanCancelRequestExecute()
        {
            return SelectedPublicSpeakerRequest != null;
        }
        private void CancelRequestExecute()
        {
            // Confirm Cancel Request and Send
            SelectedRequestMessage = "";
            SelectedRequestHeading = JWSchedulerDataObject.ProgramUI.CancelRequest;
            // The congregation, speaker and outline may be null; a missing one shows as blank.
            // CanCancelRequestExecute checks only the request.
            SelectedRequestSummary = $"{JWSchedulerDataObject.ProgramUI.Date}: {DisplayDate}{Environment.NewLine}{JWSchedulerDataObject.ProgramUI.Congregation}: {SelectedPublicSpeakerCongregation?.Name}{Environment.NewLine}{JWSchedulerDataObject.ProgramUI.PublicSpeaker}: {SelectedPublicSpeaker?.DisplayName}{Environment.NewLine}{JWSchedulerDataObject.ProgramUI.Outline}: {SelectedOutline?.DisplayName}";

            PublicSpeakerSharingConfirmRequestView publicSpeakerSharingCancelRequestView = new PublicSpeakerSharingConfirmRequestView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (publicSpeakerSharingCancelRequestView.ShowDialog() == true)
            {
                // Like sending, cancelling carries on asynchronously after this method returns.
                ProcessCancelRequest();
            }
        }


        public ICommand ClearPerson
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearPersonExecute, CanClearPersonExecute);
            }
        }
        bool CanClearPersonExecute()
        {
            // Enabled when any speaker field is filled and no request is pending.
            return (SelectedPublicSpeakerCongregation != null || SelectedPublicSpeaker != null || VisitingSpeakerName != "" || VisitingSpeakerCongregation != "") && NoPendingRequest;
        }
        private void ClearPersonExecute()
        {
            SelectedPublicSpeakerCongregation = null;
            SelectedPublicSpeaker = null;
            VisitingSpeakerName = "";
            VisitingSpeakerCongregation = "";
        }

        public ICommand ClearOutline
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearOutlineExecute, CanClearOutlineExecute);
            }
        }
        bool CanClearOutlineExecute()
        {
            // Same rule for the talk: an outline or a theme is present and no request is pending.
            return (SelectedOutline != null || SpecialTalkTheme != "") && NoPendingRequest;
        }
        private void ClearOutlineExecute()
        {
            SelectedOutline = null;
            SpecialTalkTheme = "";
        }

        public ICommand ClearChairman
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearChairmanExecute, CanClearChairmanExecute);
            }
        }
        bool CanClearChairmanExecute()
        {
            // Clearing in the dialog only empties the selection; the stored chairman is removed
            // when the dialog closes with OK.
            if (SelectedChairmanPersonItem != null)
            {
                return true;
            }
            return false;
        }
        private void ClearChairmanExecute()
        {
            SelectedChairmanPersonItem = null;
        }

        public ICommand ClearWatchtowerReader
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearWatchtowerReaderExecute, CanClearWatchtowerReaderExecute);
            }
        }
        bool CanClearWatchtowerReaderExecute()
        {
            if (SelectedWatchtowerReaderPersonItem != null)
            {
                return true;
            }
            return false;
        }
        private void ClearWatchtowerReaderExecute()
        {
            SelectedWatchtowerReaderPersonItem = null;
        }

        public ICommand ClearCustom1
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearCustom1Execute, CanClearCustom1Execute);
            }
        }
        bool CanClearCustom1Execute()
        {
            if (SelectedCustom1PersonItem != null)
            {
                return true;
            }
            return false;
        }
        private void ClearCustom1Execute()
        {
            SelectedCustom1PersonItem = null;
        }

        public ICommand ClearCustom2
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearCustom2Execute, CanClearCustom2Execute);
            }
        }
        bool CanClearCustom2Execute()
        {
            if (SelectedCustom2PersonItem != null)
            {
                return true;
            }
            return false;
        }
        private void ClearCustom2Execute()
        {
            SelectedCustom2PersonItem = null;
        }

        public ICommand ClearHospitality
        {
            get
            {
                return new MicroMvvm.RelayCommand(ClearHospitalityExecute, CanClearHospitalityExecute);
            }
        }
        bool CanClearHospitalityExecute()
        {
            return SelectedHospitalityItem != null;
        }
        private void ClearHospitalityExecute()
        {
            SelectedHospitalityItem = null;
        }



        public ICommand AutoAssign
        {
            get
            {
                return new MicroMvvm.RelayCommand(AutoAssignExecute, CanAutoAssignExecute);
            }
        }
        private bool CanAutoAssignExecute()
        {
            // Auto-assign and swap also require a defined program status, in addition to a
            // selected week and edit access.
            return SelectedDisplayWeekendSchedule != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }
        private void AutoAssignExecute()
        {
            PublicTalksLocalAssignmentsAutoAssignView publicTalksLocalAssignmentsAutoAssignView = new PublicTalksLocalAssignmentsAutoAssignView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (publicTalksLocalAssignmentsAutoAssignView.ShowDialog() == true)
            {
                // Auto-assignment starts at the selected week, and UpdatedDate keeps that week
                // selected after the rebuild.
                UpdatedDate = SelectedDisplayWeekendSchedule.Date;

                SetAutoAssign(UpdatedDate.Value, AutoAssignWeeks, AutoAssignChairman, AutoAssignWatchtowerReader, AutoAssignCustom1, AutoAssignCustom2, AutoAssignHospitality);

                SetPublicTalkIncomingSchedule();
            }
        }

        public ICommand Swap
        {
            get
            {
                return new MicroMvvm.RelayCommand(SwapExecute, CanSwapExecute);
            }
        }
        bool CanSwapExecute()
        {
            return SelectedDisplayWeekendSchedule != null && JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }
        /// <summary>
        /// Moves the local public talks of two weeks past each other by exchanging their dates.
        /// Chairman, reader, custom and hospitality records stay on their own weeks.
        /// </summary>
        void SwapExecute()
        {
            // Dates
            SwapDatesDisplay.Clear();
            List<DateTime> swapDates = new List<DateTime>();
            // The offered dates run weekly from the schedule's first row up to, but not including,
            // 112 days (16 weeks) after the selected week. For example, if the first row is 10
            // weeks before the selected week, the list holds those 10 weeks, the selected week and
            // 15 later ones, 26 dates in all.
            for (DateTime strtDate = PublicTalkIncomingSchedule.FirstOrDefault().Date; strtDate < SelectedDisplayWeekendSchedule.Date.AddDays(112); strtDate = strtDate.AddDays(7))
            {
                SwapDatesDisplay.Add(strtDate.SaturdayDateToCongregationWeekendMeetingDateTime(JWSchedulerDataObject.Congregation).ToString(JWSchedulerDataObject.Settings.ShortDateFormat));
                swapDates.Add(strtDate);
            }

            // The pickers start with the selected week swapping with the next one. Both dates lie
            // inside the list, because it reaches 16 weeks past the selected date.
            SelectedSwapFromDateIndex = swapDates.IndexOf(SelectedDisplayWeekendSchedule.Date);
            SelectedSwapToDateIndex = swapDates.IndexOf(SelectedDisplayWeekendSchedule.Date.AddDays(7));

            PublicTalksLocalSwapView publicTalksLocalSwapView = new PublicTalksLocalSwapView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (publicTalksLocalSwapView.ShowDialog() == true)
            {
                CustomAreYouSure customAreYouSure = new CustomAreYouSure
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                if (customAreYouSure.ShowDialog() == true)
                {
                    // The lookups run on the chosen dates, so either assignment may be absent. An
                    // absent side simply means the other talk moves into an empty week.
                    Assignment fromAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == swapDates[SelectedSwapFromDateIndex].Date && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID);
                    Assignment toAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == swapDates[SelectedSwapToDateIndex].Date && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID);

                    // Both lookups finish before either date changes, so moving the first talk
                    // cannot make it the result of the second lookup.
                    if (fromAssignment != null)
                    {
                        fromAssignment.Date = swapDates[SelectedSwapToDateIndex];
                    }
                    if (toAssignment != null)
                    {
                        toAssignment.Date = swapDates[SelectedSwapFromDateIndex];
                    }

                    SetPublicTalkIncomingSchedule();
                }
            }
        }

        public ICommand EditPastHistory
        {
            get
            {
                return new MicroMvvm.RelayCommand(EditPastHistoryExecute, CanEditPastHistoryExecute);
            }
        }
        bool CanEditPastHistoryExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit;
        }
        void EditPastHistoryExecute()
        {
            // The history dialog works on the year, month and outline properties above; records
            // are added and deleted inside it through AddPublicTalkGiven and
            // DeletePublicTalkGiven.
            PublicTalksLocalEnterPastHistoryView publicTalksLocalEnterPastHistoryView = new PublicTalksLocalEnterPastHistoryView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            publicTalksLocalEnterPastHistoryView.ShowDialog();
        }

        public ICommand AddPublicTalkGiven
        {
            get
            {
                return new MicroMvvm.RelayCommand(AddPublicTalkGivenExecute, CanAddPublicTalkGivenExecute);
            }
        }
        bool CanAddPublicTalkGivenExecute()
        {
            return PublicTalkHistoryNumber > 0;
        }
        /// <summary>
        /// Records an outline as given in the chosen history month, with the selected congregation
        /// and speaker if any are chosen; without them, an empty congregation ID and PersonID 0 are
        /// stored.
        /// </summary>
        void AddPublicTalkGivenExecute()
        {
            string publicSpeakerCongregationID = "";
            int personID = 0;

            if (SelectedPublicSpeakerCongregation != null)
            {
                publicSpeakerCongregationID = SelectedPublicSpeakerCongregation.ID;
            }
            if (SelectedPublicSpeaker != null)
            {
                personID = SelectedPublicSpeaker.PersonID;
            }
            // Entries are spread over the month by count. With two local talks already stored for
            // that month and group, the new one is dated day 3, so each entry gets its own date.
            int dayOffset = JWSchedulerDataObject.Assignments.Count(x => x.Date.Year == SelectedPastHistoryYear && x.Date.Month == SelectedPastMonthIndex + 1 && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID);

            JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = new DateTime(SelectedPastHistoryYear, SelectedPastMonthIndex + 1, dayOffset + 1), Type = AssignmentTypes.LocalPublicTalk, PublicSpeakerCongregationID = publicSpeakerCongregationID, PersonID = personID, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, OutlineNumber = PublicTalkHistoryNumber }, false);

            // Only PastHistoryList is refreshed; the weekly rows are not rebuilt here.
            RaisePropertyChanged("PastHistoryList");
        }

        public ICommand DeletePublicTalkGiven
        {
            get
            {
                return new MicroMvvm.RelayCommand(DeletePublicTalkGivenExecute, CanDeletePublicTalkGivenExecute);
            }
        }
        bool CanDeletePublicTalkGivenExecute()
        {
            return SelectedPastHistoryOutline != null;
        }
        void DeletePublicTalkGivenExecute()
        {
            // Removes every local talk of the selected outline in that month and group. ToList
            // fixes the matches before removal starts, so the removals do not disturb the
            // enumeration.
            foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Month == SelectedPastMonthIndex + 1 && x.Date.Year == SelectedPastHistoryYear && x.OutlineNumber == SelectedPastHistoryOutline.Number && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList())
            {
                JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
            }

            RaisePropertyChanged("PastHistoryList");
        }
        #region Methods
        /// <summary>
        /// Rebuilds the weekly rows from stored data and reselects a week. Every edit path ends
        /// here, and the reselection through SetDefaultSelectedDisplayWeekendScheduleIndex reloads
        /// SelectedPublicSpeakerAssignment and the derived properties.
        /// </summary>
        public void SetPublicTalkIncomingSchedule()
        {
            // A deferred query: each FirstOrDefault below runs the group filter over Assignments
            // again, so it sees the collection's current contents.
            var assignments = JWSchedulerDataObject.Assignments.Where(x => x.LanguageGroupID == SelectedLanguageGroup?.ID);

            ObservableCollection<DisplayWeekendSchedule> publicTalkIncomingSchedule = new ObservableCollection<DisplayWeekendSchedule>();

            // One row per week, stepping seven days, from the Saturday that
            // HelperMethods.GetNextWeekday gives for three months before today (UTC) through 18
            // months ahead. A date outside that window cannot be selected or reselected.
            for (DateTime date = HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-3), DayOfWeek.Saturday); date <= DateTime.UtcNow.AddMonths(18); date = date.AddDays(7))
            {
                #region Lookups
                // The chairman and reader lookups skip records with PersonID 0, so such a record
                // shows as empty. The talk and custom lookups take the first record of their type,
                // whatever it holds.
                Assignment publicTalkAssignment = assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.LocalPublicTalk);
                Assignment chairmanAssignment = assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.PersonID != 0 && x.Type == AssignmentTypes.Chairman);
                Assignment watchtowerAssignment = assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.PersonID != 0 && x.Type == AssignmentTypes.WatchtowerReader);
                Assignment customAssignment1 = assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.Custom1);
                Assignment customAssignment2 = assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.Custom2);
                // Hospitality is matched on date and a nonzero UserID only, not on language group,
                // so every group's rows show the same hospitality entry.
                Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == DutyTypes.Hospitality);
                string hospitalityName = "";
                if (duty != null)
                {
                    // UserID means a person, a field service group or another group, depending on
                    // AssignTo; any other AssignTo leaves the name empty.
                    if (duty.AssignTo == DutyAssignedToTypes.Person)
                    {
                        hospitalityName = JWSchedulerDataObject.GetPersonDisplayName(duty.UserID, false);
                    }
                    else if (duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                    {
                        hospitalityName = JWSchedulerDataObject.GetFieldServiceGroupName(duty.UserID);
                    }
                    else if (duty.AssignTo == DutyAssignedToTypes.OtherGroup)
                    {
                        hospitalityName = JWSchedulerDataObject.GetOtherGroupName(duty.UserID);
                    }
                }

                string publicSpeakerFullName = "";
                string publicSpeakerContactDetails = "";
                string publicSpeakerCongregationName = "";
                string publicSpeakerOutlineName = "";
                int? song = null;
                string notes = "";
                bool hasNotes = false;
                bool speakerConfirmed = false;
                PublicSpeakerRequestStatus status = PublicSpeakerRequestStatus.NotRequested;

                if (publicTalkAssignment != null)
                {
                    // The talk's speaker is a person of the own congregation when the congregation
                    // ID matches; otherwise it is a public speaker, whose lookup also receives the
                    // assignment.
                    if (publicTalkAssignment.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID)
                    {
                        publicSpeakerFullName = JWSchedulerDataObject.GetPersonDisplayName(publicTalkAssignment.SpeakerID);
                        publicSpeakerContactDetails = JWSchedulerDataObject.GetPersonContactDetails(publicTalkAssignment.SpeakerID);
                    }
                    else
                    {
                        publicSpeakerFullName = JWSchedulerDataObject.GetPublicSpeakerFullName(publicTalkAssignment.SpeakerID, publicTalkAssignment);
                        publicSpeakerContactDetails = JWSchedulerDataObject.GetPublicSpeakerContactDetails(publicTalkAssignment.SpeakerID);
                    }

                    // A typed visiting congregation name takes priority over the looked-up one.
                    if (!string.IsNullOrWhiteSpace(publicTalkAssignment.VisitingCongregationName))
                    {
                        publicSpeakerCongregationName = publicTalkAssignment.VisitingCongregationName;
                    }
                    else
                    {
                        publicSpeakerCongregationName = JWSchedulerDataObject.GetPublicSpeakerCongregationName(publicTalkAssignment.PublicSpeakerCongregationID, publicTalkAssignment);
                    }

                    publicSpeakerOutlineName = JWSchedulerDataObject.GetOutlineName(publicTalkAssignment);
                    song = publicTalkAssignment.Song;
                    notes = publicTalkAssignment.Notes;
                    hasNotes = !string.IsNullOrWhiteSpace(publicTalkAssignment.Notes);
                    speakerConfirmed = publicTalkAssignment.SpeakerConfirmed;
                    status = publicTalkAssignment.Status;
                }
                #endregion

                // Rows hold copies of the values, so editing a row does not touch storage. That is
                // why the setters above write to the assignment and then rebuild.
                publicTalkIncomingSchedule.Add(new DisplayWeekendSchedule
                {
                    Date = date,
                    PublicSpeaker = publicSpeakerFullName,
                    PublicSpeakerContactDetails = publicSpeakerContactDetails,
                    Congregation = publicSpeakerCongregationName,
                    PublicTalk = publicSpeakerOutlineName,
                    Song = song,
                    Notes = notes,
                    HasNotes = hasNotes,
                    SpeakerConfirmed = speakerConfirmed,
                    Chairman = chairmanAssignment != null ? JWSchedulerDataObject.GetPersonDisplayName(chairmanAssignment.PersonID, false) : "",
                    WatchtowerReader = watchtowerAssignment != null ? JWSchedulerDataObject.GetPersonDisplayName(watchtowerAssignment.PersonID, false) : "",
                    Custom1 = customAssignment1 != null ? JWSchedulerDataObject.GetAssignmentPersonName(customAssignment1) : "",
                    Custom2 = customAssignment2 != null ? JWSchedulerDataObject.GetAssignmentPersonName(customAssignment2) : "",
                    Hospitality = hospitalityName,
                    HasEvent = JWSchedulerDataObject.GetEventThisWeekend(date, SelectedLanguageGroup?.ID ?? -2) != null,
                    Status = status
                });
            }

            // Assigning the new collection raises PublicTalkIncomingSchedule. The old index may
            // now point at a different week, so the selection is reset right after.
            PublicTalkIncomingSchedule = publicTalkIncomingSchedule;
            SetDefaultSelectedDisplayWeekendScheduleIndex();
        }

        /// <summary>
        /// Builds the candidate list for one assignment type, optionally dropping anyone unsuited
        /// to auto-assignment, then sorts by the date each candidate last had this type, with
        /// candidates never assigned first.
        /// </summary>
        private List<SelectAssignmentPersonItem> GetAssignmentPersonList(DateTime date, AssignmentTypes assignmentType, DutyAssignedToTypes assignToType = DutyAssignedToTypes.Person, bool autoAssign = false)
        {
            IEnumerable<Person> persons = null;
            if (assignmentType == AssignmentTypes.Chairman)
            {
                // A language group whose ID is -2 admits every active person flagged for the role;
                // any other group admits only its members.
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForWeekendChairman && (SelectedLanguageGroup.ID == -2 || SelectedLanguageGroup.PersonsInGroup.Contains(x.ID)));
            }
            else if (assignmentType == AssignmentTypes.WatchtowerReader)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForWatchtowerReader && (SelectedLanguageGroup.ID == -2 || SelectedLanguageGroup.PersonsInGroup.Contains(x.ID)));
            }
            else if (assignmentType == AssignmentTypes.Custom1)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForCustomPublicTalksLocal1 && (SelectedLanguageGroup.ID == -2 || SelectedLanguageGroup.PersonsInGroup.Contains(x.ID)));
            }
            else if (assignmentType == AssignmentTypes.Custom2)
            {
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForCustomPublicTalksLocal2 && (SelectedLanguageGroup.ID == -2 || SelectedLanguageGroup.PersonsInGroup.Contains(x.ID)));
            }

            if (autoAssign)
            {
                // Auto-assignment skips anyone with any assignment on that date, in any group, and
                // anyone away on that date. ToList evaluates the filter once.
                persons = persons.Where(x => !HasAssignmentThisWeekend(date, x.PersonID, assignmentType) && !JWSchedulerDataObject.IsAway(x.ID, date)).ToList();
            }

            List<SelectAssignmentPersonItem> result = new List<SelectAssignmentPersonItem>();
            // Person lists carry the warning flag and text from HelperMethods.GetWarningText. The
            // other branch lists field service groups with the date of their last hospitality
            // assignment instead.
            if (assignToType == DutyAssignedToTypes.Person)
            {
                foreach (Person person in persons)
                {
                    (bool, string) warningText = HelperMethods.GetWarningText(JWSchedulerDataObject, date, person, true);

                    result.Add(new SelectAssignmentPersonItem { Away = warningText.Item1, WarningText = warningText.Item2, PersonID = person.PersonID, Name = person.DisplayName, Privilege = person.Privilege, RecentThisAssignment = GetRecentAssignment(person.PersonID, assignmentType), PublicTalksCanGive = person.PublicTalksCanGive });
                }
            }
            else
            {
                foreach (FieldServiceGroup group in JWSchedulerDataObject.FieldServiceGroups)
                {
                    result.Add(new SelectAssignmentPersonItem { PersonID = group.ID, Name = group.Name, RecentThisAssignment = GetRecentAssignment(group.ID, AssignmentTypes.Hospitality) });
                }
            }

            // OrderBy on a nullable DateTime puts null first, then the oldest to the newest. For
            // example, candidates last assigned never, one year ago and last month sort in that
            // order, so FirstOrDefault in SetAutoAssign picks the one never given this role.
            return result.OrderBy(x => x.RecentThisAssignment).ToList();
        }

        private Person GetPersonFromAssignmentPersonList(SelectAssignmentPersonItem selectedAssignmentPersonItem)
        {
            if (selectedAssignmentPersonItem != null)
            {
                // Maps the chosen item back to a Person by PersonID. The result is null when
                // nothing is selected or when the ID is not in PersonsListHere.
                return JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == selectedAssignmentPersonItem.PersonID);
            }
            return null;
        }

        public DateTime? GetRecentAssignment(int personID, AssignmentTypes assignmentType)
        {
            // Finds the latest assignment of this type for the ID across all dates and language
            // groups, future weeks included, so a person already booked ahead counts as recent.
            Assignment mostRecentAssignment = JWSchedulerDataObject.Assignments.Where(x => x.PersonID == personID && x.Type == assignmentType).OrderByDescending(d => d.Date).FirstOrDefault();
            if (mostRecentAssignment != null)
            {
                return mostRecentAssignment.Date;
            }
            return null;
        }
        public DateTime? GetRecentDuty(int userID, DutyTypes dutyType)
        {
            // Same lookup for duties, matched on UserID, which can hold a person ID or a group ID.
            Duty mostRecentDuty = JWSchedulerDataObject.Duties.Where(x => x.UserID == userID && x.Type == dutyType).OrderByDescending(d => d.Date).FirstOrDefault();
            if (mostRecentDuty != null)
            {
                return mostRecentDuty.Date;
            }
            return null;
        }
        private bool HasAssignmentThisWeekend(DateTime date, int personID, AssignmentTypes publicTalkAssignmentType)
        {
            // A Watchtower reader is also ruled out when the person is the congregation's study
            // conductor. For every type, any assignment on that exact date rules the person out.
            if (publicTalkAssignmentType == AssignmentTypes.WatchtowerReader)
            {
                if (JWSchedulerDataObject.Assignments.Any(x => x.Date.Date == date.Date && x.PersonID == personID) || JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID == personID)
                {
                    return true;
                }
            }
            else if (JWSchedulerDataObject.Assignments.Any(x => x.Date.Date == date.Date && x.PersonID == personID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the chosen kinds of assignment from startDate on, then fills the weeks one by
        /// one. Within a week the chairman is picked first, then the reader, custom 1, custom 2 and
        /// hospitality, and each pick is stored before the next candidate list is built.
        /// </summary>
        public void SetAutoAssign(DateTime startDate, int weeksToAutoAssign, bool autoAssignChairman, bool autoAssignWatchtowerReader, bool autoAssignCustom1, bool autoAssignCustom2, bool autoAssignHospitality)
        {
            // Remove all selected assignments from startDate onwards
            ClearFutureAssignments(startDate, autoAssignChairman, autoAssignWatchtowerReader, autoAssignCustom1, autoAssignCustom2, autoAssignHospitality);

            // The end is inclusive: the start week plus 7 × weeks days. For example,
            // weeksToAutoAssign 3 fills the start week and the three after it, four weekends.
            for (DateTime date = startDate; date <= startDate.AddDays(7 * weeksToAutoAssign); date = date.AddDays(7))
            {
                // Weeks with an event for the group are skipped. ClearFutureAssignments has
                // already removed records from startDate onward, including those in skipped weeks
                // and in weeks past the range.
                if (JWSchedulerDataObject.GetEventThisWeekend(date, SelectedLanguageGroup?.ID ?? -2) == null)
                {
                    #region Chairman
                    if (autoAssignChairman)
                    {
                        // The first candidate is the one unassigned the longest. An empty list
                        // gives null, and the week is left without a chairman.
                        Person person = GetPersonFromAssignmentPersonList(GetAssignmentPersonList(date, AssignmentTypes.Chairman, autoAssign: true).FirstOrDefault());
                        if (person != null)
                        {
                            // Rule:
                            // Don't assign person if Away or already assigned this weekend
                            JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = date, Type = AssignmentTypes.Chairman, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = person.PersonID }, false);
                        }
                    }
                    #endregion

                    #region WatchtowerReader
                    if (autoAssignWatchtowerReader)
                    {
                        Person person = GetPersonFromAssignmentPersonList(GetAssignmentPersonList(date, AssignmentTypes.WatchtowerReader, autoAssign: true).FirstOrDefault());
                        if (person != null)
                        {
                            JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = date, Type = AssignmentTypes.WatchtowerReader, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = person.PersonID }, false);
                        }
                    }
                    #endregion

                    #region Custom1
                    if (autoAssignCustom1)
                    {
                        Person person = GetPersonFromAssignmentPersonList(GetAssignmentPersonList(date, AssignmentTypes.Custom1, autoAssign: true).FirstOrDefault());
                        if (person != null)
                        {
                            JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = date, Type = AssignmentTypes.Custom1, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = person.PersonID }, false);
                        }
                    }
                    #endregion

                    #region Custom2
                    if (autoAssignCustom2)
                    {
                        Person person = GetPersonFromAssignmentPersonList(GetAssignmentPersonList(date, AssignmentTypes.Custom2, autoAssign: true).FirstOrDefault());
                        if (person != null)
                        {
                            JWSchedulerDataObject.AddUpdateAssignment(new Assignment { ID = JWSchedulerDataObject.AssignmentNextID(), Date = date, Type = AssignmentTypes.Custom2, LanguageGroupID = SelectedLanguageGroup?.ID ?? -2, PersonID = person.PersonID }, false);
                        }
                    }
                    #endregion

                    #region Hospitality
                    if (autoAssignHospitality)
                    {
                        // The hospitality list is rebuilt for each date, so its candidates and
                        // their last duty dates are current for that week.
                        SetHospitalityList(date, HospitalityAssignedToType);
                        if (HospitalityList.Count > 0)
                        {
                            if (HospitalityAssignedToType == DutyAssignedToTypes.Person)
                            {
                                // Rule
                                // Person that has not been assigned the longest
                                JWSchedulerDataObject.AddUpdateDuty(new Duty { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.Hospitality, UserID = HospitalityList.FirstOrDefault().PersonID, AssignTo = DutyAssignedToTypes.Person }, false);
                            }
                            else
                            {
                                // Just pick a fieldservicegroup or othergroup.
                                JWSchedulerDataObject.AddUpdateDuty(new Duty { ID = JWSchedulerDataObject.DutyNextID(), Date = date, Type = DutyTypes.Hospitality, UserID = HospitalityList.FirstOrDefault().GroupID, AssignTo = HospitalityAssignedToType }, false);
                            }
                        }
                    }
                    #endregion
                }


            }
        }





        #endregion

        /// <summary>
        /// Runs after the group type changes: it rebuilds the hospitality list for the selected
        /// week and drops the selection, whose ID belonged to the old type.
        /// </summary>
        private void SelectedGroupTypeIndexUpdated()
        {
            if (SelectedDisplayWeekendSchedule != null)
            {
                SetHospitalityList(SelectedDisplayWeekendSchedule.Date, HospitalityAssignedToType);
            }
            SelectedHospitalityItem = null;
        }
        /// <summary>
        /// Removes every record of the chosen kinds dated on or after date for the selected group,
        /// not only those inside the auto-assign range.
        /// </summary>
        private void ClearFutureAssignments(DateTime date, bool autoAssignChairman, bool autoAssignWatchtowerReader, bool autoAssignCustom1, bool autoAssignCustom2, bool autoAssignHospitality)
        {
            if (autoAssignChairman)
            {
                // ToList copies the matches before RemoveAssignment changes the collection the
                // query reads.
                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date >= date.Date && x.Type == AssignmentTypes.Chairman && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList())
                {
                    JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
                }
            }
            if (autoAssignWatchtowerReader)
            {
                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date >= date.Date && x.Type == AssignmentTypes.WatchtowerReader && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList())
                {
                    JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
                }
            }
            if (autoAssignCustom1)
            {
                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date >= date.Date && x.Type == AssignmentTypes.Custom1 && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList())
                {
                    JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
                }
            }
            if (autoAssignCustom2)
            {
                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date >= date.Date && x.Type == AssignmentTypes.Custom2 && x.LanguageGroupID == SelectedLanguageGroup?.ID).ToList())
                {
                    JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
                }
            }
            if (autoAssignHospitality)
            {
                // Hospitality duties are removed by date and type only, so this clears them for
                // every language group.
                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date >= date.Date && x.Type == DutyTypes.Hospitality).ToList())
                {
                    JWSchedulerDataObject.RemoveDuty(duty.ID, false);
                }
            }

            // RefreshDisplay updates the selected week's derived properties; AutoAssignExecute
            // rebuilds the rows afterwards.
            RefreshDisplay();
        }


        /// <summary>
        /// Song 0 is stored as null, matching SelectedSongIndex, where 0 means no song. If the date
        /// and group have no local talk assignment, nothing is stored.
        /// </summary>
        private void UpdateAssignmentSong(DateTime date, int song)
        {
            Assignment existingAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID);
            if (existingAssignment != null)
            {
                if (song == 0)
                {
                    existingAssignment.Song = null;
                }
                else
                {
                    existingAssignment.Song = song;
                }
            }
        }
        private void UpdateSpeakerConfirmed(DateTime date, bool speakerConfirmed)
        {
            Assignment existingAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID);
            if (existingAssignment != null)
            {
                existingAssignment.SpeakerConfirmed = speakerConfirmed;
            }
        }

        /// <summary>
        /// Picks the row to select after a rebuild: UpdatedDate's week if it is set, otherwise the
        /// upcoming Saturday. It forces a reload when the index did not change.
        /// </summary>
        public void SetDefaultSelectedDisplayWeekendScheduleIndex()
        {
            // Use Updated date or set to next Saturday
            int previousIndex = SelectedDisplayWeekendScheduleIndex;
            if (UpdatedDate != null)
            {
                // FindIndex gives -1 when the date lies outside the window. That makes
                // SelectedDisplayWeekendSchedule null and disables every command that needs a
                // week. If the index equals the current one, the setter does nothing, so the
                // week is loaded below instead.
                SelectedDisplayWeekendScheduleIndex = PublicTalkIncomingSchedule.ToList().FindIndex(x => x.Date.Date == UpdatedDate.Value.Date);
            }
            else
            {
                // Without UpdatedDate this picks the Saturday that HelperMethods.GetNextWeekday
                // returns for today, or -1 if that Saturday is not among the rows.
                SelectedDisplayWeekendScheduleIndex = PublicTalkIncomingSchedule.ToList().FindIndex(x => x.Date.Date == HelperMethods.GetNextWeekday(DateTime.Now.Date, DayOfWeek.Saturday).Date);
            }
            // The index setter loads only on a change, so this covers a rebuild that lands on the
            // same index: the rows are new objects, and the week must still be loaded.
            if (SelectedDisplayWeekendScheduleIndex == previousIndex)
            {
                LoadSelectedWeek();
            }
        }
        /// <summary>
        /// Fills the speaker dialog's fields from the selected week's talk assignment, or clears
        /// them when there is none. The flag setters clear the other mode's fields, so each flag is
        /// set before the values it guards.
        /// </summary>
        private void SetPublicTalkExisting()
        {
            if (SelectedPublicSpeakerAssignment != null)
            {
                //Outline / Talk
                if (SelectedPublicSpeakerAssignment.OutlineNumber != 0)
                {
                    // A nonzero outline number takes priority over a stored theme. Setting the
                    // flag to false clears SpecialTalkTheme, and the lookup gives null if the
                    // number is not among the program language outlines.
                    SpecialOutlineSelected = false;
                    SelectedOutline = JWSchedulerDataObject.ProgramLanguageOutlines.FirstOrDefault(X => X.Number == SelectedPublicSpeakerAssignment.OutlineNumber);
                }
                else if (SelectedPublicSpeakerAssignment.OutlineName != "")
                {
                    // The flag is turned on first, which clears SelectedOutline, and then the
                    // theme is written.
                    SpecialOutlineSelected = true;
                    SpecialTalkTheme = SelectedPublicSpeakerAssignment.OutlineName;
                }
                else
                {
                    SpecialOutlineSelected = false;
                }

                // Speaker
                if (SelectedPublicSpeakerAssignment.PersonID != 0 && SelectedPublicSpeakerAssignment.PublicSpeakerCongregationID != "")
                {
                    // The congregation is set before the speaker because its setter refills
                    // PublicSpeakers; the speaker is then looked up in that list by PersonID and
                    // congregation. Active search or outline filters can leave the stored speaker
                    // out of the list, and then no speaker is selected.
                    OtherSpeakerSelected = false;
                    SelectedPublicSpeakerCongregation = JWSchedulerDataObject.PublicSpeakerCongregationsWithSelf.FirstOrDefault(x => x.ID == SelectedPublicSpeakerAssignment.PublicSpeakerCongregationID);
                    SelectedPublicSpeaker = PublicSpeakers.FirstOrDefault(x => x.PersonID == SelectedPublicSpeakerAssignment.PersonID && x.CongregationID == SelectedPublicSpeakerAssignment.PublicSpeakerCongregationID);
                }
                else
                {
                    if (SelectedPublicSpeakerAssignment.VisitingCongregationName != "" || SelectedPublicSpeakerAssignment.VisitingSpeakerName != "")
                    {
                        // A stored visiting name or congregation switches to free-text mode, which
                        // clears any selected congregation and speaker.
                        OtherSpeakerSelected = true;
                        VisitingSpeakerCongregation = SelectedPublicSpeakerAssignment.VisitingCongregationName;
                        VisitingSpeakerName = SelectedPublicSpeakerAssignment.VisitingSpeakerName;
                    }
                    else
                    {
                        OtherSpeakerSelected = false;
                    }
                }

                // Only a request that is still active is reloaded. A cancelled or denied one is
                // ignored, so such a talk shows no pending request and can be edited or cleared.
                SelectedPublicSpeakerRequest = JWSchedulerDataObject.PublicSpeakerRequests.FirstOrDefault(x => x.ID == SelectedPublicSpeakerAssignment.RequestID && x.Status != PublicSpeakerRequestStatus.Cancelled && x.Status != PublicSpeakerRequestStatus.Denied);
            }
            else
            {
                // With no assignment every field is cleared, while the two mode flags keep their
                // values.
                SelectedPublicSpeakerCongregation = null;
                SelectedPublicSpeaker = null;
                SelectedOutline = null;
                SelectedPublicSpeakerRequest = null;

                VisitingSpeakerCongregation = SpecialTalkTheme = VisitingSpeakerName = "";
            }
        }

        /// <summary>
        /// Preselects the stored chairman in SelectChairmanPersonsList, which must already be
        /// built, and returns the stored person for the change test after the dialog. If that
        /// person is not in the list, the item stays null but the person is still returned.
        /// </summary>
        private Person SetDefaultChairmanPerson(DateTime date)
        {
            Person existingPerson = null;
            Assignment assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.Chairman && x.LanguageGroupID == SelectedLanguageGroup?.ID);
            if (assignment != null)
            {
                existingPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == assignment.PersonID);
                if (existingPerson != null)
                {
                    SelectedChairmanPersonItem = SelectChairmanPersonsList.FirstOrDefault(x => x.PersonID == existingPerson.PersonID);
                }
                else
                {
                    // A stored ID not found in PersonsListHere clears the selection. When there is
                    // no assignment at all, the previous selection is left as it was.
                    SelectedChairmanPersonItem = null;
                }
            }
            return existingPerson;
        }
        private Person SetDefaultWatchtowerReaderPerson(DateTime date)
        {
            Person existingPerson = null;
            Assignment assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.WatchtowerReader && x.LanguageGroupID == SelectedLanguageGroup?.ID);
            if (assignment != null)
            {
                existingPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == assignment.PersonID);
                if (existingPerson != null)
                {
                    SelectedWatchtowerReaderPersonItem = SelectWatchtowerReaderPersonsList.FirstOrDefault(x => x.PersonID == existingPerson.PersonID);
                }
                else
                {
                    SelectedWatchtowerReaderPersonItem = null;
                }
            }
            return existingPerson;
        }
        /// <summary>
        /// Finds the week's hospitality duty, whatever its language group, and selects it in the
        /// dialog.
        /// </summary>
        private Duty SetDefaultHospitality(DateTime date)
        {
            Duty existingHospitality = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.Type == DutyTypes.Hospitality);
            if (existingHospitality != null)
            {
                // Setting the type first rebuilds HospitalityList for that type and clears the
                // selection through SelectedGroupTypeIndexUpdated, so the lookup below searches
                // the right kind of item. The item is matched by PersonID or by GroupID according
                // to the type.
                SelectedGroupTypeIndex = (int)existingHospitality.AssignTo;
                if (existingHospitality.AssignTo == DutyAssignedToTypes.Person)
                {
                    SelectedHospitalityItem = HospitalityList.FirstOrDefault(x => x.PersonID == existingHospitality.UserID);
                }
                else
                {
                    SelectedHospitalityItem = HospitalityList.FirstOrDefault(x => x.GroupID == existingHospitality.UserID);
                }
            }
            return existingHospitality;
        }

        /// <summary>
        /// Sends a new request for the selected speaker and outline. Only a Connected reply stores
        /// the request and replaces the week's talk assignment with one linked to it; any other
        /// status leaves local data as it was, with ErrorMessage holding the connector's text.
        /// </summary>
        private async void ProcessSendRequest()
        {
            // DateRequested is the congregation's meeting day for the selected Saturday, with the
            // time of day dropped.
            DateTime congregationRequestDate = SelectedDisplayWeekendSchedule.Date.SaturdayDateToCongregationWeekendMeetingDateTime(JWSchedulerDataObject.Congregation);
            if (SelectedDisplayWeekendSchedule.Date.Year == DateTime.Now.Year + 1)
            {
                congregationRequestDate = SelectedDisplayWeekendSchedule.Date.SaturdayDateToCongregationWeekendMeetingDateTime(JWSchedulerDataObject.Congregation);
            }

            PublicSpeakerRequest request = new PublicSpeakerRequest
            {
                ID = JWSchedulerDataObject.PublicSpeakerRequestsNextID(),
                CircuitID = SelectedPublicSpeakerCongregation.CircuitID,
                DateRequestSent = DateTime.Now,
                DateRequested = congregationRequestDate.Date,
                RequesterCongregationID = JWSchedulerDataObject.Congregation.ID,
                RequestedCongregationID = SelectedPublicSpeakerCongregation.ID,
                SpeakerID = SelectedPublicSpeaker.ID,
                PersonID = SelectedPublicSpeaker.PersonID,
                OutlineNumber = SelectedOutline.Number,
                Status = PublicSpeakerRequestStatus.Requested
            };
            // Adds a log entry built from the request and the message typed in the confirm dialog.
            request.Log += JWSchedulerDataObject.CreatePublicSpeakerRequestLog(request, SelectedRequestMessage);

            // Connecting is shown while the call is awaited. The await resumes on the captured UI
            // context, so the assignment changes below run on the UI thread.
            SharingStatus = PublicSpeakerSharingStatus.Connecting;
            (PublicSpeakerSharingStatus, string) result = await JWSchedulerDataObject.PublicSpeakerSharingConnector.SendPublicSpeakerRequest(request);
            SharingStatus = result.Item1;
            ErrorMessage = result.Item2;

            if (SharingStatus == PublicSpeakerSharingStatus.Connected)
            {
                JWSchedulerDataObject.AddUpdatePublicSpeakerRequest(request, false);
                // Selecting the request refreshes NoPendingRequest and the request status text and
                // colour.
                SelectedPublicSpeakerRequest = request;

                if (SelectedPublicSpeakerAssignment != null)
                {
                    // The week's current talk assignment is replaced rather than edited: it is
                    // removed, and a new record with a fresh ID takes its place.
                    JWSchedulerDataObject.RemoveAssignment(SelectedPublicSpeakerAssignment.ID, false);
                }
                // The date comes from UpdatedDate, which SelectPublicSpeakerTalkExecute set to
                // this week. The status is copied from the request just selected, so it is
                // Requested.
                SelectedPublicSpeakerAssignment = new Assignment
                {
                    ID = JWSchedulerDataObject.AssignmentNextID(),
                    Date = UpdatedDate.Value,
                    Type = AssignmentTypes.LocalPublicTalk,
                    LanguageGroupID = SelectedLanguageGroup?.ID ?? -2,
                    PersonID = SelectedPublicSpeaker.PersonID,
                    PublicSpeakerCongregationID = SelectedPublicSpeakerCongregation.ID,
                    RequestID = SelectedPublicSpeakerRequest != null ? SelectedPublicSpeakerRequest.ID : 0,
                    Status = SelectedPublicSpeakerRequest != null ? SelectedPublicSpeakerRequest.Status : default(PublicSpeakerRequestStatus),
                    SpeakerConfirmed = false
                };
                // Only one of outline number or theme is written here. CanSendRequestExecute
                // requires an outline, so when this runs from SendRequest it is the number branch
                // that applies.
                if (SelectedOutline != null)
                {
                    SelectedPublicSpeakerAssignment.OutlineNumber = SelectedOutline.Number;
                }
                else if (SpecialTalkTheme != "")
                {
                    SelectedPublicSpeakerAssignment.OutlineName = SpecialTalkTheme;
                }
                JWSchedulerDataObject.AddUpdateAssignment(SelectedPublicSpeakerAssignment, false);
            }
        }
        /// <summary>
        /// Sends a cancelled copy of the selected request. The copy has its own log, so the stored
        /// request stays as it was unless the connector answers Connected; then the status and log
        /// are copied back and the request is kept, not removed.
        /// </summary>
        private async void ProcessCancelRequest()
        {
            PublicSpeakerRequest request = new PublicSpeakerRequest
            {
                ID = SelectedPublicSpeakerRequest.ID,
                CircuitID = SelectedPublicSpeakerRequest.CircuitID,
                DateRequestSent = SelectedPublicSpeakerRequest.DateRequestSent,
                DateRequested = SelectedPublicSpeakerRequest.DateRequested,
                RequesterCongregationID = SelectedPublicSpeakerRequest.RequesterCongregationID,
                RequestedCongregationID = SelectedPublicSpeakerRequest.RequestedCongregationID,
                SpeakerID = SelectedPublicSpeakerRequest.SpeakerID,
                PersonID = SelectedPublicSpeakerRequest.PersonID,
                OutlineNumber = SelectedPublicSpeakerRequest.OutlineNumber,
                Log = SelectedPublicSpeakerRequest.Log,
                Status = PublicSpeakerRequestStatus.Cancelled
            };
            // Appends the cancel message typed in the dialog to the copied log.
            request.Log += JWSchedulerDataObject.CreatePublicSpeakerRequestLog(request, SelectedRequestMessage);

            SharingStatus = PublicSpeakerSharingStatus.Connecting;
            (PublicSpeakerSharingStatus, string) result = await JWSchedulerDataObject.PublicSpeakerSharingConnector.SendPublicSpeakerRequest(request);
            SharingStatus = result.Item1;
            ErrorMessage = result.Item2;

            if (SharingStatus == PublicSpeakerSharingStatus.Connected)
            {
                // Don't remove request. Keep it with cancelled status.
                SelectedPublicSpeakerRequest.Status = PublicSpeakerRequestStatus.Cancelled;
                // The selection is cleared after the status changes. Because the status is now
                // Cancelled, SetPublicTalkExisting will not pick this request again.
                SelectedPublicSpeakerRequest.Log = request.Log;
                SelectedPublicSpeakerRequest = null;

                SelectedPublicSpeakerCongregation = null;
                SelectedPublicSpeaker = null;
                SelectedOutline = null;

                if (SelectedPublicSpeakerAssignment != null)
                {
                    JWSchedulerDataObject.RemoveAssignment(SelectedPublicSpeakerAssignment.ID, false);
                    // Rebuilding reselects this week and reloads SelectedPublicSpeakerAssignment,
                    // so it no longer points at the removed record.
                    SetPublicTalkIncomingSchedule();
                }

                // A short confirmation is shown only after a successful cancel.
                CustomMessageInformationSmallView customMessageInformationSmallView = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.RequestCancelled);
                customMessageInformationSmallView.Owner = Application.Current.MainWindow;
                customMessageInformationSmallView.DataContext = this;
                customMessageInformationSmallView.ShowDialog();
            }
        }

        /// <summary>
        /// Rebuilds the hospitality choices for a date and type: field service groups or other
        /// groups sorted by name, or persons flagged for hospitality with their warning text. The
        /// list is then replaced with a copy sorted by last hospitality duty, with those never
        /// assigned first.
        /// </summary>
        private void SetHospitalityList(DateTime date, DutyAssignedToTypes assignedToType)
        {
            HospitalityList.Clear();
            if (assignedToType == DutyAssignedToTypes.FieldServiceGroup)
            {
                foreach (FieldServiceGroup fieldServiceGroup in JWSchedulerDataObject.FieldServiceGroups.OrderBy(x => x.Name))
                {
                    HospitalityList.Add(new SelectDutyPersonItem { GroupID = fieldServiceGroup.ID, Name = fieldServiceGroup.Name, RecentThisDuty = GetRecentDuty(fieldServiceGroup.ID, DutyTypes.Hospitality) });
                }
            }
            else if (assignedToType == DutyAssignedToTypes.OtherGroup)
            {
                foreach (OtherGroup otherGroup in JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name))
                {
                    HospitalityList.Add(new SelectDutyPersonItem { GroupID = otherGroup.ID, Name = otherGroup.Name, RecentThisDuty = GetRecentDuty(otherGroup.ID, DutyTypes.Hospitality) });
                }
            }
            else
            {
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.UseForHospitality).OrderBy(x => x.FullNameReverseComma))
                {
                    (bool, string) warningText = HelperMethods.GetWarningText(JWSchedulerDataObject, date, person, true);

                    HospitalityList.Add(new SelectDutyPersonItem { Away = warningText.Item1, WarningText = warningText.Item2, PersonID = person.PersonID, Name = person.DisplayName, RecentThisDuty = GetRecentDuty(person.PersonID, DutyTypes.Hospitality) });
                }
            }

            // Sorting builds a new collection, and the setter raises HospitalityList. OrderBy is
            // stable, so items with equal dates keep the name order from above; the first item is
            // the one SetAutoAssign picks.
            HospitalityList = new ObservableCollection<SelectDutyPersonItem>(HospitalityList.OrderBy(x => x.RecentThisDuty));
        }

        /// <summary>
        /// Finds the stored local talk assignment for the selected week and group. For an editor, a
        /// week without one gets an empty assignment created and stored at once, so selecting a
        /// week can by itself add a record; other users get null.
        /// </summary>
        private void SetSelectedPublicSpeakerAssignment()
        {
            if (SelectedDisplayWeekendSchedule != null)
            {
                SelectedPublicSpeakerAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Date.Date == SelectedDisplayWeekendSchedule.Date.Date && x.Type == AssignmentTypes.LocalPublicTalk && x.LanguageGroupID == SelectedLanguageGroup?.ID);
                if (SelectedPublicSpeakerAssignment == null && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                {
                    SelectedPublicSpeakerAssignment = new Assignment
                    {
                        ID = JWSchedulerDataObject.AssignmentNextID(),
                        Date = SelectedDisplayWeekendSchedule.Date,
                        Type = AssignmentTypes.LocalPublicTalk,
                        LanguageGroupID = SelectedLanguageGroup?.ID ?? -2
                    };
                    JWSchedulerDataObject.AddUpdateAssignment(SelectedPublicSpeakerAssignment, false);
                }
            }
            else
            {
                SelectedPublicSpeakerAssignment = null;
            }
        }
        /// <summary>
        /// Raises every property computed from the selected week or its assignment. A new property
        /// of that kind must be added here, or it will not refresh when the week changes.
        /// </summary>
        private void RefreshDisplay()
        {
            RaisePropertyChanged("SpecialEvent");
            RaisePropertyChanged("SpecialEventName");
            RaisePropertyChanged("IsCOEvent");
            RaisePropertyChanged("DisplayDate");
            RaisePropertyChanged("CongregationPublicTalkHistory");
            RaisePropertyChanged("CanSelectSong");
            RaisePropertyChanged("SpeakerConfirmed");
            RaisePropertyChanged("SelectedSongIndex");
        }

    }
}
