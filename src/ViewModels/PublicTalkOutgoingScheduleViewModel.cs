/*
 * Drives a WPF grid of outgoing public talks with one row per week, from about three months back
 * to eighteen months ahead, and one column per away speaker, each cell showing that speaker's talk
 * or unavailability. SetPublicTalkAwaySchedule builds the rows and header names from the shared
 * JWSchedulerDataObject. Selecting a row sets SelectedDate and selecting a cell sets
 * SelectedPublicSpeaker; both refresh the computed detail properties through RefreshView.
 * AssignTalk opens a dialog bound to this instance, then writes or removes the away talk and
 * rebuilds the grid. ApproveRequest and DenyRequest send a request decision through the sharing
 * connector.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

using JW_Scheduler.Models;
using JW_Scheduler.Helpers;
using JW_Scheduler.Properties;
using System.Windows.Forms;
using static JW_Scheduler.UI_Objects.Enums;
using System.Diagnostics.Eventing.Reader;
using System.Net.Mail;
using JW_Scheduler.Views.OtherViews;
using Paragraph = Spire.Doc.Documents.Paragraph;
using System.Security.Cryptography;
using JW_Scheduler.Views.ScheduleViews;
using MicroMvvm;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Most detail properties are computed on each read from JWSchedulerDataObject rather than
    /// stored, so the view only learns of a change through a RaisePropertyChanged call. Setters
    /// that change the selection either raise the dependent names themselves or go through
    /// RefreshView.
    /// </summary>
    class PublicTalkOutgoingScheduleViewModel : ObservableObject
    {
        /// <summary>
        /// Only stores the shared data object. PublicTalkAwaySchedule starts as an empty collection
        /// and stays empty until SetPublicTalkAwaySchedule is called.
        /// </summary>
        public PublicTalkOutgoingScheduleViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Plain property with no change notification. SetDefaultDetails loads it from the
        /// assignment before the dialog opens, and AssignTalkExecute compares it with a snapshot
        /// after the dialog closes to decide whether anything needs saving.
        /// </summary>
        public string Notes { get; set; } = "";

        private DisplayAwayPublicTalkSchedule _selectedDisplayAwayPublicTalks;
        /// <summary>
        /// Row selected in the grid. Setting a non-null row copies its Date into SelectedDate,
        /// which in turn refreshes the detail properties. Setting it to null keeps the previous
        /// SelectedDate.
        /// </summary>
        public DisplayAwayPublicTalkSchedule SelectedDisplayAwayPublicTalks
        {
            get { return _selectedDisplayAwayPublicTalks; }
            set
            {
                // The equality guard stops a re-selection of the same row from setting
                // SelectedDate again and raising another round of refresh notifications.
                if(_selectedDisplayAwayPublicTalks != value)
                {
                    _selectedDisplayAwayPublicTalks = value;
                    RaisePropertyChanged(nameof(SelectedDisplayAwayPublicTalks));

                    if (value != null)
                    {
                        SelectedDate = value.Date;
                    }
                }
            }
       }

        /// <summary>
        /// DateTime.MinValue, the default, means no week has been chosen. SelectedAssignment,
        /// SpecialEvent, DisplayDate and CanAssignTalkExecute each test for it before using the
        /// date.
        /// </summary>
        private DateTime _selectedDate;
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set 
            {
                if(_selectedDate != value)
                {
                    _selectedDate = value;
                    RaisePropertyChanged(nameof(SelectedDate));

                    // None of the date-dependent properties stores a value, so each one is
                    // re-announced here whenever the week changes.
                    RefreshView();
                }
            }
        }

        private DataGridCellInfo _selectedCell;
        /// <summary>
        /// Maps a grid column to a speaker. A DisplayIndex n from 1 up to the speaker count picks
        /// _awaySpeakers[n - 1], so the cell in the column with DisplayIndex 3 selects the third
        /// speaker. A DisplayIndex of 0 leaves SelectedPublicSpeaker unchanged. This relies on the
        /// columns following the same order as _awaySpeakers, the order SetPublicTalkAwaySchedule
        /// uses for the Speaker1 to Speaker40 slots.
        /// </summary>
        public DataGridCellInfo SelectedCell
        {
            get { return _selectedCell; }
            set
            {
                if (_selectedCell != value)
                {
                    _selectedCell = value;
                    RaisePropertyChanged(nameof(SelectedCell));

                    // A DataGridCellInfo with no column, such as the default value, is skipped so
                    // the index checks below never read a null Column.
                    if(value.Column != null)
                    {
                        if(SelectedCell.Column.DisplayIndex > 0)
                        {
                            // Keeps a DisplayIndex larger than the speaker count from indexing
                            // past the list. Such a click leaves the speaker as it was.
                            if(SelectedCell.Column.DisplayIndex <= _awaySpeakers.Count())
                            {
                                SelectedPublicSpeaker = _awaySpeakers[SelectedCell.Column.DisplayIndex - 1];
                            }
                        }
                    }
                }
            }
        }

        private Person _selectedPublicSpeaker;
        /// <summary>
        /// Speaker whose column is selected. SetOutgoingTalk sets it back to null once an
        /// assignment is written, and that change also runs RefreshView.
        /// </summary>
        public Person SelectedPublicSpeaker
        {
            get { return _selectedPublicSpeaker; }
            set
            {
                if (_selectedPublicSpeaker != value)
                {
                    _selectedPublicSpeaker = value;
                    RaisePropertyChanged(nameof(SelectedPublicSpeaker));

                    RefreshView();
                }
            }
        }

        /// <summary>
        /// Recomputed on every read. It returns the first assignment on SelectedDate's calendar day
        /// for the selected speaker whose PublicSpeakerCongregationID equals this congregation's ID
        /// and whose type is AwayPublicTalk or LocalPublicTalk. Dates are compared with .Date, so
        /// the time of day is ignored. It returns null until both a date and a speaker are chosen.
        /// Because nothing is cached, adding or removing an assignment changes the result at once,
        /// even before PropertyChanged is raised.
        /// </summary>
        public Assignment SelectedAssignment
        {
            get 
            {
                if (SelectedDate == DateTime.MinValue || SelectedPublicSpeaker == null)
                {
                    return null;
                }
                else
                {
                    return JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == SelectedDate.Date && x.PersonID == SelectedPublicSpeaker.PersonID && x.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID && (x.Type == AssignmentTypes.AwayPublicTalk || x.Type == AssignmentTypes.LocalPublicTalk)).FirstOrDefault(); 
                }
            }
        }

        /// <summary>
        /// True only when the matching assignment is a LocalPublicTalk. CanAssignTalkExecute
        /// applies the same type test to keep such a cell from being edited in this view.
        /// </summary>
        public bool IsLocalTalk
        {
            get 
            {
                if (SelectedAssignment == null)
                {
                    return false;
                }
                else
                {
                    return SelectedAssignment.Type == AssignmentTypes.LocalPublicTalk;
                }
            }
        }

        /// <summary>
        /// Notes that are null, empty or only whitespace count as no notes.
        /// </summary>
        public bool AssignmentHasNotes
        {
            get
            {
                if (SelectedAssignment == null || string.IsNullOrWhiteSpace(SelectedAssignment.Notes))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        /// <summary>
        /// Column order for the grid: index 0 feeds Speaker1, index 1 feeds Speaker2, and so on. It
        /// is filled in SetPublicTalkAwaySchedule and read by SelectedCell to turn a column index
        /// back into a person, so both must use the same build of the schedule.
        /// </summary>
        private List<Person> _awaySpeakers = new List<Person>();

        /// <summary>
        /// SetPublicTalkAwaySchedule fills a new collection and assigns it here in one step. The
        /// grid therefore gets a single PropertyChanged for the whole rebuild rather than one
        /// change per added row.
        /// </summary>
        private ObservableCollection<DisplayAwayPublicTalkSchedule> _publicTalkAwaySchedule = new ObservableCollection<DisplayAwayPublicTalkSchedule>();
        public ObservableCollection<DisplayAwayPublicTalkSchedule> PublicTalkAwaySchedule
        {
            get
            {
                return _publicTalkAwaySchedule;
            }
            set
            {
                if (_publicTalkAwaySchedule != value)
                {
                    _publicTalkAwaySchedule = value;
                    RaisePropertyChanged(nameof(PublicTalkAwaySchedule));
                }
            }
        }

        /// <summary>
        /// Looks up an event for the weekend of SelectedDate. It passes the same -2 argument as the
        /// HasEvent flag in SetPublicTalkAwaySchedule, so the detail panel and the grid agree on
        /// which weeks have an event.
        /// </summary>
        public CongregationEvent SpecialEvent
        {
            get
            {
                if (SelectedDate == DateTime.MinValue)
                {
                    return null;
                }
                else
                {
                    return JWSchedulerDataObject.GetEventThisWeekend(SelectedDate.Date, -2);
                }
            }
        }

        public string SpecialEventName
        {
            get
            {
                if(SpecialEvent == null)
                {
                    return "";
                }
                else
                {
                    // EventTypes is indexed by the integer value of the event's Type, so its
                    // entries must follow the enum's order.
                    return JWSchedulerDataObject.ProgramUI.EventTypes[(int)SpecialEvent.Type];
                }
            }
        }

        private DisplayAwaySpeakers _displayAwaySpeakers = new DisplayAwaySpeakers();
        /// <summary>
        /// Holds the header text for the 40 speaker columns. The same instance is kept across
        /// rebuilds, and ClearDisplayAwaySpeakers and SetPublicTalkAwaySchedule overwrite its
        /// fields in place rather than assigning a new object through this setter.
        /// </summary>
        public DisplayAwaySpeakers DisplayAwaySpeakers
        {
            get
            {
                return _displayAwaySpeakers;
            }
            set
            {
                if (_displayAwaySpeakers != value)
                {
                    _displayAwaySpeakers = value;
                    RaisePropertyChanged(nameof(DisplayAwaySpeakers));
                }
            }
        }

        private bool _otherCongregationSelected;
        /// <summary>
        /// Switches between picking a listed congregation and typing a name. Turning it on clears
        /// SelectedPublicSpeakerCongregation, and turning it off clears OtherCongregationName, so
        /// right after a switch at most one of the two holds a value. The side effect runs only
        /// when the flag actually changes.
        /// </summary>
        public bool OtherCongregationSelected
        {
            get { return _otherCongregationSelected; }
            set
            {
                if (_otherCongregationSelected != value)
                {
                    _otherCongregationSelected = value;
                    RaisePropertyChanged(nameof(OtherCongregationSelected));

                    if (value)
                    {
                        SelectedPublicSpeakerCongregation = null;
                    }
                    else
                    {
                        OtherCongregationName = "";
                    }
                }
            }
        }

        /// <summary>
        /// Formats the weekend as SelectedDate followed by the next day. When both days fall in the
        /// same month, only the first part carries the month name: a Saturday on the 14th gives
        /// "MonthName 14 - 15". When Sunday falls in the next month, both parts carry a name, as in
        /// "MonthName 31 - NextMonthName 01". Month names use ProgramLanguageCultureInfo.
        /// </summary>
        public string DisplayDate
        {
            get
            {
                if (SelectedDate != DateTime.MinValue)
                {
                    if(SelectedDate.Date.Month == SelectedDate.Date.AddDays(1).Month)
                    {
                        return SelectedDate.Date.ToString("MMMM dd", JWSchedulerDataObject.ProgramLanguageCultureInfo) + " - " + SelectedDate.Date.AddDays(1).ToString("dd");
                    }
                    else
                    {
                        return SelectedDate.Date.ToString("MMMM dd", JWSchedulerDataObject.ProgramLanguageCultureInfo) + " - " + SelectedDate.Date.AddDays(1).ToString("MMMM dd", JWSchedulerDataObject.ProgramLanguageCultureInfo);
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Caption for the selected cell's assignment. It is the congregation name from
        /// GetPublicSpeakerCongregationName, then " #" and the outline number, so outline 23 gives
        /// "Name #23". The grid cells use two spaces before the "#" instead of one. Returns an
        /// empty string when there is no assignment.
        /// </summary>
        public string AssignTalkButtonText
        {
            get 
            {
                if (SelectedAssignment == null)
                {
                    return "";
                }
                else
                {
                    return $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(SelectedAssignment.OutgoingTalkCongregationID, SelectedAssignment)} #{SelectedAssignment.OutlineNumber}";
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read, sorted by Name. The value "0001-0001", which is also the
        /// initial SelectedCircuitID, returns every congregation; any other value returns only
        /// congregations with that CircuitID. SelectedCircuitID's setter raises this name so bound
        /// lists read the list again.
        /// </summary>
        public List<PublicSpeakerCongregation> PublicSpeakerCongregations
        {
            get 
            {
                if(SelectedCircuitID == "0001-0001")
                {
                    return JWSchedulerDataObject.PublicSpeakerCongregations
                        .OrderBy(x => x.Name)
                        .ToList();
                }
                else
                {
                    return JWSchedulerDataObject.PublicSpeakerCongregations
                        .Where(x => x.CircuitID == SelectedCircuitID)
                        .OrderBy(x => x.Name)
                        .ToList();
                }
            }
        }

        private PublicSpeakerCongregation _selectedPublicSpeakerCongregation;
        /// <summary>
        /// The setter also raises SelectedPublicSpeakerCongregationMeetingText, because that text
        /// reads this property first.
        /// </summary>
        public PublicSpeakerCongregation SelectedPublicSpeakerCongregation
        {
            get { return _selectedPublicSpeakerCongregation; }
            set
            {
                if (_selectedPublicSpeakerCongregation != value)
                {
                    _selectedPublicSpeakerCongregation = value;
                    RaisePropertyChanged(nameof(SelectedPublicSpeakerCongregation));
                    RaisePropertyChanged(nameof(SelectedPublicSpeakerCongregationMeetingText));
                }
            }
        }

        /// <summary>
        /// Gives the day name and time of the congregation's weekend meeting. When SelectedDate's
        /// year equals the current local year it uses WeekendMeetingDay and WeekendMeetingTime. Any
        /// other year, earlier or later, uses the NextYear pair. Day names use
        /// CongregationLanguageCultureInfo, and times use Settings.TimeFormat.
        /// </summary>
        public string SelectedPublicSpeakerCongregationMeetingText
        { 
            get 
            {
                if (SelectedPublicSpeakerCongregation != null)
                {
                    if (SelectedDate.Year == DateTime.Now.Year)
                    {
                        return $"{JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(SelectedPublicSpeakerCongregation.WeekendMeetingDay)} {SelectedPublicSpeakerCongregation.WeekendMeetingTime.ToString(JWSchedulerDataObject.Settings.TimeFormat)}";
                    }
                    else
                    {
                        return $"{JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(SelectedPublicSpeakerCongregation.WeekendMeetingDayNextYear)} {SelectedPublicSpeakerCongregation.WeekendMeetingTimeNextYear.ToString(JWSchedulerDataObject.Settings.TimeFormat)}";
                    }
                }
                else
                {
                    // With no congregation picked, the text falls back to the congregation stored
                    // on the selected assignment, so an existing assignment still shows a meeting
                    // time while SelectedPublicSpeakerCongregation is null. A typed-in
                    // congregation has an empty OutgoingTalkCongregationID, finds no match and
                    // gives an empty string.
                    if (SelectedAssignment != null)
                    {
                        var congregation = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.ID == SelectedAssignment.OutgoingTalkCongregationID).FirstOrDefault();
                        if (congregation != null)
                        {
                            if (SelectedDate.Year == DateTime.Now.Year)
                            {
                                return $"{JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(congregation.WeekendMeetingDay)} {congregation.WeekendMeetingTime.ToString(JWSchedulerDataObject.Settings.TimeFormat)}";
                            }
                            else
                            {
                                return $"{JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(congregation.WeekendMeetingDayNextYear)} {congregation.WeekendMeetingTimeNextYear.ToString(JWSchedulerDataObject.Settings.TimeFormat)}";
                            }
                        }
                    }

                    return "";
                }
            }
        }

        private bool _isProcessing;
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                if (_isProcessing != value)
                {
                    _isProcessing = value;
                    RaisePropertyChanged(nameof(IsProcessing));
                }
            }
        }

        private Outline _selectedOutline;
        /// <summary>
        /// Outline picked in the dialog. SetDefaultDetails loads it from the assignment's
        /// OutlineNumber. SetOutgoingTalk stores its Number, or 0 when it is null.
        /// </summary>
        public Outline SelectedOutline
        {
            get { return _selectedOutline; }
            set
            {
                if (_selectedOutline != value)
                {
                    _selectedOutline = value;
                    RaisePropertyChanged(nameof(SelectedOutline));
                }
            }
        }

        private bool _showAllOutlines;
        /// <summary>
        /// Re-raises PersonPublicTalks and IsNoOutlines, because both are computed from this flag.
        /// </summary>
        public bool ShowAllOutlines
        {
            get { return _showAllOutlines; }
            set
            {
                if (_showAllOutlines != value)
                {
                    _showAllOutlines = value;
                    RaisePropertyChanged(nameof(ShowAllOutlines));
                    RaisePropertyChanged(nameof(PersonPublicTalks));
                    RaisePropertyChanged(nameof(IsNoOutlines));
                }
            }
        }

        /// <summary>
        /// True when the list PersonPublicTalks would return is empty, for example when no speaker
        /// is selected and ShowAllOutlines is off.
        /// </summary>
        public bool IsNoOutlines
        {
            get
            {
                return PersonPublicTalks.Count() <= 0;
            }
        }

        /// <summary>
        /// Starts at the value that PublicSpeakerCongregations treats as no circuit filter, so
        /// every congregation is listed at first.
        /// </summary>
        private string _selectedCircuitID = "0001-0001";
        public string SelectedCircuitID
        {
            get { return _selectedCircuitID; }
            set
            {
                if (_selectedCircuitID != value)
                {
                    _selectedCircuitID = value;
                    RaisePropertyChanged(nameof(SelectedCircuitID));
                    RaisePropertyChanged(nameof(PublicSpeakerCongregations));
                }
            }
        }

        private string _otherCongregationName = "";
        public string OtherCongregationName
        {
            get { return _otherCongregationName; }
            set
            {
                if (_otherCongregationName != value)
                {
                    _otherCongregationName = value;
                    RaisePropertyChanged(nameof(OtherCongregationName));
                }
            }
        }

        /// <summary>
        /// With ShowAllOutlines on, returns ProgramLanguageOutlines itself. Otherwise it builds a
        /// new list of the outlines whose Number appears in the speaker's PublicTalkNumbersCanGive,
        /// kept in ProgramLanguageOutlines order: numbers {12, 45} keep just outlines 12 and 45.
        /// With no speaker and the flag off, it returns an empty list.
        /// </summary>
        public List<Outline> PersonPublicTalks
        {
            get
            {
                if (ShowAllOutlines)
                {
                    return JWSchedulerDataObject.ProgramLanguageOutlines;
                }
                else
                {
                    if (SelectedPublicSpeaker != null)
                    {
                        return JWSchedulerDataObject.ProgramLanguageOutlines
                            .Where(X => SelectedPublicSpeaker.PublicTalkNumbersCanGive.Any(Y => Y == X.Number))
                            .ToList();
                    }
                    else
                    {
                        return new List<Outline>();
                    }
                }
            }
        }

        private PublicSpeakerSharingStatus _sharingStatus;
        /// <summary>
        /// Set to Connecting while ProcessRequest awaits the connector, then to whatever status the
        /// connector returns.
        /// </summary>
        public PublicSpeakerSharingStatus SharingStatus
        {
            get { return _sharingStatus; }
            set
            {
                if (_sharingStatus != value)
                {
                    _sharingStatus = value;
                    RaisePropertyChanged(nameof(SharingStatus));
                }
            }
        }

        private string _errorMessage = "";
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    RaisePropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        private PublicSpeakerRequest _selectedPublicSpeakerRequest;
        /// <summary>
        /// Sharing request tied to the selected assignment through its RequestID. The setter raises
        /// the three properties derived from it. ShowSharingView is not among them; ProcessRequest
        /// raises that one itself after a denial.
        /// </summary>
        public PublicSpeakerRequest SelectedPublicSpeakerRequest
        {
            get { return _selectedPublicSpeakerRequest; }
            set
            {
                if (_selectedPublicSpeakerRequest != value)
                {
                    _selectedPublicSpeakerRequest = value;
                    RaisePropertyChanged(nameof(SelectedPublicSpeakerRequest));
                    RaisePropertyChanged(nameof(SelectedRequestStatusText));
                    RaisePropertyChanged(nameof(SelectedRequestStatusColor));
                    RaisePropertyChanged(nameof(NoPendingRequest));
                }
            }
        }

        /// <summary>
        /// True when no request is attached or the attached one is Cancelled. ClearCongregation and
        /// ClearOutline both require it, so a request in Requested, Approved or Denied status locks
        /// the congregation and the outline.
        /// </summary>
        public bool NoPendingRequest
        {
            get
            {
                if (SelectedPublicSpeakerRequest == null)
                {
                    return true;
                }
                else
                {
                    if (SelectedPublicSpeakerRequest != null && SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Cancelled)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Heading and summary have no change notification. ApproveRequestExecute and
        /// DenyRequestExecute fill them before opening the confirm dialog.
        /// </summary>
        public string SelectedRequestHeading { get; set; }

        public string SelectedRequestSummary { get; set; }

        private string _selectedRequestMessage = "";
        /// <summary>
        /// Reset to empty before each confirm dialog. ProcessRequest then passes it to
        /// CreatePublicSpeakerRequestLog, whose result is appended to the request log.
        /// </summary>
        public string SelectedRequestMessage
        {
            get { return _selectedRequestMessage; }
            set
            {
                if (_selectedRequestMessage != value)
                {
                    _selectedRequestMessage = value;
                    RaisePropertyChanged(nameof(SelectedRequestMessage));
                }
            }
        }

        /// <summary>
        /// True only when three things hold: a listed congregation other than this one is selected,
        /// that congregation is marked Shared, and the selected request is Requested or Approved. A
        /// Cancelled or Denied request, a typed-in congregation, or this congregation itself gives
        /// false.
        /// </summary>
        public bool ShowSharingView
        {
            get
            {
                if (SelectedPublicSpeakerCongregation != null && SelectedPublicSpeakerCongregation.ID != JWSchedulerDataObject.Congregation.ID && SelectedPublicSpeakerCongregation.Shared)
                {
                    if (SelectedPublicSpeakerRequest != null && (SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Requested || SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Approved))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Status names are indexed by the status enum's integer value. With no request, the
        /// NotRequested text is used.
        /// </summary>
        public string SelectedRequestStatusText
        {
            get 
            {
                if (SelectedPublicSpeakerRequest == null)
                {
                    return JWSchedulerDataObject.ProgramUI.NotRequested;
                }
                else
                {
                    return JWSchedulerDataObject.ProgramUI.PublicSpeakerRequestStatus[(int)SelectedPublicSpeakerRequest.Status];
                }
            }
        }

        /// <summary>
        /// Dark orange marks a request still waiting in Requested. No request and every other
        /// status use dark green.
        /// </summary>
        public Brush SelectedRequestStatusColor
        {
            get
            {
                if (SelectedPublicSpeakerRequest == null || SelectedPublicSpeakerRequest.Status != PublicSpeakerRequestStatus.Requested)
                {
                    return Brushes.DarkGreen;
                }
                else
                {
                    return Brushes.DarkOrange;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid with one row per week and one column slot per away speaker, up to 40
        /// speakers. Rows start at the Saturday that GetNextWeekday gives for the UTC date three
        /// months back and step seven days at a time. Each row gets a Month key, a HasEvent flag
        /// and, for each speaker slot, the assignment text and status, or Unavailable when no
        /// assignment exists and the speaker is marked unavailable. Header names are then reset and
        /// refilled, and the finished collection replaces PublicTalkAwaySchedule.
        /// </summary>
        public void SetPublicTalkAwaySchedule()
        {
            ObservableCollection<DisplayAwayPublicTalkSchedule> awayTalkSchedule = new ObservableCollection<DisplayAwayPublicTalkSchedule>();

            // Deferred query over Assignments that selects local and away talks whose
            // PublicSpeakerCongregationID is this congregation's ID. It is enumerated again for
            // every speaker in every week, so each lookup sees Assignments as it stands at that
            // moment.
            var awayPublicTalks = JWSchedulerDataObject.Assignments.Where(x => x.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID && (x.Type == AssignmentTypes.LocalPublicTalk || x.Type == AssignmentTypes.AwayPublicTalk));

            _awaySpeakers = JWSchedulerDataObject.AwayPublicSpeakersList;

            var publicTalkWeekend = HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-3), DayOfWeek.Saturday);

            // The end bound is compared with UtcNow including its time of day. The last row is
            // therefore the final Saturday whose midnight is not later than eighteen months from
            // now.
            for (var date = publicTalkWeekend; date <= DateTime.UtcNow.AddMonths(18); date = date.AddDays(7))
            {
                // Month is the four-digit year followed by the two-digit month. This groups rows
                // by calendar month and also sorts in date order as a string. HasEvent uses the
                // same GetEventThisWeekend call as SpecialEvent.
                DisplayAwayPublicTalkSchedule item = new DisplayAwayPublicTalkSchedule
                {
                    Date = date,
                    Month = date.ToString("yyyyMM"),
                    HasEvent = JWSchedulerDataObject.GetEventThisWeekend(date, -2) != null
                };

                // speakerIndex is 1-based to match the SpeakerN property names. Each pass looks up
                // one speaker's assignment on this date, and the chain below writes only the slot
                // whose number equals speakerIndex. A speaker in position 41 or later matches no
                // slot and so gets no column.
                for (int speakerIndex = 1; speakerIndex <= _awaySpeakers.Count(); speakerIndex++)
                {
                    // Matches by calendar day and PersonID, and shows only the first assignment
                    // found.
                    var assignment = awayPublicTalks.Where(x => x.Date.Date == date.Date && _awaySpeakers[speakerIndex - 1].PersonID == x.PersonID).FirstOrDefault();

                    // An assignment wins over unavailability, because IsUnavailable is checked
                    // only when no assignment exists. Unavailability is keyed by the person's ID,
                    // while assignments are matched by PersonID. With neither, the slot's text and
                    // status are left unset. The cell text is the congregation name, two spaces,
                    // "#" and the outline number.
                    if (speakerIndex == 1 && assignment != null)
                    {
                        item.Speaker1AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker1AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 1 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker1AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    // The same assignment-or-unavailable pattern repeats for each slot from 2 to
                    // 40, each guarded by its own speakerIndex value.
                    if (speakerIndex == 2 && assignment != null)
                    {
                        item.Speaker2AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker2AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 2 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker2AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 3 && assignment != null)
                    {
                        item.Speaker3AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker3AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 3 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker3AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 4 && assignment != null)
                    {
                        item.Speaker4AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker4AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 4 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker4AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 5 && assignment != null)
                    {
                        item.Speaker5AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker5AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 5 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker5AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 6 && assignment != null)
                    {
                        item.Speaker6AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker6AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 6 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker6AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 7 && assignment != null)
                    {
                        item.Speaker7AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker7AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 7 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker7AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 8 && assignment != null)
                    {
                        item.Speaker8AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker8AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 8 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker8AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 9 && assignment != null)
                    {
                        item.Speaker9AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker9AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 9 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker9AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 10 && assignment != null)
                    {
                        item.Speaker10AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker10AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 10 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker10AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 11 && assignment != null)
                    {
                        item.Speaker11AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker11AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 11 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker11AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 12 && assignment != null)
                    {
                        item.Speaker12AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker12AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 12 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker12AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 13 && assignment != null)
                    {
                        item.Speaker13AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker13AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 13 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker13AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 14 && assignment != null)
                    {
                        item.Speaker14AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker14AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 14 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker14AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 15 && assignment != null)
                    {
                        item.Speaker15AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker15AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 15 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker15AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 16 && assignment != null)
                    {
                        item.Speaker16AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker16AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 16 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker16AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 17 && assignment != null)
                    {
                        item.Speaker17AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker17AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 17 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker17AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 18 && assignment != null)
                    {
                        item.Speaker18AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker18AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 18 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker18AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 19 && assignment != null)
                    {
                        item.Speaker19AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker19AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 19 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker19AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 20 && assignment != null)
                    {
                        item.Speaker20AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker20AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 20 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker20AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 21 && assignment != null)
                    {
                        item.Speaker21AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker21AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 21 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker21AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 22 && assignment != null)
                    {
                        item.Speaker22AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker22AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 22 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker22AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 23 && assignment != null)
                    {
                        item.Speaker23AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker23AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 23 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker23AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 24 && assignment != null)
                    {
                        item.Speaker24AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker24AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 24 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker24AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 25 && assignment != null)
                    {
                        item.Speaker25AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker25AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 25 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker25AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 26 && assignment != null)
                    {
                        item.Speaker26AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker26AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 26 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker26AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 27 && assignment != null)
                    {
                        item.Speaker27AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker27AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 27 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker27AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 28 && assignment != null)
                    {
                        item.Speaker28AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker28AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 28 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker28AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 29 && assignment != null)
                    {
                        item.Speaker29AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker29AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 29 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker29AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 30 && assignment != null)
                    {
                        item.Speaker30AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker30AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 30 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker30AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 31 && assignment != null)
                    {
                        item.Speaker31AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker31AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 31 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker31AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 32 && assignment != null)
                    {
                        item.Speaker32AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker32AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 32 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker32AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 33 && assignment != null)
                    {
                        item.Speaker33AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker33AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 33 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker33AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 34 && assignment != null)
                    {
                        item.Speaker34AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker34AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 34 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker34AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 35 && assignment != null)
                    {
                        item.Speaker35AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker35AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 35 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker35AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 36 && assignment != null)
                    {
                        item.Speaker36AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker36AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 36 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker36AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 37 && assignment != null)
                    {
                        item.Speaker37AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker37AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 37 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker37AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 38 && assignment != null)
                    {
                        item.Speaker38AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker38AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 38 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker38AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 39 && assignment != null)
                    {
                        item.Speaker39AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker39AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 39 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker39AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                    if (speakerIndex == 40 && assignment != null)
                    {
                        item.Speaker40AssignmentText = $"{JWSchedulerDataObject.GetPublicSpeakerCongregationName(assignment.OutgoingTalkCongregationID, assignment)}  #{assignment.OutlineNumber}";
                        item.Speaker40AssignmentStatus = assignment.Status;
                    }
                    else if (speakerIndex == 40 && JWSchedulerDataObject.IsUnavailable(_awaySpeakers[speakerIndex - 1].ID, date))
                    {
                        item.Speaker40AssignmentStatus = PublicSpeakerRequestStatus.Unavailable;
                    }
                }

                awayTalkSchedule.Add(item);
            }

            // Headers are cleared first. When the speaker list shrinks, slots past the new count
            // then end up empty instead of keeping names from the previous build.
            ClearDisplayAwaySpeakers();
            // Slot i receives _awaySpeakers[i - 1].DisplayName, the same column order used for the
            // row slots above and by SelectedCell.
            for (int i = 1; i <= _awaySpeakers.Count(); i++)
            {
                if (i == 1)
                {
                    DisplayAwaySpeakers.Speaker1 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 2)
                {
                    DisplayAwaySpeakers.Speaker2 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 3)
                {
                    DisplayAwaySpeakers.Speaker3 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 4)
                {
                    DisplayAwaySpeakers.Speaker4 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 5)
                {
                    DisplayAwaySpeakers.Speaker5 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 6)
                {
                    DisplayAwaySpeakers.Speaker6 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 7)
                {
                    DisplayAwaySpeakers.Speaker7 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 8)
                {
                    DisplayAwaySpeakers.Speaker8 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 9)
                {
                    DisplayAwaySpeakers.Speaker9 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 10)
                {
                    DisplayAwaySpeakers.Speaker10 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 11)
                {
                    DisplayAwaySpeakers.Speaker11 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 12)
                {
                    DisplayAwaySpeakers.Speaker12 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 13)
                {
                    DisplayAwaySpeakers.Speaker13 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 14)
                {
                    DisplayAwaySpeakers.Speaker14 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 15)
                {
                    DisplayAwaySpeakers.Speaker15 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 16)
                {
                    DisplayAwaySpeakers.Speaker16 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 17)
                {
                    DisplayAwaySpeakers.Speaker17 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 18)
                {
                    DisplayAwaySpeakers.Speaker18 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 19)
                {
                    DisplayAwaySpeakers.Speaker19 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 20)
                {
                    DisplayAwaySpeakers.Speaker20 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 21)
                {
                    DisplayAwaySpeakers.Speaker21 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 22)
                {
                    DisplayAwaySpeakers.Speaker22 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 23)
                {
                    DisplayAwaySpeakers.Speaker23 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 24)
                {
                    DisplayAwaySpeakers.Speaker24 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 25)
                {
                    DisplayAwaySpeakers.Speaker25 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 26)
                {
                    DisplayAwaySpeakers.Speaker26 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 27)
                {
                    DisplayAwaySpeakers.Speaker27 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 28)
                {
                    DisplayAwaySpeakers.Speaker28 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 29)
                {
                    DisplayAwaySpeakers.Speaker29 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 30)
                {
                    DisplayAwaySpeakers.Speaker30 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 31)
                {
                    DisplayAwaySpeakers.Speaker31 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 32)
                {
                    DisplayAwaySpeakers.Speaker32 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 33)
                {
                    DisplayAwaySpeakers.Speaker33 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 34)
                {
                    DisplayAwaySpeakers.Speaker34 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 35)
                {
                    DisplayAwaySpeakers.Speaker35 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 36)
                {
                    DisplayAwaySpeakers.Speaker36 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 37)
                {
                    DisplayAwaySpeakers.Speaker37 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 38)
                {
                    DisplayAwaySpeakers.Speaker38 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 39)
                {
                    DisplayAwaySpeakers.Speaker39 = _awaySpeakers[i - 1].DisplayName;
                }
                else if (i == 40)
                {
                    DisplayAwaySpeakers.Speaker40 = _awaySpeakers[i - 1].DisplayName;
                }
            }

            // The old collection and its row objects are dropped here, so a row still held in
            // SelectedDisplayAwayPublicTalks belongs to the previous build.
            PublicTalkAwaySchedule = awayTalkSchedule;
        }

        /// <summary>
        /// Loads the dialog fields from the selected assignment. The request lookup by RequestID
        /// skips Cancelled and Denied requests, so an assignment whose request was cancelled or
        /// denied shows as having none. A stored OutgoingTalkCongregationID selects a listed
        /// congregation. An empty one marks a typed name, and VisitingCongregationName is restored
        /// instead. With no assignment, only Notes is reset; congregation, name and outline keep
        /// their current values.
        /// </summary>
        private void SetDefaultDetails()
        {
            RaisePropertyChanged(nameof(SelectedAssignment));

            // Cleared before the lookup, so a request from an earlier selection does not linger
            // when the new assignment has none.
            SelectedPublicSpeakerRequest = null;
            if (SelectedAssignment != null)
            {
                SelectedPublicSpeakerRequest = JWSchedulerDataObject.PublicSpeakerRequests.Where(x => x.ID == SelectedAssignment.RequestID && x.Status != PublicSpeakerRequestStatus.Cancelled && x.Status != PublicSpeakerRequestStatus.Denied).FirstOrDefault();
                RaisePropertyChanged(nameof(NoPendingRequest));

                if (!string.IsNullOrWhiteSpace(SelectedAssignment.OutgoingTalkCongregationID))
                {
                    // The flag is set before the value, because its setter clears the other field;
                    // setting it afterwards would wipe the congregation or name just loaded. The
                    // setter acts only on a change, so a flag that is already false leaves
                    // OtherCongregationName as it was.
                    OtherCongregationSelected = false;
                    SelectedPublicSpeakerCongregation = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.ID == SelectedAssignment.OutgoingTalkCongregationID).FirstOrDefault();
                }
                else
                {
                    OtherCongregationSelected = true;
                    OtherCongregationName = SelectedAssignment.VisitingCongregationName;
                }
                // An OutlineNumber with no match in ProgramLanguageOutlines leaves SelectedOutline
                // null.
                SelectedOutline = JWSchedulerDataObject.ProgramLanguageOutlines.Where(x => x.Number == SelectedAssignment.OutlineNumber).FirstOrDefault();
                Notes = SelectedAssignment.Notes;
            }
            else
            {
                Notes = "";
            }
        }

        /// <summary>
        /// Re-announces every property derived from SelectedDate or SelectedPublicSpeaker. A new
        /// property that reads either of them needs its name added here, or the view keeps showing
        /// its old value.
        /// </summary>
        private void RefreshView()
        {
            RaisePropertyChanged(nameof(SelectedAssignment));
            RaisePropertyChanged(nameof(IsLocalTalk));
            RaisePropertyChanged(nameof(AssignmentHasNotes));
            RaisePropertyChanged(nameof(SelectedPublicSpeakerCongregationMeetingText));
            RaisePropertyChanged(nameof(SpecialEvent));
            RaisePropertyChanged(nameof(SpecialEventName));
            RaisePropertyChanged(nameof(DisplayDate));
            RaisePropertyChanged(nameof(AssignTalkButtonText));
            RaisePropertyChanged(nameof(NoPendingRequest));
        }

        /// <summary>
        /// True when the speaker already has a chairman, Watchtower reader, hospitality or local
        /// public talk assignment on the same calendar day. Only that exact date is checked, and
        /// away talks are not counted.
        /// </summary>
        private bool HasAssignmentThisWeekend(DateTime date, Person speaker)
        {
            if (JWSchedulerDataObject.Assignments.Any(x => x.Date.Date == date.Date && x.PersonID == speaker.PersonID && (x.Type == AssignmentTypes.Chairman || x.Type == AssignmentTypes.WatchtowerReader || x.Type == AssignmentTypes.Hospitality || x.Type == AssignmentTypes.LocalPublicTalk)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the dialog's choices into this speaker's away talk for SelectedDate. An existing
        /// AwayPublicTalk on that day is changed in place; otherwise a new Assignment is built and
        /// passed to AddUpdateAssignment. SelectedPublicSpeaker must be set on entry. It is cleared
        /// at the end, which also runs RefreshView.
        /// </summary>
        private void SetOutgoingTalk()
        {
            // 0 is stored as the outline number when no outline is selected.
            int outlineNumber = 0;
            if (SelectedOutline != null)
            {
                outlineNumber = SelectedOutline.Number;
            }

            Assignment newItem = new Assignment();

            // Unlike SelectedAssignment, this matches AwayPublicTalk only, so a local talk on the
            // same day is never picked up and edited here.
            var item = JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == SelectedDate.Date && x.PersonID == SelectedPublicSpeaker.PersonID && x.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID && x.Type == AssignmentTypes.AwayPublicTalk).FirstOrDefault();

            if (item != null)
            {
                newItem = item;
            }

            if (SelectedPublicSpeakerCongregation != null)
            {
                // An ID of 0 is taken to mean a new item, which gets an ID from AssignmentNextID;
                // an existing item keeps its ID.
                if (newItem.ID == 0)
                {
                    newItem.ID = JWSchedulerDataObject.AssignmentNextID();
                }
                newItem.Date = SelectedDate.Date;
                newItem.Type = AssignmentTypes.AwayPublicTalk;
                newItem.PersonID = SelectedPublicSpeaker.PersonID;
                // Each branch clears the other form's field, so switching an existing item from a
                // typed name to a listed congregation, or back, leaves no old value that the
                // display would prefer.
                newItem.OutgoingTalkCongregationID = SelectedPublicSpeakerCongregation.ID;
                newItem.VisitingCongregationName = "";
                newItem.PublicSpeakerCongregationID = JWSchedulerDataObject.Congregation.ID;
                newItem.OutlineNumber = outlineNumber;
            }
            else if (OtherCongregationName != "")
            {
                if (newItem.ID == 0)
                {
                    newItem.ID = JWSchedulerDataObject.AssignmentNextID();
                }
                newItem.Date = SelectedDate.Date;
                newItem.Type = AssignmentTypes.AwayPublicTalk;
                newItem.PersonID = SelectedPublicSpeaker.PersonID;
                newItem.PublicSpeakerCongregationID = JWSchedulerDataObject.Congregation.ID;
                newItem.OutlineNumber = outlineNumber;
                newItem.OutgoingTalkCongregationID = "";
                newItem.VisitingCongregationName = OtherCongregationName;
            }

            // Notes are written whichever congregation form was used.
            newItem.Notes = Notes;

            // Only new items are handed to AddUpdateAssignment. An item found in Assignments has
            // already been changed in place through newItem.
            if (item == null)
            {
                JWSchedulerDataObject.AddUpdateAssignment(newItem);
            }

            SelectedPublicSpeaker = null;
        }


        /// <summary>
        /// Each read creates a new RelayCommand over the same execute and can-execute methods.
        /// </summary>
        public ICommand AssignTalk
        {
            get
            {
                return new RelayCommand(AssignTalkExecute, CanAssignTalkExecute);
            }
        }

        /// <summary>
        /// Requires Edit access to public talk scheduling, a chosen date and a chosen speaker, and
        /// no local talk in that cell. An empty cell or one with an away talk can be opened.
        /// </summary>
        private bool CanAssignTalkExecute()
        {
            return JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit && SelectedDate != DateTime.MinValue && SelectedPublicSpeaker != null && (SelectedAssignment == null || (SelectedAssignment != null && SelectedAssignment.Type != AssignmentTypes.LocalPublicTalk));
        }

        public void AssignTalkExecute()
        {
            // A clash with another weekend duty only shows a modal warning; its result is ignored
            // and the talk dialog still opens.
            if (HasAssignmentThisWeekend(SelectedDate.Date, SelectedPublicSpeaker) == true)
            {
                CustomWarningInformationView messageView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningPersonAlreadyHasAssignmentThisWeekend);
                messageView.Owner = System.Windows.Application.Current.MainWindow;
                messageView.DataContext = this;
                messageView.ShowDialog();
            }

            // Loads the current values and snapshots them. A dialog closed with OK but without
            // edits then writes nothing.
            SetDefaultDetails();
            var speaker = JWSchedulerDataObject.Persons.Where(x => x.ID == SelectedPublicSpeaker.ID).FirstOrDefault();

            var tempPublicSpeakerCongregation = SelectedPublicSpeakerCongregation;

            var tempOtherCongregationName = OtherCongregationName;
            var tempOutline = SelectedOutline;
            var tempNotes = Notes;

            // The dialog gets this instance as DataContext. After it closes, the selection
            // properties are compared with the snapshots to decide what to save.
            PublicTalksAwaySelectPublicTalkView window = new PublicTalksAwaySelectPublicTalkView();
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.DataContext = this;
            var result = window.ShowDialog();

            if (result == true)
            {
                // OK with neither a listed congregation nor a non-blank typed name removes this
                // speaker's away talk for the day, if there is one.
                if (SelectedPublicSpeakerCongregation == null && string.IsNullOrWhiteSpace(OtherCongregationName))
                {
                    var item = JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == SelectedDate.Date && x.PersonID == SelectedPublicSpeaker.PersonID && x.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID && x.Type == AssignmentTypes.AwayPublicTalk).FirstOrDefault();
                    if (item != null)
                    {
                        JWSchedulerDataObject.RemoveAssignment(item.ID);
                    }
                }
                else
                {
                    // A change to any of congregation, typed name, outline or notes triggers a
                    // write; otherwise the assignment is left untouched.
                    if (tempPublicSpeakerCongregation != SelectedPublicSpeakerCongregation || tempOtherCongregationName != OtherCongregationName || tempOutline != SelectedOutline || tempNotes != Notes)
                    {
                        SetOutgoingTalk();
                    }
                }
            }

            // Runs on every exit, including cancel. The grid is rebuilt from Assignments and the
            // dialog fields are cleared, so a cell without an assignment opens blank next time.
            SetPublicTalkAwaySchedule();
            SelectedPublicSpeakerCongregation = null;
            OtherCongregationName = "";
            SelectedOutline = null;
        }

        public ICommand ClearCongregation
        {
            get
            {
                return new RelayCommand(ClearCongregationExecute, CanClearCongregationExecute);
            }
        }

        /// <summary>
        /// Blocked while the attached request is Requested, Approved or Denied; see
        /// NoPendingRequest.
        /// </summary>
        private bool CanClearCongregationExecute()
        {
            return NoPendingRequest;
        }

        /// <summary>
        /// Empties both congregation forms; OtherCongregationSelected keeps its current value.
        /// </summary>
        private void ClearCongregationExecute()
        {
            SelectedPublicSpeakerCongregation = null;
            OtherCongregationName = "";
        }

        public ICommand ClearOutline
        {
            get
            {
                return new RelayCommand(ClearOutlineExecute, CanClearOutlineExecute);
            }
        }

        /// <summary>
        /// Needs an outline to clear and no pending request.
        /// </summary>
        private bool CanClearOutlineExecute()
        {
            return SelectedOutline != null && NoPendingRequest;
        }

        private void ClearOutlineExecute()
        {
            SelectedOutline = null;
        }

        public ICommand ShowPublicSpeakerRequestStatus
        {
            get
            {
                return new RelayCommand(ShowPublicSpeakerRequestStatusExecute);
            }
        }

        /// <summary>
        /// Opens the status window with this instance as DataContext. The window thus shares
        /// SelectedPublicSpeakerRequest and the status text and color with this view model.
        /// </summary>
        private void ShowPublicSpeakerRequestStatusExecute()
        {
            Views.PublicSpeakerSharingViews.PublicSpeakerSharingRequestStatusView window = new Views.PublicSpeakerSharingViews.PublicSpeakerSharingRequestStatusView();
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.DataContext = this;
            window.ShowDialog();
        }

        public ICommand ApproveRequest
        {
            get
            {
                return new RelayCommand(ApproveRequestExecute, CanApproveRequestExecute);
            }
        }

        /// <summary>
        /// Only a request still in Requested status can be approved, while DenyRequest also accepts
        /// Approved requests.
        /// </summary>
        private bool CanApproveRequestExecute()
        {
            if (SelectedPublicSpeakerRequest != null && SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Requested)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// SelectedPublicSpeakerCongregation, SelectedPublicSpeaker and SelectedOutline may be
        /// null; a missing one shows as blank in the summary.
        /// CanApproveRequestExecute only checks that the request is in Requested status.
        /// </summary>
        private void ApproveRequestExecute()
        {
            // Cleared so that a message typed for an earlier confirmation is not sent with this
            // one.
            SelectedRequestMessage = "";

            SelectedRequestHeading = JWSchedulerDataObject.ProgramUI.Approve;

            SelectedRequestSummary = $"{JWSchedulerDataObject.ProgramUI.Date}: {DisplayDate}{Environment.NewLine}" +
                $"{JWSchedulerDataObject.ProgramUI.Congregation}: {SelectedPublicSpeakerCongregation?.Name}{Environment.NewLine}" +
                $"{JWSchedulerDataObject.ProgramUI.PublicSpeaker}: {SelectedPublicSpeaker?.DisplayName}{Environment.NewLine}" +
                $"{JWSchedulerDataObject.ProgramUI.Outline}: {SelectedOutline?.DisplayName}";

            Views.PublicSpeakerSharingViews.PublicSpeakerSharingConfirmRequestView window = new Views.PublicSpeakerSharingViews.PublicSpeakerSharingConfirmRequestView();
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.DataContext = this;
            var result = window.ShowDialog();

            // ProcessRequest is async void, so this method returns as soon as the send starts. The
            // outcome arrives later through SharingStatus and ErrorMessage.
            if (result == true)
            {
                ProcessRequest(true);
            }
        }

        public ICommand DenyRequest
        {
            get
            {
                return new RelayCommand(DenyRequestExecute, CanDenyRequestExecute);
            }
        }

        /// <summary>
        /// An Approved request can still be denied. Once the send succeeds, the denial removes the
        /// assignment.
        /// </summary>
        private bool CanDenyRequestExecute()
        {
            if (SelectedPublicSpeakerRequest != null && (SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Requested || SelectedPublicSpeakerRequest.Status == PublicSpeakerRequestStatus.Approved))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same flow as approving, with the Deny heading and ProcessRequest(false).
        /// </summary>
        private void DenyRequestExecute()
        {
            SelectedRequestMessage = "";

            SelectedRequestHeading = JWSchedulerDataObject.ProgramUI.Deny;

            SelectedRequestSummary = $"{JWSchedulerDataObject.ProgramUI.Date}: {DisplayDate}{Environment.NewLine}" +
                $"{JWSchedulerDataObject.ProgramUI.Congregation}: {SelectedPublicSpeakerCongregation?.Name}{Environment.NewLine}" +
                $"{JWSchedulerDataObject.ProgramUI.PublicSpeaker}: {SelectedPublicSpeaker?.DisplayName}{Environment.NewLine}" +
                $"{JWSchedulerDataObject.ProgramUI.Outline}: {SelectedOutline?.DisplayName}";


            Views.PublicSpeakerSharingViews.PublicSpeakerSharingConfirmRequestView window = new Views.PublicSpeakerSharingViews.PublicSpeakerSharingConfirmRequestView();
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.DataContext = this;
            var result = window.ShowDialog();

            if (result == true)
            {
                ProcessRequest(false);
            }
        }

        /// <summary>
        /// Sends a copy of the selected request that carries the new status and an extra log entry.
        /// The local request changes only after the connector reports Connected. A failed send
        /// therefore leaves the local status and log as they were, while ErrorMessage holds the
        /// returned message.
        /// </summary>
        private async void ProcessRequest(bool approved)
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
                Status = approved ? PublicSpeakerRequestStatus.Approved : PublicSpeakerRequestStatus.Denied,
            };

            // The log builder receives the copy, which already carries the new status, together
            // with the message typed in the confirm dialog.
            request.Log += JWSchedulerDataObject.CreatePublicSpeakerRequestLog(request, SelectedRequestMessage);


            // Connecting is shown while the send is awaited, and the returned status replaces it
            // whatever the outcome.
            SharingStatus = PublicSpeakerSharingStatus.Connecting;

            var (status, message) = await JWSchedulerDataObject.PublicSpeakerSharingConnector.SendPublicSpeakerRequest(request);

            SharingStatus = status;
            ErrorMessage = message;

            if (SharingStatus == PublicSpeakerSharingStatus.Connected)
            {
                SelectedPublicSpeakerRequest.Status = approved ? PublicSpeakerRequestStatus.Approved : PublicSpeakerRequestStatus.Denied;
                SelectedPublicSpeakerRequest.Log = request.Log;

                if (approved)
                {
                    // Approval marks the assignment Approved. The grid cell shows that status the
                    // next time SetPublicTalkAwaySchedule runs.
                    SelectedAssignment.Status = PublicSpeakerRequestStatus.Approved;
                }
                else
                {
                    // Remove assignment now in public talk out schedule
                    JWSchedulerDataObject.RemoveAssignment(SelectedAssignment.ID);

                    // A denial also clears the congregation, outline and request selection, so the
                    // detail view no longer shows the removed talk. ShowSharingView is raised here
                    // because the request setter does not raise it.
                    SelectedPublicSpeakerCongregation = null;
                    SelectedOutline = null;
                    SelectedPublicSpeakerRequest = null;
                    RaisePropertyChanged(nameof(ShowSharingView));

                    CustomMessageInformationSmallView window = new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.RequestDenied);
                    window.Owner = System.Windows.Application.Current.MainWindow;
                    window.DataContext = this;
                    window.ShowDialog();
                }
            }

            // Raised whatever the outcome, so the status text, color and caption match the request
            // after a success and stay consistent after a failure.
            RaisePropertyChanged(nameof(SelectedRequestStatusText));
            RaisePropertyChanged(nameof(SelectedRequestStatusColor));
            RaisePropertyChanged(nameof(AssignTalkButtonText));
        }

        /// <summary>
        /// Sets every header slot from Speaker1 to Speaker40, the same range
        /// SetPublicTalkAwaySchedule fills, to an empty string. A slot beyond the current speaker
        /// count then shows nothing rather than a stale name.
        /// </summary>
        private void ClearDisplayAwaySpeakers()
        {
            DisplayAwaySpeakers.Speaker1 = "";
            DisplayAwaySpeakers.Speaker2 = "";
            DisplayAwaySpeakers.Speaker3 = "";
            DisplayAwaySpeakers.Speaker4 = "";
            DisplayAwaySpeakers.Speaker5 = "";
            DisplayAwaySpeakers.Speaker6 = "";
            DisplayAwaySpeakers.Speaker7 = "";
            DisplayAwaySpeakers.Speaker8 = "";
            DisplayAwaySpeakers.Speaker9 = "";
            DisplayAwaySpeakers.Speaker10 = "";
            DisplayAwaySpeakers.Speaker11 = "";
            DisplayAwaySpeakers.Speaker12 = "";
            DisplayAwaySpeakers.Speaker13 = "";
            DisplayAwaySpeakers.Speaker14 = "";
            DisplayAwaySpeakers.Speaker15 = "";
            DisplayAwaySpeakers.Speaker16 = "";
            DisplayAwaySpeakers.Speaker17 = "";
            DisplayAwaySpeakers.Speaker18 = "";
            DisplayAwaySpeakers.Speaker19 = "";
            DisplayAwaySpeakers.Speaker20 = "";
            DisplayAwaySpeakers.Speaker21 = "";
            DisplayAwaySpeakers.Speaker22 = "";
            DisplayAwaySpeakers.Speaker23 = "";
            DisplayAwaySpeakers.Speaker24 = "";
            DisplayAwaySpeakers.Speaker25 = "";
            DisplayAwaySpeakers.Speaker26 = "";
            DisplayAwaySpeakers.Speaker27 = "";
            DisplayAwaySpeakers.Speaker28 = "";
            DisplayAwaySpeakers.Speaker29 = "";
            DisplayAwaySpeakers.Speaker30 = "";
            DisplayAwaySpeakers.Speaker31 = "";
            DisplayAwaySpeakers.Speaker32 = "";
            DisplayAwaySpeakers.Speaker33 = "";
            DisplayAwaySpeakers.Speaker34 = "";
            DisplayAwaySpeakers.Speaker35 = "";
            DisplayAwaySpeakers.Speaker36 = "";
            DisplayAwaySpeakers.Speaker37 = "";
            DisplayAwaySpeakers.Speaker38 = "";
            DisplayAwaySpeakers.Speaker39 = "";
            DisplayAwaySpeakers.Speaker40 = "";
        }
    }
}
