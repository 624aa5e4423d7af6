/*
 * Records one user that congregation data is shared with, notifying views of changes through
 * ObservableObject and serialized with Newtonsoft.Json. Admin is computed from UserAccess, so the
 * UserAccess setter also announces Admin.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class SharedMember : ObservableObject
    {
        private string _email = "";
        private string _programVersion = "";
        private DateTime _lastConnected = new DateTime().ToUniversalTime();
        private UserAccess _userAccess = new UserAccess();

        public int ID { get; set; }
        public bool RemotelyDeleteData { get; set; } = false;

        public string Email { get { return _email; } set { if (_email != value) { _email = value; RaisePropertyChanged("Email"); } } }
        public string ProgramVersion { get { return _programVersion; } set { if (_programVersion != value) { _programVersion = value; RaisePropertyChanged("ProgramVersion"); } } }
        public DateTime LastConnected { get { return _lastConnected; } set { if (_lastConnected != value) { _lastConnected = value; RaisePropertyChanged("LastConnected"); } } }
        public UserAccess UserAccess { get { return _userAccess; } set { if (_userAccess != value) { _userAccess = value; RaisePropertyChanged("UserAccess"); RaisePropertyChanged("Admin"); } } }

        /// <summary>
        /// Excluded from JSON because it is derived. It is true only when UserAccess is non-null
        /// and its CongregationSharingAccess equals Edit.
        /// </summary>
        [JsonIgnore]
        public bool Admin { get { return UserAccess != null && UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit; } }

        /// <summary>
        /// Also skipped by the serializer, so its value is lost on a JSON round trip.
        /// </summary>
        [JsonIgnore]
        public string FullNameReverse { get; set; }
    }
}
