/*
 * Keeps the local scheduler data and a shared Firestore store in step, in both directions. On
 * connect, SyncDataOnConnect reads the stamps document once and passes it to SyncData, which runs
 * the per-kind Sync steps in dependency order; the change listener later reruns the same SyncData
 * whenever that document changes. Outgoing edits wait in JWSchedulerDataObject.SharedDataToSend
 * until SendData turns each one into a document write through GetSharedDataDocument, raises the
 * matching stamp fields and commits everything as a single batch. Attachments go to Firebase
 * Storage, and GetCongregationDocument decides from the configured region where the congregation
 * document lives. The network-facing methods catch their own exceptions and report them through
 * SharingStatus, ErrorMessage, ReceivedDataErrors or a returned feedback string.
 */
using Firebase.Storage;
using Google.Cloud.Firestore;
using Grpc.Core;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// The sending side of sharing and the listeners. Each kind of data lives in a subcollection
    /// of the dataTimestamps document, one document per record (or per week, date or person for
    /// the kinds the Sync methods receive as lists), holding the encrypted JSON in "data" and the
    /// record's stamp in "timestamp". The kind's stamp field on dataTimestamps is raised with
    /// every write, which is what the Sync methods compare against.
    /// </summary>
    public partial class SharingConnector : ObservableObject
    {
        /// <summary>
        /// Set by CreateFirestoreCongregationListener and kept so StopFirestoreChangeListeners can
        /// stop it. It is null until that method first succeeds, which is why the stop call uses
        /// the null-conditional operator.
        /// </summary>
        private FirestoreChangeListener congregationListener;
        /// <summary>
        /// Starts as an empty list so StopFirestoreChangeListeners can loop over it before any
        /// listener exists. CreateFirestoreChangeListeners replaces the list as a whole rather than
        /// adding to it.
        /// </summary>
        private List<FirestoreChangeListener> changeListeners = new List<FirestoreChangeListener>();

        #region Sync
        /// <summary>
        /// Reads the stamps document once and brings every kind of data up to date with it.
        /// </summary>
        public async Task SyncDataOnConnect(string congregationID)
        {
            try
            {
                // Shown to the user while the stamps document is read and every kind is compared
                // with it.
                CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;
                // A single read: the same snapshot goes to every Sync step, so all kinds are
                // compared against one set of stamps taken at the same moment.
                DocumentSnapshot snapshot = await dataTimestamps.GetSnapshotAsync();
                // Connected is set only after SyncData returns. SyncCongregation and
                // SyncSharedPersons log their failures to ReceivedDataErrors instead of throwing,
                // so a bad record from either of them does not stop that status update.
                await SyncData(snapshot);
                SharingStatus = SharingStatusTypes.Connected;
            }
            catch (RpcException rpcEx)
            {
                // The check is made on the exception's full text, so an RPC failure caused by lost
                // connectivity shows as InternetError and any other RPC failure shows as
                // ConnectionError.
                SharingStatus = HelperMethods.IsInternetError(rpcEx.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                // The method-name prefix lets the stored message be traced back to this entry
                // point.
                ErrorMessage = "SyncDataOnConnect Rpc Error: " + rpcEx.ToString();
            }
            catch (Exception ex)
            {
                // The same classification for failures that are not RPC errors, for example an
                // exception thrown from the snapshot read itself.
                SharingStatus = HelperMethods.IsInternetError(ex.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                ErrorMessage = "SyncDataOnConnect General Error: " + ex.ToString();
            }
        }

        /// <summary>
        /// The congregation comes first, as the persons are matched to its ID. Groups come before the persons in them, circuits and congregations before their
        /// speakers, and territory types and areas before territories and their assignments.
        /// </summary>
        private async Task SyncData(DocumentSnapshot snapshot)
        {
            await SyncCongregation(snapshot);
            await SyncFieldServiceGroups(snapshot);
            await SyncOtherGroups(snapshot);
            await SyncFamilies(snapshot);
            await SyncPersons(snapshot);
            await SyncUnavailablePeriods(snapshot);
            await SyncEmergencyContacts(snapshot);
            await SyncPublisherReports(snapshot);
            await SyncCongregationFieldServiceReports(snapshot);
            await SyncMeetingAttendanceRecords(snapshot);
            await SyncCongregationEvents(snapshot);
            await SyncCongregationAnnouncements(snapshot);
            await SyncCongregationDocuments(snapshot);
            await SyncCircuits(snapshot);
            await SyncPublicSpeakerCongregations(snapshot);
            await SyncPublicSpeakers(snapshot);
            await SyncPublicSpeakerRequests(snapshot);
            await SyncCLMSchedules(snapshot);
            await SyncCLMAssignments(snapshot);
            await SyncAssignmentsPT(snapshot);
            await SyncAssignmentsOther(snapshot);
            await SyncDuties(snapshot);
            await SyncFieldServiceLocations(snapshot);
            await SyncFieldServiceMeetings(snapshot);
            await SyncFieldServiceTemplates(snapshot);
            await SyncCOVisitActivities(snapshot);
            await SyncEmailTemplates(snapshot);
            await SyncCustomTasks(snapshot);
            await SyncLiteratureItems(snapshot);
            await SyncLiteratureRequests(snapshot);
            await SyncPublicWitnessingLocations(snapshot);
            await SyncPublicWitnessingReservations(snapshot);
            await SyncTerritoryTypes(snapshot);
            await SyncTerritoryAreas(snapshot);
            await SyncTerritories(snapshot);
            await SyncTerritoryAssignments(snapshot);
            await SyncMaintenanceTaskCategories(snapshot);
            await SyncMaintenanceTasks(snapshot);
            // This step takes no snapshot because shared persons have no stamp field. It reads the
            // whole collection on every call, including every call made by the change listener.
            await SyncSharedPersons();
        }

        /// <summary>
        /// The congregation record is kept encrypted in the "data" field of the congregation
        /// document, where SendCongregation puts it; its stamp is "congregationTimestamp" on the
        /// stamps document, like every other kind.
        /// </summary>
        private async Task SyncCongregation(DocumentSnapshot snapshot)
        {
            try
            {
                // A missing document or missing congregationTimestamp field means nobody has
                // shared this congregation yet, and the else branch below sets it up.
                if (snapshot.Exists && snapshot.ContainsField("congregationTimestamp"))
                {
                    // Stamps are UTC times formatted as yyyyMMddHHmmss and parsed to long. The
                    // fields run from year down to second, so a later time always gives a larger
                    // number and a numeric comparison follows time order.
                    long serverCongregationTimestamp = snapshot.GetValue<long>("congregationTimestamp");
                    if (serverCongregationTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp)
                    {
                        // The congregation body is stored in the congregation document, apart from
                        // the stamps, so a second read is needed to fetch it.
                        DocumentSnapshot congregationDocument = await GetCongregationDocument(_congregationID).GetSnapshotAsync();
                        // If the body is missing, the stamp below is still advanced. The fetch is
                        // then not tried again until the server stamp rises.
                        if (congregationDocument.Exists && congregationDocument.ContainsField("data"))
                        {
                            // The body is decrypted and then deserialized. A decryption failure
                            // that throws CryptographicException is logged by the first catch, and
                            // any other failure, such as JSON that does not fit Congregation, is
                            // logged by the second.
                            JWSchedulerDataObject.UpdateCongregation(JsonConvert.DeserializeObject<Congregation>(Decrypt(congregationDocument.GetValue<string>("data"))), true);
                        }
                        // The stamp is stored only after a successful update. If anything above
                        // throws, the local stamp stays behind the server's and the next sync
                        // tries again.
                        JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp = serverCongregationTimestamp;
                    }
                    else if (serverCongregationTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp && JWSchedulerDataObject.UserAccess.CongregationInformationAccess == ViewAccessTypes.Edit)
                    {
                        // The queued item goes out with the next SendData call, which writes the
                        // local congregation and sets congregationTimestamp to the local stamp, so
                        // the two match again.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = JWSchedulerDataObject.Congregation.ID, Type = SharedDataTypes.Congregation, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
                else
                {
                    // First sharer: one fresh UTC stamp goes to both the tracking record and the
                    // congregation itself. Queuing it as SETUP makes the next SendData create the
                    // server copy and the stamp field.
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    JWSchedulerDataObject.Congregation.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp;
                    JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = JWSchedulerDataObject.Congregation.ID, Type = SharedDataTypes.Congregation, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                }
            }
            catch (CryptographicException ex)
            {
                // Reported instead of rethrown so that SyncData goes on to the remaining kinds.
                // DataID is the local time to the minute, and the description joins the localized
                // kind name, a localized reason and the exception type and message.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Congregation]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception ex)
            {
                // Catches any other failure in this step, including a failed read of the
                // congregation document, and logs it in the same form.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Congregation]} - {JWSchedulerDataObject.ProgramUI.Error} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }

        /// <summary>
        /// Shared persons are read whole from the congregation's "sharedMembers" collection, where
        /// SendSharedPerson and SendData write them; persons marked for remote deletion are gone, and
        /// persons with a change still queued keep their local state until it is sent.
        /// </summary>
        private async Task SyncSharedPersons()
        {
            try
            {
                // The whole collection is fetched on every call, because there is no stamp to
                // compare against.
                var sharedMembers = await GetCongregationDocument(_congregationID).Collection("sharedMembers").GetSnapshotAsync();
                // IDs of shared persons that still have a change waiting in the send queue.
                var queued = JWSchedulerDataObject.SharedDataToSend.Where(x => x.Type == SharedDataTypes.SharedPerson).Select(x => x.DataID).ToList();
                // The list is rebuilt from the server documents that have a data field, leaving
                // out those flagged RemotelyDeleteData or queued locally, and then the local
                // copies of queued persons are added. For example, if the server holds 1, 2 and 3,
                // with 2 flagged and 3 queued, the result is the server's 1 plus the local 3. The
                // new collection is built fully before it is assigned, so a document that fails to
                // decrypt leaves the old list in place.
                JWSchedulerDataObject.SharedPersons = new ObservableCollection<SharedPerson>(sharedMembers.Documents.Where(x => x.ContainsField("data")).Select(x => JsonConvert.DeserializeObject<SharedPerson>(Decrypt(x.GetValue<string>("data"))))
                    .Where(x => !x.RemotelyDeleteData && !queued.Contains(x.ID.ToString())).Concat(JWSchedulerDataObject.SharedPersons.Where(x => queued.Contains(x.ID.ToString()))));
            }
            catch (CryptographicException ex)
            {
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.SharedPerson]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception ex)
            {
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.SharedPerson]} - {JWSchedulerDataObject.ProgramUI.Error} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }
        #endregion

        #region Send
        /// <summary>
        /// Writes every queued change in one batch, together with a sharing log entry, and takes
        /// the sent items off the queue only once the batch is committed.
        /// </summary>
        public async Task SendData(string congregationID)
        {
            try
            {
                // A copy of the queue is taken. Items queued while the batch is committing are not
                // in the copy, so they are not removed at the end and go out with the next call.
                var toSend = JWSchedulerDataObject.SharedDataToSend.ToList();
                // With nothing queued, or no connection objects yet, the method returns without
                // changing SharingStatus.
                if (toSend.Count == 0 || db == null || dataTimestamps == null) { return; }

                // All record writes, stamp updates and the log entry go into one batch, so they
                // are committed together or not at all.
                WriteBatch batch = db.StartBatch();
                // Maps each kind's stamp field name to the largest stamp among the items written
                // in this batch.
                var stamps = new Dictionary<string, object>();

                foreach (SharedData sharedData in toSend)
                {
                    // collection is null for types GetSharedDataDocument does not handle. Such
                    // items are skipped here but are still removed from the queue after the
                    // commit, because they are in toSend.
                    var (collection, timestampField, timestamp, payload, deletedCollection) = GetSharedDataDocument(sharedData);
                    if (collection == null) { continue; }

                    // The congregation body is merged into the congregation document instead of
                    // the stamps subcollection. Execution then falls through to the stamp step,
                    // which raises congregationTimestamp.
                    if (payload != null && sharedData.Type == SharedDataTypes.Congregation)
                    {
                        batch.Set(GetCongregationDocument(congregationID), new Dictionary<string, object> { { "data", Encrypt(JsonConvert.SerializeObject(payload)) } }, SetOptions.MergeAll);
                    }
                    else if (sharedData.Type == SharedDataTypes.SharedPerson)
                    {
                        // Shared persons are kept beside the congregation document, as SendSharedPerson writes them.
                        DocumentReference sharedPersonDoc = GetCongregationDocument(congregationID).Collection(collection).Document(sharedData.DataID);
                        // Each shared-person write gets a fresh UTC stamp of its own. For a
                        // RemotelyDeleteData action the payload is a marker person, so it is
                        // written, not deleted, and SyncSharedPersons then filters it out. The
                        // continue skips the stamp step, since this kind's stamp field is null and
                        // cannot be used as a dictionary key.
                        if (payload != null) { batch.Set(sharedPersonDoc, new Dictionary<string, object> { { "data", Encrypt(JsonConvert.SerializeObject(payload)) }, { "timestamp", long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss")) } }, SetOptions.MergeAll); }
                        else { batch.Delete(sharedPersonDoc); }
                        continue;
                    }
                    else if (payload != null)
                    {
                        // Written without merge options, so the document is replaced whole. Its
                        // timestamp is the kind's last-updated stamp, not a stamp of this record
                        // alone.
                        batch.Set(dataTimestamps.Collection(collection).Document(sharedData.DataID), new Dictionary<string, object>
                        {
                            { "data", Encrypt(JsonConvert.SerializeObject(payload)) },
                            { "timestamp", timestamp }
                        });
                    }
                    else if (deletedCollection)
                    {
                        // The record document is removed, and a document with the same ID in the
                        // collection named with a "Deleted" suffix keeps the deletion together
                        // with the kind's stamp.
                        batch.Delete(dataTimestamps.Collection(collection).Document(sharedData.DataID));
                        batch.Set(dataTimestamps.Collection(collection + "Deleted").Document(sharedData.DataID), new Dictionary<string, object> { { "timestamp", timestamp } });
                    }
                    else
                    {
                        // Reached when a kind that is kept one record per document and has no
                        // Deleted collection finds no local record. Nothing is written and no
                        // stamp is raised, but the item still leaves the queue after the commit.
                        continue;
                    }

                    // All items of one kind carry the same stamp from LastUpdatedRecord, so the
                    // check usually just keeps that value. If stamps of 5 and 7 were queued for
                    // the same field, 7 would be kept.
                    if (!stamps.ContainsKey(timestampField) || (long)stamps[timestampField] < timestamp)
                    {
                        stamps[timestampField] = timestamp;
                    }
                }

                // Merged, so stamp fields of kinds not in this batch stay as they are on the
                // server. When every item was skipped, the stamps document is not touched.
                if (stamps.Count > 0)
                {
                    batch.Set(dataTimestamps, stamps, SetOptions.MergeAll);
                }

                // One log document per UTC day, so all batches sent on the same day go into the
                // same document.
                DocumentReference logDoc = GetCongregationDocument(congregationID).Collection("sharingLogs").Document(DateTime.UtcNow.ToString("yyyyMMdd"));
                // ArrayUnion adds this batch's queue items, as one encrypted JSON string, to the
                // day's logs array without rewriting the entries already there.
                batch.Set(logDoc, new Dictionary<string, object> { { "logs", FieldValue.ArrayUnion(Encrypt(JsonConvert.SerializeObject(toSend))) } }, SetOptions.MergeAll);

                // If the commit throws, the loop below never runs and every item stays queued, so
                // the whole set is tried again on the next call.
                await batch.CommitAsync();

                // Only the items in the copy are removed, so anything queued during the commit
                // stays queued.
                foreach (SharedData sent in toSend)
                {
                    JWSchedulerDataObject.RemoveSharedDataToSend(sent);
                }
                SharingStatus = SharingStatusTypes.Connected;
            }
            catch (RpcException rpcEx)
            {
                // The same classification as in SyncDataOnConnect. The queue is left untouched.
                SharingStatus = HelperMethods.IsInternetError(rpcEx.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                ErrorMessage = "SendData Rpc Error: " + rpcEx.ToString();
            }
            catch (Exception ex)
            {
                // This also catches failures in GetSharedDataDocument, such as an int.Parse of a
                // shared-person ID that is not a number, and in that case nothing from the batch
                // is written.
                SharingStatus = HelperMethods.IsInternetError(ex.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                ErrorMessage = "SendData General Error: " + ex.ToString();
            }
        }

        /// <summary>
        /// Where a queued change is written and what it carries, in the shape the matching Sync
        /// method reads back. A null payload means the record is gone: kinds kept one record per
        /// document are then marked in their "Deleted" collection, and kinds kept as lists send
        /// the list that is left, so an emptied week or person clears on the other side too.
        /// The congregation itself goes into the congregation document, and shared persons into its
        /// "sharedMembers" collection (see SendData).
        /// </summary>
        private (string collection, string timestampField, long timestamp, object payload, bool deletedCollection) GetSharedDataDocument(SharedData sharedData)
        {
            // The data object and its stamp record are read once and shared by every case below.
            var data = JWSchedulerDataObject;
            var stamp = data.LastUpdatedRecord;
            string id = sharedData.DataID;
            // Only the kinds that keep one record per document look at this flag. The congregation
            // and the list-kept kinds always send their current local state.
            bool deleted = sharedData.Action == SharedDataActions.Deleted;

            // DataID has a different form for each kind: a record ID, a yyyyMMdd date, a
            // person-and-service-year pair, a date-and-flag pair, or a week's date. Each match
            // below rebuilds that same form from the local records.
            switch (sharedData.Type)
            {
                // Always sends the whole current congregation, and never as a deletion.
                case SharedDataTypes.Congregation: return ("congregation", "congregationTimestamp", stamp.CongregationTimestamp, data.Congregation, false);
                case SharedDataTypes.CongregationEvent: return ("congregationEvents", "congregationEventsTimestamp", stamp.CongregationEventsTimestamp, deleted ? null : data.CongregationEvents.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.CongregationAnnouncement: return ("congregationAnnouncements", "congregationAnnouncementsTimestamp", stamp.CongregationAnnouncementsTimestamp, deleted ? null : data.CongregationAnnouncements.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.CongregationDocument: return ("congregationDocuments", "congregationDocumentsTimestamp", stamp.CongregationDocumentsTimestamp, deleted ? null : data.CongregationDocuments.FirstOrDefault(x => x.ID.ToString() == id), true);
                // Keyed by the report date as yyyyMMdd, with no Deleted collection. A report that
                // is not found falls to the skip branch in SendData.
                case SharedDataTypes.CongregationFieldServiceReport: return ("congregationFieldServiceReports", "congregationFieldServiceReportsTimestamp", stamp.CongregationFieldServiceReportsTimestamp, data.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.ToString("yyyyMMdd") == id), false);
                case SharedDataTypes.FieldServiceGroup: return ("fieldServiceGroups", "fieldServiceGroupsTimestamp", stamp.FieldServiceGroupsTimestamp, deleted ? null : data.FieldServiceGroups.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.OtherGroup: return ("otherGroups", "otherGroupsTimestamp", stamp.OtherGroupsTimestamp, deleted ? null : data.OtherGroups.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.Family: return ("families", "familiesTimestamp", stamp.FamiliesTimestamp, deleted ? null : data.Families.FirstOrDefault(x => x.ID.ToString() == id), true);
                // Keyed by ID, with no Deleted collection, so a missing record is skipped instead
                // of being marked as deleted.
                case SharedDataTypes.MeetingAttendanceRecord: return ("meetingAttendanceRecords", "meetingAttendanceRecordsTimestamp", stamp.MeetingAttendanceRecordsTimestamp, data.MeetingAttendanceRecords.FirstOrDefault(x => x.ID.ToString() == id), false);
                case SharedDataTypes.TerritoryArea: return ("territoryAreas", "territoryAreasTimestamp", stamp.TerritoryAreasTimestamp, deleted ? null : data.TerritoryAreas.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.TerritoryType: return ("territoryTypes", "territoryTypesTimestamp", stamp.TerritoryTypesTimestamp, deleted ? null : data.TerritoryTypes.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.Territory: return ("territories", "territoriesTimestamp", stamp.TerritoriesTimestamp, deleted ? null : data.Territories.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.TerritoryAssignment: return ("territoryAssignments", "territoryAssignmentsTimestamp", stamp.TerritoryAssignmentsTimestamp, deleted ? null : data.TerritoryAssignments.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.Circuit: return ("circuits", "circuitsTimestamp", stamp.CircuitsTimestamp, deleted ? null : data.Circuits.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.PublicSpeakerCongregation: return ("publicSpeakerCongregations", "publicSpeakerCongregationsTimestamp", stamp.PublicSpeakerCongregationsTimestamp, deleted ? null : data.PublicSpeakerCongregations.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.PublicSpeaker: return ("publicSpeakers", "publicSpeakersTimestamp", stamp.PublicSpeakersTimestamp, deleted ? null : data.PublicSpeakers.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.PublicSpeakerRequest: return ("publicSpeakerRequests", "publicSpeakerRequestsTimestamp", stamp.PublicSpeakerRequestsTimestamp, deleted ? null : data.PublicSpeakerRequests.FirstOrDefault(x => x.ID.ToString() == id), true);
                // The ID may match either the record's ID or its PersonID. The records are written
                // to the members collection under membersTimestamp, while the value comes from the
                // local PersonsTimestamp.
                case SharedDataTypes.Person: return ("members", "membersTimestamp", stamp.PersonsTimestamp, deleted ? null : data.Persons.FirstOrDefault(x => x.ID.ToString() == id || x.PersonID.ToString() == id), true);
                // For kinds kept as lists, the payload is a list that may be empty but is never
                // null, so the document for that person is always rewritten, even with nothing
                // left in it.
                case SharedDataTypes.UnavailablePeriod: return ("unavailablePeriods", "unavailablePeriodsTimestamp", stamp.UnavailablePeriodsTimestamp, data.UnavailablePeriods.Where(x => x.PersonID.ToString() == id).ToList(), false);
                case SharedDataTypes.EmergencyContact: return ("emergencyContacts", "emergencyContactsTimestamp", stamp.EmergencyContactsTimestamp, data.EmergencyContacts.Where(x => x.PersonID.ToString() == id).ToList(), false);
                // The ID joins PersonID, a hyphen and the service year from
                // HelperMethods.DateToServiceYear. Person 12 in service year Y gives "12-Y".
                case SharedDataTypes.PublisherReport: return ("publisherReports", "publisherReportsTimestamp", stamp.PublisherReportsTimestamp, data.PublisherReports.Where(x => x.PersonID + "-" + HelperMethods.DateToServiceYear(x.Date) == id).ToList(), false);
                // Matched on either ID or date. This single record is looked up with
                // FirstOrDefault and written to clmSchedules under the cLMSchedulesTimestamp
                // field.
                case SharedDataTypes.CLMSchedule: return ("clmSchedules", "cLMSchedulesTimestamp", stamp.CLMSchedulesTimestamp, data.CLMSchedules.FirstOrDefault(x => x.ID == id || x.Date.ToString("yyyyMMdd") == id), false);
                // The ID is the yyyyMMdd date, a hyphen and IsSchoolPart as text, "True" or
                // "False", so each date has two separate documents.
                case SharedDataTypes.CLMAssignment: return ("cLMAssignments", "cLMAssignmentsTimestamp", stamp.CLMAssignmentsTimestamp, data.CLMAssignments.Where(x => x.Date.ToString("yyyyMMdd") + "-" + x.IsSchoolPart.ToString() == id).ToList(), false);
                // Local public talks and all other assignments share the same date key but go to
                // two different collections, split by assignment type.
                case SharedDataTypes.AssignmentPT: return ("assignmentsPT", "assignmentsPTTimestamp", stamp.AssignmentsPTTimestamp, data.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk && x.Date.ToString("yyyyMMdd") == id).ToList(), false);
                case SharedDataTypes.AssignmentOther: return ("assignmentsOther", "assignmentsOtherTimestamp", stamp.AssignmentsOtherTimestamp, data.Assignments.Where(x => x.Type != AssignmentTypes.LocalPublicTalk && x.Date.ToString("yyyyMMdd") == id).ToList(), false);
                // Duties are grouped by the date that GetNextWeekday returns for Monday, so every
                // duty that maps to the same date travels as one list.
                case SharedDataTypes.Duty: return ("duties", "dutiesTimestamp", stamp.DutiesTimestamp, data.Duties.Where(x => HelperMethods.GetNextWeekday(x.Date, DayOfWeek.Monday).ToString("yyyyMMdd") == id).ToList(), false);
                case SharedDataTypes.FieldServiceLocation: return ("fieldServiceLocations", "fieldServiceLocationsTimestamp", stamp.FieldServiceLocationsTimestamp, deleted ? null : data.FieldServiceLocations.FirstOrDefault(x => x.ID.ToString() == id), true);
                // Field service meetings use the same weekly grouping as duties.
                case SharedDataTypes.FieldServiceMeeting: return ("fieldServiceMeetings", "fieldServiceMeetingsTimestamp", stamp.FieldServiceMeetingsTimestamp, data.FieldServiceMeetings.Where(x => HelperMethods.GetNextWeekday(x.Date, DayOfWeek.Monday).ToString("yyyyMMdd") == id).ToList(), false);
                case SharedDataTypes.FieldServiceTemplate: return ("fieldServiceTemplates", "fieldServiceTemplatesTimestamp", stamp.FieldServiceTemplatesTimestamp, deleted ? null : data.FieldServiceTemplates.FirstOrDefault(x => x.ID.ToString() == id), true);
                // Grouped by the yyyyMMdd date of the activity.
                case SharedDataTypes.COVisitActivity: return ("cOVisitActivities", "cOVisitActivitiesTimestamp", stamp.COVisitActivitiesTimestamp, data.COVisitActivities.Where(x => x.Date.ToString("yyyyMMdd") == id).ToList(), false);
                case SharedDataTypes.EmailTemplate: return ("emailTemplates", "emailTemplatesTimestamp", stamp.EmailTemplatesTimestamp, deleted ? null : data.EmailTemplates.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.CustomTask: return ("customTasks", "customTasksTimestamp", stamp.CustomTasksTimestamp, deleted ? null : data.CustomTasks.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.LiteratureRequest: return ("literatureRequests", "literatureRequestsTimestamp", stamp.LiteratureRequestsTimestamp, deleted ? null : data.LiteratureRequests.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.LiteratureItem: return ("literatureItems", "literatureItemsTimestamp", stamp.LiteratureItemsTimestamp, deleted ? null : data.LiteratureItems.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.PublicWitnessingLocation: return ("publicWitnessingLocations", "publicWitnessingLocationsTimestamp", stamp.PublicWitnessingLocationsTimestamp, deleted ? null : data.PublicWitnessingLocations.FirstOrDefault(x => x.ID.ToString() == id), true);
                // Date.Date drops the time part, so every reservation on the same calendar day
                // shares one document.
                case SharedDataTypes.PublicWitnessingReservation: return ("publicWitnessingReservations", "publicWitnessingReservationsTimestamp", stamp.PublicWitnessingReservationsTimestamp, data.PublicWitnessingReservations.Where(x => x.Date.Date.ToString("yyyyMMdd") == id).ToList(), false);
                case SharedDataTypes.MaintenanceTask: return ("maintenanceTasks", "maintenanceTasksTimestamp", stamp.MaintenanceTasksTimestamp, deleted ? null : data.MaintenanceTasks.FirstOrDefault(x => x.ID.ToString() == id), true);
                // This kind has no stamp field, and its stamp is 0. A RemotelyDeleteData action
                // builds a marker person carrying the ID and the deleted name in Email. A plain
                // deletion returns null, which SendData turns into a document delete.
                case SharedDataTypes.SharedPerson: return ("sharedMembers", null, 0, sharedData.Action == SharedDataActions.RemotelyDeleteData ? new SharedPerson { ID = int.Parse(id), Email = sharedData.DeletedName, RemotelyDeleteData = true } : deleted ? null : data.SharedPersons.FirstOrDefault(x => x.ID.ToString() == id), true);
                case SharedDataTypes.MaintenanceTaskCategory: return ("maintenanceTaskCategories", "maintenanceTaskCategoriesTimestamp", stamp.MaintenanceTaskCategoriesTimestamp, deleted ? null : data.MaintenanceTaskCategories.FirstOrDefault(x => x.ID.ToString() == id), true);
                // Any type not listed returns a null collection, which makes SendData skip the
                // item.
                default: return (null, null, 0, null, false);
            }
        }

        /// <summary>
        /// Creates or renews the congregation document: the join code is the hash of the
        /// authentication key, and the congregation itself goes in encrypted.
        /// </summary>
        public async Task SendCongregation(string authenticationKey)
        {
            try
            {
                // Shown while the single write below is in progress.
                SharingStatus = SharingStatusTypes.Connecting;
                // Merged, so other fields already on an existing document are kept. The code field
                // holds HelperMethods.ComputeSha256Hash of the key instead of the key itself, and
                // deleted is reset to false, which the congregation listener would otherwise
                // report as CongregationDeleted.
                await GetCongregationDocument(JWSchedulerDataObject.Congregation.ID).SetAsync(new Dictionary<string, object>
                {
                    { "code", HelperMethods.ComputeSha256Hash(authenticationKey) },
                    { "data", Encrypt(JsonConvert.SerializeObject(JWSchedulerDataObject.Congregation)) },
                    { "deleted", false },
                    { "lastAccessed", DateTime.UtcNow }
                }, SetOptions.MergeAll);
                SharingStatus = SharingStatusTypes.Connected;
            }
            catch (Exception ex)
            {
                SharingStatus = HelperMethods.IsInternetError(ex.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                ErrorMessage = "SendCongregation Error: " + ex.ToString();
            }
        }

        /// <summary>
        /// Writes one shared person at once, outside the send queue, with a fresh UTC stamp and
        /// merged into any existing document. A failure only changes SharingStatus and
        /// ErrorMessage; the person is not queued for a later try.
        /// </summary>
        public async Task SendSharedPerson(SharedPerson sharedPerson)
        {
            try
            {
                await GetCongregationDocument(JWSchedulerDataObject.Congregation.ID).Collection("sharedMembers").Document(sharedPerson.ID.ToString()).SetAsync(new Dictionary<string, object>
                {
                    { "data", Encrypt(JsonConvert.SerializeObject(sharedPerson)) },
                    { "timestamp", long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss")) }
                }, SetOptions.MergeAll);
            }
            catch (Exception ex)
            {
                SharingStatus = HelperMethods.IsInternetError(ex.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                ErrorMessage = "SendSharedPerson Error: " + ex.ToString();
            }
        }

        /// <summary>
        /// Deletes every record of one kind on the server, with its deletion marks, and drops the
        /// kind's stamp so that the next connection sends the local records afresh.
        /// </summary>
        public async Task RemoveSpecificData(string collectionName)
        {
            try
            {
                // Both collections are read in full first and deleted in one batch. If either read
                // fails, nothing is deleted.
                WriteBatch batch = db.StartBatch();
                foreach (DocumentSnapshot doc in (await dataTimestamps.Collection(collectionName).GetSnapshotAsync()).Documents) { batch.Delete(doc.Reference); }
                foreach (DocumentSnapshot doc in (await dataTimestamps.Collection(collectionName + "Deleted").GetSnapshotAsync()).Documents) { batch.Delete(doc.Reference); }
                // The stamp field name is built from the collection name, for example
                // "territories" gives "territoriesTimestamp". FieldValue.Delete removes the field,
                // so the stamp check then sees it as missing.
                batch.Set(dataTimestamps, new Dictionary<string, object> { { collectionName + "Timestamp", FieldValue.Delete } }, SetOptions.MergeAll);
                // The document deletes and the stamp removal are committed together.
                await batch.CommitAsync();
            }
            catch (Exception ex)
            {
                SharingStatus = HelperMethods.IsInternetError(ex.ToString()) ? SharingStatusTypes.InternetError : SharingStatusTypes.ConnectionError;
                ErrorMessage = "RemoveSpecificData Error: " + ex.ToString();
            }
        }
        #endregion

        #region Attachments
        /// <summary>
        /// The download URL is stored on the announcement only when the upload succeeds. On failure
        /// the old URL stays and the error text is returned in feedback.
        /// </summary>
        public async Task<(bool success, string feedback)> UploadAnnouncementAttachment(CongregationAnnouncement congregationAnnouncement)
        {
            var (success, feedback, url) = await UploadAttachment(congregationAnnouncement.AttachmentLocalPath, congregationAnnouncement.ServerFileName);
            if (success) { congregationAnnouncement.AttachmentDownloadURL = url; }
            return (success, feedback);
        }

        /// <summary>
        /// Works the same way as the announcement upload, but for a congregation document's
        /// attachment.
        /// </summary>
        public async Task<(bool success, string feedback)> UploadDocumentAttachment(CongregationDocument congregationDocument)
        {
            var (success, feedback, url) = await UploadAttachment(congregationDocument.AttachmentLocalPath, congregationDocument.ServerFileName);
            if (success) { congregationDocument.AttachmentDownloadURL = url; }
            return (success, feedback);
        }

        /// <summary>
        /// Uploads the file to the region's storage under the congregation's folder, signed in as
        /// the sharing user, and returns its download URL.
        /// </summary>
        private async Task<(bool success, string feedback, string url)> UploadAttachment(string localPath, string serverFileName)
        {
            try
            {
                // The storage bucket comes from the sharing region whose ID matches the configured
                // region, or null if none matches. The token factory reads firebaseAuth's current
                // token each time it is called, not once here.
                var storage = new FirebaseStorage(JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.Storage, new FirebaseStorageOptions
                {
                    AuthTokenAsyncFactory = () => Task.FromResult(firebaseAuth.FirebaseToken),
                    ThrowOnCancel = true
                });

                // The file stream is disposed once the upload finishes or fails. A missing or
                // unreadable file throws and is turned into a failed result below.
                using (var stream = File.OpenRead(localPath))
                {
                    // The object path is congs, then the hashed congregation ID, then
                    // serverFileName. The hashed ID is used here whatever the region is, and
                    // awaiting PutAsync gives the download URL.
                    string url = await storage.Child("congs").Child(HelperMethods.GetCongregationIDHash(JWSchedulerDataObject.Congregation.ID)).Child(serverFileName).PutAsync(stream);
                    return (true, "", url);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is returned, not its full text, and the URL is empty.
                return (false, "UploadAttachment Error: " + ex.Message, "");
            }
        }
        #endregion

        #region Listeners
        /// <summary>
        /// Watches the congregation document; a congregation deleted on the server ends sharing.
        /// </summary>
        public FirestoreChangeListener CreateFirestoreCongregationListener(string congregationID)
        {
            try
            {
                // The callback runs for every snapshot of the congregation document. It only ever
                // sets CongregationDeleted; a later snapshot with deleted false does not change
                // the status back.
                congregationListener = GetCongregationDocument(congregationID).Listen(snapshot =>
                {
                    if (snapshot.Exists && snapshot.ContainsField("deleted") && snapshot.GetValue<bool>("deleted"))
                    {
                        SharingStatus = SharingStatusTypes.CongregationDeleted;
                    }
                });
                // Also kept in the field so StopFirestoreChangeListeners can stop it.
                return congregationListener;
            }
            catch (Exception ex)
            {
                ErrorMessage = "CreateFirestoreCongregationListener Error: " + ex.ToString();
                // Callers get null when the listener cannot be created, and the reason is left in
                // ErrorMessage.
                return null;
            }
        }

        /// <summary>
        /// Watches the stamps document and syncs whatever kinds another user has changed.
        /// </summary>
        public List<FirestoreChangeListener> CreateFirestoreChangeListeners(string congregationID)
        {
            try
            {
                // One listener runs the full SyncData for every snapshot of the stamps document. A
                // snapshot caused by this client's own SendData carries stamps equal to the local
                // ones, so SyncCongregation neither fetches nor queues anything for it.
                changeListeners = new List<FirestoreChangeListener>
                {
                    dataTimestamps.Listen(async (snapshot, cancellationToken) => await SyncData(snapshot))
                };
                return changeListeners;
            }
            catch (Exception ex)
            {
                ErrorMessage = "CreateFirestoreChangeListeners Error: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Asks the congregation listener and every change listener to stop, then empties the list.
        /// The congregationListener field keeps its reference.
        /// </summary>
        public void StopFirestoreChangeListeners()
        {
            congregationListener?.StopAsync();
            foreach (FirestoreChangeListener listener in changeListeners)
            {
                listener.StopAsync();
            }
            // Clearing the list means a second stop call does not act on the same listeners again.
            changeListeners.Clear();
        }
        #endregion

        /// <summary>
        /// Regions 7 and above keep the congregation under its hashed ID in "c", lower regions
        /// under the raw ID in "congs".
        /// </summary>
        private DocumentReference GetCongregationDocument(string congregationID)
        {
            // Every congregation-level read, write and listener in this class goes through this
            // method, so changing SharingServerRegion moves all of them together. Attachment
            // uploads are the exception: they always use the hashed ID under congs.
            return JWSchedulerDataObject.Settings.SharingServerRegion >= 7 ?
                db.Collection("c").Document(HelperMethods.GetCongregationIDHash(congregationID)) :
                db.Collection("congs").Document(congregationID);
        }
    }
}
