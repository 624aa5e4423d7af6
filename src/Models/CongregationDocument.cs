/*
 * Models one information-board document, tagged with a board type, as a bindable object that
 * Json.NET serializes under short keys. Its setters assign a value and raise PropertyChanged only
 * when the incoming value differs. The attachment setters also notify the computed ServerFileName
 * and LocalFileName, which are excluded from JSON. The keys are fixed per class: here "b" and "d"
 * hold the attachment path and download URL and the attachment ID uses "aID", so JSON written for
 * CongregationAnnouncement does not map field-for-field onto this type.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;

namespace JW_Scheduler.Models
{
    public class CongregationDocument : ObservableObject
    {
        /// <summary>
        /// Serialized as "ID" by its own name. Setting it raises no event, even though
        /// ServerFileName depends on it.
        /// </summary>
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "k")]
        public InformationBoardTypes Type
        {
            get { return _type; }
            set { if (_type != value) { _type = value; RaisePropertyChanged("Type"); } }
        }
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
        [JsonIgnore]
        public string ServerFileName
        {
            get
            {
                // ID 7, AttachmentID 2 and path minutes.docx give "7-2.DOCX". Only the extension
                // is upper-cased, and the digits come straight from the two IDs.
                return ID.ToString() + "-" + AttachmentID.ToString() + Path.GetExtension(AttachmentLocalPath).ToUpper();
            }
        }
        [JsonIgnore]
        public string LocalFileName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(AttachmentLocalPath);
            }
        }
        [JsonProperty(PropertyName = "aID")]
        public int AttachmentID
        {
            get { return _attachmentID; }
            // AttachmentID does not feed LocalFileName, so only ServerFileName is re-notified
            // here.
            set { if (_attachmentID != value) { _attachmentID = value; RaisePropertyChanged("AttachmentID"); RaisePropertyChanged("ServerFileName"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
        public string AttachmentLocalPath
        {
            get { return _attachmentLocalPath; }
            set { if (_attachmentLocalPath != value) { _attachmentLocalPath = value; RaisePropertyChanged("AttachmentLocalPath"); RaisePropertyChanged("ServerFileName"); RaisePropertyChanged("LocalFileName"); } }
        }
        [DefaultValue("")]
        [JsonProperty(PropertyName = "d")]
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

        /// <summary>
        /// Type starts at the enum's zero value, while Order starts at 1.
        /// </summary>
        private InformationBoardTypes _type;
        private DateTime _displayAfterDate;
        private DateTime _expiryDate;
        private string _title = "";
        private int _attachmentID;
        private string _attachmentLocalPath = "";
        private string _attachmentDownloadURL = "";
        private string _link = "";
        private int _order = 1;

        public CongregationDocument() { }
    }
}
