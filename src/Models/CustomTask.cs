/*
 * Represents one task with a type, name, description, assignee ID, due date and completion state,
 * serialized with Newtonsoft.Json under short keys. HasDescription, Overdue and NearlyDue are
 * computed on every read and excluded from JSON by JsonIgnore. The setters of the properties these
 * depend on raise notifications for the derived names as well, which is how bound views learn they
 * changed. Overdue and NearlyDue read DateTime.Now, so their values shift as days pass, yet
 * nothing here raises a notification when the date rolls over.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class CustomTask : ObservableObject
    {
        private int _id;
        /// <summary>
        /// Unlike the other ID and Timestamp auto-properties in these models, this ID notifies on
        /// change. It carries no JsonProperty attribute.
        /// </summary>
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

        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private CustomTaskTypes _type;
        [JsonProperty(PropertyName = "a")]
        public CustomTaskTypes Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }

        private string _name = "";
        [JsonProperty(PropertyName = "b")]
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

        private string _description = "";
        [JsonProperty(PropertyName = "c")]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                    // HasDescription has no backing field, so this extra notification is the only
                    // signal that it may have changed.
                    RaisePropertyChanged("HasDescription");
                }
            }
        }
        [JsonIgnore]
        public bool HasDescription
        {
            get
            {
                // Null, empty and whitespace-only descriptions all count as no description.
                return !string.IsNullOrWhiteSpace(Description);
            }
        }

        private int _personID;
        [JsonProperty(PropertyName = "d")]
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

        private DateTime _dueDate;
        [JsonProperty(PropertyName = "e")]
        public DateTime DueDate
        {
            get { return _dueDate; }
            set
            {
                if (_dueDate != value)
                {
                    _dueDate = value;
                    RaisePropertyChanged("DueDate");
                    // A due-date change can flip both derived flags, so both are announced after
                    // DueDate itself.
                    RaisePropertyChanged("Overdue");
                    RaisePropertyChanged("NearlyDue");
                }
            }
        }
        [JsonIgnore]
        public bool Overdue
        {
            get
            {
                // Only the date parts are compared. A task due on day 10 is not overdue at any
                // time on day 10 and becomes overdue on day 11. A completed task is never overdue.
                if(Completed == false)
                    return DateTime.Now.Date > DueDate.Date; 
                return false;
            }
        }
        [JsonIgnore]
        public bool NearlyDue
        {
            get
            {
                // With today as day 1, today plus 14 is day 15. A task due on day 14 gives 15 > 14
                // and is nearly due; one due on day 15 gives 15 > 15, which is false. Because
                // overdue tasks return false here, the two flags are never both true.
                if(Overdue == false)
                    return DateTime.Now.AddDays(14).Date > DueDate.Date;
                return false;
            }
        }

        private bool _completed;
        [JsonProperty(PropertyName = "f")]
        public bool Completed
        {
            get { return _completed; }
            set
            {
                if (_completed != value)
                {
                    _completed = value;
                    // Completed feeds Overdue directly and NearlyDue through Overdue, so both are
                    // re-announced. CompletedDate is not set by this setter and has to be assigned
                    // separately.
                    RaisePropertyChanged("Completed");
                    RaisePropertyChanged("Overdue");
                    RaisePropertyChanged("NearlyDue");
                }
            }
        }

        private DateTime? _completedDate;
        [JsonProperty(PropertyName = "g")]
        public DateTime? CompletedDate
        {
            get { return _completedDate; }
            set
            {
                // Lifted comparison on DateTime?: going from null to a value or back counts as a
                // change and notifies.
                if (_completedDate != value)
                {
                    _completedDate = value;
                    RaisePropertyChanged("CompletedDate");
                }
            }
        }

        private int _targetID;
        [JsonProperty(PropertyName = "h")]
        public int TargetID 
        {
            get { return _targetID; }
            set
            {
                if (_targetID != value)
                {
                    _targetID = value;
                    RaisePropertyChanged("TargetID");
                }
            }
        }
    }
}
