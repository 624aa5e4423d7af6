/*
 * Posts JSON to remote HTTP functions with Flurl and turns each outcome into a tuple instead of
 * letting exceptions escape. GetAuthenticationToken sends the congregation ID, a hashed pin and
 * the shared person ID, and returns the parsed response. SendNotifications sends device tokens and
 * a title, then maps the reply to an AppStatus.
 */
using Flurl.Http;
using Google.Apis.Gmail.v1.Data;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using MimeKit;
using MimeKit.Text;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Activation;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector: ObservableObject
    {
        private async Task<(dynamic Result, string Message)> GetAuthenticationToken(string pin, string congID)
        {
            try
            {
                // An empty pin is sent as an empty string; otherwise the body holds SHA-256 of
                // (SHA-256 of congID followed by the pin), so the raw pin is not included.
                var callBody = new
                {
                    appCongregationID = congID,
                    pin = pin == "" ? "" : HelperMethods.ComputeSha256Hash(HelperMethods.ComputeSha256Hash(congID) + pin),
                    queryPersonID = JWSchedulerDataObject.Settings.SharedPersonID
                };
                // Flurl throws on non-success status codes and network failures, so those land in
                // the catch below.
                var response = await "https://app-functions.example/verifyDesktop".WithHeader("Content-Type", "application/json; charset=utf-8").PostJsonAsync(callBody).ReceiveJson();
                return (response, "");
            }
            catch (Exception ex)
            {
                // Callers must check Result for null before using it.
                return (null, "GetAuthenticationToken: " + ex.Message);
            }
        }

      

        private async Task<(AppStatus AppStatus, string Message, IDictionary<string, object> messageIds)> SendNotifications(string[] tokens, Notification notification)
        {
            try
            {
                // A null tokens array or notification throws here and is reported as a local
                // error.
                var callBody = new
                {
                    appCode = JWSchedulerDataObject.Config.SEND_NOTIFICATION_CODE,
                    notificationTitle = notification.Title,
                    tokens = tokens.ToArray()
                };

                //calls the function
                var call = await JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_APP_SEND_NOTIFICATIONS_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8").PostJsonAsync(callBody).ReceiveJson();

                // Any result other than "OK" is treated as a server-side failure carrying the
                // server's errorMessage.
                if (call.result == "OK")
                {
                    // If sendToDeviceResult is not a dictionary, the cast throws and the call
                    // becomes AppStatus.Error.
                    return (AppStatus.Success, "", (IDictionary<string, object>)call.sendToDeviceResult);
                }
                else
                {
                    return (AppStatus.ServerError, "SendNotifications Server Error: " + call.errorMessage, null);
                }
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "SendNotifications Local Error: " + ex.Message, null);
            }
        }
    }
}
