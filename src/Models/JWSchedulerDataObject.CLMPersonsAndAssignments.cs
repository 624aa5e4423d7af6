/*
 * Extends the shared data object with meeting-part lookups and with loading, updating and tracking
 * changes to assignments. The part-description and main/assistant lookups read
 * MeetingsCongregationLanguage, CLMAssignments and PersonsListHere. They pair an Apply part with
 * its assistant by date, school and language group. LoadAssignments reads assignments from the
 * data folder, filters and normalises them, then keeps them in the Assignments collection with
 * _assignmentChangedEventHandler attached. AddUpdateAssignment and AssignmentChanged follow
 * largely the same steps: stamp the record, queue shared-data and app notices, refresh away-talk
 * availability, set _savingAssignments and call StartResetSaveTimer.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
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
        /// Returns the label or theme for a part of the meeting held on the given date. It returns
        /// an empty string when no meeting exists for that calendar day or when the part type has
        /// no branch here.
        /// </summary>
        public string GetCLMPartDescription(DateTime date, PartTypes partType)
        {
            // Only the calendar day is compared, so a meeting stored with any time of day still
            // matches; if several share a day, the first in the collection is used.
            var meeting = MeetingsCongregationLanguage.FirstOrDefault(x => x.Date.Date == date.Date);
            if (meeting != null)
            {
                // Fixed labels come from CongregationLanguageUI and do not depend on the meeting
                // found, yet they are still only returned when a meeting exists for that date.
                if (partType == PartTypes.Chairman)
                {
                    return CongregationLanguageUI.Chairman;
                }
                else if (partType == PartTypes.OpeningPrayer)
                {
                    return CongregationLanguageUI.OpeningPrayer;
                }
                else if (partType == PartTypes.ClosingPrayer)
                {
                    return CongregationLanguageUI.ClosingPrayer;
                }
                else if (partType == PartTypes.TreasuresTalk)
                {
                    return CongregationLanguageUI.TreasuresFromGodsWord;
                }
                else if (partType == PartTypes.Gems)
                {
                    return CongregationLanguageUI.DiggingForSpiritualGemsShort;
                }
                else if (partType == PartTypes.AuxiliaryCounselor)
                {
                    return CongregationLanguageUI.AuxiliaryCounselor;
                }
                else if (partType == PartTypes.BibleReading)
                {
                    // Bible reading and Apply parts return themes stored on the meeting itself,
                    // and each assistant part shares its main part's theme, so Apply2Assistant
                    // yields the same text as Apply2.
                    return meeting.BibleReadingTheme;
                }
                else if (partType == PartTypes.Apply1 || partType == PartTypes.Apply1Assistant)
                {
                    return meeting.Apply1Theme;
                }
                else if (partType == PartTypes.Apply2 || partType == PartTypes.Apply2Assistant)
                {
                    return meeting.Apply2Theme;
                }
                else if (partType == PartTypes.Apply3 || partType == PartTypes.Apply3Assistant)
                {
                    return meeting.Apply3Theme;
                }
                else if (partType == PartTypes.Apply4 || partType == PartTypes.Apply4Assistant)
                {
                    return meeting.Apply4Theme;
                }
                else if (partType == PartTypes.Living1)
                {
                    // The two Living parts share one label and are told apart by a suffix, giving
                    // the label followed by " #1" or " #2".
                    return CongregationLanguageUI.LivingAsChristians + " #1";
                }
                else if (partType == PartTypes.Living2)
                {
                    return CongregationLanguageUI.LivingAsChristians + " #2";
                }
                else if (partType == PartTypes.CBS)
                {
                    return CongregationLanguageUI.CongregationBibleStudy;
                }
                else if (partType == PartTypes.CBSReader)
                {
                    // The reader label joins the abbreviation, the language's space character and
                    // the reader word.
                    return CongregationLanguageUI.CongregationBibleStudyAbbreviation + CongregationLanguageUI.SPACECHAR + CongregationLanguageUI.Reader;
                }
            }
            // Reached both when no meeting matches and when the part type is not one of the
            // branches above.
            return "";
        }
        /// <summary>
        /// Finds the person holding the main Apply part that an assistant part belongs to. Returns
        /// that person's ID, or 0 when no matching assignment or no matching person exists.
        /// </summary>
        public int GetMainPersonID(CLMAssignment cLMAssignment)
        {
            // Only the four assistant types map to a main type; any other input leaves Unknown, so
            // the lookup below then searches for an Unknown-typed assignment on the same day,
            // school and language group.
            PartTypes mainPartType = PartTypes.Unknown;
            if (cLMAssignment.PartType == PartTypes.Apply1Assistant)
            {
                mainPartType = PartTypes.Apply1;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply2Assistant)
            {
                mainPartType = PartTypes.Apply2;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply3Assistant)
            {
                mainPartType = PartTypes.Apply3;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply4Assistant)
            {
                mainPartType = PartTypes.Apply4;
            }

            Person person = null;
            // The main part must match date (ignoring time), part type, school and language group;
            // for example, an Apply3Assistant in school 2 looks for the Apply3 in school 2 on that
            // day.
            var cLMAssignmentMain = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == mainPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
            if (cLMAssignmentMain != null)
            {
                // The stored ID is checked against PersonsListHere, so an assignment pointing at a
                // person not in that list yields 0 rather than its PersonID.
                person = PersonsListHere.FirstOrDefault(x => x.PersonID == cLMAssignmentMain.PersonID);
            }
            if (person != null)
            {
                return person.PersonID;
            }
            return 0;
        }
        /// <summary>
        /// Uses the same pairing as GetMainPersonID but returns the ID of the main assignment
        /// record itself, without checking that its person exists; 0 means no main assignment was
        /// found.
        /// </summary>
        public int GetMainPersonPartID(CLMAssignment cLMAssignment)
        {
            PartTypes mainPartType = PartTypes.Unknown;
            if (cLMAssignment.PartType == PartTypes.Apply1Assistant)
            {
                mainPartType = PartTypes.Apply1;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply2Assistant)
            {
                mainPartType = PartTypes.Apply2;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply3Assistant)
            {
                mainPartType = PartTypes.Apply3;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply4Assistant)
            {
                mainPartType = PartTypes.Apply4;
            }
            var cLMAssignmentMain = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == mainPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
            if (cLMAssignmentMain != null)
            {
                return cLMAssignmentMain.ID;
            }
            return 0;
        }
        /// <summary>
        /// Returns the main part holder's display name, optionally followed by contact details, or
        /// an empty string when no main assignment or person is found.
        /// </summary>
        public string GetMainPersonName(CLMAssignment cLMAssignment, bool showContactInformation = false)
        {
            PartTypes mainPartType = PartTypes.Unknown;
            if (cLMAssignment.PartType == PartTypes.Apply1Assistant)
            {
                mainPartType = PartTypes.Apply1;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply2Assistant)
            {
                mainPartType = PartTypes.Apply2;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply3Assistant)
            {
                mainPartType = PartTypes.Apply3;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply4Assistant)
            {
                mainPartType = PartTypes.Apply4;
            }

            Person person = null;
            string mainPersonName = "";
            var cLMAssignmentMain = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == mainPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
            if (cLMAssignmentMain != null)
            {
                person = PersonsListHere.FirstOrDefault(x => x.PersonID == cLMAssignmentMain.PersonID);
            }
            if (person != null)
            {
                mainPersonName = person.DisplayName;
                if (showContactInformation)
                {
                    // At most one phone number is added: the cell number when it holds non-blank
                    // text, otherwise the home number. The email is added independently, so the
                    // result can carry a phone, an email, both or neither.
                    if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                    {
                        // Each detail is preceded by a space: display name, space, mobile
                        // abbreviation directly followed by the number, then space and email.
                        mainPersonName += " " + CongregationLanguageUI.MobilePhoneAbbreviation + person.PhoneCell;
                    }
                    else if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                    {
                        mainPersonName += " " + CongregationLanguageUI.HomePhoneAbbreviation + person.PhoneHome;
                    }
                    if (!string.IsNullOrWhiteSpace(person.Email))
                    {
                        mainPersonName += " " + person.Email;
                    }
                }
            }
            return mainPersonName;
        }
        /// <summary>
        /// Works the other way from GetMainPersonID: from a main Apply part it finds the
        /// assistant's person ID. Returns 0 when there is no assistant assignment or its person is
        /// not in PersonsListHere.
        /// </summary>
        public int GetAssistantID(CLMAssignment cLMAssignment)
        {
            // Input that is not one of the four main Apply types keeps Unknown, and the search
            // then looks for an Unknown-typed assignment.
            PartTypes assistantPartType = PartTypes.Unknown;
            if (cLMAssignment.PartType == PartTypes.Apply1)
            {
                assistantPartType = PartTypes.Apply1Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply2)
            {
                assistantPartType = PartTypes.Apply2Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply3)
            {
                assistantPartType = PartTypes.Apply3Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply4)
            {
                assistantPartType = PartTypes.Apply4Assistant;
            }

            Person person = null;
            // This match uses date, type, school and language group.
            var cLMAssignmentAssistant = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == assistantPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
            if (cLMAssignmentAssistant != null)
            {
                person = PersonsListHere.FirstOrDefault(x => x.PersonID == cLMAssignmentAssistant.PersonID);
            }
            if (person != null)
            {
                return person.PersonID;
            }
            return 0;
        }
        /// <summary>
        /// Returns the assistant assignment record's own ID rather than a person ID, without
        /// checking the person; 0 when no assistant assignment matches.
        /// </summary>
        public int GetAssistantPartID(CLMAssignment cLMAssignment)
        {
            PartTypes assistantPartType = PartTypes.Unknown;
            if (cLMAssignment.PartType == PartTypes.Apply1)
            {
                assistantPartType = PartTypes.Apply1Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply2)
            {
                assistantPartType = PartTypes.Apply2Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply3)
            {
                assistantPartType = PartTypes.Apply3Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply4)
            {
                assistantPartType = PartTypes.Apply4Assistant;
            }
            var cLMAssignmentAssistant = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == assistantPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
            if (cLMAssignmentAssistant != null)
            {
                return cLMAssignmentAssistant.ID;
            }
            return 0;
        }
        /// <summary>
        /// Builds the assistant's display name with the same optional contact suffix rules as
        /// GetMainPersonName: cell phone before home phone, then email.
        /// </summary>
        public string GetAssistantName(CLMAssignment cLMAssignment, bool showContactInformation = false)
        {
            PartTypes assistantPartType = PartTypes.Unknown;
            if (cLMAssignment.PartType == PartTypes.Apply1)
            {
                assistantPartType = PartTypes.Apply1Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply2)
            {
                assistantPartType = PartTypes.Apply2Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply3)
            {
                assistantPartType = PartTypes.Apply3Assistant;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply4)
            {
                assistantPartType = PartTypes.Apply4Assistant;
            }

            Person person = null;
            string assistantPersonName = "";
            var cLMAssignmentAssistant = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == assistantPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
            if (cLMAssignmentAssistant != null)
            {
                person = PersonsListHere.FirstOrDefault(x => x.PersonID == cLMAssignmentAssistant.PersonID);
            }
            if (person != null)
            {
                // An assistant record whose person is missing from PersonsListHere leaves the name
                // empty, the same result as having no assistant.
                assistantPersonName = person.DisplayName;
                if (showContactInformation)
                {
                    if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                    {
                        assistantPersonName += " " + CongregationLanguageUI.MobilePhoneAbbreviation + person.PhoneCell;
                    }
                    else if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                    {
                        assistantPersonName += " " + CongregationLanguageUI.HomePhoneAbbreviation + person.PhoneHome;
                    }
                    if (!string.IsNullOrWhiteSpace(person.Email))
                    {
                        assistantPersonName += " " + person.Email;
                    }
                }
            }
            return assistantPersonName;
        }

        /// <summary>
        /// Replacing the whole collection raises a change notice only when a different instance is
        /// assigned; adding or removing items does not go through this setter.
        /// </summary>
        public ObservableCollection<Assignment> Assignments
        {
            get { return _assignments; }
            set
            {
                if (_assignments != value)
                {
                    _assignments = value;
                    RaisePropertyChanged("Assignments");
                }
            }
        }

        /// <summary>
        /// Reads stored assignments, normalises and filters each one, and appends the survivors to
        /// Assignments. Returns success, or failure with the exception text.
        /// </summary>
        public (bool IsSuccess, string ErrorMessage) LoadAssignments()
        {
            try
            {
                // The file results are materialised into a list first, so the loop works over a
                // fixed set of records.
                List<Assignment> list = FileReader.LoadAssignments(ProgramConstants.MY_DATA_FOLDER).ToList();
                foreach (Assignment assignment in list)
                {
                    // A Free away talk recorded with another congregation as the speaker's is
                    // rewritten. That congregation moves to OutgoingTalkCongregationID and our own
                    // ID takes its place; for example, speaker congregation 7 with ours 3 becomes
                    // outgoing 7, speaker 3.
                    if (assignment.Type == AssignmentTypes.AwayPublicTalk && assignment.PublicSpeakerCongregationID != Congregation.ID && assignment.Status == PublicSpeakerRequestStatus.Free)
                    {
                        assignment.OutgoingTalkCongregationID = assignment.PublicSpeakerCongregationID;
                        assignment.PublicSpeakerCongregationID = Congregation.ID;
                    }
                    // A language group of 0 is replaced by -2, and the save flag and timer are
                    // triggered as for other changes. This runs before the duplicate check, so a 0
                    // record and a -2 record for the same date and type are treated as duplicates.
                    if (assignment.LanguageGroupID == 0)
                    {
                        assignment.LanguageGroupID = -2;
                        _savingAssignments = true;
                        StartResetSaveTimer();
                    }
                    // Age cutoffs are measured from today's UTC date: public talks older than 48
                    // months and every other type older than 6 months are not added. Each skip
                    // still sets the save flag and calls StartResetSaveTimer.
                    if (assignment.Type == AssignmentTypes.PublicTalk && assignment.Date < DateTime.UtcNow.Date.AddMonths(-48))
                    {
                        _savingAssignments = true;
                        StartResetSaveTimer();
                        continue;
                    }
                    if (assignment.Type != AssignmentTypes.PublicTalk && assignment.Date < DateTime.UtcNow.Date.AddMonths(-6))
                    {
                        _savingAssignments = true;
                        StartResetSaveTimer();
                        continue;
                    }
                    // The first record read for a date, type and language group is kept and later
                    // ones are skipped. Away talks are exempt, so several can exist on one date.
                    // The check also covers anything already in Assignments before this call, as
                    // the collection is not cleared.
                    if (Assignments.Any(x => x.Date.Date == assignment.Date.Date && x.Type == assignment.Type && x.LanguageGroupID == assignment.LanguageGroupID && x.Type != AssignmentTypes.AwayPublicTalk))
                    {
                        _savingAssignments = true;
                        StartResetSaveTimer();
                        continue;
                    }
                    // Only records that pass every filter get the handler attached and are added.
                    assignment.PropertyChanged += _assignmentChangedEventHandler;
                    Assignments.Add(assignment);
                }
                // One notice is raised after the loop; each Add also raises the collection's own
                // notifications.
                RaisePropertyChanged("Assignments");
                return (true, "");
            }
            catch(Exception ex)
            {
                // Records added before the failure remain in Assignments; the caller only sees the
                // message built from the exception.
                return (false, "LoadAssignments Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Inserts a new assignment or replaces the one with the same ID. Unless fromSharing is
        /// true, it then stamps the record and queues sharing, app and diagnostic updates. The save
        /// flag and timer are triggered in every case.
        /// </summary>
        public void AddUpdateAssignment(Assignment assignment, bool fromSharing = false)
        {
            // The handler is attached to the incoming object before it enters the collection.
            assignment.PropertyChanged += _assignmentChangedEventHandler;
            // The collection is changed through the application dispatcher, so the insert or
            // replace runs on the UI thread whichever thread calls this method; a replacement
            // keeps the old position in the list.
            Application.Current.Dispatcher.Invoke(delegate
            {
                var oldAssignment = Assignments.FirstOrDefault(x => x.ID == assignment.ID);
                // When no assignment has this ID, FirstOrDefault gives null, IndexOf returns -1
                // and the record is appended.
                var index = Assignments.IndexOf(oldAssignment);
                if (index != -1)
                {
                    Assignments[index] = assignment;
                }
                else
                {
                    Assignments.Add(assignment);
                }
            });
            // With fromSharing true, only the list update and the save trigger at the end run. No
            // timestamp, shared data, app notice, away-talk refresh or diagnostic flag is
            // produced.
            if (!fromSharing)
            {
                if (assignment.Type == AssignmentTypes.PublicTalk)
                {
                    // The UTC time formatted as yyyyMMddHHmmss parses to a 14-digit number whose
                    // order matches time order, so a later change gives a larger value. Public
                    // talks and other assignments keep separate stamps.
                    LastUpdatedRecord.AssignmentsPTTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    assignment.Timestamp = LastUpdatedRecord.AssignmentsPTTimestamp;
                    if (Congregation.CongregationSharingEnabled)
                    {
                        // Shared data identifies the change by the assignment date as yyyyMMdd
                        // plus a type, and marks the changed fields with the upper-cased Created
                        // text.
                        SharedData sharedData = new SharedData();
                        sharedData.DataID = assignment.Date.ToString("yyyyMMdd");
                        sharedData.Type = SharedDataTypes.AssignmentPT;
                        sharedData.Description = GetAssignmentName(assignment.Type);
                        sharedData.Action = SharedDataActions.Changed;
                        sharedData.FieldsChanged = ProgramUI.Created.ToUpper();
                        sharedData.SharedPersonID = Settings.SharedPersonID;
                        sharedData.LogTimestamp = DateTime.Now;
                        sharedData.ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString();
                        AddSharedDataToSend(sharedData);
                    }
                }
                else
                {
                    // Every type other than PublicTalk, including away talks, is stamped and
                    // shared under the Other category.
                    LastUpdatedRecord.AssignmentsOtherTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    assignment.Timestamp = LastUpdatedRecord.AssignmentsOtherTimestamp;
                    if (Congregation.CongregationSharingEnabled)
                    {
                        SharedData sharedData = new SharedData();
                        sharedData.DataID = assignment.Date.ToString("yyyyMMdd");
                        sharedData.Type = SharedDataTypes.AssignmentOther;
                        sharedData.Description = GetAssignmentName(assignment.Type);
                        sharedData.Action = SharedDataActions.Changed;
                        sharedData.FieldsChanged = ProgramUI.Created.ToUpper();
                        sharedData.SharedPersonID = Settings.SharedPersonID;
                        sharedData.LogTimestamp = DateTime.Now;
                        sharedData.ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString();
                        AddSharedDataToSend(sharedData);
                    }
                }

                if (Congregation.AppEnabled)
                {
                    // App notices only go out for assignments dated no more than six days ago and
                    // not in Requested or Denied status.
                    if (assignment.Date >= DateTime.Now.AddDays(-6) && assignment.Status != PublicSpeakerRequestStatus.Requested && assignment.Status != PublicSpeakerRequestStatus.Denied)
                    {
                        // Public talks are notified only when the speaker is from our own
                        // congregation; other types pass this test.
                        if (assignment.Type != AssignmentTypes.PublicTalk || assignment.PublicSpeakerCongregationID == Congregation.ID)
                        {
                            // Field service conductor and custom field service assignments are
                            // notified only when the congregation enables sending them.
                            if (Congregation.SendFieldServiceAssignments || (assignment.Type != AssignmentTypes.FieldServiceConductor && assignment.Type != AssignmentTypes.CustomFieldService))
                            {
                                // An assignment with no person (PersonID 0) produces no personal
                                // notice, yet can still mark the weekend schedule as changed
                                // below.
                                if (assignment.PersonID != 0)
                                {
                                    AppData appData = new AppData { Type = AppDataTypes.Assignment, Action = AppDataActions.New, DataID = assignment.ID, PersonID = assignment.PersonID };
                                    appData.Description = GetAssignmentName(assignment.Type) + " - " + assignment.Date.ToString(Settings.ShortDateFormat);
                                    AddAppData(appData);
                                }
                            }
                        }

                        if (assignment.Type != AssignmentTypes.FieldServiceConductor && assignment.Type != AssignmentTypes.CustomFieldService)
                        {
                            // The weekend schedule notice covers non-field-service assignments up
                            // to four months ahead. Its ScheduleID joins the date and the language
                            // group, for example the yyyyMMdd date, a dash and -2.
                            if (assignment.Date <= DateTime.Now.AddMonths(4))
                            {
                                AppData newAppData = new AppData { Type = AppDataTypes.WeekendMeetingSchedule, Action = AppDataActions.Change };
                                newAppData.ScheduleID = assignment.Date.ToString("yyyyMMdd") + "-" + assignment.LanguageGroupID.ToString();
                                newAppData.Description = ProgramUI.WeekendMeeting;
                                AddAppData(newAppData);
                            }
                        }
                    }
                }

                // Away talks that are not Requested or Denied refresh the speaker's unavailable
                // periods, but only when the person exists and is used for away talks.
                if (assignment.Type == AssignmentTypes.AwayPublicTalk && assignment.Status != PublicSpeakerRequestStatus.Requested && assignment.Status != PublicSpeakerRequestStatus.Denied)
                {
                    var person = PersonsListHere.FirstOrDefault(x => x.PersonID == assignment.PersonID);
                    if (person != null && person.UseForPublicTalksAway)
                    {
                        RefreshUnavailablePeriodsAwayTalks(person);
                    }
                }

                // Diagnostics mark local public talk use for public talk, chairman, reader and the
                // two custom types, and away use for away talks.
                if (assignment.Type == AssignmentTypes.PublicTalk || assignment.Type == AssignmentTypes.Chairman ||
                    assignment.Type==AssignmentTypes.WatchtowerReader || assignment.Type==AssignmentTypes.Custom1 || assignment.Type== AssignmentTypes.Custom2)
                {
                    DiagnosticsReport.PTLocal = true;
                }
                else if (assignment.Type == AssignmentTypes.AwayPublicTalk)
                {
                    DiagnosticsReport.PTAway = true;
                }
            }
            // Runs for both shared and local calls, after the list has been updated.
            _savingAssignments = true;
            StartResetSaveTimer();
            RaisePropertyChanged("Assignments");
        }

        /// <summary>
        /// Handles a property change on an assignment with the same steps as AddUpdateAssignment.
        /// It differs in recording the changed property name and in sending the personal app notice
        /// as Change rather than New.
        /// </summary>
        private void AssignmentChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast assumes the sender is an Assignment.
            Assignment assignment = (Assignment)sender;
            if (assignment.Type == AssignmentTypes.PublicTalk)
            {
                LastUpdatedRecord.AssignmentsPTTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                assignment.Timestamp = LastUpdatedRecord.AssignmentsPTTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    SharedData sharedData = new SharedData();
                    sharedData.DataID = assignment.Date.ToString("yyyyMMdd");
                    sharedData.Type = SharedDataTypes.AssignmentPT;
                    sharedData.Description = GetAssignmentName(assignment.Type);
                    sharedData.Action = SharedDataActions.Changed;
                    // The name of the edited property is passed on as the changed field, where
                    // AddUpdateAssignment sends the Created text.
                    sharedData.FieldsChanged = e.PropertyName;
                    sharedData.SharedPersonID = Settings.SharedPersonID;
                    sharedData.LogTimestamp = DateTime.Now;
                    sharedData.ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString();
                    AddSharedDataToSend(sharedData);
                }
            }
            else
            {
                LastUpdatedRecord.AssignmentsOtherTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                assignment.Timestamp = LastUpdatedRecord.AssignmentsOtherTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    SharedData sharedData = new SharedData();
                    sharedData.DataID = assignment.Date.ToString("yyyyMMdd");
                    sharedData.Type = SharedDataTypes.AssignmentOther;
                    sharedData.Description = GetAssignmentName(assignment.Type);
                    sharedData.Action = SharedDataActions.Changed;
                    sharedData.FieldsChanged = e.PropertyName;
                    sharedData.SharedPersonID = Settings.SharedPersonID;
                    sharedData.LogTimestamp = DateTime.Now;
                    sharedData.ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString();
                    AddSharedDataToSend(sharedData);
                }
            }

            if (Congregation.AppEnabled)
            {
                if (assignment.Date >= DateTime.Now.AddDays(-6) && assignment.Status != PublicSpeakerRequestStatus.Requested && assignment.Status != PublicSpeakerRequestStatus.Denied)
                {
                    if (assignment.Type != AssignmentTypes.PublicTalk || assignment.PublicSpeakerCongregationID == Congregation.ID)
                    {
                        if (Congregation.SendFieldServiceAssignments || (assignment.Type != AssignmentTypes.FieldServiceConductor && assignment.Type != AssignmentTypes.CustomFieldService))
                        {
                            if (assignment.PersonID != 0)
                            {
                                // The personal notice uses the Change action; its other conditions
                                // match AddUpdateAssignment.
                                AppData appData = new AppData { Type = AppDataTypes.Assignment, Action = AppDataActions.Change, DataID = assignment.ID, PersonID = assignment.PersonID };
                                appData.Description = GetAssignmentName(assignment.Type) + " - " + assignment.Date.ToString(Settings.ShortDateFormat);
                                AddAppData(appData);
                            }
                        }
                    }

                    if (assignment.Type != AssignmentTypes.FieldServiceConductor && assignment.Type != AssignmentTypes.CustomFieldService)
                    {
                        if (assignment.Date <= DateTime.Now.AddMonths(4))
                        {
                            AppData newAppData = new AppData { Type = AppDataTypes.WeekendMeetingSchedule, Action = AppDataActions.Change };
                            newAppData.ScheduleID = assignment.Date.ToString("yyyyMMdd") + "-" + assignment.LanguageGroupID.ToString();
                            newAppData.Description = ProgramUI.WeekendMeeting;
                            AddAppData(newAppData);
                        }
                    }
                }
            }

            if (assignment.Type == AssignmentTypes.AwayPublicTalk && assignment.Status != PublicSpeakerRequestStatus.Requested && assignment.Status != PublicSpeakerRequestStatus.Denied)
            {
                var person = PersonsListHere.FirstOrDefault(x => x.PersonID == assignment.PersonID);
                if (person != null && person.UseForPublicTalksAway)
                {
                    RefreshUnavailablePeriodsAwayTalks(person);
                }
            }

            // The save trigger runs before the diagnostic flags, and unlike AddUpdateAssignment
            // this method raises no Assignments notice.
            _savingAssignments = true;
            StartResetSaveTimer();

            // Only PublicTalk sets the local flag here; chairman, reader and custom types do not,
            // unlike in AddUpdateAssignment.
            if (assignment.Type == AssignmentTypes.PublicTalk)
            {
                DiagnosticsReport.PTLocal = true;
            }
            else if (assignment.Type == AssignmentTypes.AwayPublicTalk)
            {
                DiagnosticsReport.PTAway = true;
            }
        }
    }
}
