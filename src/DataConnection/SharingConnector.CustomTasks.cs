/*
 * Brings the local custom task list in line with a shared Firestore store, using a numeric
 * timestamp on the given document as the sync mark. If the server mark is newer, it applies
 * changed and deleted tasks recorded after the local mark, then moves the local mark up. If the
 * local mark is newer and the user has edit access, it queues the newer user-created tasks to
 * send. If the server has no mark, it stamps every user-created task with the current UTC time and
 * queues them all as setup. Failures are logged to ReceivedDataErrors instead of being thrown.
 */
using Firebase.Auth;
using Firebase.Storage;
using Google.Api.Gax.Grpc;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Ionic.Zip;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.DataConnection

{
    public partial class SharingConnector : ObservableObject
    {
        #region Download

        /// <summary>
        /// The caller awaits this but never sees an exception from it, because every exception is
        /// turned into a ReceivedDataErrors entry.
        /// </summary>
        private async Task SyncCustomTasks(DocumentSnapshot snapshot)
        {
            try
            {
                // A missing document or a missing mark field is treated as a first-time share and
                // goes to the setup branch.
                if (snapshot.Exists && snapshot.ContainsField("customTasksTimestamp"))
                {
                    long serverCustomTasksTimestamp = snapshot.GetValue<long>("customTasksTimestamp");

                    // The comparison is strict, so equal marks do nothing.
                    if (serverCustomTasksTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp)
                    {
                        // Only tasks stamped strictly after the local mark are fetched. Documents
                        // without a data field are skipped.
                        foreach (var ctSnapshot in await dataTimestamps.Collection("customTasks").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp).GetSnapshotAsync())
                        {
                            if (ctSnapshot.ContainsField("data"))
                            {
                                // Each payload is decrypted and then read as JSON. A failure here
                                // ends the whole sync pass and falls into one of the catch blocks.
                                CustomTask customTask = JsonConvert.DeserializeObject<CustomTask>(Decrypt(ctSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateCustomTask(customTask, true);
                            }
                        }
                        // Deletions are separate documents whose ID is the numeric task ID. An ID
                        // that is not a number throws FormatException, which is logged with the
                        // same decryption message as a bad payload.
                        foreach (var ctSnapshot in await dataTimestamps.Collection("customTasksDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp).GetSnapshotAsync())
                        {
                            int id = Int32.Parse(ctSnapshot.Id);
                            JWSchedulerDataObject.RemoveCustomTask(id, true);
                        }

                        // The mark moves up only after both loops finish. If an exception is
                        // thrown midway, the old mark stays, so the next pass fetches the same
                        // records again. Any updates already applied are kept.
                        JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp = serverCustomTasksTimestamp;
                    }
                    else if (serverCustomTasksTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp)
                    {
                        //THIS SHOULD NOT HAPPEN IN NORMAL CIRCUMSTANCES (May happen though if someone mucks with the time on their computer)

                        if (JWSchedulerDataObject.UserAccess.TasksAccess == ViewAccessTypes.Edit)
                        {
                            // Only user-created tasks stamped after the server mark are queued.
                            // Without edit access, nothing is queued and the local mark stays
                            // ahead of the server.
                            foreach (var ctask in JWSchedulerDataObject.CustomTasks.Where(x => x.Timestamp > serverCustomTasksTimestamp && x.Type == CustomTaskTypes.UserCreated))
                            {
                                JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                                {
                                    DataID = ctask.ID.ToString(),
                                    Type = SharedDataTypes.CustomTask,
                                    FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                    LogTimestamp = DateTime.Now,
                                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                                });
                            }
                        }
                    }
                }
                else
                {
                    // The mark packs the UTC time from year down to second into a 14-digit number,
                    // so numeric order matches time order. For example, 13:05:09 ends in 130509,
                    // and it compares larger than anything earlier that day.
                    JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // Every user-created task gets this same stamp, so they all sit exactly at the
                    // new mark.
                    foreach (var ctask in JWSchedulerDataObject.CustomTasks.Where(x => x.Type == CustomTaskTypes.UserCreated))
                    {
                        ctask.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CustomTasksTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                        {
                            DataID = ctask.ID.ToString(),
                            Type = SharedDataTypes.CustomTask,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // The DataID only goes down to the minute, so two errors in the same minute share
                // an ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.ReceiveDataError] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }
            catch (FormatException ex)
            {
                // This catches FormatException from the ID parsing or from decoding the payload.
                // It is reported with the same could-not-be-decrypted text as a
                // CryptographicException.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.ReceiveDataError] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }
            catch (Exception ex)
            {
                // Any other failure, such as a Firestore query error, is logged with the generic
                // error text.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.ReceiveDataError] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }
        }

        #endregion

    }
}
