/*
 * Connects the program to a congregation's shared data store. It checks the congregation ID, posts
 * a request token to the selected region's authentication cloud function, and maps the reply's
 * result code onto SharingStatus. When the reply carries a token, it signs in with that token and
 * opens a Firestore database whose gRPC calls each carry a bearer token. A successful
 * authentication also saves the member ID and any new verification token in Settings, picks the
 * dataTimestamps path by region, and stamps the congregation's last access without waiting.
 * Connect catches its errors and reports them only through SharingStatus and ErrorMessage, which
 * bound UI observes via property changes.
 */
using Firebase.Auth;
using Google.Api.Gax.Grpc;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Grpc.Core;
using Ionic.Zip;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Microsoft.WindowsAPICodePack.Shell;
using MicroMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RandomNameGeneratorLibrary;
using System;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Xaml;
using Flurl.Http.Configuration;
using Flurl.Http;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Management;
using System.Windows.Media.Effects;

namespace JW_Scheduler.DataConnection
{
	public partial class SharingConnector : ObservableObject
	{
		/// <summary>
		/// Shared application object; supplies Settings, the SharingRegions list and the localized
		/// ProgramUI strings used here.
		/// </summary>
		private readonly JWSchedulerDataObject JWSchedulerDataObject;
		/// <summary>
		/// Null until a reply carries a token and the database opens; stays null if
		/// CreateFirestoreDbWithToken fails.
		/// </summary>
		private FirestoreDb db;
		/// <summary>
		/// Replaced by the credential interceptor whenever the sign-in has expired, so later calls
		/// reuse the refreshed link.
		/// </summary>
		private FirebaseAuthLink firebaseAuth;
		/// <summary>
		/// The congregation's "dataTimestamps" document. Its fields hold the last-updated stamp of
		/// each data kind, and its subcollections hold the records themselves.
		/// </summary>
		private DocumentReference dataTimestamps;
		/// <summary>
		/// Both are set whenever the reply carries a token, even for results other than
		/// AUTHENTICATED.
		/// </summary>
		private string _congregationID;
		private string _responseToken;

		public SharingConnector(JWSchedulerDataObject jwSchedulerDataObject)
		{
			JWSchedulerDataObject = jwSchedulerDataObject;
		}

		SharingStatusTypes _sharingStatus = SharingStatusTypes.NotConnected;
		/// <summary>
		/// Every change also refreshes the properties the sharing icons bind to.
		/// </summary>
		public SharingStatusTypes SharingStatus
		{
			get { return _sharingStatus; }
			set
			{
				if (_sharingStatus != value)
				{
					_sharingStatus = value;
					RaisePropertyChanged("SharingStatus");
					RefreshSharingStatus();
				}
			}
		}

		string _errorMessage = "";
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set
			{
				if (_errorMessage != value)
				{
					_errorMessage = value;
					RaisePropertyChanged("ErrorMessage");
				}
			}
		}

		string _currentProgressText = "";
		public string CurrentProgressText
		{
			get { return _currentProgressText; }
			set
			{
				if (_currentProgressText != value)
				{
					_currentProgressText = value;
					RaisePropertyChanged("CurrentProgressText");
				}
			}
		}

		/// <summary>
		/// The version the server asks for, set when it answers VERSION_TOO_OLD.
		/// </summary>
		public string SharingServerVersion { get; set; } = "";

		/// <summary>
		/// Reports its outcome only through SharingStatus and ErrorMessage; nothing is returned or
		/// rethrown.
		/// </summary>
		public async Task Connect(string congregationID, string verificationCode)
		{
			try
			{
				// An ID failing the pattern sets ConnectionError without any network request.
				if (ProgramConstants.CONGREGATION_ID_REGEX.IsMatch(congregationID))
				{
					// The final result is collected in tempSharingStatus and assigned once near
					// the end, so bound icons see Connecting and then only the outcome.
					SharingStatus = SharingStatusTypes.Connecting;
					CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;

					var tempSharingStatus = SharingStatusTypes.Connecting;

					var requestToken = CreateRequestToken(congregationID, verificationCode);
                    var res = await GetAuthenticationToken(requestToken);

                    if (res != null)
                    {
						// A result string not matched below leaves tempSharingStatus at
						// Connecting.
						if (res.result == "ERROR")
						{
							tempSharingStatus = SharingStatusTypes.ServerError;
							ErrorMessage = res.errorMessage;
						}
						else if (res.result == "MEMBER_REMOTELY_DELETE_DATA")
						{
							// Returns at once, skipping the token handling and the final status
							// assignment.
							SharingStatus = SharingStatusTypes.PersonRemotelyDeleteData;
							return;
						}
						else if (res.result == "MEMBER_NOT_IDENTIFIED")
						{
							tempSharingStatus = SharingStatusTypes.PersonNotIdentified;
						}
						else if (res.result == "MEMBER_NOT_EXIST")
						{
							tempSharingStatus = SharingStatusTypes.PersonNotExist;
						}
						else if (res.result == "COMPUTER_NOT_VERIFIED")
						{
							tempSharingStatus = SharingStatusTypes.ComputerNotVerified;
						}
						else if (res.result == "VERIFICATION_CODE_INCORRECT")
						{
							tempSharingStatus = SharingStatusTypes.VerificationCodeIncorrect;
						}
						else if (res.result == "VERSION_TOO_OLD")
						{
							tempSharingStatus = SharingStatusTypes.OldVersion;
							SharingServerVersion = res.serverVersion;
						}
						else if (res.result == "PASSWORD_INCORRECT")
						{
							tempSharingStatus = SharingStatusTypes.CongregationKeyIncorrect;
                        }
						else if (res.result == "CONG_RECENTLY_DELETED")
						{
							tempSharingStatus = SharingStatusTypes.CongregationDeleted;
						}
						else if (res.result == "CONG_NOT_EXIST")
						{
                            tempSharingStatus = SharingStatusTypes.CongregationNotExist;
                        }
						else if (res.result == "AUTHENTICATED")
						{
							tempSharingStatus = SharingStatusTypes.Connected;
							// A memberID that is not an integer makes Int32.Parse throw, which the
							// general catch turns into InternetError or ConnectionError.
							JWSchedulerDataObject.Settings.SharedPersonID = Int32.Parse(res.memberID);

                            // A blank verification token keeps the saved one and its UTC refresh
                            // time.
                            if (!string.IsNullOrWhiteSpace(res.verificationToken))
							{
								JWSchedulerDataObject.Settings.VerificationToken = res.verificationToken;
								JWSchedulerDataObject.Settings.VerificationTokenRefreshed = DateTime.UtcNow;
							}
						}

						// Runs for every result that reaches here, error codes included; the
						// database opens, but dataTimestamps is set only when the result was
						// AUTHENTICATED.
						if (!string.IsNullOrWhiteSpace(res.token))
						{
							CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;
							_congregationID = congregationID;
							_responseToken = (string)res.token;
							// If no region matches the saved region ID, the null-conditional
							// lookups pass null as both the API key and the project name.
							db = CreateFirestoreDbWithToken(_responseToken, JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.API, JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.ServerName);
							if (db != null)
							{
								if (tempSharingStatus == SharingStatusTypes.Connected)
								{
									// Region IDs of 7 and above keep data under collection "c"
									// with the hashed ID; lower IDs use "congs" with the raw ID,
									// e.g. congs/{id}/data2/dataTimestamps.
									if (JWSchedulerDataObject.Settings.SharingServerRegion >= 7)
									{
										dataTimestamps = db.Collection("c").Document(HelperMethods.GetCongregationIDHash(congregationID)).Collection("data2").Document("dataTimestamps");
									}
									else
									{
										dataTimestamps = db.Collection("congs").Document(congregationID).Collection("data2").Document("dataTimestamps");
									}
									// Not awaited, so Connect finishes before the stamp is
									// written; failures surface later only in ErrorMessage.
									UpdateLastAccessedAsync(congregationID);
								}
							}
							else
							{
								// Overrides any result code read earlier, e.g.
								// VerificationCodeIncorrect becomes ConnectionError if the
								// database cannot open.
								tempSharingStatus = SharingStatusTypes.ConnectionError;
							}
						}

						SharingStatus = tempSharingStatus;
					}
					else
					{
						// GetAuthenticationToken leaves its own error text; the status is set either way.
						SharingStatus = SharingStatusTypes.InternetError;
						// Keeps any existing text, such as the one GetAuthenticationToken set, and
						// only fills a blank message.
						if (string.IsNullOrWhiteSpace(ErrorMessage))
						{
							ErrorMessage = "No response from server. Please check your internet connection and try again later.";
						}
					}
				}
				else
				{
					SharingStatus = SharingStatusTypes.ConnectionError;
					ErrorMessage = "Congregation ID invalid.";
				}
			}
			catch (RpcException e)
			{
				// The internet-or-server split is decided from the exception's text.
				if (HelperMethods.IsInternetError(e.ToString()))
				{
					SharingStatus = SharingStatusTypes.InternetError;
				}
				else
				{
					SharingStatus = SharingStatusTypes.ConnectionError;
				}

				ErrorMessage = "Connect Rpc Error: " + e.ToString();
			}
			catch (Exception e)
			{
				// Takes the file line number of the last frame in the exception's trace; this is 0
				// when no debug symbols are available.
				var trace = new StackTrace(e, true);
				var line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

				if (HelperMethods.IsInternetError(e.ToString()))
				{
					SharingStatus = SharingStatusTypes.InternetError;
				}
				else
				{
					SharingStatus = SharingStatusTypes.ConnectionError;
				}
				ErrorMessage = "Connect General Error. Line: " + line + ". Error: " + e.ToString();
			}
		}

		/// <summary>
		/// Sends the encrypted request token to the region's authentication function. Returns the
		/// reply (result, token, memberID, ...) or null when no reply came; the error text is then
		/// in ErrorMessage.
		/// </summary>
		private async Task<dynamic> GetAuthenticationToken(string requestToken)
		{
			try
			{
				// The URL is the region's CloudFunction prefix plus
				// ".cloudfunctions.net/authenticate", and the body is {"data": requestToken}; an
				// unknown region leaves only the suffix, so the request fails and null is
				// returned.
				return await (JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.CloudFunction + ".cloudfunctions.net/authenticate")
					.WithHeader("Content-Type", "application/json; charset=utf-8").PostJsonAsync(new { data = requestToken }).ReceiveJson();
			}
			catch (Exception ex)
			{
				ErrorMessage = "GetAuthenticationToken Error: " + ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Signs in with the custom token and opens the region's database with it; the sign-in is
		/// renewed before any call once it has expired. Returns null if either step fails.
		/// </summary>
		private FirestoreDb CreateFirestoreDbWithToken(string token, string firebaseApiKey, string firebaseProjectId)
		{
			try
			{
				var authProvider = new FirebaseAuthProvider(new FirebaseConfig(firebaseApiKey));
				// Blocks on the sign-in; a failure surfaces as an exception caught below, giving
				// null.
				firebaseAuth = authProvider.SignInWithCustomTokenAsync(token).Result;

				CallCredentials callCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
				{
					// Runs before every gRPC call, so an expired sign-in is renewed just before it
					// would be used.
					if (firebaseAuth.IsExpired())
					{
						firebaseAuth = await firebaseAuth.GetFreshAuthAsync();
					}

					if (!string.IsNullOrEmpty(firebaseAuth.FirebaseToken))
					{
						// Clears the call's metadata first, then adds the authorization header.
						metadata.Clear();
						metadata.Add("authorization", $"Bearer {firebaseAuth.FirebaseToken}");
					}
				});

				// Combines the SSL channel with the per-call token so each request is both
				// encrypted and authenticated.
				var channelCredentials = ChannelCredentials.Create(new SslCredentials(), callCredentials);
				var clientBuilder = new FirestoreClientBuilder { ChannelCredentials = channelCredentials };

				return FirestoreDb.Create(firebaseProjectId, clientBuilder.Build());
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Stamps the congregation document with the time of this connection. Failures are only
		/// written to ErrorMessage.
		/// </summary>
		private async Task UpdateLastAccessedAsync(string congregationID)
		{
			try
			{
				// MergeAll writes only lastAccessed and leaves the document's other fields
				// unchanged.
				await GetCongregationDocument(congregationID).SetAsync(new Dictionary<string, object> { { "lastAccessed", DateTime.UtcNow } }, SetOptions.MergeAll);
			}
			catch (Exception ex)
			{
				ErrorMessage = "UpdateLastAccessedAsync Error: " + ex.ToString();
			}
		}
    }
}
