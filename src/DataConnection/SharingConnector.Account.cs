/*
 * Removes a congregation's shared data through region-specific cloud functions and Firestore,
 * resends verification codes, emails elders, reads encrypted sharing logs, and builds request
 * tokens and cipher keys. Most network methods set SharingStatus to Connecting, do their work,
 * then set Connected; on failure they choose InternetError or ConnectionError from the exception
 * text and store it in ErrorMessage instead of rethrowing. The Firestore location depends on
 * SharingServerRegion: 7 or above uses collection "c" keyed by a hash of the congregation ID, and
 * lower values use "congs" keyed by the raw ID. Encrypt and Decrypt share a key built from
 * _congregationID, a config code and either TransferKey or AuthenticationKey.
 */
using Firebase.Auth;
using Flurl.Http;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Grpc.Core;
using MicroMvvm;
using MimeKit;
using Firebase.Storage;
using Newtonsoft.Json;
using RandomNameGeneratorLibrary;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        public async Task RemoveData(string congregationID)
        {
            try
            {
                SharingStatus = SharingStatusTypes.Connecting;

                // The server-side recursive delete runs only for IDs matching the regex; otherwise
                // the method goes straight to clearing the log documents. The parameter is used
                // only here; the Firestore paths below use the current congregation's ID.
                if (ProgramConstants.CONGREGATION_ID_REGEX.IsMatch(congregationID))
                {
                    // The host prefix comes from the region whose ID equals the configured region;
                    // if none matches, the null prefix leaves the URL as only
                    // ".cloudfunctions.net/recursiveDelete". The request carries the Firebase
                    // bearer token.
                    await (JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.CloudFunction + ".cloudfunctions.net/recursiveDelete")
                        .WithHeader("Content-Type", "application/json; charset=utf-8").WithOAuthBearerToken(firebaseAuth.FirebaseToken).PostJsonAsync(new { congregationID = congregationID }).ReceiveString();
                }

                Google.Cloud.Firestore.WriteBatch batch = db.StartBatch();

                // Regions 7 and above keep congregation data under "c" with a hashed ID, and lower
                // regions under "congs" with the plain ID. The same test recurs in every Firestore
                // lookup below, so both branches must change together.
                var persLogs = JWSchedulerDataObject.Settings.SharingServerRegion >= 7 ?
                    await db.Collection("c").Document(HelperMethods.GetCongregationIDHash(JWSchedulerDataObject.Congregation.ID)).Collection("sharingLogs").GetSnapshotAsync() :
                    await db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID).Collection("sharingLogs").GetSnapshotAsync();

                // Every log document is queued in one batch, and nothing is deleted until the
                // commit below.
                foreach (DocumentSnapshot doc in persLogs.Documents) { batch.Delete(doc.Reference); }

                await batch.CommitAsync();

                SharingStatus = SharingStatusTypes.Connected;
            }
            catch (RpcException rpcEx)
            {
                // The category is chosen by inspecting the exception's text, not its type. The
                // full text is kept in ErrorMessage for display.
                if (HelperMethods.IsInternetError(rpcEx.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "RemoveData Rpc Error: " + rpcEx.ToString();
            }
            catch (Exception ex)
            {
                if (HelperMethods.IsInternetError(ex.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;
                ErrorMessage = "RemoveData General Error: " + ex.ToString();
            }
        }

        public async Task RemoveCongregation()
        {
            try
            {
                SharingStatus = SharingStatusTypes.Connecting;
                // RemoveData catches all of its own exceptions, so this await does not throw. The
                // steps below still run if it fails, and they overwrite the status it set.
                await RemoveData(JWSchedulerDataObject.Congregation.ID);

                Google.Cloud.Firestore.WriteBatch batch = db.StartBatch();

                var sharedMembers = JWSchedulerDataObject.Settings.SharingServerRegion >= 7 ?
                    await db.Collection("c").Document(HelperMethods.GetCongregationIDHash(JWSchedulerDataObject.Congregation.ID)).Collection("sharedMembers").GetSnapshotAsync() :
                    await db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID).Collection("sharedMembers").GetSnapshotAsync();

                // The member documents are queued for deletion in the same batch as the
                // congregation update below, so both take effect together on commit.
                foreach (DocumentSnapshot doc in sharedMembers.Documents) { batch.Delete(doc.Reference); }

                DocumentReference CongregationDoc = JWSchedulerDataObject.Settings.SharingServerRegion >= 7 ?
                    db.Collection("c").Document(HelperMethods.GetCongregationIDHash(JWSchedulerDataObject.Congregation.ID)) :
                    db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID);

                // The congregation document is kept, not deleted: its code is emptied,
                // lastAccessed is stamped in UTC and deleted is set to true.
                var data = new Dictionary<string, object>
                {
                    { "code", "" },
                    { "lastAccessed", DateTime.UtcNow },
                    { "deleted", true }
                };

                // MergeAll writes only these three fields and leaves any other fields on the
                // document as they are.
                batch.Set(CongregationDoc, data, SetOptions.MergeAll);

                await batch.CommitAsync();

                SharingStatus = SharingStatusTypes.Connected;
            }
            catch (RpcException rpcEx)
            {
                if (HelperMethods.IsInternetError(rpcEx.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "RemoveCongregation Rpc Error: " + rpcEx.ToString();
            }
            catch (Exception ex)
            {
                if (HelperMethods.IsInternetError(ex.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;
                ErrorMessage = "RemoveCongregation General Error: " + ex.ToString();
            }
        }

        public async Task ResendVerificationCode(string congregationID)
        {
            // The token is built outside the try, so an error here, such as a null Email, reaches
            // the caller instead of setting SharingStatus. It holds the congregation ID and the
            // lowercased, trimmed email joined by the delimiter.
            string requestToken = TokenGenerator.Encrypt(congregationID + ProgramConstants.TOKEN_DELIMITER + JWSchedulerDataObject.Settings.Email.ToLower().Trim(), JWSchedulerDataObject.Config.SHARING_TOKEN_CODE);

            try
            {
                // Unlike the other calls, this request sends no bearer token; the encrypted token
                // is the only payload. This method never sets Connecting or Connected, so only
                // failures change SharingStatus.
                await (JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.CloudFunction + ".cloudfunctions.net/resendVerificationCode")
                    .WithHeader("Content-Type", "application/json; charset=utf-8").PostJsonAsync(new { data = requestToken }).ReceiveJson();
            }
            catch (RpcException rpcEx)
            {
                if (HelperMethods.IsInternetError(rpcEx.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "ResendVerificationCode Rpc Error: " + rpcEx.ToString();
            }
            catch (Exception ex)
            {
                if (HelperMethods.IsInternetError(ex.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "ResendVerificationCode General Error: " + ex.ToString();
            }
        }

        public async Task EmailAllElders(string message, string user, string region)
        {
            try
            {
                SharingStatus = SharingStatusTypes.Connecting;
                CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;

                // The message, user and region are sent with the current congregation's ID, not
                // with an ID passed by the caller.
                await (JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.CloudFunction + ".cloudfunctions.net/emailAllElders2")
                    .WithHeader("Content-Type", "application/json; charset=utf-8")
                    .WithOAuthBearerToken(firebaseAuth.FirebaseToken).PostJsonAsync(new {
                        congregationID = JWSchedulerDataObject.Congregation.ID, message = message, user = user, region = region
                    }).ReceiveJson();

                SharingStatus = SharingStatusTypes.Connected;
            }
            catch (RpcException rpcEx)
            {
                if (HelperMethods.IsInternetError(rpcEx.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "EmailAllElders Rpc Error: " + rpcEx.ToString();
            }
            catch (Exception ex)
            {
                if (HelperMethods.IsInternetError(ex.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "EmailAllElders General Error: " + ex.ToString();
            }
        }

        public async Task<List<SharedData>> GetSharingLogs()
        {
            try
            {
                SharingStatus = SharingStatusTypes.Connecting;
                CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;

                List<SharedData> sharingLogs = new List<SharedData>();
                // Each log document may hold a "logs" field: a list of encrypted strings, each of
                // which decrypts to a JSON array of SharedData.
                var logsDocs = JWSchedulerDataObject.Settings.SharingServerRegion >= 7 ?
                    await db.Collection("c").Document(HelperMethods.GetCongregationIDHash(JWSchedulerDataObject.Congregation.ID)).Collection("sharingLogs").GetSnapshotAsync() :
                    await db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID).Collection("sharingLogs").GetSnapshotAsync();

                foreach (DocumentSnapshot doc in logsDocs.Documents)
                {
                    List<string> returnData = new List<string>();
                    if (doc.ContainsField("logs"))
                        returnData = doc.GetValue<List<string>>("logs");

                    // GetValue can yield null when the field exists but holds null, so this guard
                    // is needed as well as the ContainsField check.
                    if (returnData == null) { continue; }

                    foreach (var docData in returnData)
                    {
                        // Failures are isolated per string. For example, if a document's logs are
                        // ["A","B"], A decrypts to [x, null, y] and B fails to decrypt, then x and
                        // y are added and B is skipped without affecting the status.
                        try
                        {
                            List<SharedData> sharedData = JsonConvert.DeserializeObject<List<SharedData>>(Decrypt(docData));
                            if(sharedData == null) { continue; }

                            foreach (var data in sharedData)
                            {
                                if (data == null) { continue; }
                                sharingLogs.Add(data);
                            }
                        }
                        catch (Exception) { continue; }
                    }
                }

                SharingStatus = SharingStatusTypes.Connected;
                return sharingLogs;
            }
            catch (RpcException rpcEx)
            {
                if (HelperMethods.IsInternetError(rpcEx.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "GetSharingLogs Rpc Error: " + rpcEx.ToString();
                // Callers get an empty list on failure rather than null, and they must read
                // SharingStatus or ErrorMessage to tell an error from a congregation with no logs.
                return new List<SharedData>();
            }
            catch (Exception ex)
            {
                if (HelperMethods.IsInternetError(ex.ToString()))
                    SharingStatus = SharingStatusTypes.InternetError;
                else
                    SharingStatus = SharingStatusTypes.ConnectionError;

                ErrorMessage = "GetSharingLogs General Error: " + ex.ToString();
                return new List<SharedData>();
            }
        }

        /// <summary>
        /// Only the error flag binding is refreshed here. RefreshSharingStatus also refreshes the
        /// icon and connection bindings.
        /// </summary>
        public void UpdateSharingStatus()
        {
            RaisePropertyChanged("CongregationSharingHasError");
        }
        void RefreshSharingStatus()
        {
            RaisePropertyChanged("ShowSharingIcon");
            RaisePropertyChanged("ShowSharingConnectingIcon");
            RaisePropertyChanged("CongregationSharingHasError");
            RaisePropertyChanged("IsNotConnected");
        }

        /// <summary>
        /// The fields are joined in this order: congregation ID, authentication key, lowercased and
        /// trimmed email, verification token, the code with spaces removed (so "12 34" becomes
        /// "1234") and the program version. The result is encrypted with SHARING_TOKEN_CODE, and a
        /// receiver would split on TOKEN_DELIMITER, so the order matters.
        /// </summary>
        private string CreateRequestToken(string congregationID, string verificationCode)
        {
            return TokenGenerator.Encrypt(congregationID + ProgramConstants.TOKEN_DELIMITER +
                JWSchedulerDataObject.Settings.AuthenticationKey + ProgramConstants.TOKEN_DELIMITER +
                JWSchedulerDataObject.Settings.Email.ToLower().Trim() + ProgramConstants.TOKEN_DELIMITER +
                JWSchedulerDataObject.Settings.VerificationToken + ProgramConstants.TOKEN_DELIMITER +
                verificationCode.Replace(" ", "") + ProgramConstants.TOKEN_DELIMITER + ProgramConstants.PROGRAM_VERSION, JWSchedulerDataObject.Config.SHARING_TOKEN_CODE);
        }

        /// <summary>
        /// Blank input returns an empty string without encrypting. When TransferKey is set it is
        /// preferred over AuthenticationKey, and either one is appended to _congregationID and
        /// SC_CODE to form the key.
        /// </summary>
        private string Encrypt(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return ""; }
            if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.TransferKey))
            {
                return StringCipher.Encrypt(text, _congregationID + JWSchedulerDataObject.Config.SC_CODE + JWSchedulerDataObject.Settings.TransferKey);
            }
            else
            {
                return StringCipher.Encrypt(text, _congregationID + JWSchedulerDataObject.Config.SC_CODE + JWSchedulerDataObject.Settings.AuthenticationKey);
            }
        }

        /// <summary>
        /// Decryption tries the key Encrypt would currently choose and then the other key, so text
        /// encrypted under either key can still be read. If both attempts throw, the second
        /// exception reaches the caller; in GetSharingLogs that is absorbed by the per-entry catch.
        /// </summary>
        private string Decrypt(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return ""; }
            string decrypted;
            if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Settings.TransferKey))
            {
                try
                {
                    decrypted = StringCipher.Decrypt(text, _congregationID + JWSchedulerDataObject.Config.SC_CODE + JWSchedulerDataObject.Settings.TransferKey);
                }
                catch
                {
                    decrypted = StringCipher.Decrypt(text, _congregationID + JWSchedulerDataObject.Config.SC_CODE + JWSchedulerDataObject.Settings.AuthenticationKey);
                }
            }
            else
            {
                try
                {
                    decrypted = StringCipher.Decrypt(text, _congregationID + JWSchedulerDataObject.Config.SC_CODE + JWSchedulerDataObject.Settings.AuthenticationKey);
                }
                catch
                {
                    decrypted = StringCipher.Decrypt(text, _congregationID + JWSchedulerDataObject.Config.SC_CODE + JWSchedulerDataObject.Settings.TransferKey);
                }
            }

            return decrypted;
        }

        private void ShowExceptionMessage(Exception ex)
        {
            StackTrace t = new StackTrace(ex, true);
            // The line number comes from the last frame of the exception's trace, which is the
            // outermost method it passed through. It is 0 when no debug symbol information is
            // available.
            int line = t.GetFrame(t.FrameCount - 1).GetFileLineNumber();

            // Dispatcher.Invoke runs the dialog on the UI thread and blocks the calling thread
            // until the dialog closes. The message always begins with the
            // ReceiveSharedPersonObjects() label, whichever method called this.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CustomErrorLargeView errorLargeView = new CustomErrorLargeView($"ReceiveSharedPersonObjects() - Line: " + line + "" + Environment.NewLine + ex.ToString())
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };
                errorLargeView.ShowDialog();
            });
        }


    }
}
