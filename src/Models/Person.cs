/*
 * Holds one person's record as a bindable object for a UI. Each stored value sits in a private
 * field. Its setter writes only when the new value differs, then raises change notifications for
 * that property and often for the computed properties built from it. Short JsonProperty keys give
 * each stored value its serialized name, while JsonIgnore marks values that are rebuilt on every
 * read (names, ages, the composite ID, tri-state group flags) or that exist only at runtime. Some
 * setters cascade: setting Privilege to No clears Active, clearing Active clears Regular, and
 * clearing CLMStudent clears six assignment flags and resets AllowedHall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using MicroMvvm;
using System.Collections.ObjectModel;
using Google.Cloud.Firestore;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    #region People

    /// <summary>
    /// Derives from ObservableObject so that each setter can call RaisePropertyChanged with a
    /// property name. Bindings on any property listed in those calls refresh when the backing field
    /// changes. Computed properties keep no cache; every get reads the current field values, so
    /// they can only go stale in a view that is not told to re-read them.
    /// </summary>
    public class Person : ObservableObject
    {
        /// <summary>
        /// ID is never serialized. It is rebuilt from CongregationID and PersonID on every read, so
        /// it cannot drift out of step with its two parts after the object is loaded.
        /// </summary>
        [JsonIgnore]
        public string ID
        {
            get
            {
                // Joins the two parts with a hyphen. For example, CongregationID "abc" with
                // PersonID 12 gives "abc-12". An empty CongregationID still yields a leading
                // hyphen, as in "-12".
                return CongregationID + "-" + PersonID.ToString();
            }
        }

        //ID of the congregation ForeignKey
        string _congregationID = "";
        /// <summary>
        /// DefaultValue("") records the field's start value for Newtonsoft.Json. Whether an empty
        /// value is left out of the output or filled in on load depends on the serializer's
        /// DefaultValueHandling setting.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "cid")]
        public string CongregationID
        {
            get
            {
                return _congregationID;
            }
            set
            {
                // The equality test stops redundant notifications. Assigning the same string again
                // leaves the field alone and raises nothing, and the same test is used by every
                // setter in this class.
                if (_congregationID != value)
                {
                    _congregationID = value;
                    RaisePropertyChanged("CongregationID");
                    // ID is computed from CongregationID, so bindings on ID are told to re-read it
                    // whenever the congregation part changes.
                    RaisePropertyChanged("ID");
                }
            }
        }

        
        /// <summary>
        /// PersonID and Timestamp are plain auto-properties with no change notification. Assigning
        /// PersonID changes what ID returns, but this setter raises no event for ID.
        /// </summary>
        [JsonProperty(PropertyName = "mid")]
        public int PersonID { get; set; }

        /// <summary>
        /// The value is stored under the key "ts" as a long. Nothing in this class reads or
        /// interprets it.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Name fields start as empty strings rather than null, so the concatenations and
        /// comparisons with "" in the name getters work on a freshly created object.
        /// </summary>
        string _firstName = "";

        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    // Besides its own name, a FirstName change notifies FullName and DisplayName,
                    // which concatenate it, and IsAppPerson, which requires a non-blank first
                    // name.
                    RaisePropertyChanged("FirstName");
                    RaisePropertyChanged("FullName");
                    RaisePropertyChanged("DisplayName");
                    RaisePropertyChanged("IsAppPerson");
                }
            }
        }

        string _lastName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    // LastName feeds FullName and the DisplayName fallback, so both are notified.
                    // IsAppPerson does not read LastName, so it is not notified.
                    RaisePropertyChanged("LastName");
                    RaisePropertyChanged("FullName");
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        string _middleName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
        public string MiddleName
        {
            get
            {
                return _middleName;
            }
            set
            {
                if (_middleName != value)
                {
                    _middleName = value;
                    // Only FullName reads MiddleName in a notified way, so DisplayName is left
                    // alone here. The DisplayName fallback uses first and last names only.
                    RaisePropertyChanged("MiddleName");
                    RaisePropertyChanged("FullName");
                }
            }
        }

        /// <summary>
        /// An empty stored display name means "use the fallback". A non-empty value overrides the
        /// names built from FirstName and LastName.
        /// </summary>
        string _displayName = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "d")]
        public string DisplayName
        {
            get
            {
                // Falls back when nothing has been stored. A serializer that reads this getter
                // therefore receives the built name rather than an empty string, and after a load
                // that name becomes the stored override.
                if (_displayName == "")
                {
                    // Trim removes the joining space when one part is missing. FirstName "Ann"
                    // with LastName "" gives "Ann", and both empty gives "".
                    return (FirstName + " " + LastName).Trim();
                }

                return _displayName;               
            }
            set
            {
                // Compares against the raw field, not the computed getter. Setting "" when a name
                // is stored clears the override and brings the fallback back.
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        [JsonIgnore]
        public string FullName
        {
            get
            {
                // With a middle name, Ann, Lee and Smith give "Ann Lee Smith". Without one the
                // middle slot is skipped, so no double space appears. Trim then removes edge
                // spaces left by an empty first or last name.
                if (MiddleName != "")
                    return (FirstName + " " + MiddleName + " " + LastName).Trim();
                else
                    return (FirstName + " " + LastName).Trim();

            }
        }

        [JsonIgnore]
        public string FullNameReverse
        {
            get
            {
                // Last name first, separated by a space. "Smith" and "Ann" give "Smith Ann", and
                // an empty last name trims down to "Ann".
                return (LastName + " " + FirstName).Trim();
            }
        }

        
        [JsonIgnore]
        public string FullNameReverseComma
        {
            get
            {
                // A comma is written only when a last name exists: "Smith, Ann". With no last name
                // the first name is returned alone, so no leading ", " appears.
                if (LastName != "")
                    return LastName + ", " + FirstName;
                else
                    return FirstName;
            }
        }

        [JsonIgnore]
        public string FullNameReverseWithMiddleComma
        {
            get
            {
                // Last, comma, first, then middle. "Smith", "Ann" and "Lee" give "Smith, Ann Lee".
                // When MiddleName is empty, Trim removes the trailing space.
                return (LastName + ", " + FirstName + " " + MiddleName).Trim();

            }
        }

        string _familyName = "";
        /// <summary>
        /// Unlike most string fields, FamilyName has no DefaultValue attribute, although its field
        /// also starts as "".
        /// </summary>
        [JsonProperty(PropertyName = "ct")]
        public string FamilyName
        {
            get
            {
                return _familyName;
            }
            set
            {
                if (_familyName != value)
                {
                    _familyName = value;
                    RaisePropertyChanged("FamilyName");

                }
            }
        }


        bool _familyHead = false;
        [JsonProperty(PropertyName = "e")]
        public bool FamilyHead
        {
            get
            {
                return _familyHead;
            }
            set
            {
                if (_familyHead != value)
                {
                    _familyHead = value;
                    RaisePropertyChanged("FamilyHead");
                    // NotFamilyHead is the negation of FamilyHead, so both names are raised
                    // together to keep paired bindings in step.
                    RaisePropertyChanged("NotFamilyHead");
                }
            }
        }

        [JsonIgnore]
        public bool NotFamilyHead
        {
            get
            {
                // Kept as a computed property, so there is no second field that could disagree
                // with FamilyHead.
                return !FamilyHead;
            }

        }

        /// <summary>
        /// FamilyID starts at -1 rather than the int default of 0, and DefaultValue(-1) records
        /// that same start value for the serializer.
        /// </summary>
        int _familyID = -1;
        [DefaultValue(-1)]
        [JsonProperty(PropertyName = "f")]
        public int FamilyID
        {
            get
            {
                return _familyID;
            }
            set
            {
                if (_familyID != value)
                {
                    _familyID = value;
                    RaisePropertyChanged("FamilyID");
                }
            }
        }

        string _address = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "g")]
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Coordinates are kept as a single opaque string. Nothing here parses or checks its
        /// format.
        /// </summary>
        string _coordinates = "";
        [JsonProperty(PropertyName = "dl")]
        [DefaultValue("")]
        public string Coordinates
        {
            get
            {
                return _coordinates;
            }
            set
            {
                if (_coordinates != value)
                {
                    _coordinates = value;
                    RaisePropertyChanged("Coordinates");
                }
            }
        }

        string _email = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "h")]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged("Email");
                }
            }
        }

        string _email2 = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "db")]
        public string Email2
        {
            get
            {
                return _email2;
            }
            set
            {
                if (_email2 != value)
                {
                    _email2 = value;
                    RaisePropertyChanged("Email2");
                }
            }
        }

        string _phoneHome = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "i")]
        public string PhoneHome
        {
            get
            {
                return _phoneHome;
            }
            set
            {
                if (_phoneHome != value)
                {
                    _phoneHome = value;
                    RaisePropertyChanged("PhoneHome");
                }
            }
        }

        string _phoneCell = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "j")]
        public string PhoneCell
        {
            get
            {
                return _phoneCell;
            }
            set
            {
                if (_phoneCell != value)
                {
                    _phoneCell = value;
                    RaisePropertyChanged("PhoneCell");
                }
            }
        }

        string _phoneWork = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "k")]
        public string PhoneWork
        {
            get
            {
                return _phoneWork;
            }
            set
            {
                if (_phoneWork != value)
                {
                    _phoneWork = value;
                    RaisePropertyChanged("PhoneWork");
                }
            }
        }

        /// <summary>
        /// Dates are nullable DateTime. The lifted != operator treats null and a value as
        /// different, so clearing a date or setting one for the first time both raise
        /// notifications.
        /// </summary>
        private DateTime? _dOB;
        [JsonProperty(PropertyName = "l")]
        public DateTime? DOB
        {
            get
            {
                return _dOB;
            }
            set
            {
                if (_dOB != value)
                {
                    _dOB = value;
                    RaisePropertyChanged("DOB");
                    // AgeYears is derived from DOB, so it is notified whenever DOB changes. It is
                    // not refreshed as time passes.
                    RaisePropertyChanged("AgeYears");
                }
            }
        }

        [JsonIgnore]
        public string AgeYears
        {
            get
            {
                // Returns the string "0" rather than null or an empty string when no birth date is
                // set, so a text display always has something to show.
                if (!DOB.HasValue)
                    return "0";

                // Divides the elapsed days by 365 and formats to one decimal. DOB 3650 days ago
                // gives 10.0, shown as "10.0". 4000 days gives 10.958…, which rounds to "11.0".
                // The decimal separator follows the current culture.
                return ((DateTime.Now - DOB.Value).TotalDays / 365).ToString("0.0");
            }
        }

        private DateTime? _dateOfBaptism;
        [JsonProperty(PropertyName = "m")]
        public DateTime? DateOfBaptism
        {
            get
            {
                return _dateOfBaptism;
            }
            set
            {
                if (_dateOfBaptism != value)
                {
                    _dateOfBaptism = value;
                    RaisePropertyChanged("DateOfBaptism");
                    // BaptisedYears reads DateOfBaptism, so a change to the date notifies it too.
                    RaisePropertyChanged("BaptisedYears");
                }
            }
        }

        [JsonIgnore]
        public string BaptisedYears
        {
            get
            {
                // Same rule as AgeYears: no date gives the string "0".
                if (!DateOfBaptism.HasValue)
                    return "0";

                // Uses the same days-divided-by-365 formula. A baptism date 1825 days ago gives
                // 5.0, shown as "5.0".
                return ((DateTime.Now - DateOfBaptism.Value).TotalDays / 365).ToString("0.0");
            }
        }

        private DateTime? _dateOfRP;
        [JsonProperty(PropertyName = "n")]
        public DateTime? DateOfRP
        {
            get
            {
                return _dateOfRP;
            }
            set
            {
                if (_dateOfRP != value)
                {
                    _dateOfRP = value;
                    // DateOfRP, DateOfPioneerSchool and the dates below notify only themselves,
                    // because no computed property in this class reads them.
                    RaisePropertyChanged("DateOfRP");
                }
            }
        }

        private DateTime? _dateOfPioneerSchool;
        [JsonProperty(PropertyName = "o")]
        public DateTime? DateOfPioneerSchool
        {
            get
            {
                return _dateOfPioneerSchool;
            }
            set
            {
                if (_dateOfPioneerSchool != value)
                {
                    _dateOfPioneerSchool = value;
                    RaisePropertyChanged("DateOfPioneerSchool");
                }
            }
        }


        private DateTime? _dateOfDisfellowshipped;
        [JsonProperty(PropertyName = "p")]
        public DateTime? DateOfDisfellowshipped
        {
            get
            {
                return _dateOfDisfellowshipped;
            }
            set
            {
                if (_dateOfDisfellowshipped != value)
                {
                    // This date and the Disfellowshipped flag are separate fields. Neither setter
                    // changes the other, so keeping them consistent is up to the caller.
                    _dateOfDisfellowshipped = value;
                    RaisePropertyChanged("DateOfDisfellowshipped");
                }
            }
        }

        private DateTime? _dateReinstated;
        [JsonProperty(PropertyName = "dd")]
        public DateTime? DateReinstated
        {
            get
            {
                return _dateReinstated;
            }
            set
            {
                if (_dateReinstated != value)
                {
                    // DateReinstated has no link to DateOfDisfellowshipped or Disfellowshipped in
                    // this class, and setting it clears nothing.
                    _dateReinstated = value;
                    RaisePropertyChanged("DateReinstated");
                }
            }
        }

        private DateTime? _dateOfFirstMonth;
        [JsonProperty(PropertyName = "q")]
        public DateTime? DateOfFirstMonth
        {
            get
            {
                return _dateOfFirstMonth;
            }
            set
            {
                if (_dateOfFirstMonth != value)
                {
                    _dateOfFirstMonth = value;
                    RaisePropertyChanged("DateOfFirstMonth");
                }
            }
        }

        /// <summary>
        /// RPNumber is stored as text with an empty-string default, so leading zeros or other
        /// characters are kept as entered.
        /// </summary>
        string _RPNumber = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "s")]
        public string RPNumber
        {
            get
            {
                return _RPNumber;
            }
            set
            {
                if (_RPNumber != value)
                {
                    _RPNumber = value;
                    RaisePropertyChanged("RPNumber");
                }
            }
        }

        /// <summary>
        /// Enum fields with no initializer start at the enum's zero value until assigned or
        /// deserialized.
        /// </summary>
        Gender _gender;
        [JsonProperty(PropertyName = "t")]
        public Gender Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                if (_gender != value)
                {
                    _gender = value;
                    RaisePropertyChanged("Gender");
                }
            }
        }

        Privilege _privilege;
        [JsonProperty(PropertyName = "u")]
        public Privilege Privilege
        {
            get
            {
                return _privilege;
            }
            set
            {
                if (_privilege != value)
                {
                    _privilege = value;
                    // Inactive and IsAppPerson both read Privilege, so they are notified along
                    // with it.
                    RaisePropertyChanged("Privilege");
                    RaisePropertyChanged("Inactive");
                    RaisePropertyChanged("IsAppPerson");

                    // Runs after the field is written, so the check reads the new value. Setting
                    // Privilege to No forces Active to false. That in turn clears Regular through
                    // the Active setter. Moving away from No restores neither flag.
                    if (Privilege == Privilege.No)
                        Active = false;
                }
            }
        }

        private DateTime? _privilegeDate;
        [JsonProperty(PropertyName = "cx")]
        public DateTime? PrivilegeDate
        {
            get
            {
                return _privilegeDate;
            }
            set
            {
                if (_privilegeDate != value)
                {
                    _privilegeDate = value;
                    RaisePropertyChanged("PrivilegeDate");
                }
            }
        }

        /// <summary>
        /// AllowedHall is an int with no range check here. The CLMStudent setter resets it to 0
        /// when CLMStudent is cleared.
        /// </summary>
        int _allowedHall;
        [JsonProperty(PropertyName = "v")]
        public int AllowedHall
        {
            get
            {
                return _allowedHall;
            }
            set
            {
                if (_allowedHall != value)
                {
                    _allowedHall = value;
                    RaisePropertyChanged("AllowedHall");
                }
            }
        }

        PioneerStatusTypes _pioneerStatus;
        [JsonProperty(PropertyName = "w")]
        public PioneerStatusTypes PioneerStatus
        {
            get
            {
                return _pioneerStatus;
            }
            set
            {
                if (_pioneerStatus != value)
                {
                    _pioneerStatus = value;
                    // PioneerStatus notifies only itself. No derived property in this class reads
                    // it.
                    RaisePropertyChanged("PioneerStatus");
                }
            }
        }

        GroupResponsibilities _groupResponsibility;
        [JsonProperty(PropertyName = "x")]
        public GroupResponsibilities GroupResponsibility
        {
            get
            {
                return _groupResponsibility;
            }
            set
            {
                if (_groupResponsibility != value)
                {
                    _groupResponsibility = value;
                    RaisePropertyChanged("GroupResponsibility");
                }
            }
        }

        /// <summary>
        /// Moved and MovedDate are independent. Setting one neither sets nor clears the other.
        /// </summary>
        bool _moved;
        [JsonProperty(PropertyName = "y")]
        public bool Moved
        {
            get
            {
                return _moved;
            }
            set
            {
                if (_moved != value)
                {
                    _moved = value;
                    RaisePropertyChanged("Moved");
                }
            }
        }

        private DateTime? _movedDate;
        [JsonProperty(PropertyName = "z")]
        public DateTime? MovedDate
        {
            get
            {
                return _movedDate;
            }
            set
            {
                if (_movedDate != value)
                {
                    _movedDate = value;
                    RaisePropertyChanged("MovedDate");
                }
            }
        }

        bool _doesNotReportHere;
        [JsonProperty(PropertyName = "aa")]
        public bool DoesNotReportHere
        {
            get
            {
                return _doesNotReportHere;
            }
            set
            {
                if (_doesNotReportHere != value)
                {
                    _doesNotReportHere = value;
                    RaisePropertyChanged("DoesNotReportHere");
                }
            }
        }

        /// <summary>
        /// Active starts as true, and DefaultValue(true) records that start value for the
        /// serializer's default handling.
        /// </summary>
        bool _active = true;
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "ab")]
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged("Active");
                    // Inactive is derived from Active, so it is raised together with Active.
                    RaisePropertyChanged("Inactive");

                    // Only a change to false cascades. It clears Regular through its setter, which
                    // raises Regular's own notification. Turning Active back on leaves Regular
                    // false.
                    if (!value)
                        Regular = false;
                }
            }
        }

        [JsonIgnore]
        public bool Inactive
        {
            get
            {
                // Inactive is true only for someone whose Privilege is not No and who is not
                // active. With Privilege No and Active false the result is false, because the
                // Privilege setter forces that pair.
                return !Active && Privilege != Privilege.No;
            }
        }

        /// <summary>
        /// Regular starts true, matching its DefaultValue, and is cleared whenever Active becomes
        /// false.
        /// </summary>
        bool _regular = true;
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "ac")]
        public bool Regular
        {
            get
            {
                return _regular;
            }
            set
            {
                if (_regular != value)
                {
                    _regular = value;
                    RaisePropertyChanged("Regular");
                }
            }
        }


        bool _anointed;
        [JsonProperty(PropertyName = "ad")]
        public bool Anointed
        {
            get
            {
                return _anointed;
            }
            set
            {
                if (_anointed != value)
                {
                    _anointed = value;
                    RaisePropertyChanged("Anointed");
                }
            }
        }

        bool _elderlyInfirm;
        [JsonProperty(PropertyName = "ae")]
        public bool ElderlyInfirm
        {
            get
            {
                return _elderlyInfirm;
            }
            set
            {
                if (_elderlyInfirm != value)
                {
                    _elderlyInfirm = value;
                    RaisePropertyChanged("ElderlyInfirm");
                }
            }
        }

        bool _disfellowshipped;
        [JsonProperty(PropertyName = "af")]
        public bool Disfellowshipped
        {
            get
            {
                return _disfellowshipped;
            }
            set
            {
                if (_disfellowshipped != value)
                {
                    _disfellowshipped = value;
                    RaisePropertyChanged("Disfellowshipped");
                    // Disfellowshipped is one of the conditions of IsAppPerson, so that property
                    // is notified too.
                    RaisePropertyChanged("IsAppPerson");
                }
            }
        }

        bool _cLMStudent;
        [JsonProperty(PropertyName = "ag")]
        public bool CLMStudent
        {
            get
            {
                return _cLMStudent;
            }
            set
            {
                if (_cLMStudent != value)
                {
                    _cLMStudent = value;
                    RaisePropertyChanged("CLMStudent");
                    // IsAppPerson treats CLMStudent as an alternative to a privilege, so it is
                    // notified when this flag flips.
                    RaisePropertyChanged("IsAppPerson");

                    // Reads the new value through the getter. Only the change to false triggers
                    // the reset block.
                    if (!CLMStudent)
                    {
                        // The chained assignment runs right to left through each property setter.
                        // Each flag that was true raises its own notification, and flags already
                        // false raise nothing.
                        UseForTreasuresBR = UseForApplyIC = UseForApplyRV = UseForApplyBS = UseForApplyStudentTalk = UseForApplyAssistant = false;
                        // AllowedHall goes back to 0 in the same step, so a former CLMStudent
                        // keeps no hall assignment.
                        AllowedHall = 0;
                    }
                }
            }
        }

        bool _child;
        [JsonProperty(PropertyName = "ah")]
        public bool Child
        {
            get
            {
                return _child;
            }
            set
            {
                if (_child != value)
                {
                    _child = value;
                    RaisePropertyChanged("Child");
                }
            }
        }

        bool _deaf;
        [JsonProperty(PropertyName = "ai")]
        public bool Deaf
        {
            get
            {
                return _deaf;
            }
            set
            {
                if (_deaf != value)
                {
                    _deaf = value;
                    RaisePropertyChanged("Deaf");
                }
            }
        }

        bool _blind;
        [JsonProperty(PropertyName = "aj")]
        public bool Blind
        {
            get
            {
                return _blind;
            }
            set
            {
                if (_blind != value)
                {
                    _blind = value;
                    RaisePropertyChanged("Blind");
                }
            }
        }

        bool _lDCVolunteer;
        [JsonProperty(PropertyName = "ak")]
        public bool LDCVolunteer
        {
            get
            {
                return _lDCVolunteer;
            }
            set
            {
                if (_lDCVolunteer != value)
                {
                    _lDCVolunteer = value;
                    RaisePropertyChanged("LDCVolunteer");
                }
            }
        }

        private DateTime? _lDCVolunteerDate;
        [JsonProperty(PropertyName = "al")]
        public DateTime? LDCVolunteerDate
        {
            get
            {
                return _lDCVolunteerDate;
            }
            set
            {
                if (_lDCVolunteerDate != value)
                {
                    _lDCVolunteerDate = value;
                    RaisePropertyChanged("LDCVolunteerDate");
                }
            }
        }

        bool _kingdomHallKey;
        [JsonProperty(PropertyName = "am")]
        public bool KingdomHallKey
        {
            get
            {
                return _kingdomHallKey;
            }
            set
            {
                if (_kingdomHallKey != value)
                {
                    _kingdomHallKey = value;
                    RaisePropertyChanged("KingdomHallKey");
                }
            }
        }

        /// <summary>
        /// CustomInformation1 and the CustomSpiritual flags are plain bools. Each is paired with a
        /// separate date or text field that this class never clears when the flag is turned off.
        /// </summary>
        bool _customInformation1;
        [JsonProperty(PropertyName = "an")]
        public bool CustomInformation1
        {
            get
            {
                return _customInformation1;
            }
            set
            {
                if (_customInformation1 != value)
                {
                    _customInformation1 = value;
                    RaisePropertyChanged("CustomInformation1");
                }
            }
        }

        bool _customSpiritual1;
        [JsonProperty(PropertyName = "ao")]
        public bool CustomSpiritual1
        {
            get
            {
                return _customSpiritual1;
            }
            set
            {
                if (_customSpiritual1 != value)
                {
                    _customSpiritual1 = value;
                    RaisePropertyChanged("CustomSpiritual1");
                }
            }
        }

        private DateTime? _customSpiritual1Date;
        [JsonProperty(PropertyName = "ap")]
        public DateTime? CustomSpiritual1Date
        {
            get
            {
                return _customSpiritual1Date;
            }
            set
            {
                if (_customSpiritual1Date != value)
                {
                    _customSpiritual1Date = value;
                    RaisePropertyChanged("CustomSpiritual1Date");
                }
            }
        }

        bool _customSpiritual2;
        [JsonProperty(PropertyName = "aq")]
        public bool CustomSpiritual2
        {
            get
            {
                return _customSpiritual2;
            }
            set
            {
                if (_customSpiritual2 != value)
                {
                    _customSpiritual2 = value;
                    RaisePropertyChanged("CustomSpiritual2");
                }
            }
        }

        private DateTime? _customSpiritual2Date;
        [JsonProperty(PropertyName = "ar")]
        public DateTime? CustomSpiritual2Date
        {
            get
            {
                return _customSpiritual2Date;
            }
            set
            {
                if (_customSpiritual2Date != value)
                {
                    _customSpiritual2Date = value;
                    RaisePropertyChanged("CustomSpiritual2Date");
                }
            }
        }

        bool _customSpiritual3;
        [JsonProperty(PropertyName = "ds")]
        public bool CustomSpiritual3
        {
            get
            {
                return _customSpiritual3;
            }
            set
            {
                if (_customSpiritual3 != value)
                {
                    _customSpiritual3 = value;
                    RaisePropertyChanged("CustomSpiritual3");
                }
            }
        }

        private DateTime? _customSpiritual3Date;
        [JsonProperty(PropertyName = "dt")]
        public DateTime? CustomSpiritual3Date
        {
            get
            {
                return _customSpiritual3Date;
            }
            set
            {
                if (_customSpiritual3Date != value)
                {
                    _customSpiritual3Date = value;
                    RaisePropertyChanged("CustomSpiritual3Date");
                }
            }
        }

        bool _customSpiritual4;
        [JsonProperty(PropertyName = "as")]
        public bool CustomSpiritual4
        {
            get
            {
                return _customSpiritual4;
            }
            set
            {
                if (_customSpiritual4 != value)
                {
                    _customSpiritual4 = value;
                    RaisePropertyChanged("CustomSpiritual4");
                }
            }
        }

        /// <summary>
        /// The text for CustomSpiritual4 to 6 is kept even when the matching flag is false, so
        /// turning the flag back on shows the earlier text.
        /// </summary>
        string _customSpiritual4Text = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "at")]
        public string CustomSpiritual4Text
        {
            get
            {
                return _customSpiritual4Text;
            }
            set
            {
                if (_customSpiritual4Text != value)
                {
                    _customSpiritual4Text = value;
                    RaisePropertyChanged("CustomSpiritual4Text");
                }
            }
        }

        bool _customSpiritual5;
        [JsonProperty(PropertyName = "au")]
        public bool CustomSpiritual5
        {
            get
            {
                return _customSpiritual5;
            }
            set
            {
                if (_customSpiritual5 != value)
                {
                    _customSpiritual5 = value;
                    RaisePropertyChanged("CustomSpiritual5");
                }
            }
        }

        string _customSpiritual5Text = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "av")]
        public string CustomSpiritual5Text
        {
            get
            {
                return _customSpiritual5Text;
            }
            set
            {
                if (_customSpiritual5Text != value)
                {
                    _customSpiritual5Text = value;
                    RaisePropertyChanged("CustomSpiritual5Text");
                }
            }
        }

        bool _customSpiritual6;
        [JsonProperty(PropertyName = "du")]
        public bool CustomSpiritual6
        {
            get
            {
                return _customSpiritual6;
            }
            set
            {
                if (_customSpiritual6 != value)
                {
                    _customSpiritual6 = value;
                    RaisePropertyChanged("CustomSpiritual6");
                }
            }
        }

        string _customSpiritual6Text = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "dv")]
        public string CustomSpiritual6Text
        {
            get
            {
                return _customSpiritual6Text;
            }
            set
            {
                if (_customSpiritual6Text != value)
                {
                    _customSpiritual6Text = value;
                    RaisePropertyChanged("CustomSpiritual6Text");
                }
            }
        }

        /// <summary>
        /// Notes and PublicNotes are separate stored strings. Nothing in this class copies or
        /// merges them.
        /// </summary>
        string _notes = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "aw")]
        public string Notes
        {
            get
            {
                return _notes;
            }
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
        /// FieldServiceGroupID starts at 0 like any int field, and nothing here checks that it
        /// points to an existing group.
        /// </summary>
        int _fieldServiceGroupID;
        [JsonProperty(PropertyName = "ax")]
        public int FieldServiceGroupID
        {
            get
            {
                return _fieldServiceGroupID;
            }
            set
            {
                if (_fieldServiceGroupID != value)
                {
                    _fieldServiceGroupID = value;
                    RaisePropertyChanged("FieldServiceGroupID");
                }
            }
        }

        /// <summary>
        /// This is only a stored flag. Nothing in this class copies Address between family members
        /// when it is set.
        /// </summary>
        bool _linkAddressToFamily;
        [JsonProperty(PropertyName = "ay")]
        public bool LinkAddressToFamily
        {
            get
            {
                return _linkAddressToFamily;
            }
            set
            {
                if (_linkAddressToFamily != value)
                {
                    _linkAddressToFamily = value;
                    RaisePropertyChanged("LinkAddressToFamily");
                }
            }
        }

        /// <summary>
        /// PublicTalksCanGive is stored as comma-separated text. PublicTalkNumbersCanGive parses it
        /// on each read.
        /// </summary>
        string _publicTalksCanGive = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "az")]
        public string PublicTalksCanGive
        {
            get
            {
                return _publicTalksCanGive;
            }
            set
            {
                if (_publicTalksCanGive != value)
                {
                    _publicTalksCanGive = value;
                    RaisePropertyChanged("PublicTalksCanGive");
                }
            }
        }

        /// <summary>
        /// Builds a new list on every get, so adding to or removing from the returned list never
        /// changes PublicTalksCanGive.
        /// </summary>
        [JsonIgnore]
        public List<int> PublicTalkNumbersCanGive
        {
            get
            {
                try
                {
                    // Splits on commas and drops empty entries, then int.Parse converts each
                    // piece. "5,12,,40" gives [5, 12, 40]. int.Parse accepts surrounding spaces by
                    // default, so "5, 12" gives [5, 12].
                    if (PublicTalksCanGive != "")
                        return Array.ConvertAll(PublicTalksCanGive.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse).ToList();
                    else
                        return new List<int>();
                }
                catch
                {
                    // Any parse failure returns an empty list rather than the good entries. "5,x"
                    // gives [], and a null string throws inside Split and also lands here.
                    return new List<int>();
                }
            }
        }

        /// <summary>
        /// AwayFrequencyPeriod starts at 4 rather than 0, and DefaultValue(4) records that for the
        /// serializer. AwayFrequencyType starts at 0.
        /// </summary>
        int _awayFrequencyPeriod = 4;
        [DefaultValue(4)]
        [JsonProperty(PropertyName = "ba")]
        public int AwayFrequencyPeriod
        {
            get
            {
                return _awayFrequencyPeriod;
            }
            set
            {
                if (_awayFrequencyPeriod != value)
                {
                    _awayFrequencyPeriod = value;
                    RaisePropertyChanged("AwayFrequencyPeriod");
                }
            }
        }

        int _awayFrequencyType;
        [JsonProperty(PropertyName = "bb")]
        public int AwayFrequencyType
        {
            get
            {
                return _awayFrequencyType;
            }
            set
            {
                if (_awayFrequencyType != value)
                {
                    _awayFrequencyType = value;
                    RaisePropertyChanged("AwayFrequencyType");
                }
            }
        }

        string _publicNotes = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "bc")]
        public string PublicNotes
        {
            get
            {
                return _publicNotes;
            }
            set
            {
                if (_publicNotes != value)
                {
                    _publicNotes = value;
                    RaisePropertyChanged("PublicNotes");
                }
            }
        }

        string _kHKeyNumber = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "bd")]
        public string KHKeyNumber
        {
            get
            {
                return _kHKeyNumber;
            }
            set
            {
                if (_kHKeyNumber != value)
                {
                    _kHKeyNumber = value;
                    RaisePropertyChanged("KHKeyNumber");
                }
            }
        }

        /// <summary>
        /// PIN is an int, so it defaults to 0 and cannot keep leading zeros.
        /// </summary>
        int _pIN;
        [JsonProperty(PropertyName = "be")]
        public int PIN
        {
            get
            {
                return _pIN;
            }
            set
            {
                if (_pIN != value)
                {
                    _pIN = value;
                    RaisePropertyChanged("PIN");
                }
            }
        }

        bool _disableAppAccess;
        [JsonProperty(PropertyName = "bf")]
        public bool DisableAppAccess
        {
            get
            {
                return _disableAppAccess;
            }
            set
            {
                if (_disableAppAccess != value)
                {
                    _disableAppAccess = value;
                    RaisePropertyChanged("DisableAppAccess");
                    // DisableAppAccess is a condition of IsAppPerson, so that property is notified
                    // too.
                    RaisePropertyChanged("IsAppPerson");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so "not set" is represented by DateTime.MinValue, the default of a new
        /// DateTime field.
        /// </summary>
        DateTime _contactInformationCheckDate;
        [JsonProperty(PropertyName = "cz")]
        public DateTime ContactInformationCheckDate
        {
            get
            {
                return _contactInformationCheckDate;
            }
            set
            {
                if (_contactInformationCheckDate != value)
                {
                    _contactInformationCheckDate = value;
                    RaisePropertyChanged("ContactInformationCheckDate");
                    // CheckCIWaiting is derived from this date and is notified with it.
                    RaisePropertyChanged("CheckCIWaiting");
                }
            }
        }

        [JsonIgnore]
        public bool CheckCIWaiting
        {
            get
            {
                // True once any real date is stored. Assigning DateTime.MinValue again makes it
                // false.
                return ContactInformationCheckDate != DateTime.MinValue;
            }
        }

        string _aPPVersion = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "cu")]
        public string AppVersion
        {
            get
            {
                return _aPPVersion;
            }
            set
            {
                if (_aPPVersion != value)
                {
                    _aPPVersion = value;
                    RaisePropertyChanged("AppVersion");
                    // IsAppConnected depends only on AppVersion, so it is raised with it.
                    RaisePropertyChanged("IsAppConnected");
                }
            }
        }

        [JsonIgnore]
        public bool IsAppConnected
        {
            get
            {
                // Treats null, empty and whitespace-only versions alike as not connected. " " and
                // "" both give false, and "2" gives true.
                return !string.IsNullOrWhiteSpace(AppVersion);
            }
        }

        [JsonIgnore]
        public bool IsAppPerson
        {
            get
            {
                // All four conditions must hold. Access is not disabled, the first name is not
                // blank, and the person is not disfellowshipped. Then either a privilege other
                // than No or CLMStudent must be set. For example, Privilege No with CLMStudent
                // true and a first name gives true.
                return !DisableAppAccess && !string.IsNullOrWhiteSpace(FirstName) && !Disfellowshipped && (Privilege != Privilege.No || CLMStudent);
            }
        }


        /// <summary>
        /// Both notification preferences start as true, with matching DefaultValue attributes, so
        /// they read as on when the serializer fills in defaults.
        /// </summary>
        bool _notificationsInformationBoardAndEvents = true;
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "cv")]
        public bool NotificationsInformationBoardAndEvents
        {
            get
            {
                return _notificationsInformationBoardAndEvents;
            }
            set
            {
                if (_notificationsInformationBoardAndEvents != value)
                {
                    _notificationsInformationBoardAndEvents = value;
                    RaisePropertyChanged("NotificationsInformationBoardAndEvents");
                }
            }
        }

        bool _notificationsAssignmentsAndDuties = true;
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "cw")]
        public bool NotificationsAssignmentsAndDuties
        {
            get
            {
                return _notificationsAssignmentsAndDuties;
            }
            set
            {
                if (_notificationsAssignmentsAndDuties != value)
                {
                    _notificationsAssignmentsAndDuties = value;
                    RaisePropertyChanged("NotificationsAssignmentsAndDuties");
                }
            }
        }

        /// <summary>
        /// DelegateID defaults to 0 and is otherwise just stored and notified.
        /// </summary>
        int _delegateID;
        [JsonProperty(PropertyName = "bi")]
        public int DelegateID
        {
            get
            {
                return _delegateID;
            }
            set
            {
                if (_delegateID != value)
                {
                    _delegateID = value;
                    RaisePropertyChanged("DelegateID");
                }
            }
        }

        /// <summary>
        /// Starts as an empty collection, so readers need no null check unless null is assigned or
        /// deserialized. The setter compares references, so assigning the same instance raises
        /// nothing.
        /// </summary>
        ObservableCollection<PublisherReport> _lastPublisherRecord = new ObservableCollection<PublisherReport>();
        [JsonProperty(PropertyName = "di")]
        public ObservableCollection<PublisherReport> LastPublisherRecord
        {
            get
            {
                return _lastPublisherRecord;
            }
            set
            {
                if (_lastPublisherRecord != value)
                {
                    _lastPublisherRecord = value;
                    RaisePropertyChanged("LastPublisherRecord");
                }
            }
        }

        /// <summary>
        /// LastPublisherRecordServiceYear is stored next to LastPublisherRecord but is not linked
        /// to it by any setter.
        /// </summary>
        int _lastPublisherRecordServiceYear = 0;
        [JsonProperty(PropertyName = "dj")]
        public int LastPublisherRecordServiceYear
        {
            get
            {
                return _lastPublisherRecordServiceYear;
            }
            set
            {
                if (_lastPublisherRecordServiceYear != value)
                {
                    _lastPublisherRecordServiceYear = value;
                    RaisePropertyChanged("LastPublisherRecordServiceYear");
                }
            }
        }

        /// <summary>
        /// The setter notifies only when a new collection reference is assigned. Callers that edit
        /// or replace items inside the existing collection call this method to make bindings on
        /// LastPublisherRecord re-read it.
        /// </summary>
        public void LastPublisherRecordUpdated()
        {
            RaisePropertyChanged("LastPublisherRecord");
        }

        /// <summary>
        /// LastPublisherReport starts null, unlike LastPublisherRecord, so readers must allow for a
        /// missing report.
        /// </summary>
        PublisherReport _lastPublisherReport;
        [JsonProperty(PropertyName = "cy")]
        public PublisherReport LastPublisherReport
        {
            get
            {
                return _lastPublisherReport;
            }
            set
            {
                if (_lastPublisherReport != value)
                {
                    _lastPublisherReport = value;
                    RaisePropertyChanged("LastPublisherReport");
                }
            }
        }

        /// <summary>
        /// A plain List rather than an ObservableCollection, and the setter fires only on a new
        /// reference. Adding or removing periods in place raises no notification at all.
        /// </summary>
        List<UnavailablePeriod> _unavailablePeriods = new List<UnavailablePeriod>();
        [JsonProperty(PropertyName = "cs")]
        public List<UnavailablePeriod> UnavailablePeriods
        {
            get
            {
                return _unavailablePeriods;
            }
            set
            {
                if (_unavailablePeriods != value)
                {
                    _unavailablePeriods = value;
                    RaisePropertyChanged("UnavailablePeriods");
                }
            }
        }


        /// <summary>
        /// Each UseFor flag below is an independent serialized bool that starts false. The
        /// UseForAll properties at the end summarize them by group.
        /// </summary>
        bool _useForChairman;
        [JsonProperty(PropertyName = "bk")]
        public bool UseForChairman
        {
            get
            {
                return _useForChairman;
            }
            set
            {
                if (_useForChairman != value)
                {
                    _useForChairman = value;
                    RaisePropertyChanged("UseForChairman");
                }
            }
        }

        bool _useForAuxiliaryCounselor;
        [JsonProperty(PropertyName = "bl")]
        public bool UseForAuxiliaryCounselor
        {
            get
            {
                return _useForAuxiliaryCounselor;
            }
            set
            {
                if (_useForAuxiliaryCounselor != value)
                {
                    _useForAuxiliaryCounselor = value;
                    RaisePropertyChanged("UseForAuxiliaryCounselor");
                }
            }
        }

        /// <summary>
        /// UseForPrayers counts in two groups, the Treasures group and the Living group. Changing
        /// it can shift both UseForAllTreasures and UseForAllLiving.
        /// </summary>
        bool _useForPrayers;
        [JsonProperty(PropertyName = "bm")]
        public bool UseForPrayers
        {
            get
            {
                return _useForPrayers;
            }
            set
            {
                if (_useForPrayers != value)
                {
                    _useForPrayers = value;
                    RaisePropertyChanged("UseForPrayers");
                }
            }
        }

        bool _useForFillins;
        [JsonProperty(PropertyName = "bn")]
        public bool UseForFillins
        {
            get
            {
                return _useForFillins;
            }
            set
            {
                if (_useForFillins != value)
                {
                    _useForFillins = value;
                    RaisePropertyChanged("UseForFillins");
                }
            }
        }

        bool _useForTreasuresTalk;
        [JsonProperty(PropertyName = "bo")]
        public bool UseForTreasuresTalk
        {
            get
            {
                return _useForTreasuresTalk;
            }
            set
            {
                if (_useForTreasuresTalk != value)
                {
                    _useForTreasuresTalk = value;
                    RaisePropertyChanged("UseForTreasuresTalk");
                }
            }
        }

        bool _useForTreasuresGems;
        [JsonProperty(PropertyName = "bp")]
        public bool UseForTreasuresGems
        {
            get
            {
                return _useForTreasuresGems;
            }
            set
            {
                if (_useForTreasuresGems != value)
                {
                    _useForTreasuresGems = value;
                    RaisePropertyChanged("UseForTreasuresGems");
                }
            }
        }

        /// <summary>
        /// UseForTreasuresBR and the five Apply flags are also cleared by the CLMStudent setter
        /// when CLMStudent becomes false.
        /// </summary>
        bool _useForTreasuresBR;
        [JsonProperty(PropertyName = "bq")]
        public bool UseForTreasuresBR
        {
            get
            {
                return _useForTreasuresBR;
            }
            set
            {
                if (_useForTreasuresBR != value)
                {
                    _useForTreasuresBR = value;
                    RaisePropertyChanged("UseForTreasuresBR");
                }
            }
        }

        bool _useForApplyIC;
        [JsonProperty(PropertyName = "br")]
        public bool UseForApplyIC
        {
            get
            {
                return _useForApplyIC;
            }
            set
            {
                if (_useForApplyIC != value)
                {
                    _useForApplyIC = value;
                    RaisePropertyChanged("UseForApplyIC");
                }
            }
        }

        bool _useForApplyRV;
        [JsonProperty(PropertyName = "bs")]
        public bool UseForApplyRV
        {
            get
            {
                return _useForApplyRV;
            }
            set
            {
                if (_useForApplyRV != value)
                {
                    _useForApplyRV = value;
                    RaisePropertyChanged("UseForApplyRV");
                }
            }
        }

        bool _useForApplyBS;
        [JsonProperty(PropertyName = "bt")]
        public bool UseForApplyBS
        {
            get
            {
                return _useForApplyBS;
            }
            set
            {
                if (_useForApplyBS != value)
                {
                    _useForApplyBS = value;
                    RaisePropertyChanged("UseForApplyBS");
                }
            }
        }

        bool _useForApplyAssistant;
        [JsonProperty(PropertyName = "bu")]
        public bool UseForApplyAssistant
        {
            get
            {
                return _useForApplyAssistant;
            }
            set
            {
                if (_useForApplyAssistant != value)
                {
                    _useForApplyAssistant = value;
                    RaisePropertyChanged("UseForApplyAssistant");
                }
            }
        }

        bool _useForApplyStudentTalk;
        [JsonProperty(PropertyName = "bv")]
        public bool UseForApplyStudentTalk
        {
            get
            {
                return _useForApplyStudentTalk;
            }
            set
            {
                if (_useForApplyStudentTalk != value)
                {
                    _useForApplyStudentTalk = value;
                    RaisePropertyChanged("UseForApplyStudentTalk");
                }
            }
        }

        bool _useForLivingParts;
        [JsonProperty(PropertyName = "bw")]
        public bool UseForLivingParts
        {
            get
            {
                return _useForLivingParts;
            }
            set
            {
                if (_useForLivingParts != value)
                {
                    _useForLivingParts = value;
                    RaisePropertyChanged("UseForLivingParts");
                }
            }
        }

        bool _useForCBS;
        [JsonProperty(PropertyName = "bx")]
        public bool UseForCBS
        {
            get
            {
                return _useForCBS;
            }
            set
            {
                if (_useForCBS != value)
                {
                    _useForCBS = value;
                    RaisePropertyChanged("UseForCBS");
                }
            }
        }

        bool _useForCBSReader;
        [JsonProperty(PropertyName = "by")]
        public bool UseForCBSReader
        {
            get
            {
                return _useForCBSReader;
            }
            set
            {
                if (_useForCBSReader != value)
                {
                    _useForCBSReader = value;
                    RaisePropertyChanged("UseForCBSReader");
                }
            }
        }

        bool _useForPublicTalksLocal;
        [JsonProperty(PropertyName = "bz")]
        public bool UseForPublicTalksLocal
        {
            get
            {
                return _useForPublicTalksLocal;
            }
            set
            {
                if (_useForPublicTalksLocal != value)
                {
                    _useForPublicTalksLocal = value;
                    RaisePropertyChanged("UseForPublicTalksLocal");
                }
            }
        }

        bool _useForPublicTalksAway;
        [JsonProperty(PropertyName = "ca")]
        public bool UseForPublicTalksAway
        {
            get
            {
                return _useForPublicTalksAway;
            }
            set
            {
                if (_useForPublicTalksAway != value)
                {
                    _useForPublicTalksAway = value;
                    RaisePropertyChanged("UseForPublicTalksAway");
                }
            }
        }

        bool _useForWeekendChairman;
        [JsonProperty(PropertyName = "cb")]
        public bool UseForWeekendChairman
        {
            get
            {
                return _useForWeekendChairman;
            }
            set
            {
                if (_useForWeekendChairman != value)
                {
                    _useForWeekendChairman = value;
                    RaisePropertyChanged("UseForWeekendChairman");
                }
            }
        }

        bool _useForWatchtowerReader;
        [JsonProperty(PropertyName = "cd")]
        public bool UseForWatchtowerReader
        {
            get
            {
                return _useForWatchtowerReader;
            }
            set
            {
                if (_useForWatchtowerReader != value)
                {
                    _useForWatchtowerReader = value;
                    RaisePropertyChanged("UseForWatchtowerReader");
                }
            }
        }

        bool _useForCustomPublicTalksLocal1;
        [JsonProperty(PropertyName = "ce")]
        public bool UseForCustomPublicTalksLocal1
        {
            get
            {
                return _useForCustomPublicTalksLocal1;
            }
            set
            {
                if (_useForCustomPublicTalksLocal1 != value)
                {
                    _useForCustomPublicTalksLocal1 = value;
                    RaisePropertyChanged("UseForCustomPublicTalksLocal1");
                }
            }
        }

        bool _useForCustomPublicTalksLocal2;
        [JsonProperty(PropertyName = "cf")]
        public bool UseForCustomPublicTalksLocal2
        {
            get
            {
                return _useForCustomPublicTalksLocal2;
            }
            set
            {
                if (_useForCustomPublicTalksLocal2 != value)
                {
                    _useForCustomPublicTalksLocal2 = value;
                    RaisePropertyChanged("UseForCustomPublicTalksLocal2");
                }
            }
        }

        bool _useForHospitality;
        [JsonProperty(PropertyName = "cg")]
        public bool UseForHospitality
        {
            get
            {
                return _useForHospitality;
            }
            set
            {
                if (_useForHospitality != value)
                {
                    _useForHospitality = value;
                    RaisePropertyChanged("UseForHospitality");
                }
            }
        }

        bool _useForDuty1;
        [JsonProperty(PropertyName = "ch")]
        public bool UseForDuty1
        {
            get
            {
                return _useForDuty1;
            }
            set
            {
                if (_useForDuty1 != value)
                {
                    _useForDuty1 = value;
                    RaisePropertyChanged("UseForDuty1");
                }
            }
        }

        bool _useForDuty2;
        [JsonProperty(PropertyName = "ci")]
        public bool UseForDuty2
        {
            get
            {
                return _useForDuty2;
            }
            set
            {
                if (_useForDuty2 != value)
                {
                    _useForDuty2 = value;
                    RaisePropertyChanged("UseForDuty2");
                }
            }
        }

        bool _useForDuty3;
        [JsonProperty(PropertyName = "dk")]
        public bool UseForDuty3
        {
            get
            {
                return _useForDuty3;
            }
            set
            {
                if (_useForDuty3 != value)
                {
                    _useForDuty3 = value;
                    RaisePropertyChanged("UseForDuty3");
                }
            }
        }

        bool _useForDuty4;
        [JsonProperty(PropertyName = "cj")]
        public bool UseForDuty4
        {
            get
            {
                return _useForDuty4;
            }
            set
            {
                if (_useForDuty4 != value)
                {
                    _useForDuty4 = value;
                    RaisePropertyChanged("UseForDuty4");
                }
            }
        }

        bool _useForDuty5;
        [JsonProperty(PropertyName = "ck")]
        public bool UseForDuty5
        {
            get
            {
                return _useForDuty5;
            }
            set
            {
                if (_useForDuty5 != value)
                {
                    _useForDuty5 = value;
                    RaisePropertyChanged("UseForDuty5");
                }
            }
        }

        bool _useForDuty6;
        [JsonProperty(PropertyName = "cl")]
        public bool UseForDuty6
        {
            get
            {
                return _useForDuty6;
            }
            set
            {
                if (_useForDuty6 != value)
                {
                    _useForDuty6 = value;
                    RaisePropertyChanged("UseForDuty6");
                }
            }
        }

        bool _useForDuty7;
        [JsonProperty(PropertyName = "cm")]
        public bool UseForDuty7 
        {
            get
            {
                return _useForDuty7;
            }
            set
            {
                if (_useForDuty7 != value)
                {
                    _useForDuty7 = value;
                    RaisePropertyChanged("UseForDuty7");
                }
            }
        }

        bool _useForDuty8;
        [JsonProperty(PropertyName = "cn")]
        public bool UseForDuty8
        {
            get
            {
                return _useForDuty8;
            }
            set
            {
                if (_useForDuty8 != value)
                {
                    _useForDuty8 = value;
                    RaisePropertyChanged("UseForDuty8");
                }
            }
        }

        bool _useForMaintenance;
        [JsonProperty(PropertyName = "co")]
        public bool UseForMaintenance
        {
            get
            {
                return _useForMaintenance;
            }
            set
            {
                if (_useForMaintenance != value)
                {
                    _useForMaintenance = value;
                    RaisePropertyChanged("UseForMaintenance");
                }
            }
        }

        bool _useForCleaningType1;
        [JsonProperty(PropertyName = "dm")]
        public bool UseForCleaningType1
        {
            get
            {
                return _useForCleaningType1;
            }
            set
            {
                if (_useForCleaningType1 != value)
                {
                    _useForCleaningType1 = value;
                    RaisePropertyChanged("UseForCleaningType1");
                }
            }
        }

        bool _useForCleaningType2;
        [JsonProperty(PropertyName = "dn")]
        public bool UseForCleaningType2
        {
            get
            {
                return _useForCleaningType2;
            }
            set
            {
                if (_useForCleaningType2 != value)
                {
                    _useForCleaningType2 = value;
                    RaisePropertyChanged("UseForCleaningType2");
                }
            }
        }

        bool _useForCleaningType3;
        [JsonProperty(PropertyName = "do")]
        public bool UseForCleaningType3
        {
            get
            {
                return _useForCleaningType3;
            }
            set
            {
                if (_useForCleaningType3 != value)
                {
                    _useForCleaningType3 = value;
                    RaisePropertyChanged("UseForCleaningType3");
                }
            }
        }

        bool _useForCleaningType4;
        [JsonProperty(PropertyName = "dp")]
        public bool UseForCleaningType4
        {
            get
            {
                return _useForCleaningType4;
            }
            set
            {
                if (_useForCleaningType4 != value)
                {
                    _useForCleaningType4 = value;
                    RaisePropertyChanged("UseForCleaningType4");
                }
            }
        }

        bool _useForGardenCareType1;
        [JsonProperty(PropertyName = "dq")]
        public bool UseForGardenCareType1
        {
            get
            {
                return _useForGardenCareType1;
            }
            set
            {
                if (_useForGardenCareType1 != value)
                {
                    _useForGardenCareType1 = value;
                    RaisePropertyChanged("UseForGardenCareType1");
                }
            }
        }

        bool _useForGardenCareType2;
        [JsonProperty(PropertyName = "dr")]
        public bool UseForGardenCareType2
        {
            get
            {
                return _useForGardenCareType2;
            }
            set
            {
                if (_useForGardenCareType2 != value)
                {
                    _useForGardenCareType2 = value;
                    RaisePropertyChanged("UseForGardenCareType2");
                }
            }
        }

        bool _useForPublicWitnessing;
        [JsonProperty(PropertyName = "cp")]
        public bool UseForPublicWitnessing
        {
            get
            {
                return _useForPublicWitnessing;
            }
            set
            {
                if (_useForPublicWitnessing != value)
                {
                    _useForPublicWitnessing = value;
                    RaisePropertyChanged("UseForPublicWitnessing");
                }
            }
        }

        bool _useForConductFSGroups;
        [JsonProperty(PropertyName = "cq")]
        public bool UseForConductFSGroups
        {
            get
            {
                return _useForConductFSGroups;
            }
            set
            {
                if (_useForConductFSGroups != value)
                {
                    _useForConductFSGroups = value;
                    RaisePropertyChanged("UseForConductFSGroups");
                }
            }
        }

        bool _useForCustomFS;
        [JsonProperty(PropertyName = "da")]
        public bool UseForCustomFS
        {
            get
            {
                return _useForCustomFS;
            }
            set
            {
                if (_useForCustomFS != value)
                {
                    _useForCustomFS = value;
                    RaisePropertyChanged("UseForCustomFS");
                }
            }
        }

        bool _useForFSPrayers;
        [JsonProperty(PropertyName = "cr")]
        public bool UseForFSPrayers   
        {
            get
            {
                return _useForFSPrayers;
            }
            set
            {
                if (_useForFSPrayers != value)
                {
                    _useForFSPrayers = value;
                    RaisePropertyChanged("UseForFSPrayers");
                }
            }
        }

        /// <summary>
        /// Returns a tri-state summary: true when every flag in the group is set, null when only
        /// some are, and false when none are.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllTreasures
        {
            get
            {
                // For example, UseForChairman alone set gives null. All six flags set gives true.
                if (UseForChairman && UseForAuxiliaryCounselor && UseForPrayers && UseForTreasuresTalk && UseForTreasuresGems && UseForTreasuresBR)
                    return true;
                else if (UseForChairman || UseForAuxiliaryCounselor || UseForPrayers || UseForTreasuresTalk || UseForTreasuresGems || UseForTreasuresBR)
                    return null;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool? UseForAllApply
        {
            get
            {
                // CLMStudent is itself one of the group's members here. The flag alone gives null,
                // and with all five Apply flags it gives true.
                if (CLMStudent && UseForApplyIC && UseForApplyRV && UseForApplyBS && UseForApplyStudentTalk && UseForApplyAssistant)
                    return true;
                else if (CLMStudent || UseForApplyIC || UseForApplyRV || UseForApplyBS || UseForApplyStudentTalk || UseForApplyAssistant)
                    return null;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool? UseForAllLiving
        {
            get
            {
                // Four flags make up this group, with UseForPrayers shared with the Treasures
                // group. LivingParts alone set gives null.
                if (UseForLivingParts && UseForCBS && UseForPrayers && UseForCBSReader)
                    return true;
                else if (UseForLivingParts || UseForCBS || UseForPrayers || UseForCBSReader)
                    return null;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool? UseForAllPublicTalks
        {
            get
            {
                // Seven flags make up this group, including UseForHospitality. If any one of them
                // is off while another is on, the result is null.
                if (UseForWeekendChairman && UseForWatchtowerReader && UseForPublicTalksLocal && UseForPublicTalksAway && UseForCustomPublicTalksLocal1 && UseForCustomPublicTalksLocal2 && UseForHospitality)
                    return true;
                else if (UseForWeekendChairman || UseForWatchtowerReader || UseForPublicTalksLocal || UseForPublicTalksAway || UseForCustomPublicTalksLocal1 || UseForCustomPublicTalksLocal2 || UseForHospitality)
                    return null;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool? UseForAllFieldService
        {
            get
            {
                // Four field-service flags make up this group. All four set gives true, and none
                // set gives false.
                if (UseForPublicWitnessing && UseForConductFSGroups && UseForCustomFS && UseForFSPrayers)
                    return true;
                else if (UseForPublicWitnessing || UseForConductFSGroups || UseForCustomFS || UseForFSPrayers)
                    return null;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool? UseForAllDuties
        {
            get
            {
                // This group is the eight Duty flags plus UseForMaintenance. Only Duty1 and
                // Maintenance set gives null.
                if (UseForDuty1 && UseForDuty2 && UseForDuty3 && UseForDuty4 && UseForDuty5 && UseForDuty6 && UseForDuty7 && UseForDuty8 && UseForMaintenance)
                    return true;
                else if (UseForDuty1 || UseForDuty2 || UseForDuty3 || UseForDuty4 || UseForDuty5 || UseForDuty6 || UseForDuty7 || UseForDuty8 || UseForMaintenance)
                    return null;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool? UseForAllCleaningGardenCare
        {
            get
            {
                // Four cleaning and two garden-care flags make up this group, with the same all,
                // some or none rule.
                if (UseForCleaningType1 && UseForCleaningType2 && UseForCleaningType3 && UseForCleaningType4 && UseForGardenCareType1 && UseForGardenCareType2)
                    return true;
                else if (UseForCleaningType1 || UseForCleaningType2 || UseForCleaningType3 || UseForCleaningType4 || UseForGardenCareType1 || UseForGardenCareType2)
                    return null;
                else
                    return false;
            }
        }


        /// <summary>
        /// IsSelected is runtime UI state only. JsonIgnore keeps it out of the stored record, so it
        /// is false again after a load.
        /// </summary>
        bool _isSelected = false;
        [JsonIgnore]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// AddressID is also ignored by the serializer. It lives only in memory and notifies on
        /// change like the stored fields.
        /// </summary>
        int _addressID;
        [JsonIgnore]
        public int AddressID
        {
            get
            {
                return _addressID;
            }
            set
            {
                if (_addressID != value)
                {
                    _addressID = value;
                    RaisePropertyChanged("AddressID");
                }
            }
        }

        /// <summary>
        /// SpeakerID is a runtime-only auto-property with no change notification and no serialized
        /// form.
        /// </summary>
        [JsonIgnore]
        public int SpeakerID { get; set; }
    }

    #endregion
}
