/*
 * Parses and holds a registration key. The constructor splits a string of the form version_payload
 * and maps the version prefix to a number. It then decrypts the payload with
 * KeyProcessor.DecryptKey and the unlock code, and reads the pipe-separated result by position.
 * Field 0 is the expiry date, the next field names the license type, and version 5 keys add an
 * email and a congregation ID. Each recognized problem sets Type to Error and fills ErrorMessage.
 * LicensedTo reports the email or the congregation ID, depending on whether the type is an
 * individual or a congregation license.
 */
using JW_Scheduler.Helpers;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;

namespace JW_Scheduler.Models
{
    public class RegistrationKey : ObservableObject
    {
        public RegistrationKey(string keyString, string registrationUnlockCode)
        {
            // A null or empty key returns before any parsing, leaving every property, KeyString
            // included, at its default.
            if (String.IsNullOrEmpty(keyString))
                return;

            // Text before the first underscore is the version tag. The text after it, up to any
            // second underscore, is the encrypted payload.
            string versionString = keyString.Split('_')[0];
            string encrypted = keyString.Split('_')[1];
            // Known tags set KeyVersion to 5, 4 or 3. Any other tag leaves it at 0, and the steps
            // below still run.
            if (versionString == "JWSv5")
            {
                KeyVersion = 5;
            }
            else if (versionString == "JWSv4")
            {
                KeyVersion = 4;
            }
            else if (versionString == "JWSv3")
            {
                KeyVersion = 3;
            }
            else
            {
                Type = RegistrationKeyTypes.Error;
                ErrorMessage = "Key Version UNKNOWN ";
            }
            
            // The decrypted text is split on '|' into positional fields, which the steps below
            // read by index.
            string[] decrypted = KeyProcessor.DecryptKey(encrypted, registrationUnlockCode, false).Split('|');
            DateTime expiryDate;
            // Field 0 must be exactly yyyyMMdd under the invariant culture; otherwise ExpiryDate
            // keeps its default value.
            if (DateTime.TryParseExact(decrypted.First(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiryDate))
            {
                ExpiryDate = expiryDate;
            }
            else
            {
                Type = RegistrationKeyTypes.Error;
                ErrorMessage = "ExpiryDate UNKNOWN";
            }

            //Determin type
            string type = decrypted.ElementAtOrDefault(1);
            if (KeyVersion == 3) //2=email, 3=congregID KeyV3|46603|email@email.com|CongreationID
                type = decrypted.ElementAtOrDefault(2);
            // Matching is exact and case-sensitive. For example, a version 5 key whose field 1
            // reads CONGREGATION_STANDARD_LFM becomes CongregationStandardLFM.
            if (type == "FREE_TRIAL")
            {
                Type = RegistrationKeyTypes.FreeTrial;
            }
            else if (type == "INDIVIDUAL")
            {
                Type = RegistrationKeyTypes.Individual;
            }
            else if (type == "INDIVIDUAL_LFM")
            {
                Type = RegistrationKeyTypes.IndividualLFM;
            }
            else if (type == "INDIVIDUAL_FREE")
            {
                Type = RegistrationKeyTypes.IndividualFree;
            }
            else if (type == "CONGREGATION_STANDARD")
            {
                Type = RegistrationKeyTypes.CongregationStandard;
            }
            else if (type == "CONGREGATION_STANDARD_LFM")
            {
                Type = RegistrationKeyTypes.CongregationStandardLFM;
            }
            else if (type == "CONGREGATION_STANDARD_FREE")
            {
                Type = RegistrationKeyTypes.CongregationStandardFree;
            }
            else if (type == "CONGREGATION_PREMIUM")
            {
                Type = RegistrationKeyTypes.CongregationPremium;
            }
            else if (type == "CONGREGATION_PREMIUM_LFM")
            {
                Type = RegistrationKeyTypes.CongregationPremiumLFM;
            }
            else if (type == "CONGREGATION_PREMIUM_FREE")
            {
                Type = RegistrationKeyTypes.CongregationPremiumFree;
            }
            //V1,V2
            else if (type == "INDIVIDUAL")
            {
                Type = RegistrationKeyTypes.Individual;
            }
            else if (type == "INDIVIDUAL_LFM")
            {
                Type = RegistrationKeyTypes.IndividualLFM;
            }
            else if (type == "INDIVIDUAL_FREE")
            {
                Type = RegistrationKeyTypes.IndividualFree;
            }
            else if (type == "CONGREGATION")
            {
                // The older plain CONGREGATION names are treated as the premium tier, keeping
                // their LFM and FREE suffixes.
                Type = RegistrationKeyTypes.CongregationPremium;
            }
            else if (type == "CONGREGATION_LFM")
            {
                Type = RegistrationKeyTypes.CongregationPremiumLFM;
            }
            else if (type == "CONGREGATION_FREE")
            {
                Type = RegistrationKeyTypes.CongregationPremiumFree;
            }
            else
            {
                // Any other text ends here, including a missing field, for which
                // ElementAtOrDefault yields null.
                Type = RegistrationKeyTypes.Error;
                ErrorMessage = "Key Type UNKNOWN";
            }

            // Only version 5 keys carry the email and congregation ID, at fields 2 and 3. For
            // versions 3 and 4 both stay null, so LicensedTo returns null for individual and
            // congregation types.
            if(KeyVersion == 5)
            {
                Email = decrypted.ElementAtOrDefault(2);
                CongregationID = decrypted.ElementAtOrDefault(3);
            }

            // KeyString is stored after all parsing steps, so it is set even when one of them
            // recorded an error.
            KeyString = keyString;
        }

        /// <summary>
        /// Creates an empty key with every property at its default.
        /// </summary>
        public RegistrationKey()
        {
        }

        public string KeyString
        {
            get { return _keyString; }
            set
            {
                if (_keyString != value)
                {
                    _keyString = value;
                    RaisePropertyChanged("KeyString");
                }
            }
        }

        public int KeyVersion
        {
            get { return _keyVersion; }
            set
            {
                if (_keyVersion != value)
                {
                    _keyVersion = value;
                    RaisePropertyChanged("KeyVersion");
                }
            }
        }

        public DateTime ExpiryDate
        {
            get { return _expiryDate; }
            set
            {
                if (_expiryDate != value)
                {
                    _expiryDate = value;
                    RaisePropertyChanged("ExpiryDate");
                }
            }
        }

        public RegistrationKeyTypes Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                    // LicensedTo is computed from Type, Email and CongregationID, so each of those
                    // setters also raises a LicensedTo notification.
                    RaisePropertyChanged("LicensedTo");
                }
            }
        }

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

        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged("Email");
                    RaisePropertyChanged("LicensedTo");
                }
            }
        }

        public string CongregationID
        {
            get { return _congregationID; }
            set
            {
                if (_congregationID != value)
                {
                    _congregationID = value;
                    RaisePropertyChanged("CongregationID");
                    RaisePropertyChanged("LicensedTo");
                }
            }
        }

        /// <summary>
        /// Derived on each read and excluded from JSON. For example, Type CongregationPremium
        /// returns CongregationID, while an Individual type returns Email.
        /// </summary>
        [JsonIgnore]
        public string LicensedTo
        {
            get
            {
                if (Type == RegistrationKeyTypes.Individual || Type == RegistrationKeyTypes.IndividualLFM || Type == RegistrationKeyTypes.IndividualFree)
                {
                    return Email;
                }
                else if (Type == RegistrationKeyTypes.CongregationStandard || 
                    Type == RegistrationKeyTypes.CongregationStandardLFM ||
                    Type == RegistrationKeyTypes.CongregationStandardFree ||
                    Type == RegistrationKeyTypes.CongregationPremium ||
                    Type == RegistrationKeyTypes.CongregationPremiumLFM ||
                    Type == RegistrationKeyTypes.CongregationPremiumFree)
                {
                    return CongregationID;
                }
                // FreeTrial, Error and any other type not listed above have no licensee and give
                // an empty string.
                return "";
            }
        }

        private string _keyString;
        private int _keyVersion;
        private DateTime _expiryDate;
        private RegistrationKeyTypes _type;
        private string _errorMessage;
        private string _email;
        private string _congregationID;
    }
}
