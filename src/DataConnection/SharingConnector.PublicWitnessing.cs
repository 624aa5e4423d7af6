/*
 * Keeps public witnessing locations, public witnessing reservations and maintenance tasks in step
 * with Firestore, one method per kind, each driven by a timestamp field in a snapshot the caller
 * supplies. When the server timestamp is higher than the matching one in
 * JWSchedulerDataObject.LastUpdatedRecord, the method pulls changed documents from subcollections
 * of dataTimestamps, decrypts their JSON and applies them locally, then advances the local
 * timestamp. When the local timestamp is higher and the user has Edit access, newer local items
 * are queued to send again. When the field is missing, every local item is stamped and queued as
 * setup data. Failures are logged to ReceivedDataErrors, not thrown.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using RandomNameGeneratorLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        #region DATA TIMESTAMPS
        /// <summary>
        /// Reconciles locations against the "publicWitnessingLocationsTimestamp" field of snapshot,
        /// taking at most one of three paths: pull when the server is higher, re-queue when the
        /// local mark is higher and the user can edit, or first-time setup when the field or
        /// document is missing. Equal timestamps change nothing. A higher local mark without Edit
        /// access also changes nothing. Exceptions raised inside the try end up as entries in
        /// ReceivedDataErrors, so the returned task completes normally.
        /// </summary>
        private async Task SyncPublicWitnessingLocations(DocumentSnapshot snapshot)
        {
            //UPDATE PUBLIC WITNESSING LOCATIONS INFO IF SERVER IS NEWER
            try
            {
                // A missing document or a missing field both fall to the else branch, which treats
                // the server as holding no location data yet.
                if (snapshot.Exists && snapshot.ContainsField("publicWitnessingLocationsTimestamp"))
                {
                    // The setup branch writes timestamps as 14-digit yyyyMMddHHmmss numbers, in
                    // which numeric order matches time order, so comparing the longs compares
                    // moments. A field that is not an integer makes GetValue throw, which the
                    // general handler below logs.
                    long serverPublicWitnessingLocationsTimestamp = snapshot.GetValue<long>("publicWitnessingLocationsTimestamp");
                    if (serverPublicWitnessingLocationsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp)
                    {
                        // The lower bound is the local mark, not the server value, and it is
                        // strict. With a local mark of 100 and a server value of 150, documents
                        // stamped 101 to 150 are returned. A document stamped exactly 100 counts
                        // as already applied, and one stamped above 150 would also be returned.
                        QuerySnapshot locationsSnapshot = await dataTimestamps.Collection("publicWitnessingLocations")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp)
                            .GetSnapshotAsync();
                        foreach (DocumentSnapshot locationSnapshot in locationsSnapshot.Documents)
                        {
                            // Documents without a "data" field are skipped. Once the local mark
                            // advances, they are not fetched again.
                            if (locationSnapshot.ContainsField("data"))
                            {
                                // The stored string is decrypted before it is deserialized. A
                                // CryptographicException raised here jumps to its handler and
                                // abandons the rest of this pass, deletions included.
                                PublicWitnessingLocation newLocation = JsonConvert.DeserializeObject<PublicWitnessingLocation>(Decrypt(locationSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdatePublicWitnessingLocation(newLocation, true);
                            }
                        }
                        // Deletions live in their own subcollection, and its document IDs are
                        // location IDs. They run after the additions, so a location updated and
                        // then deleted within the same window ends up removed.
                        QuerySnapshot deletedLocationsSnapshot = await dataTimestamps.Collection("publicWitnessingLocationsDeleted")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp)
                            .GetSnapshotAsync();
                        foreach (DocumentSnapshot locationSnapshot in deletedLocationsSnapshot.Documents)
                        {
                            // The document ID must parse as a decimal int. Any other ID throws
                            // FormatException, which stops the loop at that document and leaves
                            // the local mark unchanged.
                            int id = int.Parse(locationSnapshot.Id);
                            JWSchedulerDataObject.RemovePublicWitnessingLocation(id, true);
                        }
                        // The mark advances only after both queries were applied without an
                        // exception. If anything fails earlier, the old mark stays, and the next
                        // sync asks for the same window again.
                        JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp = serverPublicWitnessingLocationsTimestamp;
                    }
                    else if(serverPublicWitnessingLocationsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit)
                    {
                        // Runs only when the local mark is ahead of the server and the user has
                        // Edit access to the public witnessing schedule. Each location whose own
                        // Timestamp exceeds the server value is queued by ID; for example, an item
                        // stamped 160 is queued against a server value of 150, while one stamped
                        // 150 is not. Nothing is fetched or changed locally on this path.
                        List<PublicWitnessingLocation> newerPublicWitnessingLocations = JWSchedulerDataObject.PublicWitnessingLocations
                            .Where(x => x.Timestamp > serverPublicWitnessingLocationsTimestamp).ToList();
                        foreach(PublicWitnessingLocation publicWitnessingLocation in newerPublicWitnessingLocations)
                        {
                            // The fixed FieldsChanged text separates these entries from the
                            // "SETUP" entries queued when the server has no data.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                            {
                                DataID = publicWitnessingLocation.ID.ToString(),
                                Type = SharedDataTypes.PublicWitnessingLocation,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                            });
                        }
                    }
                    
                }
                else
                {
                    // For first-time setup, the new mark is the current UTC time formatted as
                    // yyyyMMddHHmmss and parsed to a long. It is set before the loop so that every
                    // location receives the identical value.
                    JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // Looping over a copied list keeps the loop independent of any change
                    // AddSharedDataToSend might make to the collection.
                    List<PublicWitnessingLocation> publicWitnessingLocationList = JWSchedulerDataObject.PublicWitnessingLocations.ToList();

                    foreach (PublicWitnessingLocation publicWitnessingLocation in publicWitnessingLocationList)
                    {
                        // Each item gets the shared setup mark. A later local-newer check then
                        // picks up only items edited after setup, because an item equal to the
                        // server value is not counted as newer.
                        publicWitnessingLocation.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                        {
                            DataID = publicWitnessingLocation.ID.ToString(),
                            Type = SharedDataTypes.PublicWitnessingLocation,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                        });
                    }
                }
            }
            catch(CryptographicException ce)
            {
                // The description joins the localized label for the location data kind, the
                // could-not-be-decrypted text, and the exception type and message. DataID is local
                // time to the minute, so two errors within one minute get the same DataID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicWitnessingLocation]+ " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ce.GetType() + " " + ce.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
            catch(FormatException fe)
            {
                // Covers a FormatException from any step in the try, including int.Parse of a
                // deletion ID. It is logged with the same decrypt wording as the handler above.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicWitnessingLocation]+ " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fe.GetType() + " " + fe.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
            catch(Exception e)
            {
                // Handles every other exception, such as a failed Firestore query or a non-integer
                // timestamp field, with the generic Error text.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicWitnessingLocation]+ " - " + JWSchedulerDataObject.ProgramUI.Error+ " [" + e.GetType() + " " + e.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
        }
        /// <summary>
        /// Reconciles reservations against "publicWitnessingReservationsTimestamp" using the same
        /// three paths as locations, but server documents are per date rather than per reservation.
        /// Each document ID is a yyyyMMdd date, and its "data" field holds the full list of
        /// reservations for that day. Replacing a day's list is therefore how deletions arrive, and
        /// no deleted-items subcollection is queried.
        /// </summary>
        private async Task SyncPublicWitnessingReservations(DocumentSnapshot snapshot)
        {
            //UPDATE PUBLIC WITNESSING RESERVATIONS INFO IF SERVER IS NEWER
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("publicWitnessingReservationsTimestamp"))
                {
                    long serverPublicWitnessingReservationsTimestamp = snapshot.GetValue<long>("publicWitnessingReservationsTimestamp");
                    if (serverPublicWitnessingReservationsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp)
                    {
                        // Returns every date document stamped after the local mark, with the same
                        // strict lower bound as the location query.
                        QuerySnapshot reservationsSnapshot = await dataTimestamps.Collection("publicWitnessingReservations")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp)
                            .GetSnapshotAsync();
                        foreach (DocumentSnapshot reservationSnapshot in reservationsSnapshot.Documents)
                        {
                            if (reservationSnapshot.ContainsField("data"))
                            {
                                // The payload is deserialized as a list. An empty list clears that
                                // date, because the matching local reservations are removed below
                                // and none are added back.
                                List<PublicWitnessingReservation> newReservation = JsonConvert.DeserializeObject<List<PublicWitnessingReservation>>(Decrypt(reservationSnapshot.GetValue<string>("data")));
                                // Matches local reservations whose calendar date formats to the
                                // document ID, whatever their time of day. ToList copies the
                                // matches first, so removing them does not alter the sequence
                                // being enumerated.
                                foreach (PublicWitnessingReservation publicWitnessingReservation in JWSchedulerDataObject.PublicWitnessingReservations.Where(x => x.Date.Date.ToString("yyyyMMdd") == reservationSnapshot.Id).ToList())
                                {
                                    // The removals must come before the additions. Otherwise,
                                    // reservations dropped on the server for this date would
                                    // survive locally beside the new list.
                                    JWSchedulerDataObject.RemovePublicWitnessingReservation(publicWitnessingReservation.ID, true);
                                }
                                foreach (PublicWitnessingReservation publicWitnessingReservation in newReservation)
                                {
                                    JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(publicWitnessingReservation, true, false);
                                }
                            }
                        }
                        // As with locations, the mark advances only when every returned date
                        // document was applied without an exception.
                        JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp = serverPublicWitnessingReservationsTimestamp;
                    }
                    else if (serverPublicWitnessingReservationsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit)
                    {
                        // Newer local reservations are queued one entry per reservation, but
                        // DataID is the reservation's date. Two newer reservations on the same day
                        // therefore produce two entries with the same DataID.
                        List<PublicWitnessingReservation> newerPublicWitnessingReservations = JWSchedulerDataObject.PublicWitnessingReservations
                            .Where(x => x.Timestamp > serverPublicWitnessingReservationsTimestamp).ToList();
                        foreach (PublicWitnessingReservation publicWitnessingReservation in newerPublicWitnessingReservations)
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                            {
                                DataID = publicWitnessingReservation.Date.ToString("yyyyMMdd"),
                                Type = SharedDataTypes.PublicWitnessingReservation,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                            });
                        }
                    }

                }
                else
                {
                    // Setup mirrors the location case: one UTC yyyyMMddHHmmss mark is set first,
                    // then each reservation is stamped with it and queued under its date.
                    JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    List<PublicWitnessingReservation> publicWitnessingReservationList = JWSchedulerDataObject.PublicWitnessingReservations.ToList();

                    foreach (PublicWitnessingReservation publicWitnessingReservation in publicWitnessingReservationList)
                    {
                        publicWitnessingReservation.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                        {
                            DataID = publicWitnessingReservation.Date.ToString("yyyyMMdd"),
                            Type = SharedDataTypes.PublicWitnessingReservation,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                        });
                    }
                }
            }
            catch(CryptographicException ce)
            {
                // The reservation handlers log in the same way as the location ones, but are
                // labelled with the reservation data kind. The mark is left unchanged, so the next
                // sync retries the same window.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicWitnessingReservation]+ " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ce.GetType() + " " + ce.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
            catch(FormatException fe)
            {
                // Catches a FormatException raised by any step in the reservation pass and reports
                // it with the decrypt wording.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicWitnessingReservation]+ " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fe.GetType() + " " + fe.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
            catch(Exception e)
            {
                // Catches any remaining exception from the reservation pass and reports it with
                // the generic Error text.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublicWitnessingReservation]+ " - " + JWSchedulerDataObject.ProgramUI.Error+ " [" + e.GetType() + " " + e.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
        }
        /// <summary>
        /// Reconciles maintenance tasks against "maintenanceTasksTimestamp", step for step like the
        /// location method. Updates come from "maintenanceTasks" documents carrying a "data" field,
        /// deletions come from "maintenanceTasksDeleted" by integer ID, and the local-newer and
        /// setup branches work the same way. The local-newer branch is gated on
        /// SchedulePublicWitnessingAccess, the same Edit check the other two methods use.
        /// </summary>
        private async Task SyncMaintenanceTasks(DocumentSnapshot snapshot)
        {
            //UPDATE MAINTENANCE TASKS INFO IF SERVER IS NEWER
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("maintenanceTasksTimestamp"))
                {
                    long serverMaintenanceTasksTimestamp = snapshot.GetValue<long>("maintenanceTasksTimestamp");
                    // Only a strictly higher server value triggers a pull. An equal value is
                    // treated as already in step.
                    if (serverMaintenanceTasksTimestamp > JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp)
                    {
                        // Fetches tasks stamped after the local mark. A server value of 150
                        // against a local 100 returns tasks stamped 101 and above.
                        QuerySnapshot tasksSnapshot = await dataTimestamps.Collection("maintenanceTasks")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp)
                            .GetSnapshotAsync();
                        foreach (DocumentSnapshot taskSnapshot in tasksSnapshot.Documents)
                        {
                            if (taskSnapshot.ContainsField("data"))
                            {
                                MaintenanceTask newTask = JsonConvert.DeserializeObject<MaintenanceTask>(Decrypt(taskSnapshot.GetValue<string>("data")));
                                // Each task is decrypted and deserialized from its own document
                                // and applied before any deletion is processed.
                                JWSchedulerDataObject.AddUpdateMaintenanceTask(newTask, true);
                            }
                        }
                        // Deletions are applied after updates, so a task both updated and deleted
                        // in the window ends up removed.
                        QuerySnapshot deletedTasksSnapshot = await dataTimestamps.Collection("maintenanceTasksDeleted")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp)
                            .GetSnapshotAsync();
                        foreach (DocumentSnapshot taskSnapshot in deletedTasksSnapshot.Documents)
                        {
                            // A document ID that is not an integer throws FormatException. The
                            // loop stops there and the mark is not advanced.
                            int id = int.Parse(taskSnapshot.Id);
                            JWSchedulerDataObject.RemoveMaintenanceTask(id, true);
                        }
                        // The local mark moves to the server value only after updates and
                        // deletions both finished without an exception.
                        JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp = serverMaintenanceTasksTimestamp;
                    }
                    else if(serverMaintenanceTasksTimestamp < JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit)
                    {
                        // Runs only with Edit access and a local mark ahead of the server. Tasks
                        // whose Timestamp exceeds the server value are queued by ID, and local
                        // data is left unchanged.
                        List<MaintenanceTask> newerMaintenanceTasks = JWSchedulerDataObject.MaintenanceTasks
                            .Where(x => x.Timestamp > serverMaintenanceTasksTimestamp).ToList();
                        foreach(MaintenanceTask maintenanceTask in newerMaintenanceTasks)
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                            {
                                DataID = maintenanceTask.ID.ToString(),
                                Type = SharedDataTypes.MaintenanceTask,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                            });
                        }
                    }
                    
                }
                else
                {
                    // For setup, the mark is set once from UTC time before the loop, so every task
                    // shares the same value.
                    JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    List<MaintenanceTask> maintenanceTaskList = JWSchedulerDataObject.MaintenanceTasks.ToList();

                    foreach (MaintenanceTask maintenanceTask in maintenanceTaskList)
                    {
                        // Stamping each task with the setup mark means later local-newer checks
                        // pick up only tasks edited after setup.
                        maintenanceTask.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData
                        {
                            DataID = maintenanceTask.ID.ToString(),
                            Type = SharedDataTypes.MaintenanceTask,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                        });
                    }
                }
            }
            catch(CryptographicException ce)
            {
                // A decryption failure in the task pass is logged under the maintenance task
                // label. The rest of the pass is abandoned and the mark is kept.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MaintenanceTask]+ " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ce.GetType() + " " + ce.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
            catch(FormatException fe)
            {
                // A FormatException from any step, such as parsing a deletion ID, is logged with
                // the decrypt wording.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MaintenanceTask]+ " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fe.GetType() + " " + fe.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
            catch(Exception e)
            {
                // Any other exception from the task pass is logged with the generic Error text,
                // and the returned task still completes normally.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MaintenanceTask]+ " - " + JWSchedulerDataObject.ProgramUI.Error+ " [" + e.GetType() + " " + e.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION +" #"+ ProgramConstants.BUILD_VERSION,
                });
            }
        }

        #endregion
    }
}
