/*
 * Describes one event as a bindable record: a numeric type code, a name and description, a start
 * date with an optional end date, a host ID, two talk themes and two closing song numbers. Setters
 * store a value and raise a notification named after the property only when it changes. Turning
 * OneDayOnly on clears EndDate. The two song numbers are written to JSON under short keys instead
 * of their property names.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class CongregationEventOLD : ObservableObject
    {
        /// <summary>
        /// ID is a plain auto-property, so unlike the other members, reassigning it raises no
        /// change notification.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Type is a bare int rather than an enum, so any integer is accepted without a range
        /// check.
        /// </summary>
        private int _type;
        public int Type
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
        /// The empty-string default keeps Name non-null after construction; DefaultValue only
        /// records that default.
        /// </summary>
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
        private string _description = "";
        [DefaultValue("")]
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
        private DateTime _startDate;
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    RaisePropertyChanged("StartDate");
                }
            }
        }
        private bool _oneDayOnly;
        public bool OneDayOnly
        {
            get { return _oneDayOnly; }
            set
            {
                if (_oneDayOnly != value)
                {
                    _oneDayOnly = value;
                    RaisePropertyChanged("OneDayOnly");
                    // EndDate is cleared after the OneDayOnly notification and raises its own
                    // notification if it held a value. Turning OneDayOnly off leaves EndDate null,
                    // and setting EndDate directly while OneDayOnly is true is not blocked here.
                    if (value) EndDate = null;
                }
            }
        }
        /// <summary>
        /// Null means no end date. The lifted != in the setter treats null-to-null as no change, so
        /// it raises nothing.
        /// </summary>
        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                if (_endDate != value)
                {
                    _endDate = value;
                    RaisePropertyChanged("EndDate");
                }
            }
        }
        private int _cOHostID;
        public int COHostID
        {
            get { return _cOHostID; }
            set
            {
                if (_cOHostID != value)
                {
                    _cOHostID = value;
                    RaisePropertyChanged("COHostID");
                }
            }
        }
        private string _midweekServiceTalkTheme = "";
        [DefaultValue("")]
        public string MidweekServiceTalkTheme
        {
            get { return _midweekServiceTalkTheme; }
            set
            {
                if (_midweekServiceTalkTheme != value)
                {
                    _midweekServiceTalkTheme = value;
                    RaisePropertyChanged("MidweekServiceTalkTheme");
                }
            }
        }
        private string _weekendServiceTalkTheme = "";
        [DefaultValue("")]
        public string WeekendServiceTalkTheme
        {
            get { return _weekendServiceTalkTheme; }
            set
            {
                if (_weekendServiceTalkTheme != value)
                {
                    _weekendServiceTalkTheme = value;
                    RaisePropertyChanged("WeekendServiceTalkTheme");
                }
            }
        }
        private int _midweekClosingSong;
        /// <summary>
        /// Serialized under the key "mcs" rather than the property name, so JSON that uses any
        /// other key for this value will not fill it.
        /// </summary>
        [JsonProperty(PropertyName = "mcs")]
        public int MidweekClosingSong
        {
            get { return _midweekClosingSong; }
            set
            {
                if (_midweekClosingSong != value)
                {
                    _midweekClosingSong = value;
                    RaisePropertyChanged("MidweekClosingSong");
                }
            }
        }

        private int _weekendClosingSong;
        /// <summary>
        /// Serialized under the key "wcs". It holds 0 until something assigns it.
        /// </summary>
        [JsonProperty(PropertyName = "wcs")]
        public int WeekendClosingSong
        {
            get { return _weekendClosingSong; }
            set
            {
                if (_weekendClosingSong != value)
                {
                    _weekendClosingSong = value;
                    RaisePropertyChanged("WeekendClosingSong");
                }
            }
        }
    }
}
