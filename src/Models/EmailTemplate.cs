/*
 * Holds one email template's name, subject, message, custom flag and link ID for data binding and
 * JSON storage. Each editable property raises a change notification only when the new value
 * differs, and the JSON keys are shortened to single letters or "ts".
 */
using MicroMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class EmailTemplate : ObservableObject
    {
        /// <summary>
        /// Fields start as empty strings, so Name, Subject and Message return "" rather than null
        /// until a null is assigned.
        /// </summary>
        private string _name = "";
        private string _subject = "";
        private string _message = "";
        private bool _custom = false;
        private int _linkID = 0;

        public int ID { get; set; }

        /// <summary>
        /// Timestamp, like ID, raises no change notification.
        /// </summary>
        [JsonProperty("ts")]
        public long Timestamp { get; set; }

        [JsonProperty("a"), DefaultValue("")]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; RaisePropertyChanged("Name"); } } }

        [JsonProperty("b"), DefaultValue("")]
        public string Subject { get { return _subject; } set { if (_subject != value) { _subject = value; RaisePropertyChanged("Subject"); } } }

        [JsonProperty("c"), DefaultValue("")]
        public string Message { get { return _message; } set { if (_message != value) { _message = value; RaisePropertyChanged("Message"); } } }
        
        [JsonProperty("d")]
        public bool Custom { get { return _custom; } set { if (_custom != value) { _custom = value; RaisePropertyChanged("Custom"); } } }

        [JsonProperty("e")]
        public int LinkID { get { return _linkID; } set { if (_linkID != value) { _linkID = value; RaisePropertyChanged("LinkID"); } } }
    }
}
