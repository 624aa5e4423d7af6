/*
 * Holds one person's contact details, privilege, notes and the public talks they can give, linked
 * to a congregation by its ID. Each editable property raises a change notification only when its
 * value actually changes. The talk list is stored as one comma-separated string and exposed as
 * parsed numbers.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.Models {
    public class NeighborPerson : ObservableObject {
        public int ID { get; set; }
        public int CongregationID { get; set; }
        string _name = "";
        public string Name { get => _name; set { if (_name != value) { _name = value; RaisePropertyChanged("Name"); } } }
        string _phone = "";
        public string Phone { get => _phone; set { if (_phone != value) { _phone = value; RaisePropertyChanged("Phone"); } } }
        string _email = "";
        public string Email { get => _email; set { if (_email != value) { _email = value; RaisePropertyChanged("Email"); } } }

        Privilege _privilege = Privilege.E;
        public Privilege Privilege { get => _privilege; set { if (_privilege != value) { _privilege = value; RaisePropertyChanged("Privilege"); } } }

        string _publicTalksCanGive = "";
        /// <summary>
        /// The numeric list is derived from this string, so both properties are announced when it
        /// changes.
        /// </summary>
        public string PublicTalksCanGive { get => _publicTalksCanGive; set { if (_publicTalksCanGive != value) { _publicTalksCanGive = value; RaisePropertyChanged("PublicTalksCanGive"); RaisePropertyChanged("PublicTalkNumbersCanGive"); } } }
        /// <summary>
        /// Rebuilt on every read: "12, 45,,7" splits into "12", " 45" and "7", since empty entries
        /// are dropped, and parses to [12, 45, 7]. Any entry that is not an integer, such as
        /// "12,abc", makes the whole result an empty list.
        /// </summary>
        public List<int> PublicTalkNumbersCanGive { get { try { if (PublicTalksCanGive != "") return Array.ConvertAll(PublicTalksCanGive.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse).ToList(); else return new List<int>(); } catch { return new List<int>(); } } }

        string _notes = "";
        /// <summary>
        /// Same compare-then-notify pattern as the other text properties.
        /// </summary>
        public string Notes { get => _notes; set { if (_notes != value) { _notes = value; RaisePropertyChanged("Notes"); } } }
    }
}
