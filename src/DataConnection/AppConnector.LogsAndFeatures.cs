/*
 * Reads a congregation's stored app logs from Firestore and builds a dynamic object of its app
 * feature settings. GetAppLogs walks every document under the congregation's localLogs collection,
 * decrypts each string in its logs array, deserializes it as a JSON list of AppData and
 * concatenates the results. Both methods read JWSchedulerDataObject.Congregation, so it must be
 * set before either is called.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : MicroMvvm.ObservableObject
    {
        public async System.Threading.Tasks.Task<(AppStatus, string, List<AppData>)> GetAppLogs()
        {
            try
            {
                List<AppData> appDataLogs = new List<AppData>();

                // A null Congregation throws here and is reported through the general catch as an
                // error.
                Query query_AppLogs = db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID).Collection("localLogs");
                var documents_AppLogs = await query_AppLogs.GetSnapshotAsync();
                foreach (DocumentSnapshot document_AppLogs in documents_AppLogs.Documents)
                {
                    // Documents without a logs field are skipped instead of failing the whole
                    // read.
                    if (document_AppLogs.ContainsField("logs"))
                    {
                        var logs = document_AppLogs.GetValue<List<string>>("logs");
                        foreach (string log in logs)
                        {
                            // Each entry decrypts to a JSON array, so one document can add many
                            // items, while one unreadable entry ends the call with an empty list.
                            appDataLogs.AddRange(JsonConvert.DeserializeObject<List<AppData>>(Decrypt(log)));
                        }
                    }
                }

                return (AppStatus.Connected, "", appDataLogs);
            }
            catch (Grpc.Core.RpcException ex)
            {
                // Failures return an empty list rather than null, so callers can iterate without
                // checking the status first.
                return (AppStatus.Error, "GetSharingLogs Rpc Error: " + ex.Message, new List<AppData>());
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "GetSharingLogs General Error: " + ex.Message, new List<AppData>());
            }
        }

        private ExpandoObject CreateCongregationFeaturesObject()
        {
            dynamic features = new ExpandoObject();
            features.f1 = JWSchedulerDataObject.Congregation.AllowAppSubmitReport;
            features.f2 = JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage;
            // f2text is added only when the message is shown, so readers must treat it as
            // optional.
            if (JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage)
                features.f2text = JWSchedulerDataObject.Congregation.AppAllowDataProcessingMessage;
            features.f4 = JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation;
            // A contact type of 1 gives true, and any other value, such as 0 or 2, gives false.
            features.f5 = JWSchedulerDataObject.Congregation.AppShowPublisherContactInformationType == 1;
            features.f6 = JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory;
            features.f11 = JWSchedulerDataObject.Congregation.AppShowPublicWitnessing;
            features.f7 = JWSchedulerDataObject.Congregation.AppAllowAwayPeriods;
            features.f8 = JWSchedulerDataObject.Congregation.AppAllowTerritoryAssignments;
            features.f10 = JWSchedulerDataObject.Congregation.AppAllowLiteratureRequests;
            features.f9 = JWSchedulerDataObject.Congregation.AppShowCLMTimingOnSchedule;
            features.isSmpl = JWSchedulerDataObject.Congregation.Sample;
            return features;
        }
    }
}
