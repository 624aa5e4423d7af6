/*
 * Carries one record of a type and action pair, the ids it concerns (data, schedule, person,
 * group, shared person), a description, a log time and a selection flag. Most fields sit behind
 * setters that store the value and call RaisePropertyChanged only when it differs, so assigning an
 * equal value raises nothing. ProgramVersion, LogTimestamp, RemoveName, DisplayName,
 * SharedPersonID and Count are plain auto-properties and make no change call when set.
 */
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    public class AppData : ObservableObject
    {
        private UI_Objects.Enums.AppDataTypes _type;
        public UI_Objects.Enums.AppDataTypes Type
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

        private UI_Objects.Enums.AppDataActions _action;
        public UI_Objects.Enums.AppDataActions Action
        {
            get { return _action; }
            set
            {
                if (_action != value)
                {
                    _action = value;
                    RaisePropertyChanged("Action");
                }
            }
        }

        /// <summary>
        /// Description starts as an empty string, so readers get "" rather than null until it is
        /// assigned. ScheduleID below starts null instead.
        /// </summary>
        private string _description = "";
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        public string ProgramVersion { get; set; } = "";

        private int _dataID;
        public int DataID
        {
            get { return _dataID; }
            set
            {
                if (_dataID != value)
                {
                    _dataID = value;
                    RaisePropertyChanged("DataID");
                }
            }
        }

        private string _scheduleID;
        public string ScheduleID
        {
            get { return _scheduleID; }
            set
            {
                if (_scheduleID != value)
                {
                    _scheduleID = value;
                    RaisePropertyChanged("ScheduleID");
                }
            }
        }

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

        /// <summary>
        /// GroupID starts at -1 while DataID and PersonID start at 0, so a record whose group was
        /// never assigned reads -1 here.
        /// </summary>
        private int _groupID = -1;
        public int GroupID
        {
            get { return _groupID; }
            set
            {
                if (_groupID != value)
                {
                    _groupID = value;
                    RaisePropertyChanged("GroupID");
                }
            }
        }

        /// <summary>
        /// These auto-properties have no setter logic, so their change calls come only from the
        /// notifying properties above and never from these.
        /// </summary>
        public DateTime LogTimestamp { get; set; }
        public string RemoveName { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public int SharedPersonID { get; set; }
        public int Count { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }
    }
}
