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
		/// Validates the ID, exchanges it with the verification code for a server reply, and maps
		/// that reply to a SharingStatus. Failures never throw out of this method; they set
		/// SharingStatus and ErrorMessage instead.
		/// </summary>
		public async Task Connect(string congregationID, string verificationCode)
		{
			try
			{
				if (ProgramConstants.CONGREGATION_ID_REGEX.IsMatch(congregationID))
				{
					SharingStatus = SharingStatusTypes.Connecting;
					CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;

					// Most outcomes are collected here and published only at the end, so the UI
					// does not see Connected before the database has been opened.
					var tempSharingStatus = SharingStatusTypes.Connecting;

					var requestToken = CreateRequestToken(congregationID, verificationCode);
                    var res = await GetAuthenticationToken(requestToken);

                    if (res != null)
                    {
						if (res.result == "ERROR")
						{
							tempSharingStatus = SharingStatusTypes.ServerError;
							ErrorMessage = res.errorMessage;
						}
						else if (res.result == "MEMBER_REMOTELY_DELETE_DATA")
						{
							// Published at once and returned, so no token is used and the database
							// is not opened for this outcome.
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
							// Int32.Parse throws on a missing or non-numeric memberID; that lands
							// in the general catch and becomes a connection or internet error.
							JWSchedulerDataObject.Settings.SharedPersonID = Int32.Parse(res.memberID);

                            // A blank token keeps the stored token and its refresh time unchanged.
                            if (!string.IsNullOrWhiteSpace(res.verificationToken))
							{
								JWSchedulerDataObject.Settings.VerificationToken = res.verificationToken;
								JWSchedulerDataObject.Settings.VerificationTokenRefreshed = DateTime.UtcNow;
							}
						}

						// A token is used whatever the result, so a non-authenticated reply that
						// carries one still opens the database, but dataTimestamps is only set
						// when Connected.
						if (!string.IsNullOrWhiteSpace(res.token))
						{
							CurrentProgressText = JWSchedulerDataObject.ProgramUI.Connecting;
							_congregationID = congregationID;
							_responseToken = (string)res.token;
							// If no region matches SharingServerRegion, both API and ServerName
							// are passed as null.
							db = CreateFirestoreDbWithToken(_responseToken, JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.API, JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion)?.ServerName);
							if (db != null)
							{
								if (tempSharingStatus == SharingStatusTypes.Connected)
								{
									// Regions 7 and above use the hashed ID under "c"; lower
									// regions use the raw ID under "congs". Both paths must match
									// where the data was written.
									if (JWSchedulerDataObject.Settings.SharingServerRegion >= 7)
									{
										dataTimestamps = db.Collection("c").Document(HelperMethods.GetCongregationIDHash(congregationID)).Collection("data2").Document("dataTimestamps");
									}
									else
									{
										dataTimestamps = db.Collection("congs").Document(congregationID).Collection("data2").Document("dataTimestamps");
									}
									// Not awaited, so a failure in it is not caught here and does
									// not change the status.
									UpdateLastAccessedAsync(congregationID);
								}
							}
							else
							{
								tempSharingStatus = SharingStatusTypes.ConnectionError;
							}
						}

						SharingStatus = tempSharingStatus;
					}
					else if (string.IsNullOrWhiteSpace(ErrorMessage))
					{
						SharingStatus = SharingStatusTypes.InternetError;
						ErrorMessage = "No response from server. Please check your internet connection and try again later.";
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
				var trace = new StackTrace(e, true);
				// Takes the line of the last frame of the exception's trace, which is 0 when no
				// debug symbols are available.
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
    }
}
