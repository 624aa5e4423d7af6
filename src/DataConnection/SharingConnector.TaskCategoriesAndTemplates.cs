/*
 * Pulls three kinds of shared records (maintenance task categories, COVisitActivity entries and
 * email templates) from the Firestore collections under dataTimestamps and merges them into
 * JWSchedulerDataObject. Each method reads a per-kind timestamp field from the passed snapshot and
 * compares it with the matching field of LastUpdatedRecord. If the server is newer, it fetches the
 * changed documents, decrypts and deserializes them, and applies them locally. If the server is
 * older, it queues local items for sending. If the field is absent, it stamps every local item and
 * queues it all as SETUP. Failures are logged to ReceivedDataErrors rather than thrown, so callers
 * never see an exception from these methods.
 */
#region Using Statements
using Google.Apis.Gmail.v1;
using Google.Apis.Services;
using Google.Cloud.Firestore;
using Google.Protobuf.WellKnownTypes;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using MimeKit;
using MimeKit.Utils;
using Newtonsoft.Json;
using RandomNameGeneratorLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
#endregion

namespace JW_Scheduler.DataConnection
{
  #region ============= SHARING CONNECTOR =============
  public partial class SharingConnector : ObservableObject
  {
    /// <summary>
    /// The snapshot must hold the maintenanceTaskCategoriesTimestamp field. Timestamps on both
    /// sides are longs built from UTC digits in yyyyMMddHHmmss form, so numeric order matches time
    /// order as long as every value has fourteen digits.
    /// </summary>
    private async Task SyncMaintenanceTaskCategories(DocumentSnapshot snapshot)
    {
      // The catches below log CryptographicException and FormatException under the
      // could-not-be-decrypted text and anything else under the generic error text. Either way the
      // local timestamp is not advanced when an exception is thrown before it is assigned.
      try
      {
        // A missing document or missing field falls to the else branch, which treats this as
        // first-time setup for this kind.
        if (snapshot.Exists && snapshot.ContainsField("maintenanceTaskCategoriesTimestamp"))
        {
          long serverMaintenanceTaskCategoriesTimestamp = snapshot.GetValue<long>("maintenanceTaskCategoriesTimestamp");

          // Only a strictly greater server value triggers a download; equal values mean the two
          // sides agree and nothing is done.
          if (serverMaintenanceTaskCategoriesTimestamp > this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp)
          {
            // The filter uses the local timestamp before it is overwritten below, so only
            // documents changed since the last successful sync are returned. Reversing that order
            // would skip them.
            QuerySnapshot querySnapshot = await this.dataTimestamps.Collection("maintenanceTaskCategories").WhereGreaterThan("timestamp", this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp).GetSnapshotAsync();

            foreach (var document in querySnapshot.Documents)
            {
              // Documents without a data field are skipped silently.
              if (document.ContainsField("data"))
              {
                // Decrypt runs before JSON parsing. A decryption failure or malformed payload
                // throws, which ends the whole sync for this kind at this point.
                MaintenanceTaskCategory maintenanceTaskCategory = JsonConvert.DeserializeObject<MaintenanceTaskCategory>(Decrypt(document.GetValue<string>("data")));
                // Items are upserted by the data object. Every add and remove call in this file
                // passes the same true argument.
                this.JWSchedulerDataObject.AddUpdateMaintenanceTaskCategory(maintenanceTaskCategory, true);
              }
            }

            // Deletions live in a separate collection whose document Ids are the integer IDs of
            // removed categories, filtered by the same local timestamp.
            QuerySnapshot querySnapshotDeleted = await this.dataTimestamps.Collection("maintenanceTaskCategoriesDeleted").WhereGreaterThan("timestamp", this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp).GetSnapshotAsync();

            foreach (var document in querySnapshotDeleted.Documents)
            {
              // A non-numeric Id makes int.Parse throw FormatException. That is then logged with
              // the could-not-be-decrypted message.
              int key = int.Parse(document.Id);
              this.JWSchedulerDataObject.RemoveMaintenanceTaskCategory(key, true);
            }

            // Set only after both queries and all updates and removals finish. A failure partway
            // leaves the old value, so the next sync fetches the same documents again and
            // reapplies them through the upsert.
            this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = serverMaintenanceTaskCategoriesTimestamp;
          }
          else if (serverMaintenanceTaskCategoriesTimestamp < this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp && this.JWSchedulerDataObject.UserAccess.SchedulePublicWitnessingAccess == ViewAccessTypes.Edit)
          {
            // This branch runs only when the user has Edit rights on
            // SchedulePublicWitnessingAccess. Local categories stamped later than the server value
            // are queued for sending, with a FieldsChanged note marking the mismatch.
            foreach (var maintenanceTaskCategory in this.JWSchedulerDataObject.MaintenanceTaskCategories.Where(x => x.Timestamp > serverMaintenanceTaskCategoriesTimestamp))
              this.JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = maintenanceTaskCategory.ID.ToString(), Type = SharedDataTypes.MaintenanceTaskCategory, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
          }
        }
        else
        {
          // Example: a UTC time of 13:05:09 on a given day yields the fourteen digits of that day
          // followed by 130509, parsed as one long.
          this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

          // ToList iterates over a copy, so the data object may change the collection while
          // entries are queued.
          foreach (MaintenanceTaskCategory maintenanceTaskCategory in this.JWSchedulerDataObject.MaintenanceTaskCategories.ToList())
          {
            // Every local category gets the same setup timestamp, so a later server comparison
            // treats them as one batch.
            maintenanceTaskCategory.Timestamp = this.JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp;
            // Each category is queued with FieldsChanged set to SETUP, so the whole local set is
            // offered for sending.
            this.JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = maintenanceTaskCategory.ID.ToString(), Type = SharedDataTypes.MaintenanceTaskCategory, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
          }
        }
      }
      catch (CryptographicException e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MaintenanceTaskCategory] + " - " + this.JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
      catch (FormatException e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MaintenanceTaskCategory] + " - " + this.JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
      catch (Exception e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MaintenanceTaskCategory] + " - " + this.JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
    }

    /// <summary>
    /// This follows the same three-way flow as the category sync, but with
    /// cOVisitActivitiesTimestamp and ScheduleCircuitOverseerAccess. Each server document holds a
    /// whole list of activities for one day rather than a single record, and there is no separate
    /// deleted collection.
    /// </summary>
    private async Task SyncCOVisitActivities(DocumentSnapshot snapshot)
    {
      try
      {
        if (snapshot.Exists && snapshot.ContainsField("cOVisitActivitiesTimestamp"))
        {
          // A missing field is handled by the else branch; a present field of a non-integer type
          // throws inside GetValue and is caught below.
          long serverLastUpdated = snapshot.GetValue<long>("cOVisitActivitiesTimestamp");

          if (serverLastUpdated > this.JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp)
          {
            // The query runs before the local timestamp is replaced below, for the same ordering
            // reason as in the category sync.
            QuerySnapshot querySnapshot = await this.dataTimestamps.Collection("cOVisitActivities").WhereGreaterThan("timestamp", this.JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp).GetSnapshotAsync();

            foreach (var document in querySnapshot.Documents)
            {
              if (document.ContainsField("data"))
              {
                // The payload deserializes to a list. An empty list is valid and, after the
                // removal step, leaves that day with no activities.
                var cOVisitActivities = JsonConvert.DeserializeObject<List<COVisitActivity>>(Decrypt(document.GetValue<string>("data")));

                // The document Id is the day as eight digits in yyyyMMdd form. Every local
                // activity on that day is removed before the server list is added, so the server
                // list replaces the day wholesale. ToList is required because removal changes the
                // collection being filtered.
                foreach (COVisitActivity cOVisitActivity in this.JWSchedulerDataObject.COVisitActivities.Where(x => x.Date.ToString("yyyyMMdd") == document.Id).ToList())
                  this.JWSchedulerDataObject.RemoveCOVisitActivity(cOVisitActivity.ID, true);

                // The activities are added back from the server copy after the day was cleared
                // above, so entries that exist only locally for that day are gone.
                foreach (COVisitActivity cOVisitActivity in cOVisitActivities)
                  this.JWSchedulerDataObject.AddUpdateCOVisitActivity(cOVisitActivity, true);
              }
            }

            // Advanced only after every returned day has been replaced without an exception.
            this.JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp = serverLastUpdated;
          }
          else if (serverLastUpdated < this.JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp && this.JWSchedulerDataObject.UserAccess.ScheduleCircuitOverseerAccess == ViewAccessTypes.Edit)
          {
            // DataID is the day rather than the activity ID, matching how server documents are
            // keyed. Several activities on one day therefore produce entries with the same DataID.
            foreach (var cOVisitActivity in this.JWSchedulerDataObject.COVisitActivities.Where(x => x.Timestamp > serverLastUpdated).ToList())
              this.JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = cOVisitActivity.Date.ToString("yyyyMMdd"), Type = SharedDataTypes.COVisitActivity, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
          }
        }
        else
        {
          // Same fourteen-digit UTC stamp as the category setup branch.
          this.JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

          // ToList copies the collection before each activity is stamped and queued.
          foreach (COVisitActivity cOVisitActivity in this.JWSchedulerDataObject.COVisitActivities.ToList())
          {
            cOVisitActivity.Timestamp = this.JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp;
            // The day key is used as DataID here too, so setup queues one entry per activity,
            // keyed by its day.
            this.JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = cOVisitActivity.Date.ToString("yyyyMMdd"), Type = SharedDataTypes.COVisitActivity, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
          }
        }
      }
      catch (CryptographicException e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.COVisitActivity] + " - " + this.JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
      catch (FormatException e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.COVisitActivity] + " - " + this.JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
      catch (Exception e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.COVisitActivity] + " - " + this.JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
    }

    /// <summary>
    /// This follows the same flow as the category sync, using emailTemplatesTimestamp and the
    /// emailTemplates and emailTemplatesDeleted collections, with integer template IDs as keys.
    /// </summary>
    private async Task SyncEmailTemplates(DocumentSnapshot snapshot)
    {
      try
      {
        if (snapshot.Exists && snapshot.ContainsField("emailTemplatesTimestamp"))
        {
          long serverLastUpdated = snapshot.GetValue<long>("emailTemplatesTimestamp");

          // Equal timestamps do nothing. Only a strictly newer server value downloads changes.
          if (serverLastUpdated > this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp)
          {
            QuerySnapshot querySnapshot = await this.dataTimestamps.Collection("emailTemplates").WhereGreaterThan("timestamp", this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp).GetSnapshotAsync();

            foreach (var document in querySnapshot.Documents)
            {
              if (document.ContainsField("data"))
              {
                // The decrypted JSON holds one template per document, which is upserted by its own
                // ID.
                EmailTemplate emailTemplate = JsonConvert.DeserializeObject<EmailTemplate>(Decrypt(document.GetValue<string>("data")));
                this.JWSchedulerDataObject.AddUpdateEmailTemplate(emailTemplate, true);
              }
            }

            // Deleted template IDs come from document Ids in a parallel collection, filtered by
            // the still-unchanged local timestamp.
            QuerySnapshot querySnapshotDeleted = await this.dataTimestamps.Collection("emailTemplatesDeleted").WhereGreaterThan("timestamp", this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp).GetSnapshotAsync();

            foreach (var document in querySnapshotDeleted.Documents)
            {
              // A non-numeric Id throws FormatException and stops the remaining deletions; the
              // local timestamp then stays at its old value.
              int key = int.Parse(document.Id);
              this.JWSchedulerDataObject.RemoveEmailTemplate(key, true);
            }

            this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp = serverLastUpdated;
          }
          else if (serverLastUpdated < this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp)
          {
            foreach (var emailTemplate in this.JWSchedulerDataObject.EmailTemplates.Where(x => x.Timestamp > serverLastUpdated))
              this.JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = emailTemplate.ID.ToString(), Type = SharedDataTypes.EmailTemplate, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
          }
        }
        else
        {
          // First-time setup: the local stamp becomes the current UTC time as a fourteen-digit
          // long.
          this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

          foreach (EmailTemplate emailTemplate in this.JWSchedulerDataObject.EmailTemplates.ToList())
          {
            emailTemplate.Timestamp = this.JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp;
            // All templates are queued as SETUP after receiving the setup timestamp on the line
            // above.
            this.JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = emailTemplate.ID.ToString(), Type = SharedDataTypes.EmailTemplate, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
          }
        }
      }
      catch (CryptographicException e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.EmailTemplate] + " - " + this.JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
      catch (FormatException e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.EmailTemplate] + " - " + this.JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
      catch (Exception e) { this.JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = this.JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.EmailTemplate] + " - " + this.JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType()?.ToString() + " " + e.Message + "]", SharedPersonID = this.JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION }); }
    }
  }
  #endregion
}
