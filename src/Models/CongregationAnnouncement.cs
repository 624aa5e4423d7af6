/*
 * Holds one announcement as a bindable model that Json.NET reads and writes under short property
 * keys, with an optional attached file. Each notifying setter stores a value only when it differs
 * from the current one, then raises PropertyChanged through the MicroMvvm base, so bindings
 * refresh only on real changes. Two read-only names are derived from the attachment fields and
 * kept out of JSON. The setters those names depend on also raise change events for them, so bound
 * views of the names stay current.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;

namespace JW_Scheduler.Models
{
    public class CongregationAnnouncement : ObservableObject
    {
        /// <summary>
        /// ID has no JsonProperty, so Json.NET writes it under its own name. As a plain
        /// auto-property it raises no change event, either for itself or for ServerFileName, which
        /// reads it.
        /// </summary>
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "j")]
        public DateTime DisplayAfterDate
        {
            get { return _displayAfterDate; }
            set { if (_displayAfterDate != value) { _displayAfterDate = value; RaisePropertyChanged("DisplayAfterDate"); } }
        }
        [JsonProperty(PropertyName = "h")]
        public DateTime ExpiryDate
        {
            get { return _expiryDate; }
            set { if (_expiryDate != value) { _expiryDate = value; RaisePropertyChanged("ExpiryDate"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public string Title
        {
            get { return _title; }
            set { if (_title != value) { _title = value; RaisePropertyChanged("Title"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
        public string Announcement
        {
            get { return _announcement; }
            set { if (_announcement != value) { _announcement = value; RaisePropertyChanged("Announcement"); } }
        }
        [JsonIgnore]
        public string ServerFileName
        {
            get
            {
                // Joins ID, AttachmentID and the upper-cased extension. ID 12, AttachmentID 3 and
                // path notes.pdf give "12-3.PDF", and an empty path gives "12-3".
                return ID.ToString() + "-" + AttachmentID.ToString() + Path.GetExtension(AttachmentLocalPath).ToUpper();
            }
        }
        [JsonIgnore]
        public string LocalFileName
        {
            get
            {
                // Strips both folder and extension, so files/notes.pdf yields "notes" and an empty
                // path yields an empty string.
                return Path.GetFileNameWithoutExtension(AttachmentLocalPath);
            }
        }
        [JsonProperty(PropertyName = "k")]
        public int AttachmentID
        {
            get { return _attachmentID; }
            set { if (_attachmentID != value) { _attachmentID = value; RaisePropertyChanged("AttachmentID"); RaisePropertyChanged("ServerFileName"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "d")]
        public string AttachmentLocalPath
        {
            get { return _attachmentLocalPath; }
            set { if (_attachmentLocalPath != value) { _attachmentLocalPath = value; RaisePropertyChanged("AttachmentLocalPath"); RaisePropertyChanged("ServerFileName"); RaisePropertyChanged("LocalFileName"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "l")]
        public string AttachmentDownloadURL
        {
            get { return _attachmentDownloadURL; }
            set { if (_attachmentDownloadURL != value) { _attachmentDownloadURL = value; RaisePropertyChanged("AttachmentDownloadURL"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "g")]
        public string Link
        {
            get { return _link; }
            set { if (_link != value) { _link = value; RaisePropertyChanged("Link"); } }
        }
        [JsonProperty(PropertyName = "i")]
        public int Order
        {
            get { return _order; }
            set { if (_order != value) { _order = value; RaisePropertyChanged("Order"); } }
        }

        private DateTime _displayAfterDate;
        private DateTime _expiryDate;
        private string _title = "";
        private string _announcement = "";
        private int _attachmentID;
        private string _attachmentLocalPath = "";
        private string _attachmentDownloadURL = "";
        private string _link = "";
        /// <summary>
        /// Order starts at 1 rather than 0, while both dates start at DateTime's default value.
        /// </summary>
        private int _order = 1;

        public CongregationAnnouncement() { }
    }
}
