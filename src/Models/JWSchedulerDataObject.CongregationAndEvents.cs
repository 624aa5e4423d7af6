/*
 * Responds to edits on the congregation record and keeps congregation events in memory. On a
 * property change it reloads language labels if needed, stamps the record, queues a sharing
 * message, and copies meeting day or time into the next-year fields. It then queues app-update
 * records for the weeks the change affects, rebuilds the public speaker profile, and raises a save
 * flag. StartResetSaveTimer writes the flagged data later, so the methods here never save
 * directly. Events are loaded from file with stale or malformed entries dropped, and later edits
 * replace entries by ID. The bound collection is always changed through the UI dispatcher.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Runs on every congregation property change. A single change can do several things here,
        /// because the language, sharing, mirroring, app and speaker steps are separate checks and
        /// not one chain.
        /// </summary>
        private void CongregationChanged(object sender, PropertyChangedEventArgs e)
        {
            Congregation original = (Congregation)sender;

            // Changes to ExportedForCO leave at once, so they are not timestamped, not shared, not
            // queued for the app and not saved.
            if (e.PropertyName == nameof(Congregation.ExportedForCO))
            {
                return;
            }

            if (e.PropertyName == nameof(Congregation.LanguageCode))
            {
                // Reloads the labels before anything below reads CongregationLanguageUI, so the
                // defaults set next come from the new language.
                LoadCongregationUI();

                // Any language other than "E" triggers a one-time notice. Dispatcher.Invoke waits
                // for the modal dialog to close, so the label reset below runs only after the user
                // dismisses it.
                if (original != null && original.LanguageCode != "E")
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The first argument is built from translated labels in the new language.
                        // The second is a fixed English text passed alongside it.
                        CustomMessageInformationBig m = new CustomMessageInformationBig(CongregationLanguageUI.ProblemsWithTranslation + " " + CongregationLanguageUI.Help + " > " + CongregationLanguageUI.ImproveTranslation, "If you notice any problems with the translation, please click Help > Improve or Fix Translation")
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this,
                        };
                        m.ShowDialog();
                    }));
                }

                // These assignments overwrite every user-renamed custom label with the new
                // language's defaults. Labels the user changed under the old language are lost.
                Congregation.CustomTerritoryNotes1 = CongregationLanguageUI.Notes;
                Congregation.CustomTerritoryNotes2 = CongregationLanguageUI.DoNotCalls;

                Congregation.CustomPersonInformation1 = CongregationLanguageUI.CustomInformation;

                // The six spiritual labels share one translated word and differ only by a numeric
                // suffix, such as "<word> 1" through "<word> 6".
                Congregation.CustomPersonSpiritual1 = CongregationLanguageUI.CustomSpiritual + " 1";
                Congregation.CustomPersonSpiritual2 = CongregationLanguageUI.CustomSpiritual + " 2";
                Congregation.CustomPersonSpiritual3 = CongregationLanguageUI.CustomSpiritual + " 3";
                Congregation.CustomPersonSpiritual4 = CongregationLanguageUI.CustomSpiritual + " 4";
                Congregation.CustomPersonSpiritual5 = CongregationLanguageUI.CustomSpiritual + " 5";
                Congregation.CustomPersonSpiritual6 = CongregationLanguageUI.CustomSpiritual + " 6";

                Congregation.CustomFSAssignmentName = CongregationLanguageUI.Custom;

                Congregation.Duty1Name = CongregationLanguageUI.Attendants;
                Congregation.Duty2Name = CongregationLanguageUI.Security;
                Congregation.Duty3Name = CongregationLanguageUI.Zoom;
                Congregation.Duty4Name = CongregationLanguageUI.Microphones;
                Congregation.Duty5Name = CongregationLanguageUI.Sound;
                Congregation.Duty6Name = CongregationLanguageUI.Video;
                Congregation.Duty7Name = CongregationLanguageUI.Platform;
                Congregation.Duty8Name = CongregationLanguageUI.Custom;

                Congregation.CustomPublicTalksLocal1 = CongregationLanguageUI.ClosingPrayer;

                Congregation.CleaningType1 = CongregationLanguageUI.CleaningWeeklyHallClean;
                Congregation.CleaningType2 = CongregationLanguageUI.CleaningAfterMeetingClean;
                Congregation.CleaningType3 = CongregationLanguageUI.CleaningMonthlyHallClean;
                Congregation.CleaningType4 = CongregationLanguageUI.CleaningQuarterlyHallClean;

                Congregation.GardenCareType1 = CongregationLanguageUI.GardenCare;
                Congregation.GardenCareType2 = CongregationLanguageUI.Lawn;

                // Default email templates for the new language code are passed to
                // AddUpdateEmailTemplate one at a time, with false as its second argument.
                foreach (EmailTemplate template in FileReader.LoadDefaultEmailTemplates(Congregation.LanguageCode))
                {
                    AddUpdateEmailTemplate(template, false);
                }

                // Each CLM schedule takes the Living part themes and lengths from the
                // congregation-language meeting on the same calendar day. The time part is
                // ignored. Schedules with no matching meeting keep their current values.
                foreach (CLMSchedule clmSchedule in CLMSchedules)
                {
                    Meeting meeting = MeetingsCongregationLanguage.FirstOrDefault(x => x.Date.Date == clmSchedule.Date.Date);

                    if (meeting != null)
                    {
                        clmSchedule.Living1Theme = meeting.Living1Theme;
                        clmSchedule.Living2Theme = meeting.Living2Theme;
                        clmSchedule.Living1Length = meeting.Living1Length;
                        clmSchedule.Living2Length = meeting.Living2Length;
                    }
                }
            }

            // The UTC time is formatted year first as 14 digits and parsed as a long. A later
            // moment therefore always gives a larger number, and these stamps can be compared as
            // integers.
            LastUpdatedRecord.CongregationTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            Congregation.Timestamp = LastUpdatedRecord.CongregationTimestamp;

            // The sharing message carries only the changed property name in FieldsChanged, not the
            // new value. Its ID comes from the sender, so the sender must not be null when sharing
            // is on.
            if (Congregation.CongregationSharingEnabled)
            {
                SharedData sharedData = new SharedData
                {
                    DataID = original.ID,
                    Type = SharedDataTypes.Congregation,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                };

                AddSharedDataToSend(sharedData);
            }

            // Changing this year's meeting day or time copies the value into the matching
            // next-year field. Changing a next-year field directly does not copy it back.
            if (e.PropertyName == nameof(Congregation.MidweekMeetingDay))
            {
                Congregation.MidweekMeetingDayNextYear = Congregation.MidweekMeetingDay;
            }
            else if (e.PropertyName == nameof(Congregation.MidweekMeetingTime))
            {
                Congregation.MidweekMeetingTimeNextYear = Congregation.MidweekMeetingTime;
            }
            else if (e.PropertyName == nameof(Congregation.WeekendMeetingDay))
            {
                Congregation.WeekendMeetingDayNextYear = Congregation.WeekendMeetingDay;
            }
            else if (e.PropertyName == nameof(Congregation.WeekendMeetingTime))
            {
                Congregation.WeekendMeetingTimeNextYear = Congregation.WeekendMeetingTime;
            }

            if (Congregation.AppEnabled)
            {
                // This branch handles this year's names; changes to the next-year names are
                // handled by the next-year branch below.
                if (e.PropertyName == nameof(Congregation.MidweekMeetingDay) ||
                    e.PropertyName == nameof(Congregation.MidweekMeetingTime))
                {
                    // The end date is the earlier of December 31 this year and three months from
                    // now. Late in the year, three months ahead lands in next year, so December 31
                    // is kept. Earlier in the year, the three-month date is used.
                    DateTime endDate = new DateTime(DateTime.Now.Year, 12, 31);

                    if (DateTime.Now.AddMonths(3) < endDate)
                    {
                        endDate = DateTime.Now.AddMonths(3);
                    }

                    // Starting six days back lets GetNextWeekday pick a Monday in the current
                    // week. The loop steps seven days and stops before endDate.
                    for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Monday); date < endDate; date = date.AddDays(7))
                    {
                        // Every ScheduleID is the 8-digit week date, a hyphen, and then "-2". The
                        // result has two hyphens in a row and must keep this exact shape for the
                        // records to line up.
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.CLMMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2).ToString(),
                            Description = ProgramUI.MidweekMeeting
                        };

                        AddAppData(appData);
                    }

                    // The start bound is the same Monday as the schedule loop, but the end uses
                    // <=, so assignments on the endDate day itself are included. The schedule
                    // loop's < test excludes that day.
                    IEnumerable<CLMAssignment> clmAssignmentsCongregationLanguage = CLMAssignments.Where(x => x.Date.Date >= HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Monday).Date && x.Date.Date <= endDate.Date);

                    foreach (CLMAssignment clmAssignment in clmAssignmentsCongregationLanguage)
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.CLMAssignment,
                            Action = AppDataActions.Change,
                            DataID = clmAssignment.ID,
                            PersonID = clmAssignment.PersonID,
                            Description = GetCLMPartDescription(clmAssignment.Date, clmAssignment.PartType) + " - " + clmAssignment.Date.ToString(Settings.ShortDateFormat)
                        };

                        AddAppData(appData);
                    }
                }
                else if (e.PropertyName == nameof(Congregation.MidweekMeetingDayNextYear) || e.PropertyName == nameof(Congregation.MidweekMeetingTimeNextYear))
                {
                    // Next-year midweek schedules run weekly from the first Monday GetNextWeekday
                    // finds from January 1 of next year, up to but not including April 1 of next
                    // year.
                    for (DateTime date = HelperMethods.GetNextWeekday(new DateTime(DateTime.Now.Year + 1, 1, 1), DayOfWeek.Monday); date < new DateTime(DateTime.Now.Year + 1, 4, 1); date = date.AddDays(7))
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.CLMMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2).ToString(),
                            Description = ProgramUI.MidweekMeeting
                        };

                        AddAppData(appData);
                    }

                    // Unlike the schedule loop, this filter has no upper bound. Every CLM
                    // assignment from that first Monday of next year onward is queued.
                    IEnumerable<CLMAssignment> clmAssignmentsCongregationLanguage = CLMAssignments.Where(x => x.Date.Date >= HelperMethods.GetNextWeekday(new DateTime(DateTime.Now.Year + 1, 1, 1), DayOfWeek.Monday).Date);

                    foreach (CLMAssignment clmAssignment in clmAssignmentsCongregationLanguage)
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.CLMAssignment,
                            Action = AppDataActions.Change,
                            DataID = clmAssignment.ID,
                            PersonID = clmAssignment.PersonID,
                            Description = GetCLMPartDescription(clmAssignment.Date, clmAssignment.PartType) + " - " + clmAssignment.Date.ToString(Settings.ShortDateFormat)
                        };

                        AddAppData(appData);
                    }
                }
                else if (e.PropertyName == nameof(Congregation.WeekendMeetingDay) ||
                    e.PropertyName == nameof(Congregation.WeekendMeetingTime))
                {
                    // Weekend changes use the same cap logic as midweek, but with a four-month
                    // window: the earlier of December 31 and four months from now.
                    DateTime endDate = new DateTime(DateTime.Now.Year, 12, 31);

                    if (DateTime.Now.AddMonths(4) < endDate)
                    {
                        endDate = DateTime.Now.AddMonths(4);
                    }

                    for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday); date < endDate; date = date.AddDays(7))
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.WeekendMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2).ToString(),
                            Description = ProgramUI.WeekendMeeting
                        };

                        AddAppData(appData);
                    }

                    // Away public talks, field service conductor and custom field service
                    // assignments are left out. Every other assignment in the window is queued,
                    // with a description built in the congregation language.
                    IEnumerable<Assignment> assignmentsCongregationLanguage = Assignments.Where(x => x.Type != AssignmentTypes.AwayPublicTalk && x.Type != AssignmentTypes.FieldServiceConductor && x.Type != AssignmentTypes.CustomFieldService && x.Date.Date >= HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday).Date && x.Date.Date <= endDate.Date);

                    foreach (Assignment assignment in assignmentsCongregationLanguage)
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.Assignment,
                            Action = AppDataActions.Change,
                            DataID = assignment.ID,
                            PersonID = assignment.PersonID,
                            Description = GetAssignmentNameCongregationLanguage(assignment.Type) + " - " + assignment.Date.ToString(Settings.ShortDateFormat)
                        };

                        AddAppData(appData);
                    }
                }
                else if (e.PropertyName == nameof(Congregation.WeekendMeetingDayNextYear) || e.PropertyName == nameof(Congregation.WeekendMeetingTimeNextYear))
                {
                    // This loop covers the weeks from the current Saturday to four months from
                    // now, not next year's weeks. Only the assignment filter below is anchored to
                    // next year.
                    for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday); date < DateTime.Now.AddMonths(4); date = date.AddDays(7))
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.WeekendMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2).ToString(),
                            Description = ProgramUI.WeekendMeeting
                        };

                        AddAppData(appData);
                    }

                    // The assignment start is the first Saturday from January 1 of next year, with
                    // no upper bound. The same three assignment types are excluded as in the
                    // current-year weekend branch.
                    IEnumerable<Assignment> assignmentsCongregationLanguage = Assignments.Where(x => x.Type != AssignmentTypes.AwayPublicTalk && x.Type != AssignmentTypes.FieldServiceConductor && x.Type != AssignmentTypes.CustomFieldService && x.Date.Date >= HelperMethods.GetNextWeekday(new DateTime(DateTime.Now.Year + 1, 1, 1), DayOfWeek.Saturday).Date);

                    foreach (Assignment assignment in assignmentsCongregationLanguage)
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.Assignment,
                            Action = AppDataActions.Change,
                            DataID = assignment.ID,
                            PersonID = assignment.PersonID,
                            Description = GetAssignmentNameCongregationLanguage(assignment.Type) + " - " + assignment.Date.ToString(Settings.ShortDateFormat)
                        };

                        AddAppData(appData);
                    }
                }
                else if (e.PropertyName == nameof(Congregation.ZoomMeetingID) ||
                    e.PropertyName == nameof(Congregation.ZoomMeetingPassword) ||
                    e.PropertyName == nameof(Congregation.ZoomMeetingLink) ||
                    e.PropertyName == nameof(Congregation.DialInNumber) ||
                    e.PropertyName == nameof(Congregation.TimeZone))
                {
                    // Meeting link details and the time zone touch both meeting types. This queues
                    // midweek weeks for three months and weekend weeks for four months, with no
                    // December 31 cap. No assignment records are queued here.
                    for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Monday); date < DateTime.Now.AddMonths(3); date = date.AddDays(7))
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.CLMMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2).ToString(),
                            Description = ProgramUI.MidweekMeeting
                        };

                        AddAppData(appData);
                    }

                    for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday); date < DateTime.Now.AddMonths(4); date = date.AddDays(7))
                    {
                        AppData appData = new AppData
                        {
                            Type = AppDataTypes.WeekendMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = date.Date.ToString("yyyyMMdd") + "-" + (-2).ToString(),
                            Description = ProgramUI.WeekendMeeting
                        };

                        AddAppData(appData);
                    }
                }
                else if (e.PropertyName == nameof(Congregation.AppAllowDataProcessingMessage))
                {
                    // A single AppFeatures record is queued. It has no ID or person, only a
                    // description.
                    AppData appData = new AppData
                    {
                        Type = AppDataTypes.AppFeatures,
                        Action = AppDataActions.Change,
                        Description = ProgramUI.ShowAllowDataProcessingMessage
                    };

                    AddAppData(appData);
                }
            }

            // The listed fields feed the congregation's own public speaker profile. The weekend
            // meeting fields appear here as well as above, so one weekend change can reach both
            // steps.
            if (e.PropertyName == nameof(Congregation.ID) ||
                e.PropertyName == nameof(Congregation.CircuitID) ||
                e.PropertyName == nameof(Congregation.Name) ||
                e.PropertyName == nameof(Congregation.WeekendMeetingDay) ||
                e.PropertyName == nameof(Congregation.WeekendMeetingTime) ||
                e.PropertyName == nameof(Congregation.WeekendMeetingDayNextYear) ||
                e.PropertyName == nameof(Congregation.WeekendMeetingTimeNextYear) ||
                e.PropertyName == nameof(Congregation.KingdomHallAddress) ||
                e.PropertyName == nameof(Congregation.PublicSpeakerSharingEnabled) ||
                e.PropertyName == nameof(Congregation.COBEPersonID) ||
                e.PropertyName == nameof(Congregation.PublicTalkCoordinatorPersonID))
            {
                CreateMyPublicSpeakerCongregation();

                if (Congregation.PublicSpeakerSharingEnabled)
                {
                    // The flag only marks the speaker data as pending. Sending happens elsewhere
                    // when the flag is read.
                    _publicSpeakerSharingDataWaitingToSend = true;
                }
            }

            // The save is deferred. The flag picks the congregation data, and the timer presumably
            // batches a burst of property changes into a later write.
            _savingCongregation = true;
            StartResetSaveTimer();
        }

        public void DeleteCongregation()
        {
            // Deleting means replacing the record with a new empty Congregation through the
            // property setter. No sharing message or app record is queued here.
            Congregation = new Congregation();

            _savingCongregation = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Uses the same 14-digit UTC stamp as the change handler. It does not share, queue or
        /// save.
        /// </summary>
        public void UpdateCongregationTimestamp()
        {
            LastUpdatedRecord.CongregationTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            Congregation.Timestamp = LastUpdatedRecord.CongregationTimestamp;
        }

        public bool CanRemoveFromSharing
        {
            get
            {
                // All three must hold: sharing is on, the user has edit access to sharing, and the
                // data was not exported for the CO.
                return Congregation.CongregationSharingEnabled && UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit && !Congregation.ExportedForCO;
            }
        }

        public bool CanDisableApp
        {
            get
            {
                // Needs the app to be enabled, edit access to the publisher app, and the data not
                // exported for the CO.
                return Congregation.AppEnabled && UserAccess.NWPublisherAppAccess == ViewAccessTypes.Edit && !Congregation.ExportedForCO;
            }
        }

        public bool ShouldChangeCongregationSharingPassword
        {
            get
            {
                if (Congregation.CongregationSharingEnabled && UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit)
                {
                    // With sharing on and edit access, a change is due when the password was last
                    // changed more than two years ago or when no transfer key is stored. Without
                    // both conditions it is never due.
                    return Congregation.SharingPasswordLastChangedDate.AddYears(2) < DateTime.Now || string.IsNullOrWhiteSpace(Settings.TransferKey);
                }
                else
                {
                    return false;
                }
            }
        }

        public ObservableCollection<CongregationEvent> CongregationEvents
        {
            get
            {
                return _congregationEvents;
            }
            set
            {
                // This is a reference comparison. Only assigning a different collection raises the
                // notification; adding or removing items relies on the collection's own events.
                if (_congregationEvents != value)
                {
                    _congregationEvents = value;
                    RaisePropertyChanged(nameof(CongregationEvents));
                }
            }
        }

        /// <summary>
        /// Errors are returned rather than thrown. The tuple is (success, message), and on failure
        /// the message contains the full exception text.
        /// </summary>
        public (bool, string) LoadCongregationEvents()
        {
            try
            {
                foreach (CongregationEvent congregationEvent in FileReader.LoadCongregationEvents(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Events stored with group 0 are moved to group -2 and a save is scheduled.
                    // This happens before the age and type checks, so it also runs for events that
                    // are then dropped.
                    if (congregationEvent.LanguageGroupID == 0)
                    {
                        congregationEvent.LanguageGroupID = -2;

                        _savingMeetingAttendanceRecords = true;
                        StartResetSaveTimer();
                    }

                    // Events with no start date, or a start more than two months ago, are skipped.
                    // The save flag makes the next write drop them from the file.
                    if (congregationEvent.StartDate == null || congregationEvent.StartDate < DateTime.Now.AddMonths(-2))
                    {
                        _savingCongregationEvents = true;
                        StartResetSaveTimer();

                        continue;
                    }

                    // A MusicAndSong event is kept only if it starts on a Tuesday and ends five
                    // days later by date, which is a Sunday. A Tuesday-to-Saturday event, or one
                    // missing either date, is dropped and a save is scheduled.
                    if (congregationEvent.Type == EventTypes.MusicAndSong && !(congregationEvent.StartDate != null && congregationEvent.EndDate != null && congregationEvent.StartDate.Value.DayOfWeek == DayOfWeek.Tuesday && congregationEvent.StartDate.Value.Date.AddDays(5) == congregationEvent.EndDate.Value.Date))
                    {
                        _savingCongregationEvents = true;
                        StartResetSaveTimer();

                        continue;
                    }

                    // The handler is attached before the event joins the collection, so later
                    // edits to a loaded event are tracked.
                    congregationEvent.PropertyChanged += _congregationEventChangedEventHandler;

                    // Each add is sent to the UI thread separately, because the collection is
                    // bound to the UI and this method may run off that thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CongregationEvents.Add(congregationEvent);
                    }));
                }

                // A single notification is raised after the loop for the whole collection, in
                // addition to the per-item collection events.
                RaisePropertyChanged(nameof(CongregationEvents));

                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadCongregationEvents Error: " + ex);
            }
        }

        /// <summary>
        /// Inserts or replaces an event by ID. Local edits are stamped and shared, while calls with
        /// fromSharing set only store the event and schedule a save.
        /// </summary>
        public void AddUpdateCongregationEvent(CongregationEvent congregationEvent, bool fromSharing = false)
        {
            // The handler is attached to the incoming object whether it is new or replaces an
            // existing entry.
            congregationEvent.PropertyChanged += _congregationEventChangedEventHandler;

            // Matching is by ID. When an event with that ID exists, the new object takes its slot
            // so its position is kept; otherwise index is -1 and the event is appended.
            CongregationEvent originalCongregationEvent = CongregationEvents.FirstOrDefault(x => x.ID == congregationEvent.ID);
            int index = CongregationEvents.IndexOf(originalCongregationEvent);

            if (index != -1)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CongregationEvents[index] = congregationEvent;
                }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CongregationEvents.Add(congregationEvent);
                }));
            }

            // An event that arrives from sharing is not restamped and not queued to send. Its
            // received timestamp is kept, and it is not sent back out.
            if (!fromSharing)
            {
                LastUpdatedRecord.CongregationEventsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                congregationEvent.Timestamp = LastUpdatedRecord.CongregationEventsTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    // Only events with a start date are shared. FieldsChanged is always the
                    // uppercased "created" label, even when an existing event was replaced.
                    if (congregationEvent.StartDate != null)
                    {
                        SharedData sharedData = new SharedData
                        {
                            DataID = congregationEvent.ID.ToString(),
                            Type = SharedDataTypes.CongregationEvent,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Created.ToUpper(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        };

                        AddSharedDataToSend(sharedData);
                    }
                }
            }

            // The save and the notification happen on every call, including calls from sharing.
            _savingCongregationEvents = true;
            StartResetSaveTimer();

            RaisePropertyChanged(nameof(CongregationEvents));
        }
    }
}
