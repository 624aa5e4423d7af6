/*
 * Represents one congregation event as a bindable model persisted through Json.NET under short
 * keys. Every setter except those of the auto-properties ID and Timestamp compares first and
 * raises PropertyChanged only on a real change, using the MicroMvvm base class. OneDayOnly is the
 * only property that changes another: switching it on clears EndDate, which raises its own
 * notification. Two group IDs start at non-zero values set in the field initializers, and
 * LanguageGroupID also declares its value as DefaultValue, so the attribute and the initializer
 * agree.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class CongregationEvent : ObservableObject
    {
        public int ID { get; set; }

        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "a")]
        public EventTypes Type
        {
            get { return _type; }
            set { if (_type != value) { _type = value; RaisePropertyChanged("Type"); } }
        }
        /// <summary>
        /// The -2 here must match the _languageGroupID initializer. Changing one without the other
        /// makes the declared default differ from the real starting value.
        /// </summary>
        [DefaultValue(-2)]
        [JsonProperty(PropertyName = "lGID")]
        public int LanguageGroupID
        {
            get { return _languageGroupID; }
            set { if (_languageGroupID != value) { _languageGroupID = value; RaisePropertyChanged("LanguageGroupID"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
        public string Name
        {
            get { return _name; }
            set { if (_name != value) { _name = value; RaisePropertyChanged("Name"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string Description
        {
            get { return _description; }
            set { if (_description != value) { _description = value; RaisePropertyChanged("Description"); } }
        }
        /// <summary>
        /// Nullable, so != treats two nulls as equal and a null against a date as a change. Setting
        /// null when the value is already null raises nothing.
        /// </summary>
        [JsonProperty(PropertyName = "d")]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { if (_startDate != value) { _startDate = value; RaisePropertyChanged("StartDate"); } }
        }
        [JsonProperty(PropertyName = "e")]
        public bool OneDayOnly
        {
            get { return _oneDayOnly; }
            // OneDayOnly is notified first, then EndDate is set to null through its own setter,
            // which notifies only if a date was present. Setting the flag back to false restores
            // nothing, and EndDate can still be assigned while the flag is true.
            set { if (_oneDayOnly != value) { _oneDayOnly = value; RaisePropertyChanged("OneDayOnly"); if (value) { EndDate = null; } } }
        }
        [JsonProperty(PropertyName = "f")]
        public DateTime? EndDate
        {
            get { return _endDate; }
            set { if (_endDate != value) { _endDate = value; RaisePropertyChanged("EndDate"); } }
        }
        [JsonProperty(PropertyName = "g")]
        public int COHostID
        {
            get { return _cOHostID; }
            set { if (_cOHostID != value) { _cOHostID = value; RaisePropertyChanged("COHostID"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "h")]
        public string MidweekServiceTalkTheme
        {
            get { return _midweekServiceTalkTheme; }
            set { if (_midweekServiceTalkTheme != value) { _midweekServiceTalkTheme = value; RaisePropertyChanged("MidweekServiceTalkTheme"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "i")]
        public string WeekendServiceTalkTheme
        {
            get { return _weekendServiceTalkTheme; }
            set { if (_weekendServiceTalkTheme != value) { _weekendServiceTalkTheme = value; RaisePropertyChanged("WeekendServiceTalkTheme"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "l")]
        public string Link
        {
            get { return _link; }
            set { if (_link != value) { _link = value; RaisePropertyChanged("Link"); } }
        }
        [JsonProperty(PropertyName = "j")]
        public int MidweekClosingSong
        {
            get { return _midweekClosingSong; }
            set { if (_midweekClosingSong != value) { _midweekClosingSong = value; RaisePropertyChanged("MidweekClosingSong"); } }
        }
        [JsonProperty(PropertyName = "k")]
        public int WeekendClosingSong
        {
            get { return _weekendClosingSong; }
            set { if (_weekendClosingSong != value) { _weekendClosingSong = value; RaisePropertyChanged("WeekendClosingSong"); } }
        }
        /// <summary>
        /// No DefaultValue attribute is declared here, although the field starts at -1 rather than
        /// 0.
        /// </summary>
        [JsonProperty(PropertyName = "m")]
        public int OtherGroupID
        {
            get { return _otherGroupID; }
            set { if (_otherGroupID != value) { _otherGroupID = value; RaisePropertyChanged("OtherGroupID"); } }
        }
        [JsonProperty(PropertyName = "n")]
        public int FieldServiceGroupID
        {
            get { return _fieldServiceGroupID; }
            set { if (_fieldServiceGroupID != value) { _fieldServiceGroupID = value; RaisePropertyChanged("FieldServiceGroupID"); } }
        }

        private EventTypes _type;
        private int _languageGroupID = -2;
        private string _name = "";
        private string _description = "";
        private DateTime? _startDate;
        private bool _oneDayOnly;
        private DateTime? _endDate;
        private int _cOHostID;
        private string _midweekServiceTalkTheme = "";
        private string _weekendServiceTalkTheme = "";
        private string _link = "";
        private int _midweekClosingSong;
        private int _weekendClosingSong;
        /// <summary>
        /// This -1 and the -2 above are the only non-zero int starting values. The closing songs,
        /// COHostID and FieldServiceGroupID all start at 0.
        /// </summary>
        private int _otherGroupID = -1;
        private int _fieldServiceGroupID;

        public CongregationEvent() { }
    }
}
