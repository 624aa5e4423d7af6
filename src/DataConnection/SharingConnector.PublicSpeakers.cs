/*
 * Keeps three local collections in step with Firestore: public speaker congregations, public
 * speakers and public speaker requests. There is one method per collection, and all three follow
 * the same steps. Each method reads a per-collection timestamp from the given snapshot and
 * compares it with the matching mark in JWSchedulerDataObject.LastUpdatedRecord. When the server
 * value is higher, it fetches documents newer than the local mark, decrypts and deserializes their
 * "data" field and applies them, then applies removals listed in a parallel "...Deleted"
 * collection, and only then raises the mark. When the server value is lower and the user may edit,
 * or when the timestamp is missing, local items are queued for sending instead; every exception is
 * recorded in ReceivedDataErrors rather than rethrown.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using static JW_Scheduler.UI_Objects.ProgramConstants;

namespace JW_Scheduler.DataConnection;
public partial class SharingConnector : ObservableObject
{
    /// <summary>
    /// Reconciles congregations against the snapshot's publicSpeakerCongregationsTimestamp.
    /// Depending on the comparison, it awaits two Firestore queries (server ahead), only queues
    /// local items (local ahead or no server timestamp), or does nothing (equal). It always
    /// completes normally, because failures are logged in the catch blocks below.
    /// </summary>
    private async Task SyncPublicSpeakerCongregations(DocumentSnapshot snapshot)
    {
        try
        {
            // Both checks matter: a missing document and a document without this field both fall
            // to the setup branch at the end, which treats all local congregations as not yet
            // shared.
            if (snapshot.Exists && snapshot.ContainsField("publicSpeakerCongregationsTimestamp"))
            {
                var serverPublicSpeakerCongregationsTimestamp = snapshot.GetValue<long>("publicSpeakerCongregationsTimestamp");
                // Marks are compared as plain longs. Equal values match neither this test nor the
                // else-if below, so no work is done.
                if (serverPublicSpeakerCongregationsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp)
                {
                    // WhereGreaterThan is strict, so a document stamped exactly at the local mark
                    // is not fetched again.
                    var updatedSnapshot = await dataTimestamps.Collection("publicSpeakerCongregations")
                                                         .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp).GetSnapshotAsync();

                    JWSchedulerDataObject.CurrentProgress = 0;
                    // Progress is split evenly across the fetched documents; for example, 4
                    // documents add 25 each and reach 100 after the last one. With 0 documents the
                    // double division gives infinity, but the loop never runs, so progress stays
                    // at 0.
                    var incrementor = 100.00 / updatedSnapshot.Documents.Count;

                    foreach (var documentSnapshot in updatedSnapshot.Documents)
                    {
                        // Progress advances before the field check, so documents without a "data"
                        // field still count toward the total.
                        JWSchedulerDataObject.CurrentProgress += incrementor;

                        if (documentSnapshot.ContainsField("data"))
                        {
                            var encryptedData = documentSnapshot.GetValue<string>("data");
                            // A decryption failure surfaces as CryptographicException or
                            // FormatException, which jumps to the matching handler and abandons
                            // the rest of the documents.
                            var data = Decrypt(encryptedData);

                            var dataObjectConversion = JsonConvert.DeserializeObject<PublicSpeakerCongregation>(data);
                            // Documents applied before a later failure stay applied, while the
                            // mark keeps its old value, so they are fetched and applied again on
                            // the next sync.
                            JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(dataObjectConversion, true);
                        }
                    }

                    // Removals come from a separate collection read with the same lower bound.
                    // Only each document's ID is used, as the key of the congregation to remove.
                    var deletedSnapshot = await dataTimestamps.Collection("publicSpeakerCongregationsDeleted")
                                                         .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp).GetSnapshotAsync();
                    foreach (var documentSnapshot in deletedSnapshot.Documents)
                    {
                        var documentId = documentSnapshot.Id;
                        JWSchedulerDataObject.RemovePublicSpeakerCongregation(documentId, true);
                    }
                    // The mark is raised only after both queries and every update and removal
                    // succeed. If anything throws first, the old mark remains and the next sync
                    // requests the same range again.
                    JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = serverPublicSpeakerCongregationsTimestamp;
                }
                else if (serverPublicSpeakerCongregationsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                {
                    // Reached when the local mark is ahead of the server and the user has Edit
                    // rights on public talk scheduling. Every congregation stamped after the
                    // server value is queued for sending, tagged with a warning text in
                    // FieldsChanged.
                    foreach (var item in JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.Timestamp > serverPublicSpeakerCongregationsTimestamp))
                    {
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = item.ID,
                            Type = SharedDataTypes.PublicSpeakerCongregation,
                            FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
                        });
                    }
                }
            }
            else
            {
                // Setup path. Current UTC time formatted as yyyyMMddHHmmss parses to a 14-digit
                // long. Because the digits run from year down to second, numeric order matches
                // time order, which keeps this mark comparable with the server's.
                JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                // ToList enumerates a copy, so changes to the collection while items are stamped
                // and queued cannot break the loop.
                foreach (var item in JWSchedulerDataObject.PublicSpeakerCongregations.ToList())
                {
                    // Every existing congregation gets the same new mark and is queued as "SETUP",
                    // so the whole local set is offered for upload.
                    item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp;
                    JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                    {
                        DataID = item.ID,
                        Type = SharedDataTypes.PublicSpeakerCongregation,
                        FieldsChanged = "SETUP",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
                    });
                }
            }
        }
        catch (CryptographicException e)
        {
            // Logged, not rethrown. DataID is local time to the minute, so errors raised within
            // the same minute share an ID.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeakerCongregation] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
        catch (FormatException e)
        {
            // A FormatException gets the same could-not-be-decrypted text as a
            // CryptographicException, with the exception type and message appended to tell them
            // apart.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeakerCongregation] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
        catch (Exception e)
        {
            // Any other failure, such as a query or JSON deserialization error, is logged with the
            // generic Error text. The mark stays where it was.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeakerCongregation] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
    }

    /// <summary>
    /// Same steps as the congregation sync, applied to public speakers. It uses
    /// publicSpeakersTimestamp, the publicSpeakers and publicSpeakersDeleted collections, and
    /// Person as the payload type.
    /// </summary>
    private async Task SyncPublicSpeakers(DocumentSnapshot snapshot)
    {
        try
        {
            // A missing document or field leads to the setup branch that stamps and queues every
            // local speaker.
            if (snapshot.Exists && snapshot.ContainsField("publicSpeakersTimestamp"))
            {
                var serverPublicSpeakersTimestamp = snapshot.GetValue<long>("publicSpeakersTimestamp");
                if (serverPublicSpeakersTimestamp > JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp)
                {
                    var updatedSnapshot = await dataTimestamps.Collection("publicSpeakers")
                                                         .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp).GetSnapshotAsync();

                    JWSchedulerDataObject.CurrentProgress = 0;
                    // As with congregations, each of N documents adds 100/N; for example, 8
                    // documents add 12.5 each.
                    var incrementor = 100.00 / updatedSnapshot.Documents.Count;

                    foreach (var documentSnapshot in updatedSnapshot.Documents)
                    {
                        JWSchedulerDataObject.CurrentProgress += incrementor;
                        if (documentSnapshot.ContainsField("data"))
                        {
                            var encryptedData = documentSnapshot.GetValue<string>("data");
                            var data = Decrypt(encryptedData);

                            // Speaker payloads deserialize as Person. JSON that Newtonsoft cannot
                            // read throws and is logged by the generic handler, leaving the
                            // speaker mark unchanged.
                            var dataObjectConversion = JsonConvert.DeserializeObject<Person>(data);
                            JWSchedulerDataObject.AddUpdatePublicSpeaker(dataObjectConversion, true);
                        }
                    }

                    var deletedSnapshot = await dataTimestamps.Collection("publicSpeakersDeleted")
                                                         .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp).GetSnapshotAsync();
                    foreach (var documentSnapshot in deletedSnapshot.Documents)
                    {
                        var documentId = documentSnapshot.Id;
                        // Speaker removals use the Firestore document ID directly as a string key,
                        // with no conversion.
                        JWSchedulerDataObject.RemovePublicSpeaker(documentId, true);
                    }
                    // Raised only after all fetched changes and removals are applied, so a failed
                    // pass is repeated from the same point.
                    JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp = serverPublicSpeakersTimestamp;
                }
                else if (serverPublicSpeakersTimestamp < JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                {
                    // Gated on SchedulePublicTalksAccess, the same right that gates congregations.
                    foreach (var item in JWSchedulerDataObject.PublicSpeakers.Where(x => x.Timestamp > serverPublicSpeakersTimestamp))
                    {
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = item.ID,
                            Type = SharedDataTypes.PublicSpeaker,
                            FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
                        });
                    }
                }
            }
            else
            {
                // Speaker setup mirrors the congregation setup but writes its own mark, so the two
                // collections stay independent.
                JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                foreach (var item in JWSchedulerDataObject.PublicSpeakers.ToList())
                {
                    item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp;
                    JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                    {
                        DataID = item.ID,
                        Type = SharedDataTypes.PublicSpeaker,
                        FieldsChanged = "SETUP",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
                    });
                }
            }
        }
        catch (CryptographicException e)
        {
            // Errors are labelled with the PublicSpeaker name from ProgramUI.SharedDataTypes,
            // which is indexed by the enum's integer value.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeaker] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
        catch (FormatException e)
        {
            // Same message as the decryption case; the appended exception type distinguishes the
            // cause.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeaker] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
        catch (Exception e)
        {
            // Catch-all for speakers; the type and message are kept in Description for diagnosis.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeaker] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
    }

    /// <summary>
    /// Request sync differs from the other two in two ways: deleted document IDs are parsed as
    /// integers, and the local-newer branch is gated on PublicSpeakerSharingAccess instead of
    /// SchedulePublicTalksAccess.
    /// </summary>
    private async Task SyncPublicSpeakerRequests(DocumentSnapshot snapshot)
    {
        try
        {
            // An absent document or field sends control to the request setup branch below.
            if (snapshot.Exists && snapshot.ContainsField("publicSpeakerRequestsTimestamp"))
            {
                var serverPublicSpeakerRequestsTimestamp = snapshot.GetValue<long>("publicSpeakerRequestsTimestamp");
                if (serverPublicSpeakerRequestsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp)
                {
                    var updatedSnapshot = await dataTimestamps.Collection("publicSpeakerRequests")
                                                         .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp).GetSnapshotAsync();

                    JWSchedulerDataObject.CurrentProgress = 0;
                    // Same even split of progress as above; for example, 5 documents add 20 each.
                    var incrementor = 100.00 / updatedSnapshot.Documents.Count;

                    foreach (var documentSnapshot in updatedSnapshot.Documents)
                    {
                        JWSchedulerDataObject.CurrentProgress += incrementor;

                        if (documentSnapshot.ContainsField("data"))
                        {
                            var encryptedData = documentSnapshot.GetValue<string>("data");
                            var data = Decrypt(encryptedData);

                            // Request payloads deserialize as PublicSpeakerRequest and are applied
                            // one by one in snapshot order.
                            var dataObjectConversion = JsonConvert.DeserializeObject<PublicSpeakerRequest>(data);
                            JWSchedulerDataObject.AddUpdatePublicSpeakerRequest(dataObjectConversion, true);
                        }
                    }

                    var deletedSnapshot = await dataTimestamps.Collection("publicSpeakerRequestsDeleted")
                                                         .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp).GetSnapshotAsync();
                    foreach (var documentSnapshot in deletedSnapshot.Documents)
                    {
                        // int.Parse throws FormatException on a non-numeric ID, which is logged
                        // with the decryption text, and OverflowException beyond int range, which
                        // falls to the generic handler. In both cases the request mark is not
                        // advanced.
                        var documentId = int.Parse(documentSnapshot.Id);
                        JWSchedulerDataObject.RemovePublicSpeakerRequest(documentId, true);
                    }
                    // Set last, after removals, so any parse failure above leaves the previous
                    // mark in place.
                    JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp = serverPublicSpeakerRequestsTimestamp;
                }
                else if (serverPublicSpeakerRequestsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp && JWSchedulerDataObject.UserAccess.PublicSpeakerSharingAccess == ViewAccessTypes.Edit)
                {
                    // Local-newer requests are queued only for users with Edit rights on public
                    // speaker sharing.
                    foreach (var item in JWSchedulerDataObject.PublicSpeakerRequests.Where(x => x.Timestamp > serverPublicSpeakerRequestsTimestamp))
                    {
                        // Request IDs are numeric, so ToString converts them for the string DataID
                        // field.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.PublicSpeakerRequest,
                            FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
                        });
                    }
                }
            }
            else
            {
                // Request setup follows the same 14-digit UTC stamp rule, writing the request
                // mark.
                JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                // Enumerates a copy via ToList, so the loop is unaffected by collection changes
                // while items are queued.
                foreach (var item in JWSchedulerDataObject.PublicSpeakerRequests.ToList())
                {
                    item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp;
                    JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.PublicSpeakerRequest,
                        FieldsChanged = "SETUP",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
                    });
                }
            }
        }
        catch (CryptographicException e)
        {
            // Logged under the PublicSpeakerRequest type name; the method then returns normally.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeakerRequest] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
        catch (FormatException e)
        {
            // Covers decryption format errors and non-numeric deleted IDs alike, since both throw
            // FormatException.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeakerRequest] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
        catch (Exception e)
        {
            // Any remaining failure, including an int overflow in a deleted ID, is recorded with
            // the generic Error text.
            JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
            {
                DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                Type = SharedDataTypes.ReceiveDataError,
                Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicSpeakerRequest] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType().ToString() + " " + e.Message + "]",
                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                LogTimestamp = DateTime.Now,
                ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION
            });
        }
    }
}
