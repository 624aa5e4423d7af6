/*
 * Synchronises the scheduler's data with a Firestore database: it lazily creates the shared
 * FirestoreDb handle, reads and moves meeting documents by date range, flips a meeting's
 * completion flag, searches meetings by title or history, and installs change listeners on five
 * collections. Every public data method except MigrateDataAssignmentsAsync checks the firestore
 * field and calls InitializeFirestore when it is null, so the handle is created on first use.
 * Outgoing pushes are debounced by two one-shot three-second timers that the Sync methods start
 * and the Meetings listener stops. The listeners record incoming activity in AppConnector's status
 * flags.
 */
using CsvHelper;
using Google.Cloud.Firestore;
using Ionic.Zip;
using MicroMvvm;
using Newtonsoft.Json;
using JW_Scheduler.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        #region Fields
        public const string DATA_FILENAME = "cong_data.txt";
        public const string TEMP_FILENAME = "+tempf.etad_gnc";

        /// <summary>
        /// Static, so every AppConnector shares it; InitializeFirestore overwrites this default
        /// with Config.FIREBASE_JW_SCHEDULER_DESKTOP_NAME before creating the handle.
        /// </summary>
        public static string FIREBASE_PROJECT_ID = "jwscheduler";

        /// <summary>
        /// Null until InitializeFirestore runs; each data method tests it to decide whether to
        /// initialise first.
        /// </summary>
        public FirestoreDb firestore = null;
        /// <summary>
        /// These keep the handles returned by Listen for Meetings, Talks, RolesDefault, Persons and
        /// Settings; each Incoming worker method assigns one of them.
        /// </summary>
        private FirestoreChangeListener MeetingsChangeListener;
        private FirestoreChangeListener TalksChangeListener;
        private FirestoreChangeListener DefaultRolesChangeListener;
        private FirestoreChangeListener PersonsChangeListener;
        private FirestoreChangeListener ConfigChangeListener;
        /// <summary>
        /// One-shot timers that fire three seconds after being started; SyncScheduledAsync and
        /// SyncAssignmentsAsync start them, and the Meetings listener stops them.
        /// </summary>
        private Timer OutgoingScheduledTimer;
        private Timer OutgoingAssignmentsTimer;
        #endregion Fields

        /// <summary>
        /// Creates the database handle and the two outgoing timers only once, while the handle is
        /// still null, then runs the settings migration. It is async void, so callers cannot
        /// await it and any exception goes to the synchronisation context instead of the caller.
        /// </summary>
        public async void InitializeFirestore()
        {
            if (firestore == null)
            {
                var config = new Config();

                // Writing the static field means later AppConnector instances see the configured
                // name as well.
                FIREBASE_PROJECT_ID = config.FIREBASE_JW_SCHEDULER_DESKTOP_NAME;

                // FirestoreDb.Create resolves credentials from the environment through Google
                // Application Default Credentials.
                firestore = FirestoreDb.Create(FIREBASE_PROJECT_ID);

                // AutoReset false means each Start produces a single Elapsed after 3000 ms, not a
                // repeating tick.
                OutgoingScheduledTimer = new Timer(3000) { AutoReset = false };

                // With no SynchronizingObject set, System.Timers.Timer raises Elapsed on a
                // thread-pool thread, not the UI thread.
                OutgoingScheduledTimer.Elapsed +=
                    async (sender, e) => await SyncScheduledAsync();

                OutgoingAssignmentsTimer = new Timer(3000) { AutoReset = false };

                OutgoingAssignmentsTimer.Elapsed +=
                    async (sender, e) => await SyncAssignmentsAsync();

                // Runs only on the first initialisation, after the handle exists; because the
                // enclosing method is async void, this await does not hold up callers.
                await MigrateSettingsToArray();
            }
        }

        /// <summary>
        /// Converts the RemarksOption1 and RemarksOption2 fields of Settings/Default into one
        /// RemarksOptions array and deletes the old fields. It does nothing when there is no
        /// handle, no document, or when RemarksOptions already exists, so a second run makes no
        /// change.
        /// </summary>
        async Task MigrateSettingsToArray()
        {
            if (firestore == null) return;

            try
            {
                var docRef = firestore.Collection("Settings").Document("Default");
                var snapshot = await docRef.GetSnapshotAsync();

                if (!snapshot.Exists) return;

                // Check if already migrated
                if (snapshot.ContainsField("RemarksOptions")) return;

                var data = snapshot.ToDictionary();

                // When a field is missing, the fixed default text takes its place; a field present
                // with a null value yields null instead of the default.
                var remark1 = data.TryGetValue(nameof(Settings.RemarksOption1), out var v1)
                    ? v1?.ToString()
                    : "Study Edition";

                var remark2 = data.TryGetValue(nameof(Settings.RemarksOption2), out var v2)
                    ? v2?.ToString()
                    : "KM Edition";

                // ArrayUnion skips elements already present in the array, so two equal remark
                // texts end up as a single element.
                var arrayValue = FieldValue.ArrayUnion(remark1, remark2);

                // One UpdateAsync on one document applies the new array and both deletes together;
                // UpdateAsync fails on a missing document, which the Exists check above rules out.
                await docRef.UpdateAsync(
                    new Dictionary<FieldPath, object>
                    {
                        { FieldPath.FromDotSeparatedString("RemarksOptions"), arrayValue },
                        { FieldPath.FromDotSeparatedString(nameof(Settings.RemarksOption1)), FieldValue.Delete },
                        { FieldPath.FromDotSeparatedString(nameof(Settings.RemarksOption2)), FieldValue.Delete }
                    });
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hands the current handle to MigrationService.ApplyMigrationsAsync; unlike the other data
        /// methods it does not initialise the handle first.
        /// </summary>
        public async Task MigrateDataAssignmentsAsync()
        {
            await JW_Scheduler.Services.FS
        .MigrationService
        .ApplyMigrationsAsync(firestore);
        }

        //Data methods
        #region Data Methods
        public bool SyncScheduledOccurred = false;
        /// <summary>
        /// Set by the Sync methods; the Meetings listener clears them when it stops the matching
        /// timer.
        /// </summary>
        public bool SyncAssignmentOccurred = false;

        /// <summary>
        /// Marks a schedule push as pending and starts the timer only when it is not already
        /// running, so several calls within three seconds share one Elapsed. It contains no await,
        /// so it completes synchronously.
        /// </summary>
        public async Task SyncScheduledAsync()
        {
            SyncScheduledOccurred = true;
            if (!OutgoingScheduledTimer.Enabled)
                OutgoingScheduledTimer.Start();

        }

        /// <summary>
        /// Same debounce as SyncScheduledAsync, using the assignments timer and flag.
        /// </summary>
        public async Task SyncAssignmentsAsync()
        {
            SyncAssignmentOccurred = true;
            if (!OutgoingAssignmentsTimer.Enabled)
                OutgoingAssignmentsTimer.Start();
        }

        /// <summary>
        /// Returns every Meetings document whose ID lies between the two dates, keyed by document
        /// ID. IDs compare as strings, and yyyy-MM-dd text sorts in date order, so the bounds are
        /// formatted that way; both ends are inclusive. The parts are joined year-first with
        /// slashes and go through DateTime.Parse, which throws on text it cannot read.
        /// </summary>
        public async Task<Dictionary<string, Dictionary<string, object>>> GetScheduleFromFirestoreAsync(int weekCount, string sMonth, string sDay, string sMonthEnd, string sDayEnd, string sYear, string sYearEnd)
        {
            // InitializeFirestore is not awaited. It sets the handle synchronously, before the
            // migration inside it yields.
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            WeekDays otherResult = CongregationUtilities.GetWeekDays(weekCount);
            string dateFromString = $"{sYear}/{sMonth}/{sDay}";
            string dateToString = $"{sYearEnd}/{sMonthEnd}/{sDayEnd}";
            DateTime dateFrom = DateTime.Parse(dateFromString);
            DateTime dateTo = DateTime.Parse(dateToString);

            // The ISO format pads single-digit parts, so a month given as "3" becomes "03" and
            // matches the stored IDs.
            string dateFromISO = dateFrom.ToString("yyyy-MM-dd");
            string dateToISO = dateTo.ToString("yyyy-MM-dd");

            Query query = firestore.Collection("Meetings")
                          .WhereGreaterThanOrEqualTo(FieldPath.DocumentId, dateFromISO)
                          .WhereLessThanOrEqualTo(FieldPath.DocumentId, dateToISO);

            QuerySnapshot snapshot = await query.GetSnapshotAsync();

            var result = new Dictionary<string, Dictionary<string, object>>();

            foreach (DocumentSnapshot doc in snapshot)
            {
                // Query results contain only existing documents, so this check never skips
                // anything in practice.
                if (!doc.Exists) continue;

                Dictionary<string, object> dict = doc.ToDictionary();
                result[doc.Id] = dict;
            }

            return result;
        }

        /// <summary>
        /// Fetches meetings for a date range in two stages: the ID range query used by
        /// GetScheduleFromFirestoreAsync, then, only if some week in the range has no document, a
        /// full scan of Meetings that adds documents whose Start field falls in the range. Date
        /// inputs are parsed the same way as in GetScheduleFromFirestoreAsync.
        /// </summary>
        public async Task<Dictionary<string, Dictionary<string, object>>> GetAssignmentsFromFirestoreAsync(
    int weekCount, string sMonth, string sDay,
    string sMonthEnd, string sDayEnd,
    string sYear, string sYearEnd)
        {
            if (firestore == null)
                InitializeFirestore();

            WeekDays otherResult = CongregationUtilities.GetWeekDays(weekCount);
            string dateFromString = $"{sYear}/{sMonth}/{sDay}";
            string dateToString = $"{sYearEnd}/{sMonthEnd}/{sDayEnd}";
            DateTime dateFrom = DateTime.Parse(dateFromString);
            DateTime dateTo = DateTime.Parse(dateToString);

            string dateFromISO = dateFrom.ToString("yyyy-MM-dd");
            string dateToISO = dateTo.ToString("yyyy-MM-dd");

            var finalResult = new Dictionary<string, Dictionary<string, object>>();

            // ✅ Stage 1: try by document ID (fast path)
            Query query = firestore.Collection("Meetings")
                          .WhereGreaterThanOrEqualTo(FieldPath.DocumentId, dateFromISO)
                          .WhereLessThanOrEqualTo(FieldPath.DocumentId, dateToISO);

            QuerySnapshot snapshot = await query.GetSnapshotAsync();

            foreach (DocumentSnapshot doc in snapshot)
            {
                if (!doc.Exists) continue;
                // ToDictionary returns null only for a missing document; the fallback keeps every
                // stored value non-null.
                finalResult[doc.Id] = doc.ToDictionary() ?? new Dictionary<string, object>();
            }

            // The range is walked in seven-day steps, and each step needs the key
            // CongregationUtilities.GetNextMonday gives for it. A 20-day range checks steps at
            // days 0, 7 and 14; day 21 is past dateTo. One absent key sends the method to the full
            // scan.
            var complete = true;

            DateTime current = dateFrom;
            while (current <= dateTo)
            {
                var mondayKey = CongregationUtilities.GetNextMonday(current)
                    .ToString("yyyy-MM-dd");

                if (!finalResult.ContainsKey(mondayKey))
                {
                    complete = false;
                    break;
                }

                current = current.AddDays(7);
            }

            if (complete) 
                return finalResult;

            // 🔁 Stage 2: fallback — scan all meetings and check Start dates
            var allSnapshot = await firestore.Collection("Meetings").GetSnapshotAsync();

            // IDs found in stage one are skipped, so their stage-one data is kept as it is.
            var assignedSet = new HashSet<string>(finalResult.Keys);

            foreach (var doc in allSnapshot.Documents)
            {
                if (!doc.Exists || assignedSet.Contains(doc.Id)) continue;

                var dict = doc.ToDictionary();

                // The Start value is turned into text and parsed; documents with no Start or
                // unparsable text are left out. dateTo is midnight of its day, so a Start later
                // that same day is outside the range.
                if (DateTime.TryParse(JW_Scheduler.Utilities.PropertyHelper.Get<object>(dict, "Start")?.ToString(), out DateTime start))
                {
                    if (start >= dateFrom && start <= dateTo)
                    {
                        finalResult[doc.Id] = dict;
                    }
                }
            }

            return finalResult;
        }

        /// <summary>
        /// Moves meetings whose Start lies from startDate to one day after endDate. With restore
        /// equal to 1 each Start shifts by the whole days between the two arguments; any other
        /// value shifts it by seven days. Each copy is written under the ID
        /// CongregationUtilities.GetEndOfWeek gives for its new Start, then the old document is
        /// deleted. Timestamp.FromDateTime accepts only UTC values, so both arguments need
        /// DateTimeKind.Utc.
        /// </summary>
        public async Task UpdateScheduleInFirestoreAsync(DateTime startDate, DateTime endDate, int restore = 1)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            TimeSpan difference = endDate - startDate;

            Query query = firestore.Collection("Meetings")
            .WhereGreaterThanOrEqualTo("Start", Timestamp.FromDateTime(startDate))
            .WhereLessThanOrEqualTo("Start", Timestamp.FromDateTime(endDate.AddDays(1)));

            QuerySnapshot snapshot = await query.GetSnapshotAsync();

            foreach (DocumentSnapshot schedDoc in snapshot.Documents)
            {
                var schedDict = schedDoc.ToDictionary();
                if (DateTime.TryParse(JW_Scheduler.Utilities.PropertyHelper.Get<object>(schedDict, "Start")?.ToString(), out DateTime weekDate))
                {
                    string dateStr1 = weekDate.ToString("yyyy-MM-dd");
                    // Formatting to yyyy-MM-dd drops the time of day; parsing that text as a
                    // DateTimeOffset applies the local offset, so at UTC+2 the result is 22:00 UTC
                    // on the previous day. UtcDateTime has Kind Utc, which Timestamp.FromDateTime
                    // requires.
                    DateTime weekDateUtc = (DateTimeOffset.Parse(dateStr1).ToOffset(TimeSpan.Zero).UtcDateTime);
                    if (restore == 1)
                    {
                        // The cast truncates: a difference of 6 days 20 hours shifts every meeting
                        // by 6 days.
                        int x = (int)difference.TotalDays;
                        DateTime newDate = weekDateUtc.AddDays(x);
                        var newId = CongregationUtilities.GetEndOfWeek(newDate).ToString("yyyy-MM-dd");

                        // Start is replaced in the copied field map before the write. The copy is
                        // written with MergeAll, which merges into any document already at newId.
                        // The old document is deleted only after that write completes, so a failed
                        // write leaves the original in place.
                        schedDict[nameof(Meeting.Start)] = Timestamp.FromDateTime(newDate);

                        // Save under the new week id
                        await firestore.Collection("Meetings").Document(newId)
                            .SetAsync(schedDict, SetOptions.MergeAll); // merge for safety
                                                                       // Delete old copy
                        await firestore.Collection("Meetings").Document(schedDoc.Id).DeleteAsync();
                    }
                    else
                    {
                        // Moves each meeting one week forward whatever the two dates are; the ID
                        // and Start come from the same shifted value.
                        var newId = CongregationUtilities.GetEndOfWeek(weekDateUtc.AddDays(7)).ToString("yyyy-MM-dd");

                        schedDict[nameof(Meeting.Start)] = Timestamp.FromDateTime(weekDateUtc.AddDays(7));

                        // Save under the new week id
                        await firestore.Collection("Meetings").Document(newId)
                            .SetAsync(schedDict, SetOptions.MergeAll); // merge for safety
                                                                       // Delete old copy
                        await firestore.Collection("Meetings").Document(schedDoc.Id).DeleteAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Complete field of the meeting whose ID is the date formatted as yyyy-MM-dd.
        /// SpecifyKind only relabels the value as UTC without converting it, so the ID keeps the
        /// date as given. Inside the transaction a missing document returns false and writes
        /// nothing; Firestore may rerun the callback if the document changes concurrently.
        /// </summary>
        public async Task UpdateAssignmentStatusInFirestoreAsync(DateTime date, bool state)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            DateTime importDateTime = DateTime.SpecifyKind(date, DateTimeKind.Utc);
            var updateScheduleItem = firestore.Collection("Meetings").Document(importDateTime.ToString("yyyy-MM-dd"));

            await firestore.RunTransactionAsync(async transaction =>
            {
                var snapshot = await transaction.GetSnapshotAsync(updateScheduleItem);

                if (!snapshot.Exists)
                    return false;

                var doc = snapshot.ToDictionary();
                doc[nameof(Meeting.Complete)] = state;

                // Update writes back the whole field map that was read, with only Complete
                // replaced.
                transaction.Update(updateScheduleItem, doc);
                return true;
            });
        }



        /// <summary>
        /// Loads one meeting by its date ID: the result is empty when no such document exists,
        /// otherwise it holds one entry keyed by that ID. The string goes through DateTime.Parse,
        /// which throws on unreadable text, and only its date part forms the ID.
        /// </summary>
        public async Task<Dictionary<string, Dictionary<string, object>>> LoadAssignmentByIdFromFirestoreAsync(string dateTime)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            DateTime importDateTime = DateTime.SpecifyKind(DateTime.Parse(dateTime), DateTimeKind.Utc);
            var result = new Dictionary<string, Dictionary<string, object>>();
            var updateDoc = firestore.Collection("Meetings").Document(importDateTime.ToString("yyyy-MM-dd"));



            var snap = await updateDoc.GetSnapshotAsync();
            if (snap.Exists)
                result.Add(snap.Id, snap.ToDictionary() ?? new Dictionary<string, object>());

            return result;
        }

        /// <summary>
        /// Scans every Meetings document and returns those that CompareByType matches against
        /// query, testing the Title first and then the persons in each History entry. The date
        /// string is parsed first, so unreadable text throws before the empty-query check. An empty
        /// or null query returns an empty result without reading anything.
        /// </summary>
        public async Task<Dictionary<string, Dictionary<string, object>>> SearchAssignmentsAsync(
    string dateTime, string type, string query)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            DateTime importDateTime = DateTime.SpecifyKind(DateTime.Parse(dateTime), DateTimeKind.Utc);

            if (string.IsNullOrEmpty(query))
                return new Dictionary<string, Dictionary<string, object>>();

            var result = new Dictionary<string, Dictionary<string, object>>();

            var snapshot = await firestore.Collection("Meetings").GetSnapshotAsync();

            foreach (DocumentSnapshot doc in snapshot.Documents)
            {
                var data = doc.ToDictionary();

                // Check if the title matches the query
                if (data.TryGetValue(nameof(Meeting.Title), out object wdObj) &&
                    CompareByType(wdObj as string, query, type))
                {
                    result[doc.Id] = data;
                    continue; // avoid double-adding
                }

                // Search HistoryEntry list if present
                if (data.TryGetValue(nameof(Meeting.History), out object historyObj) &&
                    historyObj is IEnumerable<object> history)
                {
                    foreach (object entry in history)
                    {
                        // The is var patterns always match and only bind names, so this condition
                        // rests on CompareByType alone. An empty anonymous object replaces a null
                        // Data or Part1Person, so each lookup has a non-null target.
                        if (PropertyHelper.Get<object>(entry, "Data", null) is var dataObj &&
                            PropertyHelper.Get<object>(dataObj ?? new { }, "Part1Person", null) is var p1 &&
                            PropertyHelper.Get<string>(p1 ?? new { }, "Person") is var p1Person &&
                            CompareByType(p1Person, query, type))
                        {
                            result[doc.Id] = data;
                            break;
                        }

                        // Part2Person is read only when Data and Part2Person are string-keyed
                        // dictionaries, the form Firestore uses for nested maps. The first
                        // matching entry adds the document and ends the entry loop.
                        if ((dataObj as IDictionary<string, object>)?.TryGetValue("Part2Person", out var p2) == true &&
                            (p2 as IDictionary<string, object>)?.TryGetValue("Person", out var p2Person) == true &&
                            CompareByType(p2Person as string, query, type))
                        {
                            result[doc.Id] = data;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Listens to Meetings and, for each reported change, marks incoming activity and cancels
        /// pending outgoing pushes unless an outgoing update is already flagged. The method returns
        /// once the listener is registered. Listen first reports every existing document as Added,
        /// so the flags are set at start-up whenever the collection has documents.
        /// </summary>
        public async Task IncomingDataFilesWorker_DoWorkAsync(object sender)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            MeetingsChangeListener = firestore.Collection("Meetings")
                .Listen(async snapshot =>
                {
                    // A null snapshot or an empty collection returns early, so a change that
                    // leaves Meetings empty sets no flags.
                    if (snapshot == null || snapshot.Documents.Count == 0)
                        return;

                    // The per-change work is handed to ConnectionManager.QueueOperationAsync
                    // instead of running directly in the listener callback.
                    await ConnectionManager.QueueOperationAsync(async () =>
                    {
                        foreach (DocumentChange change in snapshot.Changes)
                        {
                            if (change.ChangeType.Equals(DocumentChange.Type.Added))
                                MeetingsListenIsActive = true;
                            if (change.ChangeType.Equals(DocumentChange.Type.Removed))
                                MeetingsListenIsActive = true;
                            if (change.ChangeType.Equals(DocumentChange.Type.Modified))
                                MeetingsListenIsActive = true;
                            // Once any change sets the flag it stays true, so this branch runs for
                            // every later change too.
                            if (MeetingsListenIsActive)
                            {
                                // Stopping a timer and clearing its flag drops the outgoing push
                                // it was counting down to.
                                if (!DataUpdateOutgoingOccurred)
                                {
                                    ProcessingIncomingDataChanges = true;
                                    if (SyncScheduledOccurred)
                                    {
                                        SyncScheduledOccurred = false;
                                        OutgoingScheduledTimer.Stop();
                                    }

                                    if (SyncAssignmentOccurred)
                                    {
                                        SyncAssignmentOccurred = false;
                                        OutgoingAssignmentsTimer.Stop();
                                    }

                                    DataUpdateIncomingOccurred = true;
                                }
                                // small delay to ensure modified is processed
                                await Task.Delay(250); // asynchronous delay, does not block UI

                                // Reached after the 250 ms pause, which is taken once per change,
                                // so a snapshot with four changes waits at least one second. When
                                // an outgoing update is flagged, pending timers are stopped here
                                // as well.
                                if (DataUpdateOutgoingOccurred)
                                {
                                    if (SyncScheduledOccurred)
                                    {
                                        SyncScheduledOccurred = false;
                                        OutgoingScheduledTimer.Stop();
                                    }

                                    if (SyncAssignmentOccurred)
                                    {
                                        SyncAssignmentOccurred = false;
                                        OutgoingAssignmentsTimer.Stop();
                                    }

                                    DataUpdateOutgoingOccurred = true;
                                }
                            }
                        }
                    });
                });
        }

        /// <summary>
        /// Listens to Talks with the same pattern as the Meetings listener but leaves the outgoing
        /// timers alone. Any change marks activity and sets the talks incoming flag unless an
        /// outgoing update is flagged. After the 250 ms pause, the talks outgoing flag is set if an
        /// outgoing update is flagged.
        /// </summary>
        public async Task IncomingDataTalksWorker_DoWorkAsync(object sender)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            TalksChangeListener = firestore.Collection("Talks")
                .Listen(async snapshot =>
                {
                    if (snapshot == null || snapshot.Documents.Count == 0)
                        return;

                    await ConnectionManager.QueueOperationAsync(async () =>
                    {
                        foreach (DocumentChange change in snapshot.Changes)
                        {
                            // Added, Removed and Modified changes are all handled alike.
                            if (change.ChangeType.Equals(DocumentChange.Type.Added)) { TalksListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Removed)) { TalksListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Modified)) { TalksListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (TalksListenIsActive)
                            {
                                if (!DataUpdateOutgoingOccurred)
                                {
                                    ProcessingIncomingDataChanges = true;

                                    DataUpdateTalksIncomingOccurred = true;
                                }

                                // small delay to ensure modified is processed
                                await Task.Delay(250); // asynchronous delay, does not block UI

                                if (DataUpdateOutgoingOccurred)
                                    DataUpdateTalksOutgoingOccurred = true;
                            }
                        }
                    });
                });
        }

        /// <summary>
        /// Same pattern as the Talks listener, applied to RolesDefault and its default-roles flags.
        /// </summary>
        public async Task IncomingDataDefaultRolesWorker_DoWorkAsync(object sender)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            DefaultRolesChangeListener = firestore.Collection("RolesDefault")
                .Listen(async snapshot =>
                {
                    if (snapshot == null || snapshot.Documents.Count == 0)
                        return;

                    await ConnectionManager.QueueOperationAsync(async () =>
                    {
                        foreach (DocumentChange change in snapshot.Changes)
                        {
                            if (change.ChangeType.Equals(DocumentChange.Type.Added)) { DefaultRolesListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Removed)) { DefaultRolesListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Modified)) { DefaultRolesListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (DefaultRolesListenIsActive)
                            {
                                if (!DataUpdateOutgoingOccurred)
                                {
                                    ProcessingIncomingDataChanges = true;
                                    DataUpdateDefaultRolesIncomingOccurred = true;
                                }

                                // small delay to ensure modified is processed
                                await Task.Delay(250); // asynchronous delay, does not block UI

                                if (DataUpdateOutgoingOccurred)
                                    DataUpdateDefaultRolesOutgoingOccurred = true;
                            }
                        }
                    });
                });
        }

        /// <summary>
        /// Same pattern as the Talks listener, applied to Persons and its persons flags.
        /// </summary>
        public async Task IncomingDataPersonsWorker_DoWorkAsync(object sender)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            PersonsChangeListener = firestore.Collection("Persons")
                .Listen(async snapshot =>
                {
                    if (snapshot == null || snapshot.Documents.Count == 0)
                        return;

                    await ConnectionManager.QueueOperationAsync(async () =>
                    {
                        foreach (DocumentChange change in snapshot.Changes)
                        {
                            if (change.ChangeType.Equals(DocumentChange.Type.Added)) { PersonsListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Removed)) { PersonsListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Modified)) { PersonsListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (PersonsListenIsActive)
                            {
                                if (!DataUpdateOutgoingOccurred)
                                {
                                    ProcessingIncomingDataChanges = true;
                                    DataUpdatePersonsIncomingOccurred = true;
                                }

                                // small delay to ensure modified is processed
                                await Task.Delay(250); // asynchronous delay, does not block UI

                                if (DataUpdateOutgoingOccurred)
                                    DataUpdatePersonsOutgoingOccurred = true;
                            }
                        }
                    });
                });
        }

        /// <summary>
        /// Listens to Settings, which also holds the Default document that MigrateSettingsToArray
        /// rewrites; otherwise it follows the Talks pattern with the config flags.
        /// </summary>
        public async Task IncomingDataConfigWorker_DoWorkAsync(object sender)
        {
            if (firestore == null)
                InitializeFirestore(); // initialize if not done already

            ConfigChangeListener = firestore.Collection("Settings")
                .Listen(async snapshot =>
                {
                    if (snapshot == null || snapshot.Documents.Count == 0)
                        return;

                    await ConnectionManager.QueueOperationAsync(async () =>
                    {

                        foreach (DocumentChange change in snapshot.Changes)
                        {
                            if (change.ChangeType.Equals(DocumentChange.Type.Added)) { ConfigListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Removed)) { ConfigListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (change.ChangeType.Equals(DocumentChange.Type.Modified)) { ConfigListenIsActive = true; ProcessingIncomingDataChanges = true; }
                            if (ConfigListenIsActive)
                            {
                                if (!DataUpdateOutgoingOccurred)
                                {
                                    ProcessingIncomingDataChanges = true;
                                    DataUpdateConfigIncomingOccurred = true;
                                }


                                // small delay to ensure modified is processed
                                await Task.Delay(250); // asynchronous delay, does not block UI

                                if (DataUpdateOutgoingOccurred)
                                    DataUpdateConfigOutgoingOccurred = true;
                            }
                        }
                    });
                }
            );
        }
        #endregion
    }
}
