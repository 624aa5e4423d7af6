/*
 * Keeps the emergency contacts, publisher reports, midweek (CLM) schedules and CLM assignments of
 * the shared data object in step with disk, congregation sharing and the companion app. The report
 * and schedule loaders read records from the data folder through FileReader, drop ones that are
 * out of range or have no owner, and create blank records to fill gaps. Adds, removals and
 * property-changed handlers mostly follow one pattern: stamp a UTC timestamp on LastUpdatedRecord
 * and often on the record, queue a SharedData entry when sharing is enabled, queue AppData when
 * the app is enabled, then set the matching _saving flag and call StartResetSaveTimer. Calls with
 * fromSharing set skip the timestamp and outgoing entries but still trigger a save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JW_Scheduler.DataConnection;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Helpers;
using static JW_Scheduler.UI_Objects.Enums;
using System.ComponentModel;
using System.Windows;


namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : MicroMvvm.ObservableObject
    {
        #region EmergencyContacts

        /// <summary>
        /// Handles a PropertyChanged event from any subscribed EmergencyContact, so sender must be
        /// an EmergencyContact or the cast below throws.
        /// </summary>
        private void EmergencyContactChanged(object sender, PropertyChangedEventArgs e)
        {
            EmergencyContact emergencyContact = (EmergencyContact)sender;

            // The timestamp is the UTC time written as yyyyMMddHHmmss and parsed to a long, so its
            // digits run year, month, day, hour, minute, second and a later instant always gives a
            // larger number. The same value goes on the record and on LastUpdatedRecord so both
            // show the same change time.
            LastUpdatedRecord.EmergencyContactsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            emergencyContact.Timestamp = LastUpdatedRecord.EmergencyContactsTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                // The shared entry names the changed property through e.PropertyName and is keyed
                // by the owning person's ID, not by the contact's own ID.
                AddSharedDataToSend(new SharedData()
                {
                    DataID = emergencyContact.PersonID.ToString(),
                    Type = SharedDataTypes.EmergencyContact,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION
                });
            }

            // The app is told only when it shows publishers' contact information, and only through
            // the person's field service group, so a person with no group (ID 0 or less) or not
            // found in Persons gets no app entry.
            if (Congregation.AppEnabled && Congregation.AppShowPublishersContactInformation)
            {
                Person person = Persons.FirstOrDefault(x => x.PersonID == emergencyContact.PersonID);
                if (person != null && person.FieldServiceGroupID > 0)
                {
                    AddAppData(new AppData()
                    {
                        Type = AppDataTypes.FieldServiceGroup,
                        Action = AppDataActions.Change,
                        GroupID = person.FieldServiceGroupID,
                        Description = CongregationLanguageUI.EmergencyContact + ": " + person.DisplayName
                    });
                }
            }

            // Setting the flag before StartResetSaveTimer marks emergency contacts as needing to
            // be written when the save timer fires; DiagnosticsReport records that this area
            // changed.
            _savingEmergencyContacts = true;
            StartResetSaveTimer();
            DiagnosticsReport.EmergencyContacts = true;
        }

        /// <summary>
        /// Removes the first contact whose ID matches; an unknown ID does nothing at all, not even
        /// a save. With fromSharing true the contact is still removed and saved, but no timestamp
        /// is set and nothing is queued for sharing or the app.
        /// </summary>
        public void RemoveEmergencyContact(int id, bool fromSharing = false)
        {
            EmergencyContact emergencyContact = EmergencyContacts.FirstOrDefault(x => x.ID == id);

            if (emergencyContact != null)
            {
                EmergencyContacts.Remove(emergencyContact);

                if (!fromSharing)
                {
                    if (Congregation.CongregationSharingEnabled)
                    {
                        // The collection timestamp moves only when sharing is enabled; with
                        // sharing off a removal leaves LastUpdatedRecord unchanged.
                        LastUpdatedRecord.EmergencyContactsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                        // The shared entry records the removal as the upper-cased Deleted text
                        // followed by the contact's name, keyed by the person's ID.
                        AddSharedDataToSend(new SharedData()
                        {
                            DataID = emergencyContact.PersonID.ToString(),
                            Type = SharedDataTypes.EmergencyContact,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + emergencyContact.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION
                        });
                    }

                    if (Congregation.AppEnabled && Congregation.AppShowPublishersContactInformation)
                    {
                        Person person = Persons.FirstOrDefault(x => x.PersonID == emergencyContact.PersonID);
                        if (person != null && person.FieldServiceGroupID > 0)
                        {
                            // The app description is the Removed text, the EmergencyContact label
                            // and the person's display name, sent to that person's field service
                            // group.
                            var data = new AppData
                            {
                                Type = AppDataTypes.FieldServiceGroup,
                                Action = AppDataActions.Change,
                                GroupID = person.FieldServiceGroupID,
                                Description = CongregationLanguageUI.Removed + " " + CongregationLanguageUI.EmergencyContact + ": " + person.DisplayName
                            };
                            AddAppData(data);
                        }
                    }
                }

                // The save and the EmergencyContacts notification run for both local and shared
                // removals, but only when a contact was found.
                _savingEmergencyContacts = true;
                StartResetSaveTimer();
                RaisePropertyChanged("EmergencyContacts");
            }
        }

        /// <summary>
        /// Gives every contact one shared timestamp, equal to the new LastUpdatedRecord value.
        /// ToList iterates a snapshot, so the loop itself does not enumerate the live collection.
        /// </summary>
        public void UpdateAllEmergencyContactsTimestamp()
        {
            LastUpdatedRecord.EmergencyContactsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

            foreach (EmergencyContact emergencyContact in EmergencyContacts.ToList())
            {
                emergencyContact.Timestamp = LastUpdatedRecord.EmergencyContactsTimestamp;
            }
        }

        public void ClearAllEmergencyContacts()
        {
            // Empties the contacts and sets their timestamp to 0, so LastUpdatedRecord no longer
            // carries a change time for them; the save flag and timer make the cleared state reach
            // disk.
            EmergencyContacts.Clear();
            LastUpdatedRecord.EmergencyContactsTimestamp = 0;

            _savingEmergencyContacts = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Draws six-digit candidates from Random.Next(100000, 999999) and returns the first one no
        /// existing contact uses, trying at most 10000 times.
        /// </summary>
        public int EmergencyContactsNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                int id = Random.Next(100000, 999999);

                if (!EmergencyContacts.Any(x => x.ID == id))
                {
                    return id;
                }
            }

            // After 10000 failed draws a last candidate is returned without checking it against
            // existing IDs.
            return Random.Next(100000, 999999);
        }
        #endregion

        #region PublisherReports
        /// <summary>
        /// The setter raises PublisherReports only when a different collection instance is
        /// assigned; changes inside the collection are announced by the methods below.
        /// </summary>
        public ObservableCollection<PublisherReport> PublisherReports
        {
            get => _publisherReports;
            set
            {
                if (_publisherReports != value)
                {
                    _publisherReports = value;
                    RaisePropertyChanged("PublisherReports");
                }
            }
        }

        /// <summary>
        /// Returns (true, "") on success or (false, message) with the exception text; no exception
        /// escapes to the caller. Reports are added to PublisherReports, which is not cleared
        /// first.
        /// </summary>
        public (bool, string) LoadPublisherReports()
        {
            try
            {
                List<PublisherReport> publisherReports = FileReader.LoadPublisherReports(UI_Objects.ProgramConstants.MY_DATA_FOLDER);


                // The kept window depends on the current month. Before September of year Y,
                // reports from 1 September Y-2 up to 1 August Y are kept; from September of year
                // Y, the window is 1 September Y-1 up to 1 August Y+1. The end is inclusive, so a
                // report dated 1 August is kept and one dated later in August is dropped.
                DateTime timeFrameStart = new DateTime(DateTime.Now.Year - 2, 9, 1);
                DateTime timeFrameEnd = new DateTime(DateTime.Now.Year, 8, 1);

                if (DateTime.Now.Month >= 9)
                {
                    timeFrameStart = new DateTime(DateTime.Now.Year - 1, 9, 1);
                    timeFrameEnd = new DateTime(DateTime.Now.Year + 1, 8, 1);
                }

                foreach (PublisherReport publisherReport in publisherReports)
                {
                    // A report whose PersonID matches no entry in Persons is not loaded; the save
                    // flag makes the next save write the file without it.
                    if (!Persons.Any(x => x.PersonID == publisherReport.PersonID))
                    {
                        _savingPublisherReports = true;
                        StartResetSaveTimer();

                        // Its removal is shared only when sharing is enabled and the user has edit
                        // access to publisher records; otherwise the report disappears locally
                        // only.
                        if (Congregation.CongregationSharingEnabled && UserAccess.PersonPublisherRecordsAccess == ViewAccessTypes.Edit)
                        {
                            LastUpdatedRecord.PublisherReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                            SharedData sharedData = new SharedData();
                            //person left the congregation



                            sharedData.DataID = publisherReport.PersonID + "-" + HelperMethods.DateToServiceYear(publisherReport.Date);
                            sharedData.Type = SharedDataTypes.PublisherReport;
                            sharedData.Action = SharedDataActions.Changed;
                            sharedData.FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + GetPersonDisplayName(publisherReport.PersonID, false) + " - " + publisherReport.Date.ToString("yyyy-MM");
                            sharedData.Description = "Automatic - NO MEMBER";
                            sharedData.SharedPersonID = Settings.SharedPersonID;
                            sharedData.LogTimestamp = DateTime.Now;
                            sharedData.ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION;

                            AddSharedDataToSend(sharedData);
                        }

                        continue;
                    }

                    // A report outside the window is skipped and a save is scheduled, so the data
                    // file no longer holds it after the next write.
                    if (publisherReport.Date < timeFrameStart || publisherReport.Date > timeFrameEnd)
                    {
                        _savingPublisherReports = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    // Loaded reports start unselected and get the change handler, so later edits
                    // are stamped, shared and saved through PublisherReportChanged.
                    publisherReport.IsSelected = false;
                    publisherReport.PropertyChanged += _publisherReportChangedEventHandler;



                    // Dispatcher.Invoke runs the add on the application's UI thread and blocks
                    // until it is done, so collection-change notifications are raised on that
                    // thread even when loading runs elsewhere.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PublisherReports.Add(publisherReport);
                    });
                }

                // After loading, each person in PersonsListHere gets a blank report for every
                // month in the record-keeping range that has none; passing false keeps these new
                // reports out of sharing.
                foreach (Person person in PersonsListHere)
                {
                    CreateMissingPublisherReports(person, false);
                }

                // A single PublisherReports notification after the loop, besides the ones raised
                // by each AddUpdatePublisherReport call for created reports.
                RaisePropertyChanged("PublisherReports");

                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadPublisherReports Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the report with the same ID in place, keeping its position, or appends it when
        /// no report has that ID. With fromSharing true the report keeps its own Timestamp and
        /// nothing is queued for sharing; it is still saved.
        /// </summary>
        public void AddUpdatePublisherReport(PublisherReport publisherReport, bool fromSharing = false)
        {
            // The handler is attached before the report goes into the collection, so any property
            // change from then on is tracked.
            publisherReport.PropertyChanged += _publisherReportChangedEventHandler;

            PublisherReport publisherReportCheck = PublisherReports.FirstOrDefault(x => x.ID == publisherReport.ID);
            // IndexOf of a null lookup result returns -1, which sends a new ID to the append
            // branch.
            int idx = PublisherReports.IndexOf(publisherReportCheck);
            if (idx != -1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublisherReports[idx] = publisherReport;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublisherReports.Add(publisherReport);
                });
            }

            if (!fromSharing)
            {
                // A local add or edit stamps the report with the same value as LastUpdatedRecord,
                // the same scheme PublisherReportChanged uses for edits.
                LastUpdatedRecord.PublisherReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                publisherReport.Timestamp = LastUpdatedRecord.PublisherReportsTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    // The shared entry reports the Created text even when an existing report was
                    // replaced, and describes it by the person's display name and the month and
                    // year of the report.
                    AddSharedDataToSend(new SharedData()
                    {
                        DataID = publisherReport.PersonID + "-" + HelperMethods.DateToServiceYear(publisherReport.Date),
                        Type = SharedDataTypes.PublisherReport,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        Description = GetPersonDisplayName(publisherReport.PersonID, false) + " - " + publisherReport.Date.ToString("MMMM yyyy"),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION
                    });
                }
            }

            _savingPublisherReports = true;
            StartResetSaveTimer();

            RaisePropertyChanged("PublisherReports");
        }

        /// <summary>
        /// Stamps, shares and saves any report property change except IsSelected, which is returned
        /// from first so selecting a report in a list never marks data as changed.
        /// </summary>
        private void PublisherReportChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PublisherReport.IsSelected)) return;

            PublisherReport publisherReport = (PublisherReport)sender;

            LastUpdatedRecord.PublisherReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            publisherReport.Timestamp = LastUpdatedRecord.PublisherReportsTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                // The shared entry carries the changed property name and the report month; its
                // DataID is person ID and service year, so entries for different months of one
                // service year share a key.
                AddSharedDataToSend(new SharedData()
                {
                    DataID = publisherReport.PersonID + "-" + HelperMethods.DateToServiceYear(publisherReport.Date),
                    Type = SharedDataTypes.PublisherReport,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    Description = publisherReport.Date.ToString("MMMM yyyy"),
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION
                });
            }
            // Only a change to Hours refreshes the person for the app; other property changes send
            // nothing to the app.
            if (Congregation.AppEnabled)
            {
                if (e.PropertyName == "Hours")
                {
                    Person person = Persons.FirstOrDefault(x => x.PersonID == publisherReport.PersonID);
                    RefreshPersonForApp(person);
                }
            }

            _savingPublisherReports = true;
            StartResetSaveTimer();
            DiagnosticsReport.PublisherReports = true;
        }

        /// <summary>
        /// Removes the report with this ID on the UI thread; an unknown ID does nothing. The
        /// deletion is shared only for a local removal with sharing enabled, and the save runs in
        /// both cases.
        /// </summary>
        public void RemovePublisherReport(string id, bool fromSharing = false)
        {
            PublisherReport publisherReport = PublisherReports.FirstOrDefault(x => x.ID == id);

            if (publisherReport != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublisherReports.Remove(publisherReport);
                });

                if (Congregation.CongregationSharingEnabled && !fromSharing)
                {
                    LastUpdatedRecord.PublisherReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // Unlike the add and change paths, this shared entry uses the Deleted action,
                    // keyed by person ID and service year.
                    AddSharedDataToSend(new SharedData()
                    {
                        DataID = publisherReport.PersonID + "-" + HelperMethods.DateToServiceYear(publisherReport.Date),
                        Type = SharedDataTypes.PublisherReport,
                        Action = SharedDataActions.Deleted,
                        FieldsChanged = ProgramUI.Deleted.ToUpper(),
                        Description = GetPersonDisplayName(publisherReport.PersonID, false) + " - " + publisherReport.Date.ToString("MMMM yyyy"),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION
                    });
                }

                _savingPublisherReports = true;
                StartResetSaveTimer();
                RaisePropertyChanged("PublisherReports");
            }
        }

        /// <summary>
        /// Walks month by month from PUBLISHER_RECORD_KEEP_START_DATE to
        /// PUBLISHER_RECORD_KEEP_END_DATE inclusive and adds a blank report for each month with no
        /// report for this person on that calendar day. The date check ignores time of day but
        /// needs the exact day, so a report dated on another day of the same month does not count
        /// as present.
        /// </summary>
        private void CreateMissingPublisherReports(Person person, bool uploadToSharing)
        {
            for (DateTime date = UI_Objects.ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE; date <= UI_Objects.ProgramConstants.PUBLISHER_RECORD_KEEP_END_DATE; date = date.AddMonths(1))
            {
                // PublisherReports is copied with ToList on every month, so the check reads a
                // snapshot rather than the live collection being added to.
                if (!PublisherReports.ToList().Any(x => x.Date.Date == date.Date && x.PersonID == person.PersonID))
                {
                    PublisherReport publisherReport = new PublisherReport
                    {
                        Date = date,
                        PersonID = person.PersonID
                    };

                    //Set AP on default
                    if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
                    {
                        // A person whose pioneer status is AuxiliaryPioneer gets AP set on each
                        // new blank report; other statuses leave AP at its default.
                        publisherReport.AP = true;
                    }

                    // uploadToSharing is inverted into fromSharing: false here means the report is
                    // only added and saved, true means it is stamped and shared like a local add.
                    AddUpdatePublisherReport(publisherReport, !uploadToSharing);
                }
            }
        }

        /// <summary>
        /// Stamps every report with one new LastUpdatedRecord value, iterating a ToList snapshot.
        /// </summary>
        public void UpdateAllPublisherReportsTimestamp()
        {
            LastUpdatedRecord.PublisherReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

            foreach (PublisherReport publisherReport in PublisherReports.ToList())
            {
                publisherReport.Timestamp = LastUpdatedRecord.PublisherReportsTimestamp;
            }
        }

        public void ClearAllPublisherReports()
        {
            // Empties the reports and zeroes their timestamp; the cleared reports are not
            // unsubscribed here.
            PublisherReports.Clear();
            LastUpdatedRecord.PublisherReportsTimestamp = 0;

            _savingPublisherReports = true;
            StartResetSaveTimer();
        }
        #endregion

        #region CLMSchedules
        /// <summary>
        /// Raises CLMSchedules only when a different collection instance is assigned.
        /// </summary>
        public ObservableCollection<CLMSchedule> CLMSchedules
        {
            get => _CLMSchedules;
            set
            {
                if (_CLMSchedules != value)
                {
                    _CLMSchedules = value;
                    RaisePropertyChanged("CLMSchedules");
                }
            }
        }

        /// <summary>
        /// Returns (true, "") or (false, message with the exception text). Loads saved schedules,
        /// then creates schedules for meetings that have none, as LoadPublisherReports does for
        /// reports.
        /// </summary>
        public (bool, string) LoadCLMSchedules()
        {
            try
            {
                foreach (CLMSchedule cLMSchedule in FileReader.LoadCLMSchedules(UI_Objects.ProgramConstants.MY_DATA_FOLDER))
                {
                    // The cutoff is day 1 of the month four months back: in July, schedules dated
                    // before 1 March are dropped. Dropped schedules set the save flag so the next
                    // save leaves them out.
                    if (cLMSchedule.Date < new DateTime(DateTime.Now.AddMonths(-4).Year, DateTime.Now.AddMonths(-4).Month, 1))
                    {
                        _savingCLMSchedules = true;
                        StartResetSaveTimer();
                        continue;
                    }
                    // A schedule whose LanguageGroupID is not in LanguageGroupsMidweekMeeting is
                    // dropped the same way.
                    if (!LanguageGroupsMidweekMeeting.Any(x => x.ID == cLMSchedule.LanguageGroupID))
                    {
                        _savingCLMSchedules = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    // Unlike publisher reports, schedules are added here without
                    // Dispatcher.Invoke.
                    cLMSchedule.PropertyChanged += _CLMScheduleChangedEventHandler;
                    CLMSchedules.Add(cLMSchedule);
                }

                // Every meeting in MeetingsCongregationLanguage with no schedule on its calendar
                // day under group ID -2 gets one, copying the two Living themes and lengths from
                // the meeting and the congregation's usual schools.
                foreach (Meeting meeting in MeetingsCongregationLanguage)
                {
                    if (!CLMSchedules.Any(x => x.Date.Date == meeting.Date.Date && x.LanguageGroupID == -2))
                    {
                        CLMSchedule cLMSchedule = new CLMSchedule
                        {
                            Date = meeting.Date,
                            LanguageGroupID = -2,
                            Living1Length = meeting.Living1Length,
                            Living1Theme = meeting.Living1Theme,
                            Living2Length = meeting.Living2Length,
                            Living2Theme = meeting.Living2Theme,
                            SchoolsThisWeek = Congregation.UsualSchools,
                            Timestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"))
                        };
                        // Passing true means no shared or app entry is queued and the Timestamp
                        // set above is kept; the schedule is still saved.
                        AddUpdateCLMSchedule(cLMSchedule, true);
                    }
                }

                // The first entry of LanguageGroupsAll is skipped; each other group gets a
                // schedule for each of its midweek meetings that lacks one, checked by calendar
                // day and group ID.
                foreach (OtherGroup languageGroup in LanguageGroupsAll.Skip(1))
                {
                    foreach (Meeting meeting in languageGroup.LanguageMidweekMeetings)
                    {
                        // This check also sees schedules created earlier in this method, so each
                        // date and group pair is created at most once per load.
                        if (!CLMSchedules.Any(x => x.Date.Date == meeting.Date.Date && x.LanguageGroupID == languageGroup.ID))
                        {
                            CLMSchedule cLMSchedule = new CLMSchedule
                            {
                                Date = meeting.Date,
                                LanguageGroupID = languageGroup.ID,
                                Living1Length = meeting.Living1Length,
                                Living1Theme = meeting.Living1Theme,
                                Living2Length = meeting.Living2Length,
                                Living2Theme = meeting.Living2Theme,
                                SchoolsThisWeek = Congregation.UsualSchools,
                                Timestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"))
                            };
                            AddUpdateCLMSchedule(cLMSchedule, true);
                        }
                    }
                }

                RaisePropertyChanged("CLMSchedules");

                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadCLMSchedules Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the schedule with the same ID in place or appends it, directly on the
        /// collection without the dispatcher. A local call stamps the schedule, queues a shared
        /// Created entry when sharing is on, and queues an app entry for schedules in the app
        /// window.
        /// </summary>
        public void AddUpdateCLMSchedule(CLMSchedule cLMSchedule, bool fromSharing = false)
        {
            cLMSchedule.PropertyChanged += _CLMScheduleChangedEventHandler;
            CLMSchedule cLMScheduleCheck = CLMSchedules.FirstOrDefault(x => x.ID == cLMSchedule.ID);
            int idx = CLMSchedules.IndexOf(cLMScheduleCheck);
            if (idx != -1)
            {
                CLMSchedules[idx] = cLMSchedule;
            }
            else
            {
                CLMSchedules.Add(cLMSchedule);
            }

            if (!fromSharing)
            {
                LastUpdatedRecord.CLMSchedulesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                cLMSchedule.Timestamp = LastUpdatedRecord.CLMSchedulesTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    AddSharedDataToSend(new SharedData()
                    {
                        DataID = cLMSchedule.ID,
                        Type = SharedDataTypes.CLMSchedule,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION,
                    });
                }
                if (Congregation.AppEnabled)
                {
                    // The app window runs from six days before now to three months after now, both
                    // measured from the current time: a schedule dated two weeks ago or four
                    // months ahead is not sent to the app.
                    if (cLMSchedule.Date >= DateTime.Now.AddDays(-6) && cLMSchedule.Date <= DateTime.Now.AddMonths(3))
                    {
                        AddAppData(new AppData()
                        {
                            Type = AppDataTypes.CLMMeetingSchedule,
                            Action = AppDataActions.Change,
                            ScheduleID = cLMSchedule.ID,
                            Description = ProgramUI.MidweekMeeting
                        });
                    }
                }
            }

            // The save and the CLMSchedules notification run whether or not the call came from
            // sharing.
            _savingCLMSchedules = true;
            StartResetSaveTimer();
            RaisePropertyChanged("CLMSchedules");
        }

        /// <summary>
        /// Handles PropertyChanged from any subscribed CLMSchedule; every property, with no filter,
        /// is stamped, shared and saved.
        /// </summary>
        private void CLMScheduleChanged(object sender, PropertyChangedEventArgs e)
        {
            CLMSchedule cLMSchedule = (CLMSchedule)sender;

            LastUpdatedRecord.CLMSchedulesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            cLMSchedule.Timestamp = LastUpdatedRecord.CLMSchedulesTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                AddSharedDataToSend(new SharedData()
                {
                    DataID = cLMSchedule.ID,
                    Type = SharedDataTypes.CLMSchedule,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = UI_Objects.ProgramConstants.PROGRAM_VERSION + " #" + UI_Objects.ProgramConstants.BUILD_VERSION
                });
            }
            if (Congregation.AppEnabled)
            {
                // Uses the same six-days-back to three-months-ahead window as AddUpdateCLMSchedule
                // before sending the schedule to the app.
                if (cLMSchedule.Date >= DateTime.Now.AddDays(-6) && cLMSchedule.Date <= DateTime.Now.AddMonths(3))
                {
                    AddAppData(new AppData()
                    {
                        Type = AppDataTypes.CLMMeetingSchedule,
                        Action = AppDataActions.Change,
                        ScheduleID = cLMSchedule.ID,
                        Description = ProgramUI.MidweekMeeting
                    });
                }

                // A change to a Living1 theme or length also sends the app the first Living1
                // assignment on the same calendar day and language group that has a person
                // (PersonID not 0); with no such assignment nothing extra is sent. Unlike the
                // schedule entry above, this one is sent regardless of the date window.
                if (e.PropertyName == "Living1Theme" || e.PropertyName == "Living1Length")
                {
                    CLMAssignment cLMAssignmentCheck = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMSchedule.Date.Date && x.PartType == PartTypes.Living1 && x.PersonID != 0 && x.LanguageGroupID == cLMSchedule.LanguageGroupID);
                    if (cLMAssignmentCheck != null)
                    {
                        AddAppData(new AppData()
                        {
                            Type = AppDataTypes.CLMAssignment,
                            Action = AppDataActions.Change,
                            DataID = cLMAssignmentCheck.ID,
                            PersonID = cLMAssignmentCheck.PersonID,
                            Description = GetCLMPartDescription(cLMAssignmentCheck.Date, cLMAssignmentCheck.PartType) + " - " + cLMAssignmentCheck.Date.ToString(Settings.ShortDateFormat)
                        });
                    }
                }
                else if (e.PropertyName == "Living2Theme" || e.PropertyName == "Living2Length")
                {
                    CLMAssignment cLMAssignmentCheck = CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMSchedule.Date.Date && x.PartType == PartTypes.Living2 && x.PersonID != 0 && x.LanguageGroupID == cLMSchedule.LanguageGroupID);
                    if (cLMAssignmentCheck != null)
                    {
                        AddAppData(new AppData()
                        {
                            Type = AppDataTypes.CLMAssignment,
                            Action = AppDataActions.Change,
                            DataID = cLMAssignmentCheck.ID,
                            PersonID = cLMAssignmentCheck.PersonID,
                            Description = GetCLMPartDescription(cLMAssignmentCheck.Date, cLMAssignmentCheck.PartType) + " - " + cLMAssignmentCheck.Date.ToString(Settings.ShortDateFormat)
                        });
                    }
                }
            }

            // The save runs for every change, whether or not sharing or the app is enabled.
            _savingCLMSchedules = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Stamps every schedule with one new LastUpdatedRecord value, iterating a ToList snapshot.
        /// </summary>
        public void UpdateAllCLMSchedulesTimestamp()
        {
            LastUpdatedRecord.CLMSchedulesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

            foreach (CLMSchedule cLMSchedule in CLMSchedules.ToList())
            {
                cLMSchedule.Timestamp = LastUpdatedRecord.CLMSchedulesTimestamp;
            }
        }

        public void ClearAllCLMSchedules()
        {
            // Empties the schedules and zeroes their timestamp, then schedules a save of the empty
            // collection.
            CLMSchedules.Clear();
            LastUpdatedRecord.CLMSchedulesTimestamp = 0;

            _savingCLMSchedules = true;
            StartResetSaveTimer();
        }
        #endregion

        #region CLMAssignments
        /// <summary>
        /// Raises CLMAssignments only when a different collection instance is assigned;
        /// CLMScheduleChanged searches this collection for the Living1 and Living2 assignments.
        /// </summary>
        public ObservableCollection<CLMAssignment> CLMAssignments
        {
            get => _CLMAssignments;
            set
            {
                if (_CLMAssignments != value)
                {
                    _CLMAssignments = value;
                    RaisePropertyChanged("CLMAssignments");
                }
            }
        }
        #endregion
    }
}
