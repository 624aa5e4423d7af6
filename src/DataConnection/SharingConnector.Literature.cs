/*
 * Pulls three kinds of shared records (literature items, literature requests and circuits) from
 * Firestore into the local data object, and queues local records to be sent back when needed. Each
 * sync method takes the snapshot of a timestamps document and compares one stored timestamp field
 * with the matching timestamp in LastUpdatedRecord. If the server is newer, it fetches changed and
 * deleted documents under dataTimestamps, decrypts and applies them, and only then advances the
 * local timestamp. If the server is older, or the field is missing, local records are queued
 * through AddSharedDataToSend. Failures are caught and logged to ReceivedDataErrors rather than
 * thrown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Threading.Tasks;

using CsvHelper;
using CsvHelper.Configuration;

using Firebase.Auth;
using Firebase.Storage;

using Google.Api.Gax;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Cloud.Firestore;

using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

using MicroMvvm;

using MimeKit;

using Newtonsoft.Json;

using QRCoder;


namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        #region PRIVATE ASYNC METHODS
        /// <summary>
        /// Syncs literature items against the server timestamp. It has three outcomes: pull when
        /// the server is newer, queue a resend when it is older, and set up from scratch when the
        /// field is absent. When the two timestamps are equal, nothing happens.
        /// </summary>
        private async Task SyncLiteratureItems(DocumentSnapshot snapshot)
        {
            // Every exception raised below is caught by the handlers at the end, so the caller
            // always sees a completed task. Any step skipped by an exception leaves
            // LiteratureItemsTimestamp unchanged.
            try
            {
                // A missing document or a missing field sends control to the setup branch, which
                // treats the server as having no literature data yet.
                if (snapshot.Exists && snapshot.ContainsField("literatureItemsTimestamp"))
                {
                    // Timestamps are compared as plain longs. The setup branch writes them in
                    // yyyyMMddHHmmss form, so numeric order matches time order.
                    long serverLiteratureItemsTimestamp = snapshot.GetValue<long>("literatureItemsTimestamp");
                    // Pull path: only runs when the server holds something the last sync did not
                    // see.
                    if (serverLiteratureItemsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp)
                    {
                        // The strict greater-than filter means a document stamped exactly at the
                        // stored timestamp is not fetched again.
                        QuerySnapshot snapshot2 = await dataTimestamps.Collection("literatureItems").WhereGreaterThan("timestamp",
                                                                                                                      JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp)
                                                                                                    .GetSnapshotAsync();
                        // CurrentProgress is shared by all three sync methods, so each one
                        // restarts it at zero before its own loop.
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // With 4 documents each step adds 25, ending at 100. With 0 documents the
                        // double division gives infinity, but the loop below never runs, so
                        // progress stays at 0.
                        double progressIncrement = 100d / snapshot2.Documents.Count;
                        foreach (DocumentSnapshot docSnapshot in snapshot2.Documents)
                        {
                            // Progress is advanced before the data check, so documents without a
                            // data field still count toward the 100.
                            JWSchedulerDataObject.CurrentProgress += progressIncrement;
                            // Documents lacking a data field are skipped silently and raise no
                            // error.
                            if (docSnapshot.ContainsField("data"))
                            {
                                // The stored value is an encrypted JSON string. Decrypt runs first
                                // and its output is deserialized. A decryption or format failure
                                // ends the whole loop and lands in the catch blocks below.
                                LiteratureItem literatureItem = JsonConvert.DeserializeObject<LiteratureItem>(Decrypt(docSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateLiteratureItem(literatureItem, true);
                            }
                        }
                        // Deletions are fetched and applied after updates. If an ID appears in
                        // both sets in the same pass, the removal runs last and wins.
                        QuerySnapshot deletedSnapshot = await dataTimestamps.Collection("literatureItemsDeleted").WhereGreaterThan("timestamp",
                                                                                                                                   JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp)
                                                                                                                 .GetSnapshotAsync();
                        foreach (DocumentSnapshot doc in deletedSnapshot.Documents)
                        {
                            // Deleted documents are keyed by the numeric item ID. A non-numeric ID
                            // throws FormatException, which is logged under the same decryption
                            // message as a bad payload.
                            int delItemID = int.Parse(doc.Id);
                            JWSchedulerDataObject.RemoveLiteratureItem(delItemID, true);
                        }
                        // The local timestamp is moved to the server value only after both loops
                        // finish. After a failure, the next sync asks again for the same range.
                        JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp = serverLiteratureItemsTimestamp;
                    }
                    else if (serverLiteratureItemsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit)
                    {
                        // Server is older and the user may edit: any non-inbuilt item changed
                        // locally after the server timestamp is queued for resend. Inbuilt items
                        // are never sent.
                        foreach (LiteratureItem literatureItem in JWSchedulerDataObject.LiteratureItems.Where(x => !x.Inbuilt &&
                                                                                                                   x.Timestamp > serverLiteratureItemsTimestamp))
                        {
                            // The FieldsChanged text marks these entries as resends caused by
                            // local data being ahead of the server.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData { DataID = literatureItem.ID.ToString(),
                                                                                       Type = SharedDataTypes.LiteratureItem,
                                                                                       FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                                                                       SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                                       LogTimestamp = DateTime.Now,
                                                                                       ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                        }
                    }
                }
                else
                {
                    // Setup path: the current UTC time, formatted to 14 digits and parsed as a
                    // long, becomes the new local timestamp and the stamp for every queued item.
                    JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // ToList iterates over a copy, so the loop walks a fixed set even if the
                    // underlying collection changes while entries are queued.
                    foreach (LiteratureItem literatureItem in JWSchedulerDataObject.LiteratureItems.Where(x => !x.Inbuilt).ToList())
                    {
                        // Each item is stamped with the same value written to LastUpdatedRecord. A
                        // later comparison against the server timestamp then treats them as one
                        // batch.
                        literatureItem.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp;
                        // Every non-inbuilt item is queued with FieldsChanged set to SETUP,
                        // pushing the whole local set to the server.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData { DataID = literatureItem.ID.ToString(),
                                                                                   Type = SharedDataTypes.LiteratureItem,
                                                                                   FieldsChanged = "SETUP",
                                                                                   SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                                   LogTimestamp = DateTime.Now,
                                                                                   ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Decryption failures are logged with the literature item type name. DataID is the
                // local time to the minute, so errors in the same minute share an ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.LiteratureItem]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (System.FormatException e)
            {
                // FormatException is reported with the same decryption message. It can come from a
                // malformed payload as well as from int.Parse on a deleted-document ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.LiteratureItem]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception e)
            {
                // Any other exception is logged with the generic error text and is not rethrown.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.LiteratureItem]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }

        /// <summary>
        /// Same pull, resend and setup flow as the item sync, applied to literature requests and
        /// their own timestamp field. Unlike items, no request is filtered out as inbuilt.
        /// </summary>
        private async Task SyncLiteratureRequests(DocumentSnapshot snapshot)
        {
            try
            {
                // As with items, a missing document or field goes straight to setup and queues
                // every local request.
                if (snapshot.Exists && snapshot.ContainsField("literatureRequestsTimestamp"))
                {
                    long serverLiteratureRequestsTimestamp = snapshot.GetValue<long>("literatureRequestsTimestamp");
                    // Only a strictly newer server timestamp triggers a download. An equal value
                    // leaves local data untouched.
                    if (serverLiteratureRequestsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp)
                    {
                        // Changed requests are read from their own collection, filtered strictly
                        // above the last request timestamp seen.
                        QuerySnapshot snapshot2 = await dataTimestamps.Collection("literatureRequests").WhereGreaterThan("timestamp",
                                                                                                                         JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp)
                                                                                                       .GetSnapshotAsync();
                        // Resetting progress here discards whatever the previous sync method left
                        // in CurrentProgress.
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Example: 3 documents give steps of about 33.33. Zero documents give
                        // infinity, which is never added because the loop body does not run.
                        double progressIncrement = 100d / snapshot2.Documents.Count;
                        foreach (DocumentSnapshot docSnapshot in snapshot2.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressIncrement;
                            if (docSnapshot.ContainsField("data"))
                            {
                                // Decrypt then deserialize. Any failure aborts the rest of this
                                // pass before the timestamp is advanced.
                                LiteratureRequest literatureRequest = JsonConvert.DeserializeObject<LiteratureRequest>(Decrypt(docSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateLiteratureRequest(literatureRequest, true);
                            }
                        }
                        // Request removals are processed after the updates, so a request listed in
                        // both is removed.
                        QuerySnapshot deletedSnapshot = await dataTimestamps.Collection("literatureRequestsDeleted").WhereGreaterThan("timestamp",
                                                                                                                                      JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp)
                                                                                                                    .GetSnapshotAsync();
                        foreach (DocumentSnapshot doc in deletedSnapshot.Documents)
                        {
                            // Request IDs are integers. int.Parse throws on any other text, and
                            // that exception is caught as a FormatException below.
                            int delItemID = int.Parse(doc.Id);
                            JWSchedulerDataObject.RemoveLiteratureRequest(delItemID, true);
                        }
                        // Advancing the timestamp last keeps a failed pass retryable from the same
                        // starting point.
                        JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp = serverLiteratureRequestsTimestamp;
                    }
                    else if (serverLiteratureRequestsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit)
                    {
                        // Every local request stamped after the server value is queued. There is
                        // no inbuilt filter here.
                        foreach (LiteratureRequest literatureRequest in JWSchedulerDataObject.LiteratureRequests.Where(x => x.Timestamp > serverLiteratureRequestsTimestamp))
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData { DataID = literatureRequest.ID.ToString(),
                                                                                       Type = SharedDataTypes.LiteratureRequest,
                                                                                       FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                                                                       SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                                       LogTimestamp = DateTime.Now,
                                                                                       ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                        }
                    }
                }
                else
                {
                    // Setup: one UTC-derived 14-digit timestamp is shared by LastUpdatedRecord and
                    // all queued requests.
                    JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // Copying to a list fixes the set of requests before they are stamped and
                    // queued.
                    foreach (LiteratureRequest literatureRequest in JWSchedulerDataObject.LiteratureRequests.ToList())
                    {
                        literatureRequest.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData { DataID = literatureRequest.ID.ToString(),
                                                                                   Type = SharedDataTypes.LiteratureRequest,
                                                                                   FieldsChanged = "SETUP",
                                                                                   SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                                   LogTimestamp = DateTime.Now,
                                                                                   ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Request-specific decryption error entry. The type name is looked up by the enum
                // value used as an index into SharedDataTypes.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.LiteratureRequest]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (System.FormatException e)
            {
                // Parsing and payload format errors share the decryption message for requests too.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.LiteratureRequest]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception e)
            {
                // Catch-all for requests. The error is recorded and the method returns normally.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.LiteratureRequest]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }

        /// <summary>
        /// Same flow for circuits, keyed by circuitsTimestamp. Circuit IDs are strings, and resend
        /// rights come from the locations and circuits access setting.
        /// </summary>
        private async Task SyncCircuits(DocumentSnapshot snapshot)
        {
            try
            {
                // When the circuits field is absent, every local circuit is stamped and queued as
                // setup.
                if (snapshot.Exists && snapshot.ContainsField("circuitsTimestamp"))
                {
                    long serverCircuitsTimestamp = snapshot.GetValue<long>("circuitsTimestamp");
                    // A download happens only when the server circuits timestamp is strictly
                    // greater than the local one.
                    if (serverCircuitsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp)
                    {
                        // Fetches circuits changed after the last local circuits timestamp.
                        QuerySnapshot snapshot2 = await dataTimestamps.Collection("circuits").WhereGreaterThan("timestamp",
                                                                                                               JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp)
                                                                                             .GetSnapshotAsync();
                        // Progress is restarted for the circuits pass.
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Same per-document step as above: 100 divided by the number of changed
                        // circuits.
                        double progressIncrement = 100d / snapshot2.Documents.Count;
                        foreach (DocumentSnapshot docSnapshot in snapshot2.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressIncrement;
                            if (docSnapshot.ContainsField("data"))
                            {
                                // Circuit payloads are decrypted and deserialized like the others.
                                // The first failure stops the loop.
                                Circuit circuit = JsonConvert.DeserializeObject<Circuit>(Decrypt(docSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateCircuit(circuit, true);
                            }
                        }
                        // Deleted circuits are read after updates, so a deletion overrides an
                        // update within the same pass.
                        QuerySnapshot deletedSnapshot = await dataTimestamps.Collection("circuitsDeleted").WhereGreaterThan("timestamp",
                                                                                                                            JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp)
                                                                                                          .GetSnapshotAsync();
                        foreach (DocumentSnapshot doc in deletedSnapshot.Documents)
                        {
                            // Circuit IDs are used as strings, so no parsing happens here and no
                            // FormatException can come from this step.
                            string delItemID = doc.Id;
                            JWSchedulerDataObject.RemoveCircuit(delItemID, true);
                        }
                        // Set only after updates and deletions both succeed.
                        JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp = serverCircuitsTimestamp;
                    }
                    else if (serverCircuitsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp && JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit)
                    {
                        // Every local circuit newer than the server timestamp is queued. There is
                        // no inbuilt filter.
                        foreach (Circuit circuit in JWSchedulerDataObject.Circuits.Where(x => x.Timestamp > serverCircuitsTimestamp))
                        {
                            // Circuit IDs go into DataID as they are, with no ToString conversion.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData { DataID = circuit.ID,
                                                                                       Type = SharedDataTypes.Circuit,
                                                                                       FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                                                                       SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                                       LogTimestamp = DateTime.Now,
                                                                                       ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                        }
                    }
                }
                else
                {
                    // Setup: the current UTC time in yyyyMMddHHmmss form becomes the circuits
                    // timestamp.
                    JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    foreach (Circuit circuit in JWSchedulerDataObject.Circuits.ToList())
                    {
                        // All circuits share the setup timestamp, so they count as one batch in
                        // later comparisons.
                        circuit.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData { DataID = circuit.ID,
                                                                                   Type = SharedDataTypes.Circuit,
                                                                                   FieldsChanged = "SETUP",
                                                                                   SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                                   LogTimestamp = DateTime.Now,
                                                                                   ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
                    }
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Circuit-specific decryption error. The timestamp is not advanced, so the next
                // sync retries.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Circuit]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (System.FormatException e)
            {
                // Here FormatException can only come from the data payload path, since circuit IDs
                // are not parsed.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Circuit]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
            catch (Exception e)
            {
                // Any other circuit sync failure is recorded with the generic error text and not
                // propagated.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                                                                              Type = SharedDataTypes.ReceiveDataError,
                                                                              Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Circuit]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
                                                                              SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                                                              LogTimestamp = DateTime.Now,
                                                                              ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}" });
            }
        }
        #endregion PRIVATE ASYNC METHODS
    }
}
