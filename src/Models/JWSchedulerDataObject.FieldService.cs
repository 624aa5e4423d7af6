/*
 * Keeps three observable collections of field service locations, meetings and templates in step
 * with disk saves, congregation sharing and app data. Each change path (a property-change handler,
 * add or update, remove, clear) works the same way: it writes a UTC timestamp to LastUpdatedRecord
 * and often to the item, queues a SharedData record when sharing is enabled, queues AppData when
 * the app is enabled, then sets the matching _saving flag and calls StartResetSaveTimer so the
 * collection is written later. Adds, replacements and removals in the load, add, update and remove
 * methods run through Application.Current.Dispatcher.Invoke. Meeting changes also rebuild the
 * conductor and custom assignments through RemoveAssignment and AddUpdateAssignment. Loaders and
 * add methods subscribe the change handlers, so later edits to an item reach them.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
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
        #region FIELD SERVICE LOCATIONS ==========================================================
        /// <summary>
        /// Handles a location's PropertyChanged. It stamps the location, queues a shared Changed
        /// record naming the property that changed, and, when the app is enabled, queues app data
        /// for every meeting that uses this location and, optionally, for every assignment tied to
        /// those meetings.
        /// </summary>
        private void FieldServiceLocationChanged(object sender, PropertyChangedEventArgs e)
        {
            var fieldServiceLocation = (FieldServiceLocation)sender;

            // The format yyyyMMddHHmmss packs the UTC time into 14 digits, year first, so a later
            // time always parses to a larger long. 14 digits fit easily in a long.
            LastUpdatedRecord.FieldServiceLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // The item gets the same value as the collection-wide record, so the two can be
            // compared directly.
            fieldServiceLocation.Timestamp = LastUpdatedRecord.FieldServiceLocationsTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                AddSharedDataToSend(new SharedData
                {
                    DataID = fieldServiceLocation.ID.ToString(),
                    Type = SharedDataTypes.FieldServiceLocation,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }

            if (Congregation.AppEnabled)
            {
                // AppData for related field service meeting
                foreach (var fieldServiceMeeting in FieldServiceMeetings.Where(x => x.LocationID == fieldServiceLocation.ID))
                {
                    // DataID is the Monday of the meeting's week written as a yyyyMMdd integer, so
                    // all meetings in the same week share one id. For a meeting on a Thursday, the
                    // id is that week's Monday.
                    AddAppData(new AppData
                    {
                        Type = AppDataTypes.FieldServiceSchedule,
                        Action = AppDataActions.Change,
                        DataID = int.Parse(GetMondayOfWeek(fieldServiceMeeting.Date).ToString("yyyyMMdd")),
                        Description = fieldServiceMeeting.Date.ToString(Settings.ShortDateFormat)
                    });

                    // Assignments are linked to a meeting only by FieldServiceMeetingID, so this
                    // is the only way to find them.
                    if (Congregation.SendFieldServiceAssignments)
                    {
                        foreach (var item in Assignments.Where(x => x.FieldServiceMeetingID == fieldServiceMeeting.ID))
                        {
                            AddAppData(new AppData
                            {
                                Type = AppDataTypes.Assignment,
                                Action = AppDataActions.Change,
                                DataID = item.ID,
                            });
                        }
                    }
                }
            }

            // The flag marks which collection needs writing, and StartResetSaveTimer schedules the
            // write. The save itself does not happen in this method.
            _savingFieldServiceLocations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Looks the location up by ID and does nothing at all when no location has that ID.
        /// Passing fromSharing as true removes it locally but skips the timestamp and the shared
        /// Deleted record.
        /// </summary>
        public void RemoveFieldServiceLocation(int id, bool fromSharing = false)
        {
            var fieldServiceLocation = FieldServiceLocations.FirstOrDefault(x => x.ID == id);

            if (fieldServiceLocation != null)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceLocations.Remove(fieldServiceLocation);
                });

                // The sharing timestamp only moves when this removal starts here, not when it is
                // applied from sharing.
                if (Congregation.CongregationSharingEnabled && !fromSharing)
                {
                    LastUpdatedRecord.FieldServiceLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // DeletedName carries the name because the location object is no longer in the
                    // collection once this record is read.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = fieldServiceLocation.ID.ToString(),
                        Type = SharedDataTypes.FieldServiceLocation,
                        Action = SharedDataActions.Deleted,
                        DeletedName = fieldServiceLocation.Name,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                    });
                }

                _savingFieldServiceLocations = true;
                StartResetSaveTimer();
                // Both names are raised because GetLocationName and other readers use
                // FieldServiceLocationsList rather than FieldServiceLocations.
                RaisePropertyChanged("FieldServiceLocations");
                RaisePropertyChanged("FieldServiceLocationsList");
            }
        }

        /// <summary>
        /// Gives every location one shared stamp. It loops over a ToList snapshot rather than the
        /// live collection.
        /// </summary>
        public void UpdateAllFieldServiceLocationsTimestamp()
        {
            LastUpdatedRecord.FieldServiceLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            foreach (var item in FieldServiceLocations.ToList())
            {
                item.Timestamp = LastUpdatedRecord.FieldServiceLocationsTimestamp;
            }
        }

        /// <summary>
        /// Empties the collection directly, without the dispatcher and without any shared record. A
        /// timestamp of 0 is lower than any value from the yyyyMMddHHmmss format.
        /// </summary>
        public void ClearAllFieldServiceLocations()
        {
            FieldServiceLocations.Clear();
            LastUpdatedRecord.FieldServiceLocationsTimestamp = 0;
            _savingFieldServiceLocations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Draws random IDs from Random.Next with bounds 100000 and 999999 and returns the first
        /// draw that no location already uses. It makes up to 1000 attempts. The final draw after
        /// the loop is not checked against existing IDs.
        /// </summary>
        public int FieldServiceLocationsNextID()
        {
            for (int i = 0; i < 1000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!FieldServiceLocations.Any(x => x.ID == id))
                {
                    return id;
                }
            }

            return Random.Next(100000, 999999);
        }

        /// <summary>
        /// Returns an empty string for an unknown ID. With includeAddress set and a non-empty
        /// Address, it returns the name and the address on two lines; otherwise it returns only the
        /// name.
        /// </summary>
        public string GetLocationName(int locationID, bool includeAddress = false)
        {
            var fieldServiceLocation = FieldServiceLocationsList.FirstOrDefault(x => x.ID == locationID);
            if (fieldServiceLocation != null)
            {
                if (includeAddress && fieldServiceLocation.Address != "")
                {
                    return fieldServiceLocation.Name + Environment.NewLine + fieldServiceLocation.Address;
                }
                else
                {
                    return fieldServiceLocation.Name;
                }
            }

            return "";
        }

        #endregion .........................................................
        #region FIELD SERVICE MEETINGS ===========================================================
        /// <summary>
        /// The setter raises a change notification only when a different collection instance is
        /// assigned. Changes inside the collection are announced by the collection itself.
        /// </summary>
        public ObservableCollection<FieldServiceMeeting> FieldServiceMeetings
        {
            get
            {
                return _fieldServiceMeetings;
            }

            set
            {
                if (_fieldServiceMeetings != value)
                {
                    _fieldServiceMeetings = value;
                    RaisePropertyChanged("FieldServiceMeetings");
                }
            }
        }

        /// <summary>
        /// Reads the saved meetings and keeps only usable ones. The first matching branch decides
        /// each record's fate. Any record that is dropped or expanded sets the save flag, so the
        /// file is later rewritten without it. An exception during loading is returned as false
        /// plus the text of the exception, not rethrown.
        /// </summary>
        public (bool success, string errorMessage) LoadFieldServiceMeetings()
        {
            try
            {
                var list = FileReader.LoadFieldServiceMeetings(ProgramConstants.MY_DATA_FOLDER);
                foreach (var fieldServiceMeeting in list)
                {
                    bool add = true;

                    // Records flagged NoArrangements or HideGroupArrangements are dropped.
                    if (fieldServiceMeeting.NoArrangements || fieldServiceMeeting.HideGroupArrangements)
                    {
                        _savingFieldServiceMeetings = true;
                        StartResetSaveTimer();
                        add = false;
                    }
                    else if (fieldServiceMeeting.Date == default && fieldServiceMeeting.GroupID > 0)
                    {
                        // A record with no date but with a GroupID is a weekly group pattern. It
                        // is turned into four dated meetings, and the pattern record itself is
                        // never added.
                        var now = DateTime.Now;
                        // Stepping back six days before asking for the next Monday lands on the
                        // Monday of the current week. On a Wednesday, for example, minus six is
                        // the previous Thursday, and the next Monday from there is two days before
                        // today.
                        var startDate = now.AddDays(-6).GetNextWeekday(DayOfWeek.Monday);
                        for (int i = 0; i < 4; i++)
                        {
                            // This is the offset from Monday. Monday gives 0 and Saturday gives 5,
                            // while Sunday gets 6 explicitly because DayOfWeek.Sunday is 0, and
                            // subtracting 1 would give -1.
                            int day = 0;
                            if (fieldServiceMeeting.DayOfWeek == DayOfWeek.Sunday)
                            {
                                day = 6;
                            }
                            else
                            {
                                day = (int)fieldServiceMeeting.DayOfWeek - 1;
                            }

                            // Each copy gets a fresh ID and is dated startDate plus 7·i days plus
                            // the weekday offset. A Thursday pattern therefore yields the
                            // Thursdays of this week and the next three weeks. The copy belongs to
                            // the single group whose ID matches GroupID.
                            var newFieldServiceMeeting = new FieldServiceMeeting
                            {
                                ID = FieldServiceMeetingsNextID(),
                                Date = startDate.AddDays((7 * i)).AddDays(day),
                                Time = fieldServiceMeeting.Time,
                                LocationID = fieldServiceMeeting.LocationID,
                                ConductorID = fieldServiceMeeting.ConductorID,
                                CustomAssignmentPersonID = fieldServiceMeeting.CustomAssignmentPersonID,
                                TerritoryID = fieldServiceMeeting.TerritoryID,
                                Notes = fieldServiceMeeting.Notes,
                                FieldServiceGroups = new ObservableCollection<FieldServiceGroup>
                                {
                                    FieldServiceGroups.FirstOrDefault(x => x.ID == fieldServiceMeeting.GroupID)
                                }
                            };

                            // The handler is attached before the copy joins the collection, so
                            // later edits to the meeting rebuild its assignments.
                            newFieldServiceMeeting.PropertyChanged += _fieldServiceMeetingChangedEventHandler;

                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                FieldServiceMeetings.Add(newFieldServiceMeeting);
                            });
                        }

                        _savingFieldServiceMeetings = true;
                        StartResetSaveTimer();
                        add = false;
                    }
                    else if (fieldServiceMeeting.Date < DateTime.UtcNow.Date.AddMonths(-1))
                    {
                        // Meetings dated more than one month before today's UTC date are dropped.
                        _savingFieldServiceMeetings = true;
                        StartResetSaveTimer();
                        add = false;
                    }
                    else if (fieldServiceMeeting.Time == default)
                    {
                        // Meetings whose Time is still the default value are dropped.
                        _savingFieldServiceMeetings = true;
                        StartResetSaveTimer();
                        add = false;
                    }
                    else if (FieldServiceMeetings.Any(x => x.ID == fieldServiceMeeting.ID))
                    {
                        // A second record with an ID already loaded is dropped, so the first one
                        // wins.
                        _savingFieldServiceMeetings = true;
                        StartResetSaveTimer();
                        add = false;
                    }

                    if (add)
                    {
                        // Kept records get the change handler so later edits reach
                        // FieldServiceMeetingChanged.
                        fieldServiceMeeting.PropertyChanged += _fieldServiceMeetingChangedEventHandler;

                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            FieldServiceMeetings.Add(fieldServiceMeeting);
                        });
                    }
                }

                // This notification is raised once after the whole list, not once per item.
                RaisePropertyChanged("FieldServiceMeetings");
                return (true, "");
            }
            catch (Exception ex)
            {
                // Concatenating the exception uses its ToString, so the message includes the
                // exception type and stack trace.
                return (false, "LoadFieldServiceMeetings Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the meeting that has the same ID in place, or appends it if none matches.
        /// Unless the call comes from sharing and as long as Time is set, it rebuilds the meeting's
        /// assignments and queues the shared record and app data. The save flag is set in every
        /// case.
        /// </summary>
        public void AddUpdateFieldServiceMeeting(FieldServiceMeeting fieldServiceMeeting, bool fromSharing = false)
        {
            fieldServiceMeeting.PropertyChanged += _fieldServiceMeetingChangedEventHandler;

            var planningMeeting = FieldServiceMeetings.FirstOrDefault(x => x.ID == fieldServiceMeeting.ID);
            // IndexOf on a null result from FirstOrDefault gives -1, which sends a new ID to the
            // append branch.
            int index = FieldServiceMeetings.IndexOf(planningMeeting);
            if (index != -1)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceMeetings[index] = fieldServiceMeeting;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceMeetings.Add(fieldServiceMeeting);
                });
            }

            if (!fromSharing)
            {
                if (fieldServiceMeeting.Time != default)
                {
                    LastUpdatedRecord.FieldServiceMeetingsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    fieldServiceMeeting.Timestamp = LastUpdatedRecord.FieldServiceMeetingsTimestamp;

                    // remove existing assignment
                    foreach (var localAssignment in Assignments
                        .Where(x => x.Date.Date == fieldServiceMeeting.Date.Date
                        && x.FieldServiceMeetingID == fieldServiceMeeting.ID
                        && (x.Type == AssignmentTypes.FieldServiceConductor || x.Type == AssignmentTypes.CustomFieldService)).ToList())
                    {
                        // ToList snapshots the matching assignments, so the loop is not
                        // enumerating Assignments while RemoveAssignment runs. Only assignments on
                        // the same calendar date as the meeting are removed here.
                        RemoveAssignment(localAssignment.ID, false);
                    }

                    // arrangements made with conductor
                    if (fieldServiceMeeting.ConductorID != 0)
                    {
                        // Each new assignment gets its own ID from AssignmentNextID, so re-adding
                        // never reuses an ID that was just removed.
                        AddUpdateAssignment(new Assignment
                        {
                            ID = AssignmentNextID(),
                            Date = fieldServiceMeeting.Date,
                            PersonID = fieldServiceMeeting.ConductorID,
                            Type = AssignmentTypes.FieldServiceConductor,
                            FieldServiceMeetingID = fieldServiceMeeting.ID
                        }, false);
                    }

                    // custom field service assignment
                    if (fieldServiceMeeting.CustomAssignmentPersonID != 0)
                    {
                        AddUpdateAssignment(new Assignment
                        {
                            ID = AssignmentNextID(),
                            Date = fieldServiceMeeting.Date,
                            PersonID = fieldServiceMeeting.CustomAssignmentPersonID,
                            Type = AssignmentTypes.CustomFieldService,
                            FieldServiceMeetingID = fieldServiceMeeting.ID
                        }, false);
                    }

                    if (Congregation.CongregationSharingEnabled)
                    {
                        // Shared meeting records are keyed by week, not by meeting ID. The key is
                        // the Monday that GetNextWeekday reaches from the meeting date. App data
                        // keys instead use GetMondayOfWeek, which is computed differently.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = fieldServiceMeeting.Date.GetNextWeekday(DayOfWeek.Monday).ToString("yyyyMMdd"),
                            Type = SharedDataTypes.FieldServiceMeeting,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Created.ToUpper(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }

                    if (Congregation.AppEnabled)
                    {
                        // App data is only queued for meetings from six days ago up to three
                        // months ahead, measured in local time.
                        if (fieldServiceMeeting.Date >= DateTime.Now.AddDays(-6) && fieldServiceMeeting.Date <= DateTime.Now.AddMonths(3))
                        {
                            AddAppData(new AppData
                            {
                                Type = AppDataTypes.FieldServiceSchedule,
                                Action = AppDataActions.Change,
                                DataID = int.Parse(GetMondayOfWeek(fieldServiceMeeting.Date).ToString("yyyyMMdd")),
                                Description = fieldServiceMeeting.Date.ToString(Settings.ShortDateFormat)
                            });
                        }
                    }
                }
            }

            _savingFieldServiceMeetings = true;
            StartResetSaveTimer();
            RaisePropertyChanged("FieldServiceMeetings");
        }

        /// <summary>
        /// Runs on every property change of a subscribed meeting. It rebuilds assignments and sends
        /// updates just as AddUpdateFieldServiceMeeting does, but only when Time is set; otherwise
        /// nothing happens, not even the save flag.
        /// </summary>
        private void FieldServiceMeetingChanged(object sender, PropertyChangedEventArgs e)
        {
            var fieldServiceMeeting = (FieldServiceMeeting)sender;

            if (fieldServiceMeeting.Time != default)
            {
                LastUpdatedRecord.FieldServiceMeetingsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                fieldServiceMeeting.Timestamp = LastUpdatedRecord.FieldServiceMeetingsTimestamp;

                // remove existing assignment
                foreach (var localAssignment in Assignments
                    .Where(x => x.FieldServiceMeetingID == fieldServiceMeeting.ID
                    && (x.Type == AssignmentTypes.FieldServiceConductor || x.Type == AssignmentTypes.CustomFieldService)).ToList())
                {
                    // Unlike the add and remove paths, this filter has no date condition. It
                    // clears the meeting's conductor and custom assignments on any date, including
                    // those left on the old date after Date changes.
                    RemoveAssignment(localAssignment.ID, false);
                }

                // arrangements made with conductor
                if (fieldServiceMeeting.ConductorID != 0)
                {
                    AddUpdateAssignment(new Assignment
                    {
                        ID = AssignmentNextID(),
                        Date = fieldServiceMeeting.Date,
                        PersonID = fieldServiceMeeting.ConductorID,
                        Type = AssignmentTypes.FieldServiceConductor,
                        FieldServiceMeetingID = fieldServiceMeeting.ID
                    }, false);
                }

                // custom field service assignment
                if (fieldServiceMeeting.CustomAssignmentPersonID != 0)
                {
                    AddUpdateAssignment(new Assignment
                    {
                        ID = AssignmentNextID(),
                        Date = fieldServiceMeeting.Date,
                        PersonID = fieldServiceMeeting.CustomAssignmentPersonID,
                        Type = AssignmentTypes.CustomFieldService,
                        FieldServiceMeetingID = fieldServiceMeeting.ID
                    }, false);
                }

                if (Congregation.CongregationSharingEnabled)
                {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = fieldServiceMeeting.Date.GetNextWeekday(DayOfWeek.Monday).ToString("yyyyMMdd"),
                        Type = SharedDataTypes.FieldServiceMeeting,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                    });
                }

                if (Congregation.AppEnabled)
                {
                    if (fieldServiceMeeting.Date >= DateTime.Now.AddDays(-6) && fieldServiceMeeting.Date <= DateTime.Now.AddMonths(3))
                    {
                        AddAppData(new AppData
                        {
                            Type = AppDataTypes.FieldServiceSchedule,
                            Action = AppDataActions.Change,
                            DataID = int.Parse(GetMondayOfWeek(fieldServiceMeeting.Date).ToString("yyyyMMdd")),
                            Description = fieldServiceMeeting.Date.ToString(Settings.ShortDateFormat)
                        });
                    }
                }

                _savingFieldServiceMeetings = true;
                StartResetSaveTimer();
                // This flag is set only on this handler's path, not when meetings are added or
                // removed.
                DiagnosticsReport.FieldServiceMeeting = true;
            }
        }

        /// <summary>
        /// Looks the meeting up by ID and does nothing for an unknown ID. Unless the removal comes
        /// from sharing, it also removes the meeting's conductor and custom assignments on its date
        /// and queues the shared record and app data.
        /// </summary>
        public void RemoveFieldServiceMeeting(int id, bool fromSharing = false)
        {
            var fieldServiceMeeting = FieldServiceMeetings.FirstOrDefault(x => x.ID == id);

            if (fieldServiceMeeting != null)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceMeetings.Remove(fieldServiceMeeting);
                });

                if (!fromSharing)
                {
                    // remove existing assignment
                    foreach (var localAssignment in Assignments
                        .Where(x => x.Date.Date == fieldServiceMeeting.Date.Date
                        && x.FieldServiceMeetingID == fieldServiceMeeting.ID
                        && (x.Type == AssignmentTypes.FieldServiceConductor || x.Type == AssignmentTypes.CustomFieldService)).ToList())
                    {
                        RemoveAssignment(localAssignment.ID, false);
                    }

                    if (Congregation.CongregationSharingEnabled)
                    {
                        LastUpdatedRecord.FieldServiceMeetingsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // Because meetings are shared under a week key, a deletion goes out as a
                        // Changed record for that week. The removed date, formatted yyyy-MM-dd, is
                        // placed after the upper-cased Deleted label in FieldsChanged.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = fieldServiceMeeting.Date.GetNextWeekday(DayOfWeek.Monday).ToString("yyyyMMdd"),
                            Type = SharedDataTypes.FieldServiceMeeting,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + fieldServiceMeeting.Date.ToString("yyyy-MM-dd"),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }

                    if (Congregation.AppEnabled)
                    {
                        if (fieldServiceMeeting.Date >= DateTime.Now.AddDays(-6) && fieldServiceMeeting.Date <= DateTime.Now.AddMonths(3))
                        {
                            // The app gets a change for the whole week, so the week's schedule is
                            // resent without the removed meeting.
                            AddAppData(new AppData
                            {
                                Type = AppDataTypes.FieldServiceSchedule,
                                Action = AppDataActions.Change,
                                DataID = int.Parse(GetMondayOfWeek(fieldServiceMeeting.Date).ToString("yyyyMMdd")),
                                Description = fieldServiceMeeting.Date.ToString(Settings.ShortDateFormat)
                            });
                        }
                    }
                }

                _savingFieldServiceMeetings = true;
                StartResetSaveTimer();
                RaisePropertyChanged("FieldServiceMeetings");
            }
        }

        /// <summary>
        /// Gives every meeting one shared stamp, working over a ToList snapshot.
        /// </summary>
        public void UpdateAllFieldServiceMeetingsTimestamp()
        {
            LastUpdatedRecord.FieldServiceMeetingsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            foreach (var item in FieldServiceMeetings.ToList())
            {
                item.Timestamp = LastUpdatedRecord.FieldServiceMeetingsTimestamp;
            }
        }

        /// <summary>
        /// Empties the collection directly and resets the timestamp to 0. It sends no shared record
        /// and removes no assignments.
        /// </summary>
        public void ClearAllFieldServiceMeetings()
        {
            FieldServiceMeetings.Clear();
            LastUpdatedRecord.FieldServiceMeetingsTimestamp = 0;
            _savingFieldServiceMeetings = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Clears meetings and templates only; locations are left in place.
        /// </summary>
        public void ClearAllFieldService()
        {
            ClearAllFieldServiceMeetings();
            ClearAllFieldServiceTemplates();
        }

        /// <summary>
        /// Works like FieldServiceLocationsNextID but allows up to 10000 attempts against meeting
        /// IDs, and again the last draw is returned unchecked.
        /// </summary>
        public int FieldServiceMeetingsNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!FieldServiceMeetings.Any(x => x.ID == id))
                {
                    return id;
                }
            }

            return Random.Next(100000, 999999);
        }
        #endregion .........................................................
        #region FIELD SERVICE TEMPLATES ==========================================================

        /// <summary>
        /// Raises a change notification only when a different collection instance is assigned.
        /// </summary>
        public ObservableCollection<FieldServiceTemplate> FieldServiceTemplates
        {
            get
            {
                return _fieldServiceTemplates;
            }

            set
            {
                if (_fieldServiceTemplates != value)
                {
                    _fieldServiceTemplates = value;
                    RaisePropertyChanged("FieldServiceTemplates");
                }
            }
        }

        /// <summary>
        /// Adds every saved template with its handler attached. No records are filtered or checked
        /// for duplicate IDs, unlike meetings. Errors are returned as false plus the exception
        /// text.
        /// </summary>
        public (bool success, string errorMessage) LoadFieldServiceTemplates()
        {
            try
            {
                var list = FileReader.LoadFieldServiceTemplates(ProgramConstants.MY_DATA_FOLDER);
                foreach (var fieldServiceTemplate in list)
                {
                    fieldServiceTemplate.PropertyChanged += _fieldServiceTemplateChangedEventHandler;

                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        FieldServiceTemplates.Add(fieldServiceTemplate);
                    });
                }

                RaisePropertyChanged("FieldServiceTemplates");
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadFieldServiceTemplates Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the template with the same ID or appends it. Only when sharing is enabled and
        /// the call is not from sharing does it stamp the template and queue a shared record marked
        /// Created. The save flag is always set.
        /// </summary>
        public void AddUpdateFieldServiceTemplate(FieldServiceTemplate fieldServiceTemplate, bool fromSharing = false)
        {
            fieldServiceTemplate.PropertyChanged += _fieldServiceTemplateChangedEventHandler;

            var template = FieldServiceTemplates.FirstOrDefault(x => x.ID == fieldServiceTemplate.ID);
            int index = FieldServiceTemplates.IndexOf(template);
            if (index != -1)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceTemplates[index] = fieldServiceTemplate;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceTemplates.Add(fieldServiceTemplate);
                });
            }

            if (Congregation.CongregationSharingEnabled && !fromSharing)
            {
                LastUpdatedRecord.FieldServiceTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                fieldServiceTemplate.Timestamp = LastUpdatedRecord.FieldServiceTemplatesTimestamp;

                AddSharedDataToSend(new SharedData
                {
                    DataID = fieldServiceTemplate.ID.ToString(),
                    Type = SharedDataTypes.FieldServiceTemplate,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = ProgramUI.Created.ToUpper(),
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }

            _savingFieldServiceTemplates = true;
            StartResetSaveTimer();
            RaisePropertyChanged("FieldServiceTemplates");
        }

        /// <summary>
        /// Runs on every property change of a subscribed template. Timestamps and shared records
        /// happen only when sharing is enabled, but the save flag is always set.
        /// </summary>
        private void FieldServiceTemplateChanged(object sender, PropertyChangedEventArgs e)
        {
            var fieldServiceTemplate = (FieldServiceTemplate)sender;

            if (Congregation.CongregationSharingEnabled)
            {
                LastUpdatedRecord.FieldServiceTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                fieldServiceTemplate.Timestamp = LastUpdatedRecord.FieldServiceTemplatesTimestamp;

                AddSharedDataToSend(new SharedData
                {
                    DataID = fieldServiceTemplate.ID.ToString(),
                    Type = SharedDataTypes.FieldServiceTemplate,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }

            _savingFieldServiceTemplates = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Looks the template up by ID and does nothing for an unknown ID. A deletion is sent under
        /// the template's own ID, with its name in DeletedName, and only when sharing is enabled
        /// and the removal did not come from sharing.
        /// </summary>
        public void RemoveFieldServiceTemplate(int id, bool fromSharing = false)
        {
            var template = FieldServiceTemplates.FirstOrDefault(x => x.ID == id);

            if (template != null)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    FieldServiceTemplates.Remove(template);
                });

                if (Congregation.CongregationSharingEnabled && !fromSharing)
                {
                    LastUpdatedRecord.FieldServiceTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = template.ID.ToString(),
                        Type = SharedDataTypes.FieldServiceTemplate,
                        Action = SharedDataActions.Deleted,
                        DeletedName = template.Name,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                    });
                }

                _savingFieldServiceTemplates = true;
                StartResetSaveTimer();
                RaisePropertyChanged("FieldServiceTemplates");
            }
        }

        /// <summary>
        /// Gives every template one shared stamp, working over a ToList snapshot.
        /// </summary>
        public void UpdateAllFieldServiceTemplatesTimestamp()
        {
            LastUpdatedRecord.FieldServiceTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            foreach (var item in FieldServiceTemplates.ToList())
            {
                item.Timestamp = LastUpdatedRecord.FieldServiceTemplatesTimestamp;
            }
        }
        #endregion .........................................................
    }
}
