/*
 * Keeps three lists on the shared data object: public speakers, requests for speakers, and monthly
 * meeting attendance records. Each list is loaded from the data folder, edited, and has its
 * changes recorded. Each list follows one pattern: a Load method filters what FileReader returns,
 * an AddUpdate method inserts or replaces by ID, and a PropertyChanged handler attached to every
 * kept item reacts to later edits. Local edits stamp both the list's entry in LastUpdatedRecord
 * and the item with a 14-digit UTC number whose digits read year, month, day, hour, minute and
 * second, so a later edit compares as a larger number. When congregation sharing is enabled, a
 * SharedData entry is queued through AddSharedDataToSend. Most changes also raise the list's
 * saving flag and call StartResetSaveTimer, and calls marked fromSharing skip the stamp and the
 * queued entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using MicroMvvm;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.DataConnection;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Interop;
using Firebase.Auth;
using LiveCharts;
using FontAwesome6;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Returns the outline title in the congregation's language when
        /// CongregationLanguageOutlines has an outline with the assignment's OutlineNumber (the
        /// first match wins). Otherwise it falls back to the OutlineName stored on the assignment
        /// itself.
        /// </summary>
        public string GetPublicTalkNameCongregationLanguage(Assignment publicSpeakerAssignment)
        {
            Outline congregationLanguageOutline = CongregationLanguageOutlines.FirstOrDefault(x => x.Number == publicSpeakerAssignment.OutlineNumber);

            if ((congregationLanguageOutline != null))
            {
                return congregationLanguageOutline.DisplayName;
            }
            else
            {
                return publicSpeakerAssignment.OutlineName;
            }
        }

        //PUBLIC SPEAKERS

        public ObservableCollection<Person> PublicSpeakers
        {
            // The Load and AddUpdate methods append to this collection, so it must already exist
            // before they run.
            get { return _publicSpeakers; }
            // The notification fires only when a different collection instance is assigned. Items
            // added to or removed from the existing collection are announced by
            // ObservableCollection itself, not here.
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
        /// Reads every speaker from the data folder and keeps only those that pass three filters in
        /// order: the speaker has a name, the ID is not already loaded, and the congregation is
        /// known. A dropped record raises the save flag so the next save writes the file without
        /// it. Any exception is caught and returned as the fail reason with the full exception
        /// text, and speakers added before the failure stay in the list.
        /// </summary>
        public (bool Valid, string FailReason) LoadPublicSpeakers()
        {
            try
            {
                foreach (Person publicSpeaker in FileReader.LoadPublicSpeakers(ProgramConstants.MY_DATA_FOLDER))
                {
                    // A speaker with both first and last name blank is dropped. Its deletion is
                    // shared only when sharing is on and the user may edit public talks, so a
                    // read-only user never broadcasts deletions.
                    if (string.IsNullOrWhiteSpace(publicSpeaker.FirstName) && string.IsNullOrWhiteSpace(publicSpeaker.LastName))
                    {
                        _savingPublicSpeakers = true;
                        StartResetSaveTimer();

                        if (Congregation.CongregationSharingEnabled && UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                        {
                            // The stamp reads the UTC time as digits, for example year, month,
                            // day, hour, minute and second joined into one 14-digit number, so a
                            // later stamp is always numerically larger.
                            LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                            publicSpeaker.Timestamp = LastUpdatedRecord.PublicSpeakersTimestamp;

                            AddSharedDataToSend(new SharedData
                            {
                                DataID = publicSpeaker.ID,
                                Type = SharedDataTypes.PublicSpeaker,
                                Action = SharedDataActions.Deleted,
                                DeletedName = "NO NAME (#" + publicSpeaker.ID + ")",
                                Description = "Automatic - No Name",
                                SharedPersonID = Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                            });
                        }
                    }
                    else if (PublicSpeakers.Any(x => x.ID == publicSpeaker.ID))
                    {
                        _savingPublicSpeakers = true;
                        StartResetSaveTimer();
                    }
                    else if (string.IsNullOrWhiteSpace(publicSpeaker.CongregationID) || !PublicSpeakerCongregations.Any(x => x.ID == publicSpeaker.CongregationID))
                    {
                        _savingPublicSpeakers = true;
                        StartResetSaveTimer();

                        if (Congregation.CongregationSharingEnabled && UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                        {
                            LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                            publicSpeaker.Timestamp = LastUpdatedRecord.PublicSpeakersTimestamp;

                            AddSharedDataToSend(new SharedData
                            {
                                DataID = publicSpeaker.ID,
                                Type = SharedDataTypes.PublicSpeaker,
                                Action = SharedDataActions.Deleted,
                                DeletedName = "NO NAME (#" + publicSpeaker.ID + ")",
                                Description = "Automatic - No Congregation",
                                SharedPersonID = Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                            });
                        }
                    }
                    else
                    {
                        // Selection is reset before the handler is attached, so clearing it raises
                        // no change record.
                        if (publicSpeaker.IsSelected)
                        {
                            publicSpeaker.IsSelected = false;
                        }

                        // The handler is attached only to kept speakers. Dropped ones never report
                        // edits.
                        publicSpeaker.PropertyChanged += _publicSpeakerChangedEventHandler;

                        PublicSpeakers.Add(publicSpeaker);
                    }
                }

                RaisePropertyChanged("PublicSpeakers");
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadPublicSpeakers Error: " + ex);
            }
        }
        /// <summary>
        /// Inserts a speaker or replaces the one with the same ID in place, keeping its position in
        /// the list. The handler is attached before the list changes, so later edits to this
        /// instance are recorded.
        /// </summary>
        public void AddUpdatePublicSpeaker(Person publicSpeaker, bool fromSharing = false)
        {
            publicSpeaker.PropertyChanged += _publicSpeakerChangedEventHandler;

            Person speaker = PublicSpeakers.FirstOrDefault(x => x.ID == publicSpeaker.ID);
            int index = PublicSpeakers.IndexOf(speaker);

            if (index != -1)
            {
                PublicSpeakers[index] = publicSpeaker;
            }
            else
            {
                PublicSpeakers.Add(publicSpeaker);
            }

            // Items arriving from sharing already carry their sender's timestamp, so only local
            // calls restamp and queue a Changed record. That record's FieldsChanged value is the
            // upper-cased Created text.
            if (!fromSharing)
            {
                LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                publicSpeaker.Timestamp = LastUpdatedRecord.PublicSpeakersTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = publicSpeaker.ID,
                        Type = SharedDataTypes.PublicSpeaker,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }

            // The save flag is raised for both local and shared calls, so shared updates are
            // written to disk too.
            _savingPublicSpeakers = true;
            StartResetSaveTimer();

            RaisePropertyChanged("PublicSpeakers");
        }
        /// <summary>
        /// Runs for every property change on a loaded or added speaker. It stamps the speaker and
        /// the list and, with sharing on, queues a record naming the single changed property.
        /// </summary>
        private void PublicSpeakerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selecting a speaker in the UI is not an edit, so it neither restamps, shares nor
            // triggers a save.
            if (e.PropertyName == "IsSelected")
            {
                return;
            }

            Person publicSpeaker = (Person)sender;

            LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

            publicSpeaker.Timestamp = LastUpdatedRecord.PublicSpeakersTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                AddSharedDataToSend(new SharedData
                {
                    DataID = publicSpeaker.ID,
                    Type = SharedDataTypes.PublicSpeaker,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            _savingPublicSpeakers = true;
            StartResetSaveTimer();
        }
        /// <summary>
        /// Picks a random number from Random.Next(100000, 999999) and retries up to 10000 times
        /// until no speaker has that PersonID. Note that it checks PersonID, not the string ID. If
        /// all tries collide, the final draw is returned without being checked.
        /// </summary>
        public int PublicSpeakersNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);

                if (!PublicSpeakers.Any(x => x.PersonID == id))
                {
                    return id;
                }
            }
            return Random.Next(100000, 999999);
        }
        /// <summary>
        /// An unknown ID does nothing at all: no save, no notification.
        /// </summary>
        public void RemovePublicSpeaker(string id, bool fromSharing = false)
        {
            Person publicSpeaker = PublicSpeakers.FirstOrDefault(x => x.ID == id);

            if (publicSpeaker != null)
            {
                PublicSpeakers.Remove(publicSpeaker);

                // Only local removals cascade. Every assignment for this speaker's congregation
                // and PersonID is removed as well, while a removal received from sharing leaves
                // assignments alone.
                if (!fromSharing)
                {
                    // ToList takes a snapshot so the loop does not walk Assignments directly while
                    // RemoveAssignment is called for each match.
                    foreach (Assignment assignment in Assignments.Where(x => x.PublicSpeakerCongregationID == publicSpeaker.CongregationID && x.PersonID == publicSpeaker.PersonID).ToList())
                    {
                        RemoveAssignment(assignment.ID, false);
                    }

                    // Here the list timestamp moves only when sharing is enabled. The deleted
                    // speaker's display name goes with the record so others can show what was
                    // removed.
                    if (Congregation.CongregationSharingEnabled)
                    {
                        LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                        AddSharedDataToSend(new SharedData
                        {
                            DataID = publicSpeaker.ID,
                            Type = SharedDataTypes.PublicSpeaker,
                            Action = SharedDataActions.Deleted,
                            DeletedName = publicSpeaker.DisplayName,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                    }
                }

                _savingPublicSpeakers = true;
                StartResetSaveTimer();

                RaisePropertyChanged("PublicSpeakers");
            }
        }
        /// <summary>
        /// Gives the list and every speaker the same fresh stamp. It neither raises the save flag
        /// nor queues shared records, so callers that need either must do it themselves.
        /// </summary>
        public void UpdateAllPublicSpeakersTimestamp()
        {
            LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

            foreach (Person publicSpeaker in PublicSpeakers.ToList())
            {
                publicSpeaker.Timestamp = LastUpdatedRecord.PublicSpeakersTimestamp;
            }
        }
        /// <summary>
        /// Resetting the list stamp to 0 makes it older than any real 14-digit stamp. No shared
        /// records are queued for the removed speakers.
        /// </summary>
        public void ClearAllPublicSpeakers()
        {
            PublicSpeakers.Clear();

            LastUpdatedRecord.PublicSpeakersTimestamp = 0;

            _savingPublicSpeakers = true;
            StartResetSaveTimer();
        }
        /// <summary>
        /// Prefers the loaded speaker's full name, then the visiting speaker name stored on the
        /// assignment, and otherwise returns an empty string.
        /// </summary>
        public string GetPublicSpeakerFullName(string id, Assignment assignment = null)
        {
            Person publicSpeaker = PublicSpeakers.FirstOrDefault(x => x.ID == id);

            if (publicSpeaker != null)
            {
                return publicSpeaker.FullName;
            }
            else if (assignment != null)
            {
                return assignment.VisitingSpeakerName;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Without a loaded speaker, the last space-separated word of the assignment's visiting
        /// speaker name is used. For example, "A B C" gives "C", and a single word returns itself.
        /// </summary>
        public string GetPublicSpeakerLastName(string id, Assignment assignment = null)
        {
            Person publicSpeaker = PublicSpeakers.FirstOrDefault(x => x.ID == id);

            if (publicSpeaker != null)
            {
                return publicSpeaker.LastName;
            }
            else if (assignment != null)
            {
                return assignment.VisitingSpeakerName.Split(' ').LastOrDefault();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Builds a block with the display name, then a mobile line, a home phone line and the
        /// email, each only when not blank. An unknown ID gives an empty string.
        /// </summary>
        public string GetPublicSpeakerContactDetails(string id)
        {
            string text = "";

            Person publicSpeaker = PublicSpeakers.FirstOrDefault(x => x.ID == id);

            if (publicSpeaker != null)
            {
                text = publicSpeaker.DisplayName + Environment.NewLine;

                if (!string.IsNullOrWhiteSpace(publicSpeaker.PhoneCell))
                {
                    text += ProgramUI.MobilePhoneAbbreviation + " " + publicSpeaker.PhoneCell + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(publicSpeaker.PhoneHome))
                {
                    text += ProgramUI.HomePhoneAbbreviation + " " + publicSpeaker.PhoneHome + Environment.NewLine;
                }

                if (!string.IsNullOrWhiteSpace(publicSpeaker.Email))
                {
                    text += publicSpeaker.Email;
                }
            }

            // Trimming removes the newline left after the last part that was added. For example,
            // with only a mobile number the result ends right after that number.
            return text.TrimEnd(new char[] { '\r', '\n' });
        }

        //PUBLIC SPEAKER REQUESTS

        public ObservableCollection<PublicSpeakerRequest> PublicSpeakerRequests
        {
            get { return _publicSpeakerRequests; }
            set
            {
                if (_publicSpeakerRequests != value)
                {
                    _publicSpeakerRequests = value;
                    RaisePropertyChanged("PublicSpeakerRequests");
                }
            }
        }
        /// <summary>
        /// Loads requests from the data folder, dropping those whose DateRequested is more than
        /// three months before the current local time. Each drop raises the save flag so the file
        /// is rewritten without them. Unlike the speakers load, it raises no PublicSpeakerRequests
        /// notification at the end.
        /// </summary>
        public (bool Valid, string FailReason) LoadPublicSpeakerRequests()
        {
            try
            {
                foreach (PublicSpeakerRequest request in FileReader.LoadPublicSpeakerRequests(ProgramConstants.MY_DATA_FOLDER))
                {
                    if (request.DateRequested < DateTime.Now.AddMonths(-3)) //Too Old To Keep
                    {
                        _savingPublicSpeakerRequests = true;
                        StartResetSaveTimer();
                    }
                    else
                    {
                        request.PropertyChanged += _publicSpeakerRequestChangedEventHandler;

                        PublicSpeakerRequests.Add(request);
                    }
                }
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadPublicSpeakerRequests Error: " + ex);
            }
        }
        /// <summary>
        /// Same insert-or-replace by ID as for speakers. The handler is attached first, and the ID
        /// is turned into a string for the shared record.
        /// </summary>
        public void AddUpdatePublicSpeakerRequest(PublicSpeakerRequest publicSpeakerRequest, bool fromSharing = false)
        {
            publicSpeakerRequest.PropertyChanged += _publicSpeakerRequestChangedEventHandler;

            PublicSpeakerRequest request = PublicSpeakerRequests.FirstOrDefault(x => x.ID == publicSpeakerRequest.ID);
            int index = PublicSpeakerRequests.IndexOf(request);

            if (index != -1)
            {
                PublicSpeakerRequests[index] = publicSpeakerRequest;
            }
            else
            {
                PublicSpeakerRequests.Add(publicSpeakerRequest);
            }

            if (!fromSharing)
            {
                LastUpdatedRecord.PublicSpeakerRequestsTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                publicSpeakerRequest.Timestamp = LastUpdatedRecord.PublicSpeakerRequestsTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = publicSpeakerRequest.ID.ToString(),
                        Type = SharedDataTypes.PublicSpeakerRequest,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        Action = SharedDataActions.Changed,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }

            _savingPublicSpeakerRequests = true;
            StartResetSaveTimer();

            // HasPublicSpeakerRequests and RequestsCount are computed from the list, so they are
            // re-announced whenever a request is added or replaced.
            RaisePropertyChanged("PublicSpeakerRequests");
            RaisePropertyChanged("HasPublicSpeakerRequests");
            RaisePropertyChanged("RequestsCount");
        }
        /// <summary>
        /// Unlike the speaker handler, it filters no property, so every change is stamped and
        /// shared. It re-announces HasPublicSpeakerRequests but not RequestsCount.
        /// </summary>
        private void PublicSpeakerRequestChanged(object sender, PropertyChangedEventArgs e)
        {
            PublicSpeakerRequest publicSpeakerRequest = (PublicSpeakerRequest)sender;

            LastUpdatedRecord.PublicSpeakerRequestsTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

            publicSpeakerRequest.Timestamp = LastUpdatedRecord.PublicSpeakerRequestsTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                AddSharedDataToSend(new SharedData
                {
                    DataID = publicSpeakerRequest.ID.ToString(),
                    Type = SharedDataTypes.PublicSpeakerRequest,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            _savingPublicSpeakerRequests = true;
            StartResetSaveTimer();

            RaisePropertyChanged("HasPublicSpeakerRequests");
        }
        /// <summary>
        /// Both the timestamp and the shared Deleted record depend on sharing being on and the call
        /// being local. The DeletedName uses the same date-and-congregation form as
        /// GetPublicSpeakerRequestLogName.
        /// </summary>
        public void RemovePublicSpeakerRequest(int id, bool fromSharing = false)
        {
            PublicSpeakerRequest publicSpeakerRequest = PublicSpeakerRequests.FirstOrDefault(x => x.ID == id);

            if (publicSpeakerRequest != null)
            {
                PublicSpeakerRequests.Remove(publicSpeakerRequest);

                if (Congregation.CongregationSharingEnabled && !fromSharing)
                {
                    LastUpdatedRecord.PublicSpeakerRequestsTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                    AddSharedDataToSend(new SharedData
                    {
                        DataID = publicSpeakerRequest.ID.ToString(),
                        Type = SharedDataTypes.PublicSpeakerRequest,
                        Action = SharedDataActions.Deleted,
                        DeletedName = publicSpeakerRequest.DateRequestSent.ToString("yyyy-MM-dd") + "-" + publicSpeakerRequest.RequestedCongregationID,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }

                _savingPublicSpeakerRequests = true;
                StartResetSaveTimer();

                RaisePropertyChanged("PublicSpeakerRequests");
                RaisePropertyChanged("HasPublicSpeakerRequests");
            }
        }
        /// <summary>
        /// Gives the request list and every request one shared stamp, without raising the save flag
        /// or queuing shared records.
        /// </summary>
        public void UpdateAllPublicSpeakerRequestsTimestamp()
        {
            LastUpdatedRecord.PublicSpeakerRequestsTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

            foreach (PublicSpeakerRequest publicSpeakerRequest in PublicSpeakerRequests.ToList())
            {
                publicSpeakerRequest.Timestamp = LastUpdatedRecord.PublicSpeakerRequestsTimestamp;
            }
        }
        /// <summary>
        /// Resets the stamp to 0, below any real stamp, and queues no shared deletions.
        /// </summary>
        public void ClearAllPublicSpeakerRequests()
        {
            PublicSpeakerRequests.Clear();

            LastUpdatedRecord.PublicSpeakerRequestsTimestamp = 0;

            _savingPublicSpeakerRequests = true;
            StartResetSaveTimer();
        }
        /// <summary>
        /// Like PublicSpeakersNextID, but draws seven-digit values from Random.Next(1000000,
        /// 9999999) and checks against the integer request ID. After 10000 collisions the last draw
        /// is unchecked.
        /// </summary>
        public int PublicSpeakerRequestsNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(1000000, 9999999);

                if (!PublicSpeakerRequests.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            return Random.Next(1000000, 9999999);
        }
        /// <summary>
        /// Builds one log line in the form: local date and time, congregation name, the upper-cased
        /// status, the speaker's name, the outline number and the requested date. An unknown
        /// speaker leaves the name blank.
        /// </summary>
        public string CreatePublicSpeakerRequestLog(PublicSpeakerRequest request, string message)
        {
            Person publicSpeaker = PublicSpeakers.FirstOrDefault(x => x.ID == request.SpeakerID);

            // The status text is looked up by the enum's integer value, so
            // PublicSpeakerRequestStatus in CongregationLanguageUI must hold one entry per status
            // in enum order.
            string text = DateTime.Now.ToString(Settings.ShortDateFormat) + " " + DateTime.Now.ToString(Settings.TimeFormat) + ": " + Congregation.Name + " => " + CongregationLanguageUI.PublicSpeakerRequestStatus[(int)request.Status].ToUpper() + " " + (publicSpeaker != null ? publicSpeaker.DisplayName : "") +
                " (" + CongregationLanguageUI.Outline + ": " + request.OutlineNumber.ToString() + ") " + CongregationLanguageUI.On + CongregationLanguageUI.SPACECHAR + request.DateRequested.ToString(Settings.ShortDateFormat) + Environment.NewLine;

            // Only an exactly empty message is skipped. A null message is not equal to "", so it
            // still adds a message line with nothing after the colon.
            if (message != "")
            {
                text += CongregationLanguageUI.Message + ": " + message + Environment.NewLine;
            }

            return text;
        }
        /// <summary>
        /// True when at least one request with Requested status names this congregation's ID as
        /// RequestedCongregationID.
        /// </summary>
        public bool HasPublicSpeakerRequests
        {
            get { return PublicSpeakerRequests.Count((x) => x.Status == PublicSpeakerRequestStatus.Requested && x.RequestedCongregationID == Congregation.ID) > 0; }
        }
        /// <summary>
        /// Counts the same requests that HasPublicSpeakerRequests checks for.
        /// </summary>
        public int RequestsCount
        {
            get { return PublicSpeakerRequests.Count((x) => x.Status == PublicSpeakerRequestStatus.Requested && x.RequestedCongregationID == Congregation.ID); }
        }
        /// <summary>
        /// Returns the request's sent date as yyyy-MM-dd, a dash, and the requested congregation
        /// ID, or "NONE" if no request has that ID.
        /// </summary>
        public string GetPublicSpeakerRequestLogName(int id)
        {
            var request = PublicSpeakerRequests.FirstOrDefault(x => x.ID == id);

            if (request != null)
            {
                return request.DateRequestSent.ToString("yyyy-MM-dd") + "-" + request.RequestedCongregationID;
            }
            else
            {
                return "NONE";
            }
        }

        //MEETING ATTENDANCE RECORDS

        public ObservableCollection<MeetingAttendanceRecord> MeetingAttendanceRecords
        {
            get { return _meetingAttendanceRecords; }
            set
            {
                if (_meetingAttendanceRecords != value)
                {
                    _meetingAttendanceRecords = value;
                    RaisePropertyChanged("MeetingAttendanceRecords");
                }
            }
        }
        /// <summary>
        /// Loads attendance records, then fills gaps so that every language group has one record
        /// for each of the last 37 months (the current month and the 36 before it). Returned
        /// failures carry the exception text, as in the other loads.
        /// </summary>
        public (bool Valid, string FailReason) LoadMeetingAttendanceRecords()
        {
            try
            {
                foreach (MeetingAttendanceRecord meetingAttendanceRecord in FileReader.LoadMeetingAttendanceRecords(ProgramConstants.MY_DATA_FOLDER))
                {
                    // A group ID of 0 is rewritten to -2 before the other checks. Such a record is
                    // then kept only if LanguageGroupsAll contains a group with ID -2.
                    if (meetingAttendanceRecord.LanguageGroupID == 0)
                    {
                        meetingAttendanceRecord.LanguageGroupID = -2;
                        _savingMeetingAttendanceRecords = true;
                        StartResetSaveTimer();
                    }

                    // The cutoff is the first day of the month 36 months before the current UTC
                    // month. With the current month called M, records dated in month M-36 are kept
                    // and anything earlier is dropped.
                    if (meetingAttendanceRecord.Date < new DateTime(DateTime.UtcNow.AddMonths(-36).Year, DateTime.UtcNow.AddMonths(-36).Month, 1)) //Too Old To Keep
                    {
                        _savingMeetingAttendanceRecords = true;
                        StartResetSaveTimer();
                    }
                    else if (!LanguageGroupsAll.Any(x => x.ID == meetingAttendanceRecord.LanguageGroupID)) //No matching Language Group
                    {
                        _savingMeetingAttendanceRecords = true;
                        StartResetSaveTimer();
                    }
                    else
                    {
                        meetingAttendanceRecord.PropertyChanged += _meetingAttendanceRecordChangedEventHandler;

                        MeetingAttendanceRecords.Add(meetingAttendanceRecord);
                    }
                }

                foreach (OtherGroup languageGroup in LanguageGroupsAll)
                {
                    // i runs from 36 down to 0, covering the same months the age filter keeps,
                    // oldest first.
                    for (int i = 36; i > -1; i--)
                    {
                        // Matching needs the exact first-of-month DateTime at midnight, so a
                        // stored record dated on another day or time does not count and a filler
                        // record is still created.
                        if (!MeetingAttendanceRecords.Any(x => x.Date == new DateTime(DateTime.UtcNow.AddMonths(-i).Year, DateTime.UtcNow.AddMonths(-i).Month, 1) && x.LanguageGroupID == languageGroup.ID))
                        {
                            MeetingAttendanceRecord record = new MeetingAttendanceRecord();
                            record.Date = new DateTime(DateTime.UtcNow.AddMonths(-i).Year, DateTime.UtcNow.AddMonths(-i).Month, 1);
                            record.LanguageGroupID = languageGroup.ID;

                            // Passing true treats the filler as shared data, so it gets no stamp
                            // and no shared record. The save flag is still raised, so new fillers
                            // are written to disk.
                            AddUpdateMeetingAttendanceRecord(record, true);
                        }
                    }
                }

                RaisePropertyChanged("MeetingAttendanceRecords");
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadMeetingAttendanceRecords Error: " + ex);
            }
        }
        /// <summary>
        /// Same insert-or-replace by ID as the other lists. Local calls stamp the record and the
        /// attendance list and, with sharing on, queue a Created record.
        /// </summary>
        public void AddUpdateMeetingAttendanceRecord(MeetingAttendanceRecord meetingAttendanceRecord, bool fromSharing = false)
        {
            meetingAttendanceRecord.PropertyChanged += _meetingAttendanceRecordChangedEventHandler;

            MeetingAttendanceRecord record = MeetingAttendanceRecords.FirstOrDefault(x => x.ID == meetingAttendanceRecord.ID);
            int index = MeetingAttendanceRecords.IndexOf(record);

            if (index != -1)
            {
                MeetingAttendanceRecords[index] = meetingAttendanceRecord;
            }
            else
            {
                MeetingAttendanceRecords.Add(meetingAttendanceRecord);
            }

            if (!fromSharing)
            {
                LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

                meetingAttendanceRecord.Timestamp = LastUpdatedRecord.MeetingAttendanceRecordsTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = meetingAttendanceRecord.ID,
                        Type = SharedDataTypes.MeetingAttendanceRecord,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }

            _savingMeetingAttendanceRecords = true;
            StartResetSaveTimer();

            RaisePropertyChanged("MeetingAttendanceRecords");
        }
        /// <summary>
        /// Every property change on a kept record is stamped and, with sharing on, shared under the
        /// property's name. No property is filtered out.
        /// </summary>
        private void MeetingAttendanceRecordChanged(object sender, PropertyChangedEventArgs e)
        {
            MeetingAttendanceRecord meetingAttendanceRecord = (MeetingAttendanceRecord)sender;

            LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = long.Parse((DateTime.UtcNow).ToString("yyyyMMddHHmmss"));

            meetingAttendanceRecord.Timestamp = LastUpdatedRecord.MeetingAttendanceRecordsTimestamp;

            if (Congregation.CongregationSharingEnabled)
            {
                AddSharedDataToSend(new SharedData
                {
                    DataID = meetingAttendanceRecord.ID,
                    Type = SharedDataTypes.MeetingAttendanceRecord,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            _savingMeetingAttendanceRecords = true;
            StartResetSaveTimer();

            // Sets DiagnosticsReport.MeetingAttendanceRecords to true on each edit. The other
            // handlers do not set a flag like this.
            DiagnosticsReport.MeetingAttendanceRecords = true;
        }
    }
}
