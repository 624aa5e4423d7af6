/*
 * Carries one recipient of an outgoing email as a bindable object: person identity and name, an
 * address, copy and blind-copy flags, and a send result. Every setter compares before assigning
 * and notifies listeners only on a real change. Unlike the stored models it has no JsonProperty
 * keys, and [Serializable] marks its fields for runtime serializers.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    [Serializable]
    public class Email : ObservableObject
    {
        //not stored
        private bool _sendCc;
        /// <summary>
        /// The copy flags start false, so a new recipient gets neither copy mode until one is set.
        /// </summary>
        public bool SendCc
        {
            get { return _sendCc; }
            set
            {
                if (_sendCc != value)
                {
                    _sendCc = value;
                    RaisePropertyChanged("SendCc");
                }
            }
        }

        private bool _sendBcc;
        public bool SendBcc
        {
            get { return _sendBcc; }
            set
            {
                if (_sendBcc != value)
                {
                    _sendBcc = value;
                    RaisePropertyChanged("SendBcc");
                }
            }
        }

        /// <summary>
        /// PersonID is a string here, not an int as in the other models, and starts empty rather
        /// than null.
        /// </summary>
        private string _personID = "";
        public string PersonID
        {
            get { return _personID; }
            set
            {
                if (_personID != value)
                {
                    _personID = value;
                    RaisePropertyChanged("PersonID");
                }
            }
        }

        private string _name = "";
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

        //stored (congregation)
        private string _emailAddress = "";
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (_emailAddress != value)
                {
                    _emailAddress = value;
                    RaisePropertyChanged("EmailAddress");
                }
            }
        }

        //interchangeable
        private EmailResultTypes _result;
        /// <summary>
        /// Result starts at the enum's zero value until a send outcome is assigned.
        /// </summary>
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
    }
}
