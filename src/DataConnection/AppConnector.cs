using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector :ObservableObject
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        private FirestoreDb db;
        private Firebase.Auth.FirebaseAuthLink firebaseAuthLink;
        /// <summary>
        /// Used to turn the schedules into documents for the app; empty values are left out.
        /// </summary>
        private readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        #region Constructor
        public AppConnector(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        #endregion

        #region Connect to Firestore        
        // Create Firestore DB instance using the Firebase token
        private FirestoreDb CreateFirestoreDbWithToken(string token, string firebaseApiKey, string firebaseProjectId)
        {
            try
            {

                var firebaseConfig = new Firebase.Auth.FirebaseConfig(firebaseApiKey);
                var authProvider = new Firebase.Auth.FirebaseAuthProvider(firebaseConfig);

               // Blocks on the sign-in task; a failed sign-in surfaces here and is caught below,
               // which passes it on to the caller.
               firebaseAuthLink = authProvider.SignInWithCustomTokenAsync(token).Result;

                // Create a custom call credentials to refresh the token as needed
                var callCredentials = Grpc.Core.CallCredentials.FromInterceptor(
                    async (context, metadata) =>
                    {
                        // Runs before every gRPC call, so an expired sign-in is renewed in place
                        // and later calls pick up the new link through the shared field.
                        if (firebaseAuthLink.IsExpired())
                        {
                            // Refresh the token since it's expired
                            firebaseAuthLink = await firebaseAuthLink.GetFreshAuthAsync();
                        }                        

                        // With an empty token the metadata is left untouched and the call goes out
                        // without this bearer header.
                        if (!string.IsNullOrEmpty(firebaseAuthLink.FirebaseToken))
                        {                            
                            // Clearing first leaves exactly one authorization header, so a bearer
                            // value set elsewhere is not sent alongside the Firebase token.
                            metadata.Clear();
                            metadata.Add("authorization", $"Bearer {firebaseAuthLink.FirebaseToken}");
                        }
                        
                    });

                // Create the channel credentials using SSL and attach the custom call credentials
                var channelCredentials = Grpc.Core.ChannelCredentials.Create(new Grpc.Core.SslCredentials(), callCredentials);

                // Create the Firestore client with the new channel credentials
                var firestoreClientBuilder = new Google.Cloud.Firestore.V1.FirestoreClientBuilder
                {
                    ChannelCredentials = channelCredentials // Assign the custom channel credentials here
                };

                // Return the FirestoreDb instance
                return FirestoreDb.Create(firebaseProjectId, firestoreClientBuilder.Build());

            }
            catch (Exception ex)
            {
                // Passed on so that Connect reports the error instead of Connected.
                throw;
            }
        }

        /// <summary>
        /// The app hides what it sends the same way the desktop hides what it sends to the app,
        /// with the hash of the congregation ID as key, so hiding again restores the text.
        /// </summary>
        private string Decrypt(string text)
        {
            return HelperMethods.HideString(text, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
        }
        #endregion

        #region Update Methods


        /// <summary>
        /// Requires a prior successful Connect; with db still null the null dereference is caught
        /// and reported as an Error.
        /// </summary>
        public async Task<(AppStatus appStatus, string error)> UpdateCongregationData()
        {
            try
            {
                //Instantiate a Batch
                var batch = db.StartBatch();

                // References to the entire Congregation document.
                DocumentReference congRef = db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID);

                dynamic congData = new ExpandoObject();
                // The stored code is SHA-256 of (SHA-256 of the ID, concatenated with the PIN), so
                // the PIN itself is never written to the record.
                congData.code = HelperMethods.ComputeSha256Hash(HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID) + JWSchedulerDataObject.Congregation.CongregationPIN);
                congData.deleted = false;
                // Stored as UTC so the last-access time does not depend on the desktop's time
                // zone.
                congData.lastAccessed = DateTime.UtcNow;
                // Set or update the document with the congregation data
                batch.Set(congRef, congData, SetOptions.MergeAll);

                // Commit the batch to Firestore
                await batch.CommitAsync();

                return (AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "UpdateCongregation: " + ex.ToString());
            }
        }

        #endregion
    }
}
