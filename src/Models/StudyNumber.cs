/*
 * Pairs a number with a title and raises a change notice on every set.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    public class StudyNumber:ObservableObject
    {
        public StudyNumber() { }

        private int _number;
        public int Number
        {
            get { return _number; }
            set 
            {
                _number = value;
                // The notice fires even when the value is unchanged, unlike Template's setters,
                // which compare first.
                RaisePropertyChanged("Number");
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set 
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }
    }
}
