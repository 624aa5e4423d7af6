/*
 * Stores a named email template with subject and message text, and each setter raises a change
 * notification only when the value actually changes. Name, Subject, Message and Timestamp are
 * written to JSON under the one-letter keys n, s, m and t, while ID keeps its own name.
 */
using MicroMvvm;
using Newtonsoft.Json;

namespace JW_Scheduler.Models
{
    public class EmailTemplateOLD : ObservableObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("ID");
                }
            }
        }
        /// <summary>
        /// Timestamp is an auto-property: it raises no notification and is 0 until assigned.
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        public long Timestamp { get; set; }
        private string _name = "";
        [JsonProperty(PropertyName = "n")]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }
        private string _subject = "";
        [JsonProperty(PropertyName = "s")]
        public string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    RaisePropertyChanged("Subject");
                }
            }
        }
        /// <summary>
        /// Subject and Message start as empty strings, so a new template holds no null text until
        /// something assigns null.
        /// </summary>
        private string _message = "";
        [JsonProperty(PropertyName = "m")]
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    RaisePropertyChanged("Message");
                }
            }
        }
    }
}
