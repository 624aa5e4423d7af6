/*
 * Connects to a congregation by exchanging a code for an authentication token, maps the server's
 * result string onto an AppStatus, and builds the Firestore client held in the shared db field
 * when a token comes back. The error text is empty only when a token arrives; every other path,
 * including exceptions, returns a status with explanatory text instead of throwing.
 */
using Firebase.Auth;
using Google.Cloud.Firestore;
using MicroMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Net.Http;
using System.Threading.Tasks;


using HttpMethod = System.Net.Http.HttpMethod;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        #region Connect
        public async Task<(AppStatus status, string error)> Connect(string congregationID, string code)
        {
            string tokenError = "";
            // Starts as Error so an unrecognised result string with no token still reports Error.
            AppStatus appStatus = AppStatus.Error;

            try
            {
                dynamic response;
                (response, tokenError) = await GetAuthenticationToken(code, congregationID);

                // The null-conditional access lets this log run before the null check without
                // throwing.
                Console.WriteLine("  response.result: " + response?.result);

                if (response == null)
                {
                    appStatus = AppStatus.Error;
                    return (appStatus, "AppConnector - Connect() RESPONSE NULL - " + tokenError);
                }

                // These comparisons run on a dynamic value; a result matching no branch leaves the
                // status unchanged.
                if (response.result == "NOT_ENABLED")
                {
                    appStatus = AppStatus.WaitingPIN;
                }
                else if (response.result == "ENABLED")
                {
                    appStatus = AppStatus.Connected;
                }
                else if (response.result == "CODE_MISSING")
                {
                    appStatus = AppStatus.CodeMissing;
                }
                else if (response.result == "CODE_INCORRECT")
                {
                    appStatus = AppStatus.CodeIncorrect;
                }
                else if (response.result == "ERROR")
                {
                    appStatus = AppStatus.Error;
                    return (appStatus, "AppConnector - Connect() RESPONSE ERROR - " + response.errorMessage);
                }

                // Any non-empty token replaces db, whatever status was mapped, so WaitingPIN or
                // CodeIncorrect can still arrive with a new client.
                if (!string.IsNullOrEmpty(response.token))
                {
                    db = CreateFirestoreDbWithToken(response.token,
                                                    this.JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_APP_WEB_API,
                                                    JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_APP_NAME);

                    return (appStatus, "");
                }

                // The mapped status is kept here, so a NOT_ENABLED reply without a token returns
                // WaitingPIN together with this message.
                string Error = $"AppConnector - Connect() RESPONSE TOKEN EMPTY{Environment.NewLine}GetAuthenticationToken() Error: {tokenError}{Environment.NewLine}response.errorMessage: ";
                return (appStatus, Error + response.errorMessage);
            }
            catch (Exception ex)
            {
                // The exception's full string, stack trace included, becomes the message.
                string Error = $"AppConnector - Connect() EXCEPTION: {ex}";

                return (AppStatus.Error, Error);
            }
        }
        #endregion
    }
}
