/*
 * Builds an authenticated Firestore connection for diagnostics and uploads a usage report, plus
 * optional feedback, taken from the shared JWSchedulerDataObject. CreateDiagnosticsConnectionAsync
 * must run first. It posts an encrypted token built from the install GUID and config codes to a
 * cloud function, then signs in to Firebase with the custom token it gets back. It stores both the
 * sign-in (firebaseAuth) and the database handle (db). CheckCongregationIDAsync depends on
 * firebaseAuth and SendDiagnostics on db; while either is null they return false and true
 * respectively, without any network call. The constructor starts fetching a server time that sets
 * the monthly report collection names and the upload timestamps.
 */
using Firebase.Auth;
using Flurl.Http;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Grpc.Core;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public class DiagnosticsSender
    {
        /// <summary>
        /// Shared application state; the methods read settings and config from it, and
        /// SendDiagnostics writes into its DiagnosticsReport object.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Null until CreateFirestoreDbWithToken succeeds; SendDiagnostics sends nothing while it
        /// stays null.
        /// </summary>
        private FirestoreDb db = null;
        /// <summary>
        /// Set by the custom-token sign-in, and replaced by the gRPC interceptor whenever it
        /// refreshes an expired token.
        /// </summary>
        private FirebaseAuthLink firebaseAuth = null;
        /// <summary>
        /// Timestamp for uploads and the source of the year-month collection names; filled
        /// asynchronously by SetInternetTime.
        /// </summary>
        private DateTime internetTime;

        public DiagnosticsSender(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
            // Started without being awaited, so the constructor returns at once and internetTime
            // keeps its default value until the HTTP response arrives or the fallback runs.
            SetInternetTime();
        }

        /// <summary>
        /// Creates a connection to the diagnostics database.
        /// </summary>
        public async Task CreateDiagnosticsConnectionAsync()
        {
            // Every failure is swallowed, so callers can only tell that the connection worked by
            // later calls actually sending data.
            try
            {
                // The plain text is the install GUID and DIAG_CODE joined by TOKEN_DELIMITER,
                // encrypted with DIAG_TOKEN_CODE as the key.
                string encryptedToken = TokenGenerator.Encrypt(JWSchedulerDataObject.Settings.GUID + ProgramConstants.TOKEN_DELIMITER + JWSchedulerDataObject.Config.DIAG_CODE, JWSchedulerDataObject.Config.DIAG_TOKEN_CODE);
                dynamic result = await GetDiagnosticsAuthenticationToken(encryptedToken);
                // On failure the helper returns an empty string, not null; reading .token on a
                // string throws a binder exception that the catch below swallows, which leaves db
                // null.
                if (result != null && !string.IsNullOrWhiteSpace(result.token))
                {
                    string token = (string)result.token;
                    // Can still yield null if sign-in or client creation fails.
                    db = CreateFirestoreDbWithToken(token);
                }
            }
            catch (RpcException)
            {
                //ignore
            }
            catch (Exception)
            {
                //ignore
            }
        }

        /// <summary>
        /// Creates and returns a diagnostics database connection using the token. Returns null if connection cannot be established.
        /// </summary>
        /// <param name="token">Diagnostics authentication token</param>
        private FirestoreDb CreateFirestoreDbWithToken(string token)
        {
            try
            {
                FirebaseAuthProvider authProvider = new FirebaseAuthProvider(new FirebaseConfig(JWSchedulerDataObject.Config.FIREBASE_JWS_DIAGNOSTICS_WEB_API));
                // Blocks on the sign-in; a failure arrives wrapped in an AggregateException and
                // lands in the general catch.
                firebaseAuth = authProvider.SignInWithCustomTokenAsync(token).Result;
                // The interceptor runs before each gRPC call, so every Firestore request carries
                // the current Firebase ID token.
                CallCredentials credential = CallCredentials.FromInterceptor(
                    async (context, metadata) =>
                    {
                        // The refreshed link is stored back in the field, so later calls and
                        // CheckCongregationIDAsync see the new token.
                        if (firebaseAuth.IsExpired())
                            firebaseAuth = await firebaseAuth.GetFreshAuthAsync();
                        // With no token, the call goes ahead with its metadata left as it was.
                        if (string.IsNullOrEmpty(firebaseAuth.FirebaseToken))
                            return;
                        // Clearing first keeps the metadata to a single authorization entry.
                        metadata.Clear();
                        metadata.Add("authorization", "Bearer " + firebaseAuth.FirebaseToken);
                    }
                );

                // Combines TLS with the per-call token, so the bearer header is sent over an
                // encrypted channel.
                var channelCredentials = ChannelCredentials.Create(new SslCredentials(), credential);
                FirestoreClientBuilder builder = new FirestoreClientBuilder
                {
                    ChannelCredentials = channelCredentials
                };
                // The database is opened in the project named in config, using the client built
                // with these credentials.
                return FirestoreDb.Create(JWSchedulerDataObject.Config.FIREBASE_JWS_DIAGNOSTICS_NAME, builder.Build());
            }
            catch (RpcException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Attempts to connect to the diagnostics google cloud function to get an authentication token.
        /// </summary>
        /// <param name="requestToken">JWScheduler unique id and unique Diag Code token</param>
        private async Task<dynamic> GetDiagnosticsAuthenticationToken(string requestToken)
        {
            try
            {
                // Posts {token: requestToken} as JSON and parses the reply into a dynamic object;
                // the caller expects a token property on it.
                return await JWSchedulerDataObject.Config.FIREBASE_JWS_DIAGNOSTICS_AUTH_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8")
                                           .PostJsonAsync(new { token = requestToken })
                                           .ReceiveJson();
            }
            catch (RpcException)
            {
                // An empty string marks failure; the caller's catch handles the error raised when
                // it reads a token from it.
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Get internet time from internet. If connection fails, return UTC time instead
        /// </summary>
        private async Task SetInternetTime()
        {
            try
            {
                // Only the response headers are used: the HTTP Date header gives a clock that does
                // not depend on the local machine's clock.
                WebRequest request = WebRequest.Create("http://www.stackoverflow.com");
                HttpWebResponse response = (HttpWebResponse)await Task.Factory.FromAsync(request.BeginGetResponse, request.EndGetResponse, null);
                // The header is in RFC 1123 GMT form; AssumeUniversal reads it as UTC and returns
                // it converted to local time, which is why later uses call ToUniversalTime.
                internetTime = DateTime.ParseExact(response.Headers["date"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
            }
            catch (WebException)
            {
                // Only network errors fall back to the local UTC clock.
                internetTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Checks the existence of a congregationID on the server.
        /// </summary>
        /// <param name="congregationID">CongregationID</param>
        public async Task<bool> CheckCongregationIDAsync(string congregationID)
        {
            // Needs the sign-in from CreateDiagnosticsConnectionAsync; without it the answer is
            // false.
            if (firebaseAuth != null)
            {
                try
                {
                    // Posts {cID: congregationID} with the Firebase ID token currently held in
                    // firebaseAuth as the bearer token.
                    dynamic result = await JWSchedulerDataObject.Config.FIREBASE_JWS_CHECK_ID_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8")
                                                           .WithOAuthBearerToken(firebaseAuth.FirebaseToken)
                                                           .PostJsonAsync(new { cID = congregationID })
                                                           .ReceiveJson();
                    // A missing or non-boolean result property throws on the cast and the catch
                    // returns false, so false means either not found or the check could not be
                    // made.
                    if (result != null && (bool)result.result == true)
                    {
                        return true;
                    }
                    return false;
                }
                catch (RpcException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies current settings and congregation state into DiagnosticsReport, then writes it in
        /// one Firestore batch; returns false if any step throws and true otherwise, including when
        /// db is null and nothing is sent.
        /// </summary>
        public async Task<bool> SendDiagnostics()
        {
            try
            {
                if (db != null)
                {
                    JWSchedulerDataObject.DiagnosticsReport.Country = JWSchedulerDataObject.Settings.Country;
                    JWSchedulerDataObject.DiagnosticsReport.ProgramStatus = Enum.GetName(typeof(ProgramStatusTypes), JWSchedulerDataObject.ProgramStatus);
                    JWSchedulerDataObject.DiagnosticsReport.ProgramLanguage = JWSchedulerDataObject.ProgramLanguage.EnglishName;
                    JWSchedulerDataObject.DiagnosticsReport.ProgramVersion = ProgramConstants.PROGRAM_VERSION;
                    JWSchedulerDataObject.DiagnosticsReport.ProgramBuild = ProgramConstants.BUILD_VERSION;
                    JWSchedulerDataObject.DiagnosticsReport.Theme = Enum.GetName(typeof(ThemeColors), JWSchedulerDataObject.Settings.SelectedTheme);
                    JWSchedulerDataObject.DiagnosticsReport.CongregationID = JWSchedulerDataObject.Congregation.ID;
                    JWSchedulerDataObject.DiagnosticsReport.CongregationLanguage = JWSchedulerDataObject.CongregationLanguage.EnglishName;
                    JWSchedulerDataObject.DiagnosticsReport.SharingEnabled = JWSchedulerDataObject.Congregation.CongregationSharingEnabled;
                    if (JWSchedulerDataObject.Congregation.CongregationSharingEnabled)
                    {
                        // Null when no region matches the selected server region ID.
                        JWSchedulerDataObject.DiagnosticsReport.SharingRegion = JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.ServerName;
                        // When the list is null or empty, SharedPersons keeps whatever value the
                        // report already held.
                        if (JWSchedulerDataObject.SharedPersons != null && JWSchedulerDataObject.SharedPersons.Count > 0)
                        {
                            // Counts only persons whose LastConnected is within the past year in
                            // local time; for example, three shared persons with one last seen two
                            // years ago gives 2.
                            JWSchedulerDataObject.DiagnosticsReport.SharedPersons = JWSchedulerDataObject.SharedPersons.Count(x => x.LastConnected > DateTime.Now.AddYears(-1));
                        }
                    }
                    JWSchedulerDataObject.DiagnosticsReport.AppEnabled = JWSchedulerDataObject.Congregation.AppEnabled;
                    // App option fields are copied only when the app is enabled; otherwise they
                    // keep their earlier values in the report.
                    if (JWSchedulerDataObject.Congregation.AppEnabled)
                    {
                        JWSchedulerDataObject.DiagnosticsReport.AllowAppSubmitReport = JWSchedulerDataObject.Congregation.AllowAppSubmitReport;
                        JWSchedulerDataObject.DiagnosticsReport.AppShowAllowDataProcessingMessage = JWSchedulerDataObject.Congregation.AppShowAllowDataProcessingMessage;
                        JWSchedulerDataObject.DiagnosticsReport.AppShowPublishersContactInformation = JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation;
                        JWSchedulerDataObject.DiagnosticsReport.AppShowFieldServiceHistory = JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory;
                        JWSchedulerDataObject.DiagnosticsReport.AppAllowAwayPeriods = JWSchedulerDataObject.Congregation.AppAllowAwayPeriods;
                        JWSchedulerDataObject.DiagnosticsReport.AppAllowTerritoryAssignments = JWSchedulerDataObject.Congregation.AppAllowTerritoryAssignments;
                        JWSchedulerDataObject.DiagnosticsReport.SendFieldServiceAssignments = JWSchedulerDataObject.Congregation.SendFieldServiceAssignments;
                        JWSchedulerDataObject.DiagnosticsReport.AppShowCLMTimingOnSchedule = JWSchedulerDataObject.Congregation.AppShowCLMTimingOnSchedule;
                        JWSchedulerDataObject.DiagnosticsReport.AppShowContactDetailsOnCLM = JWSchedulerDataObject.Congregation.AppShowContactDetailsOnCLM;
                    }
                    JWSchedulerDataObject.DiagnosticsReport.PSSharingEnabled = JWSchedulerDataObject.Congregation.PublicSpeakerSharingEnabled;
                    JWSchedulerDataObject.DiagnosticsReport.CustomTemplates = JWSchedulerDataObject.Templates.Count(x => x.Custom);
                    JWSchedulerDataObject.DiagnosticsReport.CustomEmailTemplates = JWSchedulerDataObject.CustomEmailTemplates.Count();
                    JWSchedulerDataObject.DiagnosticsReport.PasswordProtected = JWSchedulerDataObject.Settings.PasswordProtectProgram;
                    JWSchedulerDataObject.DiagnosticsReport.ReceiveBetaUpdates = JWSchedulerDataObject.Congregation.ReceiveBetaVersionUpdates;
                    // The import flags are only ever set to true here, so a flag set by an earlier
                    // send stays true on the same report object.
                    if (JWSchedulerDataObject.Congregation.ImportedFromKHS)
                    {
                        JWSchedulerDataObject.DiagnosticsReport.ImportedFromKHS = true;
                    }
                    if (JWSchedulerDataObject.Congregation.ImportedFromCLMExplorer)
                    {
                        JWSchedulerDataObject.DiagnosticsReport.ImportedFromCLMExplorer = true;
                    }
                    if (JWSchedulerDataObject.Congregation.ImportedFromTSWin)
                    {
                        JWSchedulerDataObject.DiagnosticsReport.ImportedFromTSWin = true;
                    }
                    if (JWSchedulerDataObject.Congregation.ImportedFromHourglass)
                    {
                        JWSchedulerDataObject.DiagnosticsReport.ImportedFromHourglass = true;
                    }
                    // Relabels the stored value as UTC without shifting it, because Firestore
                    // accepts only UTC DateTime values.
                    if (JWSchedulerDataObject.Congregation.ImportedDate != null)
                        JWSchedulerDataObject.DiagnosticsReport.ImportedDate = DateTime.SpecifyKind((DateTime)JWSchedulerDataObject.Congregation.ImportedDate, DateTimeKind.Utc);
                    (JWSchedulerDataObject.DiagnosticsReport.Manufacturer,
                    JWSchedulerDataObject.DiagnosticsReport.Model)
                    = HelperMethods.GetMachineManufacturerModel();
                    // A batch commits atomically, so the congregation marker, the report and any
                    // feedback are either all written or none are.
                    WriteBatch batch = db.StartBatch();
                    var cID = db.Collection("cIDs").Document(JWSchedulerDataObject.Congregation.ID);
                    // MergeAll updates only lastUploaded and keeps the other fields of the cIDs
                    // document.
                    batch.Set(cID, new
                    {
                        lastUploaded = internetTime.ToUniversalTime(),
                    }, SetOptions.MergeAll);
                    // Path diagnostics/diagnosticReports/{year-month}/{GUID} gives one document
                    // per install per month, so repeated sends within a month merge into the same
                    // document.
                    var reportDocReference = db.Collection("diagnostics").Document("diagnosticReports").Collection(internetTime.ToString("yyyy-MM")).Document(JWSchedulerDataObject.Settings.GUID);
                    // The JSON round trip turns the report into a property dictionary that
                    // Firestore can store, and dropping nulls stops the merge from overwriting
                    // existing fields with null.
                    dynamic report = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(JWSchedulerDataObject.DiagnosticsReport, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                    batch.Set(reportDocReference, report, SetOptions.MergeAll);

                    // Feedback is written only when positive text has been entered.
                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.FeedbackPositiveText))
                    {
                        dynamic feedbackDoc = new ExpandoObject();
                        feedbackDoc.firstName = JWSchedulerDataObject.Settings.FirstName;
                        feedbackDoc.country = JWSchedulerDataObject.UI.Countries[JWSchedulerDataObject.FeedbackSelectedCountryCode];
                        // A region ID of 0 means none was chosen, so the region field is left out.
                        if (JWSchedulerDataObject.FeedbackSelectedRegionID != 0)
                        {
                            var region = JWSchedulerDataObject.UI.Regions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.FeedbackSelectedRegionID);
                            if (region != null)
                            {
                                feedbackDoc.region = region.Name;
                            }
                        }
                        feedbackDoc.feedbackPositiveText = JWSchedulerDataObject.FeedbackPositiveText;
                        feedbackDoc.feedbackAgreeWebsite = JWSchedulerDataObject.FeedbackAgreeWebsite;
                        feedbackDoc.date = internetTime.ToUniversalTime();
                        var feedbackReportDocReference = db.Collection("feedback").Document("feedbackReports").Collection(internetTime.ToString("yyyy-MM")).Document();
                        batch.Set(feedbackReportDocReference, feedbackDoc, SetOptions.MergeAll);
                    }
                    // Nothing reaches the server until this commit.
                    await batch.CommitAsync();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
