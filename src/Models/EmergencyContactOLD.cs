/*
 * Holds one emergency contact: a PersonID, a CongregationPersonID, a sort order, and free-text
 * name, address, email, phone, relationship and notes. Setters raise a change notification by
 * property name only on a real change. DisplayAll is rebuilt on every read by joining the
 * non-empty text fields with platform newlines. It is excluded from JSON and raises no
 * notification of its own.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class EmergencyContactOLD : ObservableObject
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
        /// PersonID and CongregationPersonID are separate ints, and 0 is simply their value before
        /// assignment.
        /// </summary>
        private int _personID;
        public int PersonID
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
        private int _congregationPersonID;
        public int CongregationPersonID
        {
            get { return _congregationPersonID; }
            set
            {
                if (_congregationPersonID != value)
                {
                    _congregationPersonID = value;
                    RaisePropertyChanged("CongregationPersonID");
                }
            }
        }
        /// <summary>
        /// Order starts at 2 rather than 0, and nothing in this class enforces a range on it.
        /// </summary>
        private int _order = 2;
        public int Order
        {
            get { return _order; }
            set
            {
                if (_order != value)
                {
                    _order = value;
                    RaisePropertyChanged("Order");
                }
            }
        }
        private string _name = "";
        [DefaultValue("")]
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
        private string _address = "";
        [DefaultValue("")]
        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }
        private string _email = "";
        [DefaultValue("")]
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
        private string _phone = "";
        [DefaultValue("")]
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    RaisePropertyChanged("Phone");
                }
            }
        }
        private string _relationship = "";
        [DefaultValue("")]
        public string Relationship
        {
            get { return _relationship; }
            set
            {
                if (_relationship != value)
                {
                    _relationship = value;
                    RaisePropertyChanged("Relationship");
                }
            }
        }
        private string _notes = "";
        [DefaultValue("")]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }
        /// <summary>
        /// Because DisplayAll is computed, it is never stored, and edits to the fields it reads
        /// raise no notification under its name.
        /// </summary>
        [JsonIgnore]
        public string DisplayAll
        {
            get
            {
                // Name always starts the text, even when empty, and each later field is added on
                // its own line only when it is not "". For example, Name "A" and Phone "123" with
                // the rest empty gives "A", a newline, then "123". A null field is not equal to ""
                // and concatenates as empty, so it adds a blank line.
                string display = Name;
                if (Address != "") display += Environment.NewLine + Address;
                if (Email != "") display += Environment.NewLine + Email;
                if (Phone != "") display += Environment.NewLine + Phone;
                if (Relationship != "") display += Environment.NewLine + Relationship;
                if (Notes != "") display += Environment.NewLine + Notes;
                return display;
            }
        }
    }
}
