/*
 * Refreshes the locally held registration key against the license server and reports whether the
 * refresh succeeded, with a message. When the pending-conversion flag is set, one call only
 * converts the current key and returns. Otherwise it fetches the server's key and records the
 * outcome in RefreshRegistrationKeyResult. It then either replaces and saves a changed key, resets
 * a version 5 or later key the server no longer has, or requests a free trial for an older key
 * when the settings email is valid. UpdateRegistration runs only on paths that do not return
 * early.
 */
using ImageResizer;
using JW_Scheduler.Helpers;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Timers;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Gets latest registration. Saves key if it has changed and updates the registration.
        /// </summary>
        /// <returns>Returns whether the refresh succeeded, with a message.</returns>
        public async Task<(bool Successful, string Message)> RefreshRegistrationKeyAsync()
        {
            try
            {
                if (convertRegistrationKey)
                {
                    // The flag is cleared before the await, so the conversion is attempted once
                    // even if it throws; the next call takes the fetch path.
                    convertRegistrationKey = false;
                    await LicenseServerConnector.ConvertRegistrationKey(RegistrationKey);
                    // Conversion returns at once with an empty message and skips
                    // UpdateRegistration.
                    return (true, "");
                }
                else
                {
                    string currentKey = "";
                    string serverMessage = "";
                    (RefreshRegistrationKeyResult, currentKey, serverMessage) = await LicenseServerConnector.GetRegistrationKeyAsync();

                    if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.KeyFound)
                    {
                        // A key string equal to the server's leaves the stored key and file
                        // untouched and only marks the result KeySame.
                        if (RegistrationKey.KeyString != currentKey)
                        {
                            try
                            {
                                // If the constructor throws, the old key stays in place, nothing
                                // is written, and the result becomes Error with the exception
                                // text.
                                RegistrationKey = new RegistrationKey(currentKey, Config.REGISTRATION_UNLOCK_KEY);
                                RefreshRegistrationKeyResult = GetRegistrationKeyResultTypes.KeyUpdated;
                                FileWriter.WriteRegistrationKey(RegistrationKey.KeyString);
                            }
                            catch (Exception ex)
                            {
                                RefreshRegistrationKeyResult = GetRegistrationKeyResultTypes.Error;
                                serverMessage = "Create Registration Key Error: " + ex.ToString();
                                return (false, serverMessage);
                            }
                        }
                        else
                        {
                            RefreshRegistrationKeyResult = GetRegistrationKeyResultTypes.KeySame;
                        }
                    }
                    else if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.KeyNotFound && RegistrationKey.KeyVersion >= 5)
                    {
                        // The server has no key and the local key is version 5 or later, so a
                        // default-constructed key replaces it and is written to disk.
                        RegistrationKey = new RegistrationKey();
                        FileWriter.WriteRegistrationKey(RegistrationKey.KeyString);
                    }
                    else if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.KeyNotFound)
                    {
                        // Only keys older than version 5 reach this branch; the trial request
                        // needs a valid email after trimming.
                        if (HelperMethods.EmailAddressValid(Settings.Email.Trim()))
                        {
                            await LicenseServerConnector.CreateFreeTrialKey(FreeTrialExpiryDate);
                        }
                    }
                    else if (RefreshRegistrationKeyResult == GetRegistrationKeyResultTypes.Error)
                    {
                        // A server error returns the server's message without calling
                        // UpdateRegistration.
                        return (false, serverMessage);
                    }

                    UpdateRegistration();
                    return (true, serverMessage);
                }
            }
            catch (Exception ex)
            {
                return (false, "RefreshRegistrationKeyAsync Error: " + ex.ToString());
            }
        }

    }
}
