/*
 * Groups a named list of FieldServiceMeeting objects as a bindable template, with setters that
 * notify only on change. The list starts empty rather than null.
 */
using MicroMvvm;
using System.Collections.Generic;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class FieldServiceTemplateOLD : ObservableObject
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
        private List<FieldServiceMeeting> _fieldServiceMeetings = new List<FieldServiceMeeting>();
        public List<FieldServiceMeeting> FieldServiceMeetings
        {
            get { return _fieldServiceMeetings; }
            set
            {
                // The guard compares list references, not contents. Assigning a different list
                // raises a notification, but adding or removing items in the current list raises
                // none under FieldServiceMeetings.
                if (_fieldServiceMeetings != value)
                {
                    _fieldServiceMeetings = value;
                    RaisePropertyChanged("FieldServiceMeetings");
                }
            }
        }
    }
}
