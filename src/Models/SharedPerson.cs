/*
 * Represents one person who shares the congregation's data, as a bindable object whose setters
 * raise change notifications only when the value differs. The constructor gives every backed
 * property a non-null starting value. Admin is derived from the congregation sharing access on the
 * UserAccess object.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace JW_Scheduler.Models
{
    public class SharedPerson : ObservableObject
    {
        /// <summary>
        /// Starts with empty strings, a fresh UserAccess, and LastConnected set to the default
        /// DateTime passed through ToUniversalTime.
        /// </summary>
        public SharedPerson()
        {
            _email = "";
            _programVersion = "";
            _lastConnected = new DateTime().ToUniversalTime();
            _userAccess = new UserAccess();
        }

        /// <summary>
        /// ID and RemotelyDeleteData are plain auto-properties that raise no change notification.
        /// </summary>
        public int ID { get; set; }
        public bool RemotelyDeleteData { get; set; }
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged("Email");
                }
            }
        }

        public string ProgramVersion
        {
            get { return _programVersion; }
            set
            {
                if (_programVersion != value)
                {
                    _programVersion = value;
                    RaisePropertyChanged("ProgramVersion");
                }
            }
        }

        public DateTime LastConnected
        {
            get { return _lastConnected; }
            set
            {
                if (_lastConnected != value)
                {
                    _lastConnected = value;
                    RaisePropertyChanged("LastConnected");
                }
            }
        }

        public UserAccess UserAccess
        {
            get { return _userAccess; }
            set
            {
                if (_userAccess != value)
                {
                    _userAccess = value;
                    RaisePropertyChanged("UserAccess");
                    // Admin depends on UserAccess, so replacing the UserAccess object notifies
                    // both. Changing a property inside the existing UserAccess object raises
                    // neither notification.
                    RaisePropertyChanged("Admin");
                }
            }
        }

        /// <summary>
        /// True only when UserAccess exists and its CongregationSharingAccess is Edit. JsonIgnore
        /// keeps this derived value out of JSON.
        /// </summary>
        [JsonIgnore]
        public bool Admin
        {
            get
            {
                return (UserAccess != null &&
                    UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit);
            }
        }

        /// <summary>
        /// JsonIgnore keeps it out of JSON, so it is null after deserialization until it is set
        /// again.
        /// </summary>
        [JsonIgnore]
        public string FullNameReverse { get; set; }

        private string _email;
        private string _programVersion;
        private DateTime _lastConnected;
        private UserAccess _userAccess;
    }
}
