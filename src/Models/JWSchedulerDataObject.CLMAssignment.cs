/*
 * Keeps the in-memory list of CLM assignments in step with storage, sharing and the app.
 * LoadCLMAssignments fills the list from the data folder, dropping old and duplicate records and
 * attaching the change handler to each kept record. Later edits reach CLMAssignmentChanged through
 * that handler, while AddUpdateCLMAssignment and RemoveCLMAssignment handle whole-record changes.
 * Each change sets _savingCLMAssignments and restarts the save timer, so writing is deferred
 * rather than done inline. Local changes also queue SharedData when congregation sharing is
 * enabled and AppData when the app is enabled. The remaining methods build labels and themes for a
 * part from its PartType and SchoolPartType.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Loads the CLM Assignments
        /// </summary>
        /// <returns>tuple: (success, errorMessage)</returns>
        public (bool success, string errorMessage) LoadCLMAssignments()
        {
            // Any exception is turned into a (false, message) result. Records added to
            // CLMAssignments before the failure stay in the list.
            try
            {
                // Loaded records are appended to CLMAssignments rather than replacing it. The
                // duplicate test below also checks records already in the list, so calling this
                // again skips records that match ones already loaded.
                var clmAssignments = FileReader.LoadCLMAssignments(ProgramConstants.MY_DATA_FOLDER);

                foreach (var clmAssignment in clmAssignments)
                {
                    // These checks only schedule a save and leave the record in play for the age
                    // and duplicate tests. Because this is an else-if, a non-school record with
                    // School > 1 keeps a LanguageGroupID of 0.
                    if (!clmAssignment.IsSchoolPart && clmAssignment.School > 1)
                    {
                        _savingMeetingAttendanceRecords = true;
                        StartResetSaveTimer();
                    }
                    else if (clmAssignment.LanguageGroupID == 0) // did not account for in the past!
                    {
                        // The rewrite happens before the duplicate test, so that test compares on
                        // -2 rather than 0.
                        clmAssignment.LanguageGroupID = -2; // old, inperson language - not used anymore!
                        _savingMeetingAttendanceRecords = true;
                        StartResetSaveTimer();
                    }

                    //if CLM more than 1 year old, delete
                    if (clmAssignment.Date < DateTime.UtcNow.Date.AddMonths(-12))
                    {
                        _savingCLMAssignments = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    //if more than 1 CLM assignment for one date, keep the first one
                    var exists = CLMAssignments.Any(x => x.Date.Date == clmAssignment.Date.Date && x.PartType == clmAssignment.PartType && x.School == clmAssignment.School && x.LanguageGroupID == clmAssignment.LanguageGroupID);

                    // The duplicate key is calendar date, PartType, School and LanguageGroupID; ID
                    // is not part of it. Input order decides which record survives, and every
                    // later match is skipped.
                    if (exists)
                    {
                        _savingCLMAssignments = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    // The handler is attached only to records that are kept, so later property
                    // edits on them flow into CLMAssignmentChanged. Skipped records are never
                    // subscribed.
                    clmAssignment.PropertyChanged += _CLMAssignmentChangedEventHandler;
                    CLMAssignments.Add(clmAssignment);
                }

                // One list notification is raised after the whole loop instead of one per added
                // record.
                RaisePropertyChanged(nameof(CLMAssignments));
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadCLMAssignments Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the record with the same ID, or appends it when no record has that ID. With
        /// fromSharing true (a change received from sharing), no timestamp is set, nothing is sent
        /// and the diagnostics flag is left alone; only the save and the list notification happen.
        /// </summary>
        public void AddUpdateCLMAssignment(CLMAssignment cLMAssignment, bool fromSharing = false)
        {
            cLMAssignment.PropertyChanged += _CLMAssignmentChangedEventHandler;
            CLMAssignment currentCLMAssignment = CLMAssignments.FirstOrDefault(x => x.ID == cLMAssignment.ID);
            // With no match, currentCLMAssignment is null and IndexOf returns -1 as long as the
            // list holds no null entries, which selects the add branch.
            var index = CLMAssignments.IndexOf(currentCLMAssignment);
            if (index != -1) // Update existing CLM assignment
                CLMAssignments[index] = cLMAssignment;
            else // Add new CLM assignment
                CLMAssignments.Add(cLMAssignment);

            if (!fromSharing)
            {
                // Formats UTC now as a 14-digit yyyyMMddHHmmss number, so later times give larger
                // values. For example, 14:05:09 UTC gives a number ending in 140509.
                LastUpdatedRecord.CLMAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                // The record and the global last-updated record get the same value, so comparisons
                // between them line up.
                cLMAssignment.Timestamp = LastUpdatedRecord.CLMAssignmentsTimestamp;

                //Send change if sharing enabled
                if (Congregation.CongregationSharingEnabled)
                {
                    // DataID joins the yyyyMMdd date and IsSchoolPart as "True" or "False".
                    // FieldsChanged carries the upper-cased Created label instead of a property
                    // name, which marks this as a whole-record add or replace.
                    var sharedData = new SharedData
                    {
                        DataID = cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.IsSchoolPart.ToString(),
                        Type = SharedDataTypes.CLMAssignment,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        Action = SharedDataActions.Changed,
                        Description = GetCLMPartName(cLMAssignment),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    };
                    AddSharedDataToSend(sharedData);
                }

                //Send change to App
                if (Congregation.AppEnabled && cLMAssignment.PersonID != 0 && ( cLMAssignment.SchoolPartType != SchoolPartTypes.Video && cLMAssignment.SchoolPartType != SchoolPartTypes.ApplyTalk))
                {
                    // Only dates from six days before now onward are sent; older assignments
                    // produce no app data.
                    if (cLMAssignment.Date >= DateTime.Now.AddDays(-6))
                    {
                        // A whole-record add or replace queues Action New, while
                        // CLMAssignmentChanged queues Change for the same record.
                        var appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.New, DataID = cLMAssignment.ID, PersonID = cLMAssignment.PersonID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                        AddAppData(appData);

                        // The schedule notice is limited to dates up to three months ahead.
                        // ScheduleID is date plus LanguageGroupID, so group -2 gives "yyyyMMdd--2"
                        // with a double dash.
                        if (cLMAssignment.Date <= DateTime.Now.AddMonths(3))
                        {
                            appData = new AppData { Type = AppDataTypes.CLMMeetingSchedule, Action = AppDataActions.Change, ScheduleID = cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.LanguageGroupID.ToString(), Description = ProgramUI.MidweekMeeting };
                            AddAppData(appData);
                        }

                        // Editing an assistant part also notifies the main student, and editing a
                        // main part that has an assistant notifies the assistant. Either notice is
                        // skipped when the looked-up part ID or person ID is 0. The description
                        // uses this record's PartType and date.
                        if (cLMAssignment.SchoolPartType == SchoolPartTypes.Assistant) //send to main student
                        {
                            var mainPersonPartID = GetMainPersonPartID(cLMAssignment);
                            var mainPersonID = GetMainPersonID(cLMAssignment);
                            if (mainPersonPartID != 0 && mainPersonID != 0)
                            {
                                appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Change, DataID = mainPersonPartID, PersonID = mainPersonID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                                AddAppData(appData);
                            }
                        }
                        else if (cLMAssignment.PartHasAssistant) //send to assistant
                        {
                            var assistantPartID = GetAssistantPartID(cLMAssignment);
                            var assistantID = GetAssistantID(cLMAssignment);
                            if (assistantPartID != 0 && assistantID != 0)
                            {
                                appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Change, DataID = assistantPartID, PersonID = assistantID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                                AddAppData(appData);
                            }
                        }
                    }
                }

                // The diagnostics flag is set only for local changes, never for shared ones.
                DiagnosticsReport.CLMAssignments = true;
            }

            // The save and the list notification run for both local and shared changes.
            _savingCLMAssignments = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(CLMAssignments));
        }

        /// <summary>
        /// PropertyChanged handler attached in LoadCLMAssignments and AddUpdateCLMAssignment. It
        /// follows the local branch of AddUpdateCLMAssignment, but the app notice uses Action
        /// Change and FieldsChanged holds the changed property's name.
        /// </summary>
        private void CLMAssignmentChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The direct cast relies on the handler being attached only to CLMAssignment
            // instances; any other sender would throw.
            var cLMAssignment = (CLMAssignment)sender;
            LastUpdatedRecord.CLMAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            cLMAssignment.Timestamp = LastUpdatedRecord.CLMAssignmentsTimestamp;

            //Send change if sharing enabled
            if (Congregation.CongregationSharingEnabled)
            {
                var sharedData = new SharedData
                {
                    DataID = cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.IsSchoolPart.ToString(),
                    Type = SharedDataTypes.CLMAssignment,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    Description = GetCLMPartName(cLMAssignment),
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                };
                AddSharedDataToSend(sharedData);
            }

            //Send change to App
            if (Congregation.AppEnabled && cLMAssignment.PersonID != 0 && (cLMAssignment.SchoolPartType != SchoolPartTypes.Video && cLMAssignment.SchoolPartType != SchoolPartTypes.ApplyTalk))
            {
                if (cLMAssignment.Date >= DateTime.Now.AddDays(-6))
                {
                    var appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Change, DataID = cLMAssignment.ID, PersonID = cLMAssignment.PersonID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                    AddAppData(appData);

                    if (cLMAssignment.Date <= DateTime.Now.AddMonths(3))
                    {
                        appData = new AppData { Type = AppDataTypes.CLMMeetingSchedule, Action = AppDataActions.Change, ScheduleID = cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.LanguageGroupID.ToString(), Description = ProgramUI.MidweekMeeting };
                        AddAppData(appData);
                    }

                    if (cLMAssignment.SchoolPartType == SchoolPartTypes.Assistant) //send to main student
                    {
                        var mainPersonPartID = GetMainPersonPartID(cLMAssignment);
                        var mainPersonID = GetMainPersonID(cLMAssignment);
                        if (mainPersonPartID != 0 && mainPersonID != 0)
                        {
                            appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Change, DataID = mainPersonPartID, PersonID = mainPersonID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                            AddAppData(appData);
                        }
                    }
                    else if (cLMAssignment.PartHasAssistant) //send to assistant
                    {
                        var assistantPartID = GetAssistantPartID(cLMAssignment);
                        var assistantID = GetAssistantID(cLMAssignment);
                        if (assistantPartID != 0 && assistantID != 0)
                        {
                            appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Change, DataID = assistantPartID, PersonID = assistantID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                            AddAppData(appData);
                        }
                    }
                }
            }

            // No list notification is raised here, because membership of CLMAssignments has not
            // changed.
            _savingCLMAssignments = true;
            StartResetSaveTimer();
            DiagnosticsReport.CLMAssignments = true;
        }

        /// <summary>
        /// An unknown ID does nothing, not even a save. With fromSharing true, the record is
        /// removed and saved but nothing is sent.
        /// </summary>
        public void RemoveCLMAssignment(int id, bool fromSharing = false)
        {
            var cLMAssignment = CLMAssignments.FirstOrDefault(x => x.ID == id);
            if (cLMAssignment != null)
            {
                CLMAssignments.Remove(cLMAssignment);

                if (!fromSharing)
                {
                    if (Congregation.CongregationSharingEnabled)
                    {
                        // On this path the last-updated timestamp changes only when sharing is
                        // enabled, unlike the add and edit paths, which always set it.
                        LastUpdatedRecord.CLMAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                        //Send change
                        var sharedData = new SharedData
                        {
                            DataID = cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.IsSchoolPart.ToString(),
                            Type = SharedDataTypes.CLMAssignment,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + GetCLMPartName(cLMAssignment) + "-" + cLMAssignment.School.ToString(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        };
                        AddSharedDataToSend(sharedData);
                    }

                    //Send change to App
                    if (Congregation.AppEnabled)
                    {
                        //AppData
                        if (cLMAssignment.Date >= DateTime.Now.AddDays(-6))
                        {
                            // If an app notice for this ID and person is already queued, it is
                            // kept and no Remove notice is added.
                            var appData = AppDataList.FirstOrDefault(x => x.Type == AppDataTypes.CLMAssignment && x.DataID == id && x.PersonID == cLMAssignment.PersonID);
                            // Pending midweek schedule notices for the same ScheduleID are removed
                            // first, so the single one queued below replaces them instead of
                            // piling up.
                            var appDatas = AppDataList.Where(x => x.Type == AppDataTypes.CLMMeetingSchedule && x.Action == AppDataActions.Change && x.ScheduleID == cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.LanguageGroupID.ToString() && x.Description == ProgramUI.MidweekMeeting).ToList();
                            foreach (var item in appDatas)
                            {
                                // ToList above takes a copy, so removing items from AppDataList
                                // here does not disturb the loop.
                                RemoveAppData(item);
                            }

                            if (appData == null)
                            {
                                appData = new AppData { Type = AppDataTypes.CLMAssignment, Action = AppDataActions.Remove, DataID = id, PersonID = cLMAssignment.PersonID, Description = GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType) + " - " + cLMAssignment.Date.ToString(Settings.ShortDateFormat) };
                                AddAppData(appData);
                            }

                            // The same three-month limit as on the add path applies to the
                            // refreshed schedule notice.
                            if (cLMAssignment.Date <= DateTime.Now.AddMonths(3))
                            {
                                appData = new AppData { Type = AppDataTypes.CLMMeetingSchedule, Action = AppDataActions.Change, ScheduleID = cLMAssignment.Date.ToString("yyyyMMdd") + "-" + cLMAssignment.LanguageGroupID.ToString(), Description = ProgramUI.MidweekMeeting };
                                AddAppData(appData);
                            }
                        }
                    }
                }

                // The save and the list notification only happen when a record was actually found
                // and removed.
                _savingCLMAssignments = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(CLMAssignments));
            }
        }

        /// <summary>
        /// Gives the global record and every assignment one shared fresh timestamp. The loop runs
        /// over a ToList copy, so changes to the collection during the loop cannot break
        /// enumeration.
        /// </summary>
        public void UpdateAllCLMAssignmentsTimestamp()
        {
            LastUpdatedRecord.CLMAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            foreach (var item in CLMAssignments.ToList())
            {
                item.Timestamp = LastUpdatedRecord.CLMAssignmentsTimestamp;
            }
        }

        public void ClearAllCLMAssignments()
        {
            CLMAssignments.Clear();
            // Setting the timestamp to 0 sets the last-updated value back below any real
            // yyyyMMddHHmmss stamp.
            LastUpdatedRecord.CLMAssignmentsTimestamp = 0;
            _savingCLMAssignments = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Tries up to 10000 random IDs and returns the first one not already used in
        /// CLMAssignments. The fallback return is not checked and may match an existing ID.
        /// </summary>
        public int CLMAssignmentNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                // The upper bound of Next is exclusive, so IDs fall between 500000 and 999998.
                var id = Random.Next(500000, 999999);

                if (!CLMAssignments.Any(x => x.ID == id))
                {
                    // PartID is unique, return
                    return id;
                }

            }
            //fallback (in case of not enough ID left
            return Random.Next(500000, 999999);
        }

        /// <summary>
        /// Returns the long localized label for a part from CongregationLanguageUI, as used in
        /// SharedData descriptions. Apply parts are labelled by SchoolPartType instead. An
        /// unhandled combination, such as an Apply part with Video, returns "".
        /// </summary>
        public string GetCLMPartName(CLMAssignment cLMAssignment)
        {
            if (cLMAssignment.PartType == PartTypes.Chairman)
            {
                return CongregationLanguageUI.Chairman;
            }
            if (cLMAssignment.PartType == PartTypes.OpeningPrayer)
            {
                return CongregationLanguageUI.OpeningPrayer;
            }
            if (cLMAssignment.PartType == PartTypes.ClosingPrayer)
            {
                return CongregationLanguageUI.ClosingPrayer;
            }
            if (cLMAssignment.PartType == PartTypes.TreasuresTalk)
            {
                return CongregationLanguageUI.TreasuresFromGodsWord;
            }
            else if (cLMAssignment.PartType == PartTypes.Gems)
            {
                return CongregationLanguageUI.DiggingForSpiritualGemsShort;
            }
            else if (cLMAssignment.PartType == PartTypes.AuxiliaryCounselor)
            {
                return CongregationLanguageUI.AuxiliaryClassroomCounselor;
            }
            else if (cLMAssignment.PartType == PartTypes.Living1)
            {
                // Both Living parts share one base label, told apart by a " #1" or " #2" suffix.
                return CongregationLanguageUI.LivingAsChristians + " #1";
            }
            else if (cLMAssignment.PartType == PartTypes.Living2)
            {
                return CongregationLanguageUI.LivingAsChristians + " #2";
            }
            else if (cLMAssignment.PartType == PartTypes.CBS)
            {
                return CongregationLanguageUI.CongregationBibleStudy;
            }
            else if (cLMAssignment.PartType == PartTypes.CBSReader)
            {
                return CongregationLanguageUI.CongregationBibleStudyAbbreviation + " " + CongregationLanguageUI.Reader;
            }
            else if (cLMAssignment.PartType == PartTypes.BibleReading)
            {
                return CongregationLanguageUI.BibleReading;
            }
            else if (cLMAssignment.PartType == PartTypes.Apply1 || cLMAssignment.PartType == PartTypes.Apply2 || cLMAssignment.PartType == PartTypes.Apply3 || cLMAssignment.PartType == PartTypes.Apply4)
            {
                // Inside the Apply branch, a SchoolPartType not listed here falls out of the chain
                // and ends at the final empty return.
                if (cLMAssignment.SchoolPartType == SchoolPartTypes.IC)
                {
                    return CongregationLanguageUI.InitialCall;
                }
                else if (cLMAssignment.SchoolPartType == SchoolPartTypes.RV1 || cLMAssignment.SchoolPartType == SchoolPartTypes.RV2 || cLMAssignment.SchoolPartType == SchoolPartTypes.RV3)
                {
                    return CongregationLanguageUI.ReturnVisit;
                }
                else if (cLMAssignment.SchoolPartType == SchoolPartTypes.BS)
                {
                    return CongregationLanguageUI.BibleStudy;
                }
                else if (cLMAssignment.SchoolPartType == SchoolPartTypes.StudentTalk)
                {
                    return CongregationLanguageUI.Talk;
                }
                else if (cLMAssignment.SchoolPartType == SchoolPartTypes.ApplyTalk)
                {
                    return CongregationLanguageUI.ApplyDiscussion;
                }
            }
            else if (cLMAssignment.PartType == PartTypes.Apply1Assistant || cLMAssignment.PartType == PartTypes.Apply2Assistant || cLMAssignment.PartType == PartTypes.Apply3Assistant || cLMAssignment.PartType == PartTypes.Apply4Assistant)
            {
                // All four assistant part types map to one label, whichever Apply part they
                // assist.
                return CongregationLanguageUI.AssistantCLM;
            }

            return "";
        }

        /// <summary>
        /// Short-label variant that takes the enums instead of a record. Both prayer types collapse
        /// into one Prayer label and both Living parts into one. Gems, Talk, ApplyDiscussion and
        /// AssistantCLM are the same as in the long version.
        /// </summary>
        public string GetCLMPartNameShort(PartTypes partType, SchoolPartTypes schoolPartType)
        {
            if (partType == PartTypes.Chairman)
            {
                return CongregationLanguageUI.Chairman;
            }
            if (partType == PartTypes.OpeningPrayer || partType == PartTypes.ClosingPrayer)
            {
                return CongregationLanguageUI.Prayer;
            }
            if (partType == PartTypes.TreasuresTalk)
            {
                return CongregationLanguageUI.TreasuresFromGodsWordShort;
            }
            else if (partType == PartTypes.Gems)
            {
                return CongregationLanguageUI.DiggingForSpiritualGemsShort;
            }
            else if (partType == PartTypes.AuxiliaryCounselor)
            {
                return CongregationLanguageUI.AuxiliaryClassroomCounselorShort;
            }
            else if (partType == PartTypes.Living1 || partType == PartTypes.Living2)
            {
                return CongregationLanguageUI.LivingAsChristiansShort;
            }
            else if (partType == PartTypes.CBS)
            {
                return CongregationLanguageUI.CongregationBibleStudyAbbreviation;
            }
            else if (partType == PartTypes.CBSReader)
            {
                return CongregationLanguageUI.CongregationBibleStudyAbbreviation + " " + CongregationLanguageUI.Reader;
            }
            else if (partType == PartTypes.BibleReading)
            {
                return CongregationLanguageUI.BibleReading;
            }
            else if (partType == PartTypes.Apply1 || partType == PartTypes.Apply2 || partType == PartTypes.Apply3 || partType == PartTypes.Apply4)
            {
                if (schoolPartType == SchoolPartTypes.IC)
                {
                    return CongregationLanguageUI.InitialCallAbbreviation;
                }
                else if (schoolPartType == SchoolPartTypes.RV1 || schoolPartType == SchoolPartTypes.RV2 || schoolPartType == SchoolPartTypes.RV3)
                {
                    return CongregationLanguageUI.ReturnVisitAbbreviation;
                }
                else if (schoolPartType == SchoolPartTypes.BS)
                {
                    return CongregationLanguageUI.BibleStudyAbbreviation;
                }
                else if (schoolPartType == SchoolPartTypes.StudentTalk)
                {
                    return CongregationLanguageUI.Talk;
                }
                else if (schoolPartType == SchoolPartTypes.ApplyTalk)
                {
                    return CongregationLanguageUI.ApplyDiscussion;
                }
            }
            else if (partType == PartTypes.Apply1Assistant || partType == PartTypes.Apply2Assistant || partType == PartTypes.Apply3Assistant || partType == PartTypes.Apply4Assistant)
            {
                return CongregationLanguageUI.AssistantCLM;
            }

            // Unmatched part types, and Apply parts with an unlisted SchoolPartType, give "".
            return "";
        }

        /// <summary>
        /// Finds the meeting by calendar date, trying the congregation-language list first and then
        /// the program-language list. It returns "" when neither list has that date, or when the
        /// part type has no theme.
        /// </summary>
        public string GetCLMPartTheme(CLMAssignment cLMAssignment)
        {
            var meeting = MeetingsCongregationLanguage.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date);
            if (meeting == null)
                meeting = MeetingsProgramLanguage.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date);

            if (meeting != null)
            {
                if (cLMAssignment.PartType == PartTypes.TreasuresTalk)
                {
                    return meeting.TreasuresTalkTheme;
                }
                else if (cLMAssignment.PartType == PartTypes.Gems)
                {
                    return meeting.DiggingTalkTheme;
                }
                else if (cLMAssignment.PartType == PartTypes.BibleReading)
                {
                    return meeting.BibleReadingThemeLong;
                }
                else if (cLMAssignment.PartType == PartTypes.Living1 || cLMAssignment.PartType == PartTypes.Living2)
                {
                    // Living themes come from CLMSchedules instead of the meeting, but they are
                    // only reached when a meeting for the date was found above. With no schedule
                    // for the date, the method returns "".
                    var cLMSchedule = CLMSchedules.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date);
                    if (cLMSchedule != null)
                    {
                        if (cLMAssignment.PartType == PartTypes.Living1)
                        {
                            return cLMSchedule.Living1Theme;
                        }
                        if (cLMAssignment.PartType == PartTypes.Living2)
                        {
                            return cLMSchedule.Living2Theme;
                        }
                    }
                }
                else if (cLMAssignment.PartType == PartTypes.CBS || cLMAssignment.PartType == PartTypes.CBSReader)
                {
                    return meeting.CBSThemeLong;
                }
                else if (cLMAssignment.PartType == PartTypes.Apply1)
                {
                    return meeting.Apply1ThemeLong;

                }
                else if (cLMAssignment.PartType == PartTypes.Apply2)
                {
                    return meeting.Apply2ThemeLong;

                }
                else if (cLMAssignment.PartType == PartTypes.Apply3)
                {
                    return meeting.Apply3ThemeLong;

                }
                else if (cLMAssignment.PartType == PartTypes.Apply4)
                {
                    return meeting.Apply4ThemeLong;

                }
                else if (cLMAssignment.PartType == PartTypes.Apply1Assistant)
                {
                    // Assistant themes use the ProgramUI label as a prefix, not the
                    // CongregationLanguageUI label used for part names. For example, an
                    // Apply1Assistant record gives that label, a colon and then the Apply1 long
                    // theme.
                    return ProgramUI.AssistantCLM + ": " + meeting.Apply1ThemeLong;
                }
                else if (cLMAssignment.PartType == PartTypes.Apply2Assistant)
                {
                    return ProgramUI.AssistantCLM + ": " + meeting.Apply2ThemeLong;
                }
                else if (cLMAssignment.PartType == PartTypes.Apply3Assistant)
                {
                    return ProgramUI.AssistantCLM + ": " + meeting.Apply3ThemeLong;
                }
                else if (cLMAssignment.PartType == PartTypes.Apply4Assistant)
                {
                    return ProgramUI.AssistantCLM + ": " + meeting.Apply4ThemeLong;
                }
            }

            // Reached when no meeting matched, or when the part type (Chairman, prayers,
            // AuxiliaryCounselor) has no theme here.
            return "";
        }
    }
}
