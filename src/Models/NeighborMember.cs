/*
 * Represents a speaker from another congregation whose editable fields notify bound views through
 * ObservableObject, raising PropertyChanged only when a setter receives a different value. The
 * talks are stored as comma-separated text and turned into numbers on every read of
 * PublicTalkNumbersCanGive, so the text and the list never drift apart.
 */
using MicroMvvm;
using System.Collections.Generic;
using System.Linq;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class NeighborMember : ObservableObject
    {
        private string _name = "";
        private string _phone = "";
        private string _email = "";
        private Privilege _privilege = Privilege.E;
        private string _publicTalksCanGive = "";
        private string _notes = "";

        public int ID { get; set; }
        public int CongregationID { get; set; }
        public string Name { get { return _name; } set { if (_name != value) { _name = value; RaisePropertyChanged("Name"); } } }
        public string Phone { get { return _phone; } set { if (_phone != value) { _phone = value; RaisePropertyChanged("Phone"); } } }
        public string Email { get { return _email; } set { if (_email != value) { _email = value; RaisePropertyChanged("Email"); } } }

        public Privilege Privilege { get { return _privilege; } set { if (_privilege != value) { _privilege = value; RaisePropertyChanged("Privilege"); } } }
        /// <summary>
        /// Also announces PublicTalkNumbersCanGive, because that list is computed from this string
        /// and has no setter of its own.
        /// </summary>
        public string PublicTalksCanGive { get { return _publicTalksCanGive; } set { if (_publicTalksCanGive != value) { _publicTalksCanGive = value; RaisePropertyChanged("PublicTalksCanGive"); RaisePropertyChanged("PublicTalkNumbersCanGive"); } } }
        public List<int> PublicTalkNumbersCanGive
        {
            get
            {
                try
                {
                    if (PublicTalksCanGive != "")
                    {
                        // Example: "12,,45" splits to "12" and "45" because empty entries are
                        // dropped, giving [12, 45]. A space after a comma is tolerated, since
                        // int.Parse accepts surrounding whitespace.
                        return PublicTalksCanGive.Split(new[] { "," }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                    }
                    else
                    {
                        return new List<int>();
                    }
                }
                catch
                {
                    // Any unparsable entry, as in "12,abc", or a null string throws and discards
                    // the whole list, not just the bad item.
                    return new List<int>();
                }
            }
        }

        public string Notes { get { return _notes; } set { if (_notes != value) { _notes = value; RaisePropertyChanged("Notes"); } } }
    }
}
