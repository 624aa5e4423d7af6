/*
 * Connects the app to a shared Firestore database for exchanging public speaker data between
 * congregations in a circuit, and copies what it finds into the in-memory JWSchedulerDataObject.
 * Connect must run first: it asks a sharing function over HTTP for a result code and a custom
 * token, updates the circuit's status from that code, and builds the FirestoreDb kept in the db
 * field. The other public methods read or write that database: circuit documents hold a "public"
 * and a "private" subcollection keyed by congregation ID, and a "requests" collection holds one
 * inbox document per congregation. Shared text is encrypted with a key built from a configured
 * code plus a congregation ID, and decryption falls back to a second code and key. Nearly every
 * method catches its own exceptions and returns a status with a message.
 */
using Firebase.Auth;
using Flurl.Http;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Grpc.Core;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Holds the Firestore connection for one session and writes everything it downloads into the
    /// shared data object, passing false to the AddUpdate and Remove calls on that object.
    /// </summary>
    public class PublicSpeakerSharingConnector : ObservableObject
    {
        /// <summary>
        /// Shared application state: the current congregation, circuits, speakers, assignments,
        /// requests and configuration. Every method here reads or changes it in place.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Null until Connect receives a non-empty token. SyncPublicSpeakerSharingData,
        /// GetCircuits, GetCongregationsPublic and SendPublicSpeakerRequest check it for null; the
        /// other Firestore methods use it directly and rely on their own catch blocks.
        /// </summary>
        private FirestoreDb db;

        public PublicSpeakerSharingConnector(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns Error with a prefixed message when the HTTP call fails, when the reply's result
        /// is "ERROR", or when any later step throws, including the Firebase sign-in inside
        /// CreateFirestoreDbWithToken. Otherwise the status is Connected, and the passed circuit's
        /// Status has been set from the result code.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> Connect(Circuit circuit)
        {
            try
            {
                // The circuit may be null here; GetAuthenticationToken then sends an empty circuit
                // ID.
                var (auth, error) = await GetAuthenticationToken(JWSchedulerDataObject.Congregation.ID, circuit);
                // A null reply means the HTTP request threw, and error holds the exception
                // message.
                if (auth == null)
                {
                    return (PublicSpeakerSharingStatus.Error, "PublicSpeakerSharingConnector Connect: " + error);
                }

                if (auth.result == "ERROR")
                {
                    return (PublicSpeakerSharingStatus.Error, "PublicSpeakerSharingConnector Connect: " + auth.errorMessage);
                }
                else
                {
                    // On this path GetAuthenticationToken returned an empty error, so message is
                    // "" as well.
                    var message = error;
                    string result = auth.result;
                    PublicSpeakerSharingStatus status = PublicSpeakerSharingStatus.Connected;
                    // A result that matches none of the cases leaves circuit.Status unchanged, and
                    // the rest of the method still runs.
                    switch (result)
                    {
                        case "CREATE":
                            circuit.Status = CircuitStatus.Create;
                            break;
                        case "NOT_REQUESTED":
                            circuit.Status = CircuitStatus.NotRequested;
                            break;
                        case "REQUESTED":
                            circuit.Status = CircuitStatus.Requested;
                            break;
                        case "APPROVED":
                            // The same "APPROVED" reply means full membership for the
                            // congregation's own circuit and guest access for any other circuit.
                            if (circuit.ID == JWSchedulerDataObject.Congregation.CircuitID)
                            {
                                circuit.Status = CircuitStatus.Approved;
                            }
                            else
                            {
                                circuit.Status = CircuitStatus.Guest;
                            }
                            break;
                        case "DENIED":
                            circuit.Status = CircuitStatus.Denied;
                            //Set all current requests to cancelled so host can receive sent requests again
                            foreach (var request in JWSchedulerDataObject.PublicSpeakerRequests.Where(x => x.CircuitID == circuit.ID))
                            {
                                request.Status = PublicSpeakerRequestStatus.Cancelled;

                                // The assignments reset here are weekend public talks on the same
                                // calendar day as the request, for the same person and with the
                                // requester as the speaker's congregation. The time of day is
                                // ignored because both sides compare .Date.
                                foreach (var assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == request.DateRequested.Date
                                                                                    && x.PersonID == request.PersonID
                                                                                    && x.PublicSpeakerCongregationID == request.RequesterCongregationID
                                                                                    && (x.Type == AssignmentTypes.AwayPublicTalk || x.Type == AssignmentTypes.LocalPublicTalk)))
                                {
                                    assignment.Status = PublicSpeakerRequestStatus.NotRequested;
                                }
                            }

                            //Set all communities to not shared so host can receive shared communities again
                            foreach (var community in JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.CircuitID == circuit.ID && x.Shared == true))
                            {
                                community.Shared = false;
                            };
                            break;
                    }

                    if (circuit != null)
                    {
                        // The local copy in JWSchedulerDataObject.Circuits is a separate object,
                        // so the status just set on the argument has to be copied onto it.
                        var circuitLocal = JWSchedulerDataObject.Circuits.FirstOrDefault(x => x.ID == circuit.ID);
                        if (circuitLocal != null)
                        {
                            circuitLocal.Status = circuit.Status;
                            // A circuit in Create status does not yet exist on the server, so its
                            // local name is kept.
                            if (circuitLocal.Status != CircuitStatus.Create)
                            {
                                circuitLocal.Name = circuit.Name;
                            }
                        }
                        else
                        {
                            // An unknown circuit is added locally only once it has been approved.
                            // Circuits with any other status stay out of the local list.
                            if (result == "APPROVED")
                            {
                                JWSchedulerDataObject.AddUpdateCircuit(circuit, false);
                            }
                        }
                    }

                    // Without a token the db field is not replaced, so it keeps any earlier
                    // connection or stays null, and the status is still Connected.
                    if (auth.token != "")
                    {
                        // The configured sharing name is passed as the Firestore project ID, and
                        // the web API value as the Firebase API key.
                        db = CreateFirestoreDbWithToken((string)auth.token, JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_WEB_API, JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_NAME);
                        return (status, "");
                    }
                    else
                    {
                        return (status, message);
                    }
                }
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "PublicSpeakerSharingConnector Connect: " + ex.Message);
            }
        }

        /// <summary>
        /// Posts the congregation ID, the circuit ID and the configured connection key as JSON to
        /// the configured sharing function URL. The JSON reply is returned as a dynamic object, and
        /// Connect reads its result, errorMessage and token members.
        /// </summary>
        public async Task<(dynamic, string)> GetAuthenticationToken(string congregationID, Circuit circuit)
        {
            string circuitID = "";
            if (circuit != null)
            {
                circuitID = circuit.ID;
            }

            try
            {
                // Flurl turns the configured string into the request URL. ReceiveJson<dynamic>
                // parses the body without a fixed type, so a misspelled member name only fails
                // when Connect reads it.
                var obj = await JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_FUNCTION
                    .WithHeader("Content-Type", "application/json; charset=utf-8")
                    .PostJsonAsync(new
                    {
                        congregationID,
                        circuitID,
                        connectionKey = JWSchedulerDataObject.Config.FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_CONNECTION_KEY,
                    }).ReceiveJson<dynamic>();

                return (obj, "");
            }
            catch (Exception ex)
            {
                // Any failure, whether network, HTTP status or JSON, becomes a null object plus
                // the exception message, so callers test for null instead of catching.
                return (null, ex.Message);
            }
        }

        /// <summary>
        /// Turns a Firebase custom token into a FirestoreDb whose every gRPC call carries a
        /// Firebase ID token as a bearer header.
        /// </summary>
        private FirestoreDb CreateFirestoreDbWithToken(string token, string firebaseApiKey, string firebaseProjectId)
        {
            try
            {
                var firebaseProvider = new FirebaseAuthProvider(new FirebaseConfig(firebaseApiKey));
                // .Result blocks the calling thread until sign-in finishes. A sign-in failure
                // surfaces here as an exception and goes to the catch block below.
                var auth = firebaseProvider.SignInWithCustomTokenAsync(token).Result;
                // The interceptor runs before each Firestore call. It reassigns the captured auth
                // variable, so a refreshed token is reused by later calls until it expires again.
                var googleCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
                {
                    if (auth.IsExpired())
                    {
                        auth = await auth.GetFreshAuthAsync();
                    }

                    // With no ID token the headers are left as they are, and the call goes out
                    // without an authorization entry.
                    if (string.IsNullOrEmpty(auth.FirebaseToken))
                    {
                        return;
                    }

                    // Clearing first ensures the request never carries two authorization entries.
                    metadata.Clear();
                    metadata.Add("authorization", $"Bearer {auth.FirebaseToken}");
                });

                // The per-call credentials only work on top of a secure channel, so they are
                // combined with default SSL credentials.
                var channelCredentials = ChannelCredentials.Create(new SslCredentials(), googleCredentials);
                var firestoreClient = new FirestoreClientBuilder
                {
                    ChannelCredentials = channelCredentials
                }.Build();
                return FirestoreDb.Create(firebaseProjectId, firestoreClient);
            }
            catch (Exception)
            {
                // Passed on so that Connect reports the error instead of Connected.
                throw;
            }
        }

        /// <summary>
        /// Downloads every other congregation's private document in the circuit and applies it
        /// locally, marks missing congregations as not shared, uploads this congregation's own
        /// document if it is absent, then processes the request inbox and stamps lastAccessed. With
        /// a null db nothing happens and the status is Connected.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> SyncPublicSpeakerSharingData(Circuit circuit)
        {
            try
            {
                var publicSpeakerSharingStatus = PublicSpeakerSharingStatus.Connected;
                var errorMessage = "";
                if (db != null)
                {
                    // Each document in the private subcollection is named by a congregation ID and
                    // holds encrypted "data" and "speakers" strings, or the isDeleted marker
                    // written by LeaveCircuit.
                    var privateSnapshot = await db.Collection("circuits").Document(circuit.ID).Collection("private").GetSnapshotAsync();

                    // Records whether this congregation's own document is already on the server.
                    // If it is not, the upload further down runs.
                    var currentCongregationExist = false;
                    List<PublicSpeakerCongregation> publicSpeakerCongregations = new List<PublicSpeakerCongregation>();

                    foreach (var docs in privateSnapshot)
                    {
                        if (docs.Id == JWSchedulerDataObject.Congregation.ID)
                        {
                            currentCongregationExist = true;
                        }
                        else
                        {
                            // Documents written by LeaveCircuit with remotelyDeleteData carry
                            // isDeleted. Their congregation and all of its local speakers are
                            // removed instead of being updated.
                            if (docs.ContainsField("isDeleted") && docs.GetValue<bool>("isDeleted"))
                            {
                                JWSchedulerDataObject.RemovePublicSpeakerCongregation(docs.Id, false);
                                // ToList makes a copy, so RemovePublicSpeaker can change
                                // PublicSpeakers without breaking this enumeration.
                                foreach (var speaker in JWSchedulerDataObject.PublicSpeakers.Where(x => x.CongregationID == docs.Id).ToList())
                                {
                                    JWSchedulerDataObject.RemovePublicSpeaker(speaker.ID, false);
                                }
                            }
                            else
                            {
                                PublicSpeakerCongregation publicSpeakerCongregation = null;
                                List<Person> publicSpeakers = new List<Person>();

                                if (docs.ContainsField("data"))
                                {
                                    // The document ID is the main decryption key and the circuit
                                    // ID is the fallback key. If both fail, Decrypt returns "",
                                    // Json.NET yields null, and the congregation is skipped below.
                                    publicSpeakerCongregation = JsonConvert.DeserializeObject<PublicSpeakerCongregation>(Decrypt(docs.GetValue<string>("data"), docs.Id, circuit.ID));
                                }

                                if (docs.ContainsField("speakers"))
                                {
                                    // The same failure path leaves publicSpeakers null, which
                                    // UpdateCongregationAndPublicSpeakers treats as "do not touch
                                    // speakers".
                                    publicSpeakers = JsonConvert.DeserializeObject<List<Person>>(Decrypt(docs.GetValue<string>("speakers"), docs.Id, circuit.ID));
                                }

                                if (publicSpeakerCongregation != null)
                                {
                                    UpdateCongregationAndPublicSpeakers(publicSpeakerCongregation, publicSpeakers); //Updated congregation and speakers locally
                                    // Only congregations that decrypted successfully are listed,
                                    // so an unreadable document is later treated like a missing
                                    // one.
                                    publicSpeakerCongregations.Add(publicSpeakerCongregation);
                                }
                            }
                        }
                    }

                    //Mark local circuit congregation as not shared if not found in status search
                    foreach (var publicSpeakerCongregation in JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => x.CircuitID == circuit.ID))
                    {
                        // Example: local congregations A and B belong to this circuit, and only
                        // A's document decrypted. B is then set to Shared = false, while A was set
                        // to true inside UpdateCongregationAndPublicSpeakers.
                        if (!publicSpeakerCongregations.Any(x => x.ID == publicSpeakerCongregation.ID))
                        {
                            publicSpeakerCongregation.Shared = false;
                        }
                    }

                    // The failure of this upload is kept in the returned status, but the inbox and
                    // lastAccessed steps still run.
                    if (!currentCongregationExist)
                    {
                        (publicSpeakerSharingStatus, errorMessage) = await UpdateMyCongregation(circuit.ID);
                    }
                    // The results of these two calls are discarded, so their failures never change
                    // this method's returned status.
                    await GetPublicSpeakerRequests();
                    await UpdateCircuitLastAccessed(circuit.ID);
                }
                // The prefix is added even when errorMessage is empty, so callers have to judge
                // success by the status value.
                return (publicSpeakerSharingStatus, "SyncPublicSpeakerSharingData: " + errorMessage);
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "SyncPTData: " + ex.ToString());
            }
        }

        /// <summary>
        /// Lists the server's circuits for a location ID and overlays the status of any matching
        /// local circuit. The list is returned in every case, and on an exception it holds only the
        /// circuits read before the failure.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string, List<Circuit>)> GetCircuits(int locationID)
        {
            List<Circuit> circuits = new List<Circuit>();
            try
            {
                if (db != null)
                {
                    // WhereIn with a one-element list matches documents whose locationID equals
                    // locationID.
                    var query = db.Collection("circuits").WhereIn("locationID", new List<int> { locationID });
                    var snapshot = await query.GetSnapshotAsync();

                    foreach (var document in snapshot.Documents)
                    {
                        var circuit = new Circuit()
                        {
                            ID = document.Id,
                            Name = document.GetValue<string>("name"),
                            LocationID = document.GetValue<int>("locationID")
                        };

                        // A newly built Circuit that still has the Create status is shown as
                        // NotRequested, because it already exists on the server.
                        if (circuit.Status == CircuitStatus.Create)
                        {
                            circuit.Status = CircuitStatus.NotRequested;
                        }

                        var localCircuit = JWSchedulerDataObject.Circuits.FirstOrDefault(x => x.ID == circuit.ID);
                        if (localCircuit != null)
                        {
                            // A circuit the app already knows keeps its local status, such as
                            // Requested, Approved or Guest.
                            circuit.Status = localCircuit.Status;
                        }

                        circuits.Add(circuit);
                    }

                    return (PublicSpeakerSharingStatus.Connected, "", circuits);
                }
                else
                {
                    return (PublicSpeakerSharingStatus.Error, "Unable to connect to Public Speakers Sharing Server.", circuits);
                }
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "GetCircuits: " + ex.Message, circuits);
            }
        }

        /// <summary>
        /// Reads every congregation's public document in a circuit. The names and circuit fields
        /// are plain text, while the contact fields are decrypted with the document ID, falling
        /// back to the circuit ID.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string, List<PublicSpeakerCongregation>)> GetCongregationsPublic(string circuitID)
        {
            List<PublicSpeakerCongregation> publicSpeakerCongregations = new List<PublicSpeakerCongregation>();
            try
            {
                if (db != null)
                {
                    var publicSnapshot = await db.Collection("circuits").Document(circuitID).Collection("public").GetSnapshotAsync();

                    foreach (var docs in publicSnapshot.Documents)
                    {
                        var publicSpeakerCongregation = new PublicSpeakerCongregation()
                        {
                            ID = docs.Id
                        };

                        if (docs.ContainsField("name"))
                        {
                            publicSpeakerCongregation.Name = docs.GetValue<string>("name");
                        }

                        if (docs.ContainsField("circuitID"))
                        {
                            publicSpeakerCongregation.CircuitID = docs.GetValue<string>("circuitID");
                        }

                        if (docs.ContainsField("circuitName"))
                        {
                            publicSpeakerCongregation.CircuitName = docs.GetValue<string>("circuitName");
                        }

                        if (docs.ContainsField("status"))
                        {
                            publicSpeakerCongregation.Status = (CircuitStatus)docs.GetValue<int>("status");
                        }
                        else
                        {
                            // A public document without a status field is treated as a pending
                            // request.
                            publicSpeakerCongregation.Status = CircuitStatus.Requested;
                        }

                        if (docs.ContainsField("statusUpdatedBy"))
                        {
                            publicSpeakerCongregation.StatusUpdatedBy = docs.GetValue<string>("statusUpdatedBy");
                        }

                        if (docs.ContainsField("timestamp"))
                        {
                            publicSpeakerCongregation.Timestamp = docs.GetValue<long>("timestamp");
                        }

                        if (docs.ContainsField("cOBEName"))
                        {
                            // A contact field that cannot be decrypted with either key comes back
                            // as "", not as an exception.
                            publicSpeakerCongregation.COBEName = Decrypt(docs.GetValue<string>("cOBEName"), docs.Id, circuitID);
                        }

                        if (docs.ContainsField("cOBEPhone"))
                        {
                            publicSpeakerCongregation.COBEPhone = Decrypt(docs.GetValue<string>("cOBEPhone"), docs.Id, circuitID);
                        }

                        if (docs.ContainsField("cOBEEmail"))
                        {
                            publicSpeakerCongregation.COBEEmail = Decrypt(docs.GetValue<string>("cOBEEmail"), docs.Id, circuitID);
                        }

                        if (docs.ContainsField("pTCName"))
                        {
                            publicSpeakerCongregation.PTCName = Decrypt(docs.GetValue<string>("pTCName"), docs.Id, circuitID);
                        }

                        if (docs.ContainsField("pTCPhone"))
                        {
                            publicSpeakerCongregation.PTCPhone = Decrypt(docs.GetValue<string>("pTCPhone"), docs.Id, circuitID);
                        }

                        if (docs.ContainsField("pTCEmail"))
                        {
                            publicSpeakerCongregation.PTCEmail = Decrypt(docs.GetValue<string>("pTCEmail"), docs.Id, circuitID);
                        }

                        publicSpeakerCongregations.Add(publicSpeakerCongregation);
                    }

                    return (PublicSpeakerSharingStatus.Connected, "", publicSpeakerCongregations);
                }
                else
                {
                    return (PublicSpeakerSharingStatus.Error, "Unable to connect to Public Speakers Sharing Server.", publicSpeakerCongregations);
                }
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "GetCongregationsPublic: " + ex.Message, publicSpeakerCongregations);
            }
        }

        /// <summary>
        /// Creates or overwrites the circuit document, then merges this congregation's public
        /// document with the Approved status. The two writes are separate, so a failure in the
        /// second still leaves the circuit document in place. db is not checked for null, so a
        /// missing connection surfaces through the catch block.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> CreateCircuit(Circuit circuit, PublicSpeakerCongregation myCongregation, int locationID)
        {
            try
            {
                // SetAsync without options replaces the whole circuit document. UtcNow gives a
                // DateTime of Utc kind, which the Firestore serializer requires when converting it
                // to a timestamp.
                await db.Collection("circuits").Document(circuit.ID).SetAsync(new
                {
                    name = circuit.Name,
                    locationID = locationID,
                    lastAccessed = DateTime.UtcNow
                });

                // The contact fields are encrypted with the congregation's own ID, which matches
                // the document-ID key that GetCongregationsPublic tries first.
                await db.Collection("circuits").Document(circuit.ID).Collection("public").Document(myCongregation.ID).SetAsync(new
                {
                    name = myCongregation.Name,
                    circuitID = myCongregation.CircuitID,
                    circuitName = myCongregation.CircuitName,
                    timestamp = myCongregation.Timestamp,
                    status = (int)CircuitStatus.Approved,
                    statusUpdatedBy = myCongregation.Name,
                    lastAccessed = DateTime.UtcNow,
                    cOBEName = Encrypt(myCongregation.COBEName, myCongregation.ID),
                    cOBEPhone = Encrypt(myCongregation.COBEPhone, myCongregation.ID),
                    cOBEEmail = Encrypt(myCongregation.COBEEmail, myCongregation.ID),
                    pTCName = Encrypt(myCongregation.PTCName, myCongregation.ID),
                    pTCPhone = Encrypt(myCongregation.PTCPhone, myCongregation.ID),
                    pTCEmail = Encrypt(myCongregation.PTCEmail, myCongregation.ID)
                }, SetOptions.MergeAll);

                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "CreateCircuit: " + ex.Message);
            }
        }

        /// <summary>
        /// Deleting a Firestore document does not delete its subcollections, so every public and
        /// private document is queued before the circuit document itself. All deletes go through
        /// one batch, so they commit together or not at all.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> DeleteCircuit(Circuit circuit)
        {
            try
            {
                WriteBatch batch = db.StartBatch();
                var publicSnapshot = await db.Collection("circuits").Document(circuit.ID).Collection("public").GetSnapshotAsync();
                foreach (DocumentSnapshot doc in publicSnapshot.Documents)
                {
                    batch.Delete(doc.Reference);
                }

                var privateSnapshot = await db.Collection("circuits").Document(circuit.ID).Collection("private").GetSnapshotAsync();
                foreach (DocumentSnapshot doc in privateSnapshot.Documents)
                {
                    batch.Delete(doc.Reference);
                }

                var docRef = db.Collection("circuits").Document(circuit.ID);
                batch.Delete(docRef);
                await batch.CommitAsync();

                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "DeleteCircuit: " + ex.Message);
            }
        }

        /// <summary>
        /// Merges name, circuit and contact fields into this congregation's public document. status
        /// and statusUpdatedBy are not written, so an existing approval state on the server is
        /// kept.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> UploadMyCongregationPublic(PublicSpeakerCongregation myCongregation, string circuitID)
        {
            try
            {
                await db.Collection("circuits").Document(circuitID).Collection("public").Document(myCongregation.ID).SetAsync(new
                {
                    name = myCongregation.Name,
                    circuitID = myCongregation.CircuitID,
                    circuitName = myCongregation.CircuitName,
                    timestamp = myCongregation.Timestamp,
                    cOBEName = Encrypt(myCongregation.COBEName, myCongregation.ID),
                    cOBEPhone = Encrypt(myCongregation.COBEPhone, myCongregation.ID),
                    cOBEEmail = Encrypt(myCongregation.COBEEmail, myCongregation.ID),
                    pTCName = Encrypt(myCongregation.PTCName, myCongregation.ID),
                    pTCPhone = Encrypt(myCongregation.PTCPhone, myCongregation.ID),
                    pTCEmail = Encrypt(myCongregation.PTCEmail, myCongregation.ID)
                }, SetOptions.MergeAll);

                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "UploadMyCongregationPublic: " + ex.Message);
            }
        }

        /// <summary>
        /// Uploads this congregation's encrypted data and speakers to its private document, and its
        /// public fields to its public document, in one batch, then appends a line to the sharing
        /// log. If the congregation ID fails validation, nothing is written and Connected is still
        /// returned.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> UpdateMyCongregation(string circuitID)
        {
            try
            {
                if (HelperMethods.IsCongregationIDValid(JWSchedulerDataObject.MyPublicSpeakerCongregation.ID))
                {
                    WriteBatch batch = db.StartBatch();

                    DocumentReference congregationRef = db.Collection("circuits").Document(circuitID).Collection("private").Document(JWSchedulerDataObject.MyPublicSpeakerCongregation.ID);

                    // Set without merge options replaces the private document, so the full data,
                    // speakers and timestamp are rewritten on every upload and any isDeleted
                    // marker is dropped.
                    batch.Set(congregationRef, new Dictionary<string, object>
                    {
                        { "data", CreateMyCongregationObject(JWSchedulerDataObject.MyPublicSpeakerCongregation) },
                        { "speakers", CreateMyPublicSpeakersObject() },
                        { "timestamp", long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss")) },
                    });

                    congregationRef = db.Collection("circuits").Document(circuitID).Collection("public").Document(JWSchedulerDataObject.MyPublicSpeakerCongregation.ID);
                    batch.Set(congregationRef, new Dictionary<string, object>
                    {
                        { "name", JWSchedulerDataObject.MyPublicSpeakerCongregation.Name },
                        { "circuitID", JWSchedulerDataObject.MyPublicSpeakerCongregation.CircuitID },
                        { "circuitName", JWSchedulerDataObject.MyPublicSpeakerCongregation.CircuitName },
                        { "timestamp", long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss")) },
                        { "cOBEName", Encrypt(JWSchedulerDataObject.MyPublicSpeakerCongregation.COBEName, JWSchedulerDataObject.Congregation.ID) },
                        { "cOBEPhone", Encrypt(JWSchedulerDataObject.MyPublicSpeakerCongregation.COBEPhone, JWSchedulerDataObject.Congregation.ID) },
                        { "cOBEEmail", Encrypt(JWSchedulerDataObject.MyPublicSpeakerCongregation.COBEEmail, JWSchedulerDataObject.Congregation.ID) },
                        { "pTCName", Encrypt(JWSchedulerDataObject.MyPublicSpeakerCongregation.PTCName, JWSchedulerDataObject.Congregation.ID) },
                        { "pTCPhone", Encrypt(JWSchedulerDataObject.MyPublicSpeakerCongregation.PTCPhone, JWSchedulerDataObject.Congregation.ID) },
                        { "pTCEmail", Encrypt(JWSchedulerDataObject.MyPublicSpeakerCongregation.PTCEmail, JWSchedulerDataObject.Congregation.ID) },
                    }, SetOptions.MergeAll);

                    // Both documents are committed atomically, so the log line below is written
                    // only after both writes succeed.
                    await batch.CommitAsync();

                    //update log
                    JWSchedulerDataObject.PTSharingLog += "[" + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat)
                                + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.TimeFormat) + "]" + " " + JWSchedulerDataObject.ProgramUI.Uploaded + " => " + JWSchedulerDataObject.Congregation.Name + " (" + JWSchedulerDataObject.GetCircuitName(JWSchedulerDataObject.Congregation.CircuitID) + ")" + Environment.NewLine;
                    JWSchedulerDataObject.PTSharingLogChanged();
                }
                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "UpdateMyCongregation: " + ex.Message);
            }
        }

        /// <summary>
        /// Serializes the congregation to JSON, leaving out properties that hold their type's
        /// default value, and encrypts it with that congregation's ID. Omitted properties come back
        /// as defaults when another client deserializes the text.
        /// </summary>
        private string CreateMyCongregationObject(PublicSpeakerCongregation myCongregation)
        {
            return Encrypt(JsonConvert.SerializeObject(myCongregation, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore,
            }), myCongregation.ID);
        }

        /// <summary>
        /// Builds the speaker list shared with other congregations from AwayPublicSpeakersList. It
        /// copies only the listed contact and talk fields, sets UseForPublicTalksAway to true, and
        /// attaches unavailable periods that end after the current local time.
        /// </summary>
        private string CreateMyPublicSpeakersObject()
        {
            var publicSpeakers = new List<Person>();
            foreach (var person in JWSchedulerDataObject.AwayPublicSpeakersList)
            {
                var newSpeaker = new Person()
                {
                    CongregationID = person.CongregationID,
                    PersonID = person.PersonID,
                    FirstName = person.FirstName,
                    LastName = person.LastName,
                    Email = person.Email,
                    PhoneHome = person.PhoneHome,
                    PhoneCell = person.PhoneCell,
                    Privilege = person.Privilege,
                    PublicNotes = person.PublicNotes,
                    UseForPublicTalksAway = true,
                    PublicTalksCanGive = person.PublicTalksCanGive,
                    UnavailablePeriods = JWSchedulerDataObject.UnavailablePeriods.Where(x => x.PersonID == person.ID && x.ToDate > DateTime.Now).ToList()
                };
                publicSpeakers.Add(newSpeaker);
            }

            // The whole list is encrypted with the current congregation's ID.
            return Encrypt(JsonConvert.SerializeObject(publicSpeakers, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore,
            }), JWSchedulerDataObject.Congregation.ID);
        }

        /// <summary>
        /// Merges one downloaded congregation and its speakers into local data. The congregation
        /// and circuit are added or updated, speakers are added or updated, and local speakers of
        /// that congregation missing from the download are removed.
        /// </summary>
        private void UpdateCongregationAndPublicSpeakers(PublicSpeakerCongregation publicSpeakerCongregation, List<Person> publicSpeakers)
        {
            // Set before the copy below, so both a new and an updated congregation end up marked
            // as shared.
            publicSpeakerCongregation.Shared = true;
            //Update Circuits
            if (!JWSchedulerDataObject.Circuits.Any(x => x.ID == publicSpeakerCongregation.CircuitID || x.Name == publicSpeakerCongregation.CircuitName) && !String.IsNullOrWhiteSpace(publicSpeakerCongregation.CircuitName))
            {
                JWSchedulerDataObject.AddUpdateCircuit(new Circuit()
                {
                    ID = publicSpeakerCongregation.CircuitID,
                    Name = publicSpeakerCongregation.CircuitName
                }, false);
            }

            //Update Congregations
            var congregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == publicSpeakerCongregation.ID);
            if (congregation != null)
            {
                congregation.CircuitID = publicSpeakerCongregation.CircuitID;
                congregation.CircuitName = publicSpeakerCongregation.CircuitName;
                congregation.Name = publicSpeakerCongregation.Name;
                congregation.WeekendMeetingDay = publicSpeakerCongregation.WeekendMeetingDay;
                congregation.WeekendMeetingTime = publicSpeakerCongregation.WeekendMeetingTime;
                congregation.WeekendMeetingDayNextYear = publicSpeakerCongregation.WeekendMeetingDayNextYear;
                congregation.WeekendMeetingTimeNextYear = publicSpeakerCongregation.WeekendMeetingTimeNextYear;
                congregation.KingdomHallAddress = publicSpeakerCongregation.KingdomHallAddress;
                congregation.COBEName = publicSpeakerCongregation.COBEName;
                congregation.COBEEmail = publicSpeakerCongregation.COBEEmail;
                congregation.COBEPhone = publicSpeakerCongregation.COBEPhone;
                congregation.PTCName = publicSpeakerCongregation.PTCName;
                congregation.PTCEmail = publicSpeakerCongregation.PTCEmail;
                congregation.PTCPhone = publicSpeakerCongregation.PTCPhone;
                congregation.Notes = publicSpeakerCongregation.Notes;
                congregation.Shared = publicSpeakerCongregation.Shared;
            }
            else
            {
                JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(publicSpeakerCongregation, false);
            }

            //update the public speakers
            if (publicSpeakers != null)
            {
                foreach (var publicSpeaker in publicSpeakers)
                {
                    var speaker = JWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => x.ID == publicSpeaker.ID);
                    if (speaker != null)
                    {
                        speaker.FirstName = publicSpeaker.FirstName;
                        speaker.LastName = publicSpeaker.LastName;
                        speaker.Email = publicSpeaker.Email;
                        speaker.PhoneHome = publicSpeaker.PhoneHome;
                        speaker.PhoneCell = publicSpeaker.PhoneCell;
                        speaker.Privilege = publicSpeaker.Privilege;
                        speaker.PublicNotes = publicSpeaker.PublicNotes;
                        speaker.PublicTalksCanGive = publicSpeaker.PublicTalksCanGive;
                        // Periods are replaced only when the counts differ or the last periods'
                        // end dates differ. Example: local and remote both have 2 periods with the
                        // same final ToDate, so the local list is kept even if the first period
                        // changed.
                        if (speaker.UnavailablePeriods.Count != publicSpeaker.UnavailablePeriods.Count ||
                            speaker.UnavailablePeriods.Count > 0 && publicSpeaker.UnavailablePeriods.Count > 0 &&
                            speaker.UnavailablePeriods.Last().ToDate != publicSpeaker.UnavailablePeriods.Last().ToDate)
                        {
                            speaker.UnavailablePeriods = publicSpeaker.UnavailablePeriods;
                        }
                    }
                    else
                    {
                        JWSchedulerDataObject.AddUpdatePublicSpeaker(publicSpeaker, false);
                    }
                }

                // ToList makes a copy, so removing speakers cannot disturb this enumeration.
                // Removal runs only when a speaker list was decrypted, so a failed decrypt never
                // deletes anyone.
                foreach (var publicSpeaker in JWSchedulerDataObject.PublicSpeakers.Where(x => x.CongregationID == publicSpeakerCongregation.ID).ToList())
                {
                    if (!publicSpeakers.Any(x => x.ID == publicSpeaker.ID))
                    {
                        JWSchedulerDataObject.RemovePublicSpeaker(publicSpeaker.ID, false);
                    }
                }
            }
        }

        /// <summary>
        /// Merges a fresh lastAccessed timestamp into the circuit document without touching its
        /// other fields. Failures are reported as false plus a message rather than thrown.
        /// </summary>
        private async Task<(bool, string)> UpdateCircuitLastAccessed(string circuitID)
        {
            try
            {
                WriteBatch batch = db.StartBatch();

                DocumentReference docRef = db.Collection("circuits").Document(circuitID);

                batch.Set(docRef, new Dictionary<string, object>
                {
                    { "lastAccessed", DateTime.UtcNow }
                }, SetOptions.MergeAll);

                await batch.CommitAsync();
                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// Merges the Approved status and the approver's congregation name into the other
        /// congregation's public document. The error message has no method prefix.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> ApproveCongregation(string circuitID, string congregationID)
        {
            try
            {
                await db.Collection("circuits").Document(circuitID).Collection("public").Document(congregationID).SetAsync(new
                {
                    status = (int)CircuitStatus.Approved,
                    statusUpdatedBy = JWSchedulerDataObject.Congregation.Name,
                    lastAccessed = DateTime.UtcNow
                }, SetOptions.MergeAll);
                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, ex.Message);
            }
        }

        /// <summary>
        /// Same merge as ApproveCongregation with the Denied status. When the denied congregation
        /// next connects, Connect sees this and clears its requests and shared flags for the
        /// circuit.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> DenyCongregation(string circuitID, string congregationID)
        {
            try
            {
                await db.Collection("circuits").Document(circuitID).Collection("public").Document(congregationID).SetAsync(new
                {
                    status = (int)CircuitStatus.Denied,
                    statusUpdatedBy = JWSchedulerDataObject.Congregation.Name,
                    lastAccessed = DateTime.UtcNow
                }, SetOptions.MergeAll);
                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, ex.Message);
            }
        }

        /// <summary>
        /// Always deletes this congregation's public document. An Approved or Guest member either
        /// leaves its private document as it is or, when remotelyDeleteData is set, replaces it
        /// with an isDeleted marker. A congregation with any other status has its private document
        /// deleted.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> LeaveCircuit(Circuit circuit, string congregationID, bool remotelyDeleteData)
        {
            try
            {
                WriteBatch batch = db.StartBatch();

                DocumentReference docRef = db.Collection("circuits").Document(circuit.ID).Collection("public").Document(congregationID);
                batch.Delete(docRef);

                if (circuit.Status == CircuitStatus.Approved || circuit.Status == CircuitStatus.Guest)
                {
                    docRef = db.Collection("circuits").Document(circuit.ID).Collection("private").Document(congregationID);
                    if (remotelyDeleteData)
                    {
                        // The marker clears data and speakers and sets isDeleted, which makes
                        // other members' SyncPublicSpeakerSharingData remove this congregation and
                        // its speakers locally.
                        batch.Set(docRef, new Dictionary<string, object>
                        {
                            { "data", "" },
                            { "speakers", "" },
                            { "timestamp", long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss")) },
                            { "isDeleted", true },
                        });
                    }
                }
                else
                {
                    batch.Delete(docRef);
                }


                await batch.CommitAsync();
                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "LeaveCircuit: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends the encrypted request to the other congregation's inbox document in "requests",
        /// merging so the document is created if missing and its existing entries are kept. With a
        /// null db it shows a modal error dialog, so it has to be called on the UI thread.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> SendPublicSpeakerRequest(PublicSpeakerRequest request)
        {
            try
            {
                if (db != null)
                {
                    string requestedID = "";
                    // The inbox always belongs to the other side: a reply from the requested
                    // congregation goes back to the requester, and a new request goes to the
                    // requested congregation.
                    if (request.RequestedCongregationID == JWSchedulerDataObject.Congregation.ID)
                    {
                        requestedID = request.RequesterCongregationID;
                    }
                    else
                    {
                        requestedID = request.RequestedCongregationID;
                    }

                    await db.Collection("requests").Document(requestedID).SetAsync(new
                    {
                        requests = FieldValue.ArrayUnion(Encrypt(JsonConvert.SerializeObject(request, new JsonSerializerSettings
                        {
                            DefaultValueHandling = DefaultValueHandling.Ignore,
                        }), requestedID)),
                        lastAccessed = DateTime.UtcNow
                    }, SetOptions.MergeAll);
                    return (PublicSpeakerSharingStatus.Connected, "");
                }
                else
                {
                    new CustomErrorView("Could not connect to Public Speaker Sharing Server. Please try again.") { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    return (PublicSpeakerSharingStatus.Error, "SendPublicSpeakerRequest");
                }
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "SendPublicSpeakerRequest" + ex.Message);
            }
        }

        /// <summary>
        /// Reads this congregation's inbox, applies each request and the assignment it implies,
        /// then deletes the inbox. Entries already applied are therefore not applied again on the
        /// next sync.
        /// </summary>
        public async Task<(PublicSpeakerSharingStatus, string)> GetPublicSpeakerRequests()
        {
            try
            {
                //get all requests
                //add/update all requests
                //if sender, create assigment with status based on request status
                //if receiver, create assignment for requests still in requested status

                DocumentReference docRef = db.Collection("requests").Document(JWSchedulerDataObject.Congregation.ID);
                DocumentSnapshot snapshot = await docRef.GetSnapshotAsync();
                if (snapshot.Exists)
                {
                    if (snapshot.ContainsField("requests"))
                    {
                        var requests = snapshot.GetValue<List<string>>("requests");
                        foreach (var r in requests)
                        {
                            // The fallback key is empty, so only the PSSC1 key with this
                            // congregation's ID can usually open these entries.
                            var request = JsonConvert.DeserializeObject<PublicSpeakerRequest>(Decrypt(r, JWSchedulerDataObject.Congregation.ID, ""));
                            JWSchedulerDataObject.AddUpdatePublicSpeakerRequest(request, false);

                            // This congregation sent the request, so the entry is a reply, and any
                            // assignment already tied to the request is removed before it is
                            // rebuilt with the new status.
                            if (request.RequesterCongregationID == JWSchedulerDataObject.Congregation.ID)
                            {
                                //remove local dupl assignment if exists
                                var localAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.RequestID == request.ID);
                                if (localAssignment != null)
                                {
                                    JWSchedulerDataObject.RemoveAssignment(localAssignment.ID, false);
                                }

                                //sender of public talk request recieved response currently
                                if (request.Status != PublicSpeakerRequestStatus.Denied)
                                {

                                    // Two days are subtracted before the next Saturday is looked
                                    // up, so the assignment is dated to the Saturday at or before
                                    // the requested weekend day.
                                    DateTime docDate = HelperMethods.GetNextWeekday(request.DateRequested.AddDays(-2), DayOfWeek.Saturday); //Saturday prior to weekend meeting

                                    var assignment = new Assignment()
                                    {
                                        ID = JWSchedulerDataObject.AssignmentNextID(),
                                        RequestID = request.ID,
                                        Date = docDate,
                                        Type = AssignmentTypes.LocalPublicTalk,
                                        PersonID = request.PersonID,
                                        PublicSpeakerCongregationID = request.RequestedCongregationID,
                                        OutlineNumber = request.OutlineNumber,
                                        Status = request.Status
                                    };
                                    JWSchedulerDataObject.AddUpdateAssignment(assignment, false);
                                }
                            }
                            else if (request.Status == PublicSpeakerRequestStatus.Requested)
                            {
                                DateTime docDate = HelperMethods.GetNextWeekday(request.DateRequested.AddDays(-2), DayOfWeek.Saturday);
                                var assignment = new Assignment()
                                {
                                    ID = JWSchedulerDataObject.AssignmentNextID(),
                                    RequestID = request.ID,
                                    Date = docDate,
                                    Type = AssignmentTypes.AwayPublicTalk,
                                    PublicSpeakerCongregationID = JWSchedulerDataObject.Congregation.ID,
                                    OutgoingTalkCongregationID = request.RequesterCongregationID,
                                    PersonID = request.PersonID,
                                    OutlineNumber = request.OutlineNumber,
                                    Status = request.Status
                                };
                                JWSchedulerDataObject.AddUpdateAssignment(assignment, false);
                            }
                            //receiver cancelled request remove local assignment
                            else if (request.Status == PublicSpeakerRequestStatus.Cancelled)
                            {
                                var localAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.RequestID == request.ID);
                                if (localAssignment != null)
                                {
                                    JWSchedulerDataObject.RemoveAssignment(localAssignment.ID, false);
                                }
                            }
                        }
                        // The whole inbox document is removed after processing. An exception
                        // before this point leaves it in place for the next call.
                        await docRef.DeleteAsync();
                    }
                }
                return (PublicSpeakerSharingStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (PublicSpeakerSharingStatus.Error, "GetPublicSpeakerRequests: " + ex.Message);
            }
        }

        /// <summary>
        /// Blank input becomes "" without encrypting. Other input is encrypted with the configured
        /// PSSC1 code joined to the given key, typically a congregation ID.
        /// </summary>
        private string Encrypt(string text, string key)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }
            return Helpers.StringCipher.Encrypt(text, JWSchedulerDataObject.Config.PSSC1_CODE + key);
        }

        /// <summary>
        /// Tries the PSSC1 code plus key first, then the PSSC code plus oldKey. If both fail, it
        /// returns "" instead of throwing, so callers see an empty value rather than an exception.
        /// </summary>
        private string Decrypt(string text, string key, string oldKey)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }

            try
            {
                return Helpers.StringCipher.Decrypt(text, JWSchedulerDataObject.Config.PSSC1_CODE + key);
            }
            catch
            {
                try
                {
                    return Helpers.StringCipher.Decrypt(text, JWSchedulerDataObject.Config.PSSC_CODE + oldKey);
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Shows the exception text in a large modal dialog together with a line number taken from
        /// the last frame of its stack trace.
        /// </summary>
        private void ShowExceptionMessage(Exception ex)
        {
            var stackTrace = new StackTrace(ex, true);
            // GetFileLineNumber returns 0 when no debug symbols are available, so the shown line
            // can be 0.
            var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();
            // WPF windows must be created on the UI thread, so the dialog is marshalled there with
            // Dispatcher.Invoke. This lets the method be called from a background continuation.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                new CustomErrorLargeView("PublicSpeakerSharingConnector() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog();
            }));
        }
    }
}
