/*
 * Holds the assignments for one weekend meeting date as pairs of an ID and a display name for the
 * speaker, chairman, reader and hospitality. Each setter raises PropertyChanged through
 * ObservableObject only when the value changes. An ID and its name are separate properties with no
 * link between them, so whoever assigns a person must set both, and updating one leaves the other
 * as it was.
 */
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    public class WeekendSchedule : ObservableObject
    {
        /// <summary>
        /// Unset fields start at their type defaults: 0 for the IDs and the talk number,
        /// DateTime.MinValue for the date, and empty strings rather than null for the names.
        /// </summary>
        private DateTime _date;

        private int _publicSpeakerMemberID;
        private string _publicSpeakerName = "";
        private int _publicSpeakerCongregationID;
        private string _publicSpeakerCongregation = "";
        
        private int _publicTalkNumber;

        private string _publicTalkTitle = "";

        private int _chairmanMemberID;
        private string _chairmanName = "";

        private int _watchtowerReaderMemberID;
        private string _watchtowerReaderName = "";

        private int _hospitalityID;
        private string _hospitalityName = "";

        /// <summary>
        /// DateTime equality compares ticks only, so assigning the same instant with a different
        /// Kind raises no notification.
        /// </summary>
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; RaisePropertyChanged("Date"); } } }

        public int PublicSpeakerMemberID { get { return _publicSpeakerMemberID; } set { if (_publicSpeakerMemberID != value) { _publicSpeakerMemberID = value; RaisePropertyChanged("PublicSpeakerMemberID"); } } }
        public string PublicSpeakerName { get { return _publicSpeakerName; } set { if (_publicSpeakerName != value) { _publicSpeakerName = value; RaisePropertyChanged("PublicSpeakerName"); } } }
        public int PublicSpeakerCongregationID { get { return _publicSpeakerCongregationID; } set { if (_publicSpeakerCongregationID != value) { _publicSpeakerCongregationID = value; RaisePropertyChanged("PublicSpeakerCongregationID"); } } }
        public string PublicSpeakerCongregation { get { return _publicSpeakerCongregation; } set { if (_publicSpeakerCongregation != value) { _publicSpeakerCongregation = value; RaisePropertyChanged("PublicSpeakerCongregation"); } } }

        /// <summary>
        /// PublicTalkNumber and PublicTalkTitle are also independent, so changing the number
        /// neither looks up nor clears the title.
        /// </summary>
        public int PublicTalkNumber { get { return _publicTalkNumber; } set { if (_publicTalkNumber != value) { _publicTalkNumber = value; RaisePropertyChanged("PublicTalkNumber"); } } }
        public string PublicTalkTitle { get { return _publicTalkTitle; } set { if (_publicTalkTitle != value) { _publicTalkTitle = value; RaisePropertyChanged("PublicTalkTitle"); } } }

        public int ChairmanMemberID { get { return _chairmanMemberID; } set { if (_chairmanMemberID != value) { _chairmanMemberID = value; RaisePropertyChanged("ChairmanMemberID"); } } }
        public string ChairmanName { get { return _chairmanName; } set { if (_chairmanName != value) { _chairmanName = value; RaisePropertyChanged("ChairmanName"); } } }

        public int WatchtowerReaderMemberID { get { return _watchtowerReaderMemberID; } set { if (_watchtowerReaderMemberID != value) { _watchtowerReaderMemberID = value; RaisePropertyChanged("WatchtowerReaderMemberID"); } } }
        public string WatchtowerReaderName { get { return _watchtowerReaderName; } set { if (_watchtowerReaderName != value) { _watchtowerReaderName = value; RaisePropertyChanged("WatchtowerReaderName"); } } }

        /// <summary>
        /// Hospitality is named HospitalityID rather than in the MemberID style, but it follows the
        /// same ID-plus-name pattern as the other roles.
        /// </summary>
        public int HospitalityID { get { return _hospitalityID; } set { if (_hospitalityID != value) { _hospitalityID = value; RaisePropertyChanged("HospitalityID"); } } }
        public string HospitalityName { get { return _hospitalityName; } set { if (_hospitalityName != value) { _hospitalityName = value; RaisePropertyChanged("HospitalityName"); } } }
    }
}
