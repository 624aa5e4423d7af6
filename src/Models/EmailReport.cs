/*
 * Records the outcome of sending to one person as a bindable row: identity, display name, address,
 * gender, privilege, the congregation's language UI, the result enum, a result text and an
 * attachment path. Setters compare before assigning and raise a notification only on change. It
 * has no JSON keys; [Serializable] is its only serialization marker.
 */
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    [Serializable]
    public class EmailReport : ObservableObject
    {
        //not stored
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

        private string _displayName = "";
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        private string _email = "";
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

        /// <summary>
        /// Gender starts as Female, so a report whose gender is never assigned reports Female.
        /// </summary>
        private Gender _gender = Gender.Female;
        public Gender Gender
        {
            get { return _gender; }
            set
            {
                if (_gender != value)
                {
                    _gender = value;
                    RaisePropertyChanged("Gender");
                }
            }
        }

        private Privilege _privilege;
        public Privilege Privilege
        {
            get { return _privilege; }
            set
            {
                if (_privilege != value)
                {
                    _privilege = value;
                    RaisePropertyChanged("Privilege");
                }
            }
        }

        /// <summary>
        /// CongregationLanguageUI is an auto-property holding a fresh ProgramUI per report;
        /// replacing it raises no change notification, so bound views do not see a new instance
        /// until they re-read it.
        /// </summary>
        public ProgramUI CongregationLanguageUI { get; set; } = new ProgramUI();
        
        //stored
        private EmailResultTypes _result;
        public EmailResultTypes Result
        {
            get { return _result; }
            set
            {
                if (_result != value)
                {
                    _result = value;
                    RaisePropertyChanged("Result");
                }
            }
        }

        /// <summary>
        /// ResultString and Result are independent fields; setting one leaves the other unchanged
        /// and raises only its own notification.
        /// </summary>
        private string _resultString = "";
        public string ResultString
        {
            get { return _resultString; }
            set
            {
                if (_resultString != value)
                {
                    _resultString = value;
                    RaisePropertyChanged("ResultString");
                }
            }
        }

        private string _attachmentPath = "";
        public string AttachmentPath
        {
            get { return _attachmentPath; }
            set
            {
                if (_attachmentPath != value)
                {
                    _attachmentPath = value;
                    RaisePropertyChanged("AttachmentPath");
                }
            }
        }
    }
}
