/*
 * Pulls three kinds of shared congregation data from a Firestore header document and its
 * subcollections into the local JWSchedulerDataObject: announcements, documents and events. Each
 * kind has its own private method, and all three have the same shape. Each method compares a
 * per-kind timestamp field in the given snapshot with the matching value in LastUpdatedRecord. It
 * then does one of three things: downloads newer records and deletion markers, queues locally
 * newer records for resending, or, when the header or field is absent, stamps and queues every
 * local record as an initial setup. Downloaded "data" payloads are decrypted with Decrypt, parsed
 * as JSON with Newtonsoft, and passed to the data object's add/update and remove methods.
 * Exceptions are caught inside each method and recorded in ReceivedDataErrors rather than
 * propagated.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        /// <summary>
        /// Brings local congregation announcements in line with the server, driven by the
        /// congregationAnnouncementsTimestamp field of the caller's header snapshot. It runs its
        /// own queries against subcollections under dataTimestamps. It writes to LastUpdatedRecord,
        /// the announcement collection, the outgoing shared-data queue, CurrentProgress and
        /// ReceivedDataErrors.
        /// </summary>
        private async Task SyncCongregationAnnouncements(DocumentSnapshot snapshot)
        {
            try
            {
                // A missing document and a document without this field both fall to the else
                // branch, which treats the server as never having held announcements.
                if (snapshot.Exists && snapshot.ContainsField("congregationAnnouncementsTimestamp"))
                {
                    long serverCongregationAnnouncementsTimestamp = snapshot.GetValue<long>("congregationAnnouncementsTimestamp");
                    // There are three outcomes: a newer server timestamp downloads changes, an
                    // older one may resend local items, and equal timestamps do nothing at all.
                    if (serverCongregationAnnouncementsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp)
                    {
                        // WhereGreaterThan is strict, so a record whose timestamp equals the last
                        // recorded value is not fetched again. The stored value should therefore
                        // only advance once every change up to it has been applied.
                        var query = dataTimestamps.Collection("congregationAnnouncements").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp);

                        QuerySnapshot querySnapshot = await query.GetSnapshotAsync();

                        // Progress restarts at 0 for this kind, and each document then adds an
                        // equal share; with 4 documents the value goes 25, 50, 75, 100.
                        JWSchedulerDataObject.CurrentProgress = 0;

                        // With no matching documents this is 100.0 / 0, which in double arithmetic
                        // gives infinity instead of throwing. The loop then never runs, so
                        // CurrentProgress stays 0.
                        double progressPerIteration = 100.0 / querySnapshot.Documents.Count;
                        foreach (DocumentSnapshot document in querySnapshot.Documents)
                        {
                            // Progress counts every document, including ones skipped below because
                            // they lack a data field.
                            JWSchedulerDataObject.CurrentProgress += progressPerIteration;
                            if (document.ContainsField("data"))
                            {
                                // Decrypt must turn the stored string into JSON for a
                                // CongregationAnnouncement. A decrypt or JSON failure aborts the
                                // whole method, leaving earlier documents applied but the stored
                                // timestamp unchanged, so the next call fetches the same range
                                // again.
                                CongregationAnnouncement serverCongregationAnnouncements = JsonConvert.DeserializeObject<CongregationAnnouncement>(Decrypt(document.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateCongregationAnnouncement(serverCongregationAnnouncements, true);
                            }
                        }

                        // Deletions are read after updates with the same lower bound. A record
                        // both changed and deleted since the last sync is therefore updated first
                        // and then removed.
                        query = dataTimestamps.Collection("congregationAnnouncementsDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp);
                        querySnapshot = await query.GetSnapshotAsync();


                        // Delete items in question document (where timestamp is greater than LastupdateddTimestamp- to get data only newer than last update)
                        foreach (DocumentSnapshot document in querySnapshot.Documents)
                        {
                            // Deletion markers carry the item ID as the Firestore document ID. A
                            // non-numeric ID makes int.Parse throw FormatException, which skips
                            // the remaining deletions and the timestamp update.
                            int elementId = int.Parse(document.Id);
                            JWSchedulerDataObject.RemoveCongregationAnnouncement(elementId, true);
                        }

                        // Advances to the header's value, not to the largest timestamp among the
                        // fetched documents. This line is reached only if every update and
                        // deletion above succeeded.
                        JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp = serverCongregationAnnouncementsTimestamp;

                    }
                    else if (serverCongregationAnnouncementsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp)
                    {
                        // Only users with Edit on InformationBoardAccess requeue items; for anyone
                        // else the local-newer state is left as it is.
                        if (JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit)
                        {
                            // Selects local items stamped after the server header; with a server
                            // value of 100 and local items at 90, 120 and 150, the last two are
                            // queued. LastUpdatedRecord itself is not changed in this branch.
                            List<CongregationAnnouncement> queryList = JWSchedulerDataObject.CongregationAnnouncements.Where(x => x.Timestamp > serverCongregationAnnouncementsTimestamp).ToList();
                            //A document exists, but new documents have been created locally since it was last updated; this likely can only happen during development or in case of failure
                            foreach (CongregationAnnouncement item in queryList)
                            {
                                // Each entry carries only the item ID and type. Its FieldsChanged
                                // text sets it apart from the "SETUP" entries queued in the else
                                // branch.
                                JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = item.ID.ToString(), Type = SharedDataTypes.CongregationAnnouncement, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                            }
                        }
                    }

                }
                else
                {
                    // Builds a 14-digit number from UTC time whose digits run year, month, day,
                    // hour, minute, second, so a larger value always means a later time. It is set
                    // before the loop so every item below receives the same value.
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    //A document does not exist, so all available local data can be sent, as such documents have probably never been created
                    foreach (CongregationAnnouncement item in JWSchedulerDataObject.CongregationAnnouncements.ToList())
                    {
                        // Every local item is restamped with that shared value and queued tagged
                        // SETUP. The whole local set ends up carrying one timestamp, equal to
                        // LastUpdatedRecord's.
                        item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = item.ID.ToString(), Type = SharedDataTypes.CongregationAnnouncement, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // Handlers are tried most specific first. CryptographicException and
                // FormatException report the DataCouldNotBeDecrypted text, while other exceptions
                // report the generic Error text. DataID is local time to the minute, so two errors
                // logged in the same minute share an ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationAnnouncement]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (FormatException ex)
            {
                // Reached for any FormatException raised in the try block, including one from
                // int.Parse on a deletion marker's ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationAnnouncement]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception ex)
            {
                // Catches everything else, such as failures from GetSnapshotAsync or JSON parsing.
                // Because the exception is swallowed, the returned Task completes normally, and
                // callers see failures only through ReceivedDataErrors.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationAnnouncement]} - {JWSchedulerDataObject.ProgramUI.Error} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }

        /// <summary>
        /// Same flow as SyncCongregationAnnouncements, applied to congregation documents. It reads
        /// congregationDocumentsTimestamp, queries the congregationDocuments and
        /// congregationDocumentsDeleted subcollections, and maintains
        /// CongregationDocumentsTimestamp.
        /// </summary>
        private async Task SyncCongregationDocuments(DocumentSnapshot snapshot)
        {
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("congregationDocumentsTimestamp"))
                {
                    long serverCongregationDocumentsTimestamp = snapshot.GetValue<long>("congregationDocumentsTimestamp");
                    // Equal timestamps skip both branches, so no query runs and nothing is queued.
                    if (serverCongregationDocumentsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp)
                    {
                        // Only records stamped strictly after the last recorded documents
                        // timestamp are fetched.
                        var query = dataTimestamps.Collection("congregationDocuments").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp);

                        QuerySnapshot querySnapshot = await query.GetSnapshotAsync();

                        JWSchedulerDataObject.CurrentProgress = 0;

                        // Zero results give an infinite share but no iterations; 3 results give
                        // about 33.33 each, summing to 100.
                        double progressPerIteration = 100.0 / querySnapshot.Documents.Count;
                        foreach (DocumentSnapshot document in querySnapshot.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressPerIteration;
                            if (document.ContainsField("data"))
                            {
                                // Any decrypt or JSON failure exits through the handlers below
                                // with CongregationDocumentsTimestamp unchanged, so the same range
                                // is requested on the next call.
                                CongregationDocument serverCongregationDocuments = JsonConvert.DeserializeObject<CongregationDocument>(Decrypt(document.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateCongregationDocument(serverCongregationDocuments, true);
                            }
                        }

                        // Deletions are processed after updates, so a deletion wins over an update
                        // of the same ID within one pass.
                        query = dataTimestamps.Collection("congregationDocumentsDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp);
                        querySnapshot = await query.GetSnapshotAsync();


                        // Delete items in question document (where timestamp is greater than LastupdateddTimestamp- to get data only newer than last update)
                        foreach (DocumentSnapshot document in querySnapshot.Documents)
                        {
                            // A non-numeric document ID throws FormatException and stops the
                            // remaining deletions as well as the timestamp update.
                            int elementId = int.Parse(document.Id);
                            JWSchedulerDataObject.RemoveCongregationDocument(elementId, true);
                        }

                        // Reached only after every update and deletion of this pass has succeeded.
                        JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp = serverCongregationDocumentsTimestamp;

                    }
                    else if (serverCongregationDocumentsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp)
                    {
                        // Gated by InformationBoardAccess, the same access setting the
                        // announcements method checks.
                        if (JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit)
                        {
                            // Local documents stamped later than the server header are queued
                            // again for sending.
                            List<CongregationDocument> queryList = JWSchedulerDataObject.CongregationDocuments.Where(x => x.Timestamp > serverCongregationDocumentsTimestamp).ToList();
                            //A document exists, but new documents have been created locally since it was last updated; this likely can only happen during development or in case of failure
                            foreach (CongregationDocument item in queryList)
                            {
                                JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = item.ID.ToString(), Type = SharedDataTypes.CongregationDocument, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                            }
                        }
                    }

                }
                else
                {
                    // One UTC yyyyMMddHHmmss stamp is computed here and shared by every local
                    // document below.
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    //A document does not exist, so all available local data can be sent, as such documents have probably never been created
                    foreach (CongregationDocument item in JWSchedulerDataObject.CongregationDocuments.ToList())
                    {
                        // Each document is restamped before queuing, so its Timestamp equals the
                        // new CongregationDocumentsTimestamp.
                        item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = item.ID.ToString(), Type = SharedDataTypes.CongregationDocument, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // The error text looks up the kind's name in ProgramUI.SharedDataTypes by the
                // enum's integer value. That array must therefore have an entry at
                // CongregationDocument's position.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationDocument]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (FormatException ex)
            {
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationDocument]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception ex)
            {
                // Swallows any other failure so the caller's Task still completes, leaving the
                // documents timestamp as it was before the failure.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationDocument]} - {JWSchedulerDataObject.ProgramUI.Error} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }

        /// <summary>
        /// Same flow again for congregation events, using congregationEventsTimestamp and the
        /// congregationEvents and congregationEventsDeleted subcollections.
        /// </summary>
        private async Task SyncCongregationEvents(DocumentSnapshot snapshot)
        {
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("congregationEventsTimestamp"))
                {
                    long serverCongregationEventsTimestamp = snapshot.GetValue<long>("congregationEventsTimestamp");
                    // A newer server timestamp triggers a download, an older one may trigger
                    // resending, and equality does nothing.
                    if (serverCongregationEventsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp)
                    {
                        var query = dataTimestamps.Collection("congregationEvents").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp);

                        QuerySnapshot querySnapshot = await query.GetSnapshotAsync();

                        JWSchedulerDataObject.CurrentProgress = 0;

                        // Equal shares of 100 per event record; an empty result leaves progress at
                        // 0 because the loop body never runs.
                        double progressPerIteration = 100.0 / querySnapshot.Documents.Count;
                        foreach (DocumentSnapshot document in querySnapshot.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressPerIteration;
                            if (document.ContainsField("data"))
                            {
                                // The decrypted JSON must describe a CongregationEvent. Any
                                // failure here leaves CongregationEventsTimestamp unchanged, so
                                // these records are fetched again next time.
                                CongregationEvent serverCongregationEvents = JsonConvert.DeserializeObject<CongregationEvent>(Decrypt(document.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateCongregationEvent(serverCongregationEvents, true);
                            }
                        }

                        // Uses the same lower bound as the update query, so both queries cover the
                        // same interval of changes.
                        query = dataTimestamps.Collection("congregationEventsDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp);
                        querySnapshot = await query.GetSnapshotAsync();


                        // Delete items in question document (where timestamp is greater than LastupdateddTimestamp- to get data only newer than last update)
                        foreach (DocumentSnapshot document in querySnapshot.Documents)
                        {
                            // Deletion IDs must parse as int; otherwise FormatException ends the
                            // pass before the timestamp is advanced.
                            int elementId = int.Parse(document.Id);
                            JWSchedulerDataObject.RemoveCongregationEvent(elementId, true);
                        }

                        // Records the header's timestamp as the new baseline for the next
                        // comparison.
                        JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp = serverCongregationEventsTimestamp;

                    }
                    else if (serverCongregationEventsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp)
                    {
                        // Unlike the other two methods, requeueing here depends on
                        // CongregationEventsAccess.
                        if (JWSchedulerDataObject.UserAccess.CongregationEventsAccess == ViewAccessTypes.Edit)
                        {
                            // Filters on each event's own Timestamp against the server header;
                            // events at or below it are not resent.
                            List<CongregationEvent> queryList = JWSchedulerDataObject.CongregationEvents.Where(x => x.Timestamp > serverCongregationEventsTimestamp).ToList();
                            //A document exists, but new documents have been created locally since it was last updated; this likely can only happen during development or in case of failure
                            foreach (CongregationEvent item in queryList)
                            {
                                JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = item.ID.ToString(), Type = SharedDataTypes.CongregationEvent, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                            }
                        }
                    }

                }
                else
                {
                    // Computes a single UTC yyyyMMddHHmmss value for the setup case, reused for
                    // every local event.
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    //A document does not exist, so all available local data can be sent, as such documents have probably never been created
                    foreach (CongregationEvent item in JWSchedulerDataObject.CongregationEvents.ToList())
                    {
                        // Each local event is stamped with that value and queued with
                        // FieldsChanged set to SETUP.
                        item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = item.ID.ToString(), Type = SharedDataTypes.CongregationEvent, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // Decryption failures are logged under the CongregationEvent type name, with the
                // exception type and message in brackets.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationEvent]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (FormatException ex)
            {
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationEvent]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception ex)
            {
                // Any other exception is logged with the generic Error text. The method then
                // returns normally, with earlier changes kept and the events timestamp unchanged.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationEvent]} - {JWSchedulerDataObject.ProgramUI.Error} [{ex.GetType()} {ex.Message}]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }

    }
}
