/*
 * Models a maintenance task with a name, a category id, a description and a list of completion
 * dates, serialized by Newtonsoft.Json under short keys. AddDate and RemoveDate change the list in
 * place and then raise the DatesCompleted change call themselves. They must do so because the
 * setter runs only when a whole new list is assigned.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.Models
{
    public class MaintenanceTask : ObservableObject
    {
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private string _name = "";
        [JsonProperty(PropertyName = "a")]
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

        private int _categoryID;
        [JsonProperty(PropertyName = "d")]
        public int CategoryID
        {
            get { return _categoryID; }
            set
            {
                if (_categoryID != value)
                {
                    _categoryID = value;
                    RaisePropertyChanged("CategoryID");
                }
            }
        }

        private string _description = "";
        [JsonProperty(PropertyName = "b")]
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

        private List<DateTime> _datesCompleted = new List<DateTime>();
        [JsonProperty(PropertyName = "c")]
        public List<DateTime> DatesCompleted
        {
            get { return _datesCompleted; }
            set
            {
                if (_datesCompleted != value)
                {
                    _datesCompleted = value;
                    RaisePropertyChanged("DatesCompleted");
                }
            }
        }

        /// <summary>
        /// Matches by calendar day only, so a second date on the same day is ignored even if its
        /// time differs. The stored entry keeps the time it was first given with.
        /// </summary>
        public void AddDate(DateTime date)
        {
            if (!DatesCompleted.Any(x => x.Date.Date == date.Date))
            {
                DatesCompleted.Add(date);
                RaisePropertyChanged("DatesCompleted");
            }
        }

        /// <summary>
        /// Removes at most the first entry on that day. It raises the change call even when no
        /// entry matched.
        /// </summary>
        public void RemoveDate(DateTime date)
        {
            var d = DatesCompleted.FirstOrDefault(x => x.Date.Date == date.Date);
            DatesCompleted.Remove(d);
            RaisePropertyChanged("DatesCompleted");
        }
    }
}
