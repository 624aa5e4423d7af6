/*
 * Talks to a Firebase-based license server. It encrypts identifying values into request tokens,
 * posts them to HTTP functions whose URLs come from the config, and opens a Firestore database
 * signed in with the custom token those functions return. CreateLicenseServerConnectionAsync has
 * to run first, because it fills both firebaseAuth and db. GetRegistrationKeyAsync,
 * CreateFreeTrialKey and ConvertRegistrationKey send firebaseAuth's token as a bearer header, and
 * UpdateProgramStatus writes through db. Failures are swallowed and leave those fields null, so
 * later calls either report an error, skip their work or fail silently inside their own catch
 * blocks.
 */
using Firebase.Auth;
using Flurl.Http;
using Google.Api.Gax.Grpc;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Grpc.Core;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Dynamic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public class LicenseServerConnector
    {
        /// <summary>
        /// Settings, config, congregation and registration key are read through this reference each
        /// time a method runs, so later changes to them show up in the next request.
        /// </summary>
        readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Stays null until a connection succeeds; UpdateProgramStatus checks it before writing.
        /// </summary>
        FirestoreDb db;
        /// <summary>
        /// Set at sign-in and replaced by the gRPC interceptor when it refreshes an expired token,
        /// so Flurl requests that read FirebaseToken pick up the latest stored value.
        /// </summary>
        FirebaseAuthLink firebaseAuth;

        public LicenseServerConnector(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public async Task CreateLicenseServerConnectionAsync()
        {
            try
            {
                // The plaintext is the settings GUID and the license code joined by the token
                // delimiter, then encrypted with SHARING_TOKEN_CODE.
                var requestToken = TokenGenerator.Encrypt(JWSchedulerDataObject.Settings.GUID + ProgramConstants.TOKEN_DELIMITER + JWSchedulerDataObject.Config.LICENSE_CODE, JWSchedulerDataObject.Config.SHARING_TOKEN_CODE);

                dynamic response = await GetLicenseServerAuthenticationToken(requestToken);

                // A reply with no usable token leaves db and firebaseAuth as they were; if dynamic
                // member access on the reply throws, the outer catch does the same.
                if (response != null && !string.IsNullOrWhiteSpace(response.token))
                {
                    // Successfully received auth token. Extract firebase token
                    var token = (string)response.token;
                    // Besides returning the database, this call also stores the signed-in
                    // firebaseAuth that the other methods depend on.
                    db = CreateFirestoreDbWithToken(token);
                }
            }
            catch (RpcException) { }
            catch (Exception) { } // Could not get token or create db connection
        }

        private async Task<dynamic> GetLicenseServerAuthenticationToken(string requestToken)
        {
            try
            {
                var body = new { text = requestToken };

                // Sends the JSON body {"text": token} and returns the parsed JSON reply as a
                // dynamic object.
                return await JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_LICENSE_SERVER_AUTH_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8").PostJsonAsync(body).ReceiveJson();
            }
            catch (RpcException)
            {
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        private FirestoreDb CreateFirestoreDbWithToken(string token)
        {
            try
            {
                var authProvider = new FirebaseAuthProvider(new FirebaseConfig(JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_LICENSE_SERVER_WEB_API));
                // Blocks on the sign-in task and keeps the result in the field, so the interceptor
                // and the HTTP methods share one auth object.
                firebaseAuth = authProvider.SignInWithCustomTokenAsync(token).Result;

                // Runs before each gRPC call, so every Firestore request carries a current token
                // and an expired one is refreshed on demand.
                CallCredentials credentialHeaderInterceptor = CallCredentials.FromInterceptor(async (context, metadata) =>
                {
                    if (firebaseAuth.IsExpired())
                    {
                        firebaseAuth = await firebaseAuth.GetFreshAuthAsync();
                    }

                    if (!string.IsNullOrEmpty(firebaseAuth.FirebaseToken))
                    {
                        // Clearing first keeps a single authorization entry in the call metadata.
                        metadata.Clear();
                        metadata.Add("authorization", $"Bearer {firebaseAuth.FirebaseToken}");
                    }
                });

                // Joins TLS with the per-call token interceptor, so each Firestore call is both
                // encrypted and authorized.
                var sslCredentialsWithJWT = ChannelCredentials.Create(new SslCredentials(), credentialHeaderInterceptor);

                var clientBuilder = new FirestoreClientBuilder { ChannelCredentials = sslCredentialsWithJWT };

                return FirestoreDb.Create(
                    JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_LICENSE_SERVER_NAME,
                    clientBuilder.Build());
            }
            catch (RpcException) { return null; }
            catch (Exception) { return null; } // Could not create db connection
        }

        /// <summary>
        /// Get registration key using current client email.
        /// Return ValueTuple with GetRegistrationKeyResultTypes enum value (failure, key found, key not found),
        /// registration key in serialized string format, and error message (if any).
        /// </summary>
        public async Task<(GetRegistrationKeyResultTypes result, string registrationKeyString, string errorMessage)> GetRegistrationKeyAsync()
        {
            // Starts as Error, so every path that doesn't set a success value reports Error.
            GetRegistrationKeyResultTypes result = GetRegistrationKeyResultTypes.Error;

            string registrationKeyString = "";
            string errorMessage = "";

            // This runs outside the try block, so Email must be non-null or the exception leaves
            // the method instead of becoming an error message.
            var requestToken = CreateRefreshLicenseKeyRequestToken(JWSchedulerDataObject.Settings.Email.Trim(), JWSchedulerDataObject.Congregation.ID, JWSchedulerDataObject.Settings.GUID);

            try
            {
                // A null firebaseAuth means CreateLicenseServerConnectionAsync never signed in
                // successfully.
                if (firebaseAuth != null)
                {
                    var body = new { text = requestToken };

                    dynamic response = await JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_LICENSE_SERVER_GET_KEY_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8")
                        .WithOAuthBearerToken(firebaseAuth.FirebaseToken)
                        .PostJsonAsync(body)
                        .ReceiveJson();

                    if (response != null)
                    {
                        // "FOUND" returns keyString, "NOT_FOUND" maps to KeyNotFound, and any
                        // other result value is an Error carrying the server's errorMessage.
                        if (response.result == "FOUND")
                        {
                            result = GetRegistrationKeyResultTypes.KeyFound;
                            registrationKeyString = response.keyString;
                        }
                        else
                        {
                            if (response.result == "NOT_FOUND") { result = GetRegistrationKeyResultTypes.KeyNotFound; }
                            else
                            {
                                result = GetRegistrationKeyResultTypes.Error;
                                errorMessage = "response errorMessage: " + response.errorMessage;
                            }
                        }
                    }
                    else
                    {
                        errorMessage = "ERROR: NO RESPONSE!";
                    }
                }
                else
                {
                    errorMessage = "ERROR: Unable to connect.";
                }
            }
            catch (RpcException)
            {
                // The three network-level exception types share one user-facing connection
                // message.
                errorMessage = "Connection Error: Cannot connect to our license servers. Please try again or check your internet connection.";
            }
            catch (FlurlHttpException)
            {
                errorMessage = "Connection Error: Cannot connect to our license servers. Please try again or check your internet connection.";
            }
            catch (WebException)
            {
                errorMessage = "Connection Error: Cannot connect to our license servers. Please try again or check your internet connection.";
            }
            catch (Exception ex)
            {
                // Any other exception reports its type and full text so it can be diagnosed.
                errorMessage = "GetRegistrationKey Error: " + ex.GetType() + " " + ex.ToString();
            }

            return (result, registrationKeyString, errorMessage);
        }

        public async Task UpdateProgramStatus()
        {
            // Prep data
            dynamic data = new ExpandoObject();
            // Each property of the ExpandoObject becomes one field in the user document.
            data.programStatus = JWSchedulerDataObject.ProgramStatus;
            // SpecifyKind relabels the stored expiry as UTC without shifting its clock value,
            // because the Firestore .NET client rejects DateTime values whose Kind is not Utc.
            data.expiry = DateTime.SpecifyKind(JWSchedulerDataObject.RegistrationKey.ExpiryDate, DateTimeKind.Utc);
            // Name and email are stored only in encrypted form, encrypted with the same sharing
            // code as the request tokens.
            data.firstNameEncrypted = TokenGenerator.Encrypt(JWSchedulerDataObject.Settings.FirstName, JWSchedulerDataObject.Config.SHARING_TOKEN_CODE); // Get the client's first name for license server info
            data.emailEncrypted = TokenGenerator.Encrypt(JWSchedulerDataObject.Settings.Email.Trim(), JWSchedulerDataObject.Config.SHARING_TOKEN_CODE); // Get the client's encrypted email for license server access
            data.lastAccessed = DateTime.UtcNow;

            // Update data in the license server
            if (db != null)
            {
                // The document ID is the MD5 hash of the trimmed email, so the same address always
                // updates the same document.
                var userDocRef = db.Collection("users").Document(StringCipher.GetMD5Hash(JWSchedulerDataObject.Settings.Email.Trim()));
                var batch = db.StartBatch();

                // MergeAll overwrites only the fields set above and leaves every other field in
                // the document as it is.
                batch.Set(userDocRef, data, SetOptions.MergeAll);

                try
                {
                    // A failed commit is ignored, so the status upload is best effort.
                    await batch.CommitAsync();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// A default expiry is replaced inside the token helper. If firebaseAuth is null, the token
        /// access throws and the catch below swallows it.
        /// </summary>
        public async Task CreateFreeTrialKey(DateTime expiry)
        {
            var requestToken = CreateFreeTrialKeyRequestToken(expiry);
            try
            {
                var body = new { text = requestToken };
                // The response is not read, so the caller can't tell whether the key was created.
                await JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_LICENSE_SERVER_CREATE_FREE_TRIAL_KEY_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8")
                    .WithOAuthBearerToken(firebaseAuth.FirebaseToken)
                    .PostJsonAsync(body);
            }
            catch (Exception) { } // Could not create free trial key in license server
        }

        public async Task ConvertRegistrationKey(RegistrationKey registrationKey)
        {
            var requestToken = CreateConvertRegistrationKeyRequestToken(registrationKey);
            try
            {
                var body = new { text = requestToken };
                await JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_LICENSE_SERVER_CONVERT_KEY_FUNCTION.WithHeader("Content-Type", "application/json; charset=utf-8")
                    .WithOAuthBearerToken(firebaseAuth.FirebaseToken)
                    .PostJsonAsync(body);
            }
            catch (Exception) { } // Could not create converted registration key in license server
        }

        private string CreateRefreshLicenseKeyRequestToken(string email, string congregationID, string computerID)
        {
            // The plaintext order is email, congregation ID, then computer GUID, separated by the
            // token delimiter.
            return TokenGenerator.Encrypt(email + ProgramConstants.TOKEN_DELIMITER + congregationID + ProgramConstants.TOKEN_DELIMITER + computerID, JWSchedulerDataObject.Config.SHARING_TOKEN_CODE);
        }

        private string CreateFreeTrialKeyRequestToken(DateTime expiry)
        {
            // Defaults to free trial expiry
            if (expiry == default(DateTime)) expiry = DateTime.Now.AddMonths(-6);

            // Only the date part is sent, so the time of day and the DateTimeKind are dropped.
            string expiryString = expiry.ToString("yyyy-MM-dd");

            return TokenGenerator.Encrypt(expiryString + ProgramConstants.TOKEN_DELIMITER +
                                          JWSchedulerDataObject.Settings.Email.Trim(),
                                          JWSchedulerDataObject.Config.SHARING_TOKEN_CODE);
        }

        private string CreateConvertRegistrationKeyRequestToken(RegistrationKey registrationKey)
        {
            string registrationKeyType = "";
            // Maps each known key type to its server string; any other type leaves the string
            // empty, so the token then begins with a delimiter.
            if (registrationKey.Type == RegistrationKeyTypes.Individual) registrationKeyType = "INDIVIDUAL";
            else if (registrationKey.Type == RegistrationKeyTypes.IndividualLFM) registrationKeyType = "INDIVIDUAL_LFM";
            else if (registrationKey.Type == RegistrationKeyTypes.IndividualFree) registrationKeyType = "INDIVIDUAL_FREE";
            else if (registrationKey.Type == RegistrationKeyTypes.CongregationPremium) registrationKeyType = "CONGREGATION_PREMIUM";
            else if (registrationKey.Type == RegistrationKeyTypes.CongregationPremiumLFM) registrationKeyType = "CONGREGATION_PREMIUM_LFM";
            else if (registrationKey.Type == RegistrationKeyTypes.CongregationPremiumFree) registrationKeyType = "CONGREGATION_PREMIUM_FREE";

            string expiryString = registrationKey.ExpiryDate.ToString("yyyy-MM-dd");

            return TokenGenerator.Encrypt(registrationKeyType + ProgramConstants.TOKEN_DELIMITER +
                                          expiryString + ProgramConstants.TOKEN_DELIMITER +
                                          JWSchedulerDataObject.Settings.Email.Trim() + ProgramConstants.TOKEN_DELIMITER +
                                          JWSchedulerDataObject.Congregation?.ID,
                                          JWSchedulerDataObject.Config.SHARING_TOKEN_CODE);
        }
    }
}
