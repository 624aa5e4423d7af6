/*
 * Records one duty assignment: an ID, a date, a duty type, the assigned user's ID, and an enum
 * saying what kind of assignee that is. Every setter stores the value and raises a change
 * notification with the property's name only when the value differs.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    public class DutyOLD : ObservableObject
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
        /// Date stays DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }
        private DutyTypes _type;
        public DutyTypes Type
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
        /// <summary>
        /// UserID and AssignTo are set independently, and nothing here checks that the ID matches
        /// the kind named by AssignTo.
        /// </summary>
        private int _userID;
        public int UserID
        {
            get { return _userID; }
            set
            {
                if (_userID != value)
                {
                    _userID = value;
                    RaisePropertyChanged("UserID");
                }
            }
        }
        private DutyAssignedToTypes _assignTo;
        public DutyAssignedToTypes AssignTo
        {
            get { return _assignTo; }
            set
            {
                if (_assignTo != value)
                {
                    _assignTo = value;
                    RaisePropertyChanged("AssignTo");
                }
            }
        }
    }
}
