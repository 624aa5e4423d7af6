/*
 * Represents one person as a change-notifying model whose properties can be bound to a view and
 * serialized with Json.NET. Most settable properties keep a private backing field and call
 * RaisePropertyChanged only when the new value differs from the stored one, so assigning the
 * current value raises nothing; several setters also announce the derived properties that read
 * them. The derived properties (the name formats, the ages in years, the privilege and pioneer
 * flags, and the UseForAll tri-state summaries) are recomputed on every read, and most of them
 * carry [JsonIgnore], so only the stored values round-trip. A few setters cascade into others:
 * Privilege set to No turns Active off, Active turned off clears Regular, and CLMStudent turned
 * off clears six assignment flags and resets AllowedHall to All.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// RaisePropertyChanged comes from the ObservableObject base class. Every setter below passes
    /// its property name as a literal string, so renaming a property means renaming that string as
    /// well, or listeners keyed on the name stop seeing the change.
    /// </summary>
    public class PersonOLD : ObservableObject
    {
        private int _id;

        /// <summary>
        /// The setter's equality guard is the pattern used by the stored properties throughout the
        /// class: the field is written and the notification raised only when the value actually
        /// changes, so assigning the same ID again raises nothing.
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

        private string _firstName = "";

        /// <summary>
        /// FullName and DisplayName are raised as well because both getters read FirstName. Without
        /// those extra calls, a bound full-name or display-name field would keep showing the old
        /// name after an edit.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged("FirstName");
                    RaisePropertyChanged("FullName");
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        private string _lastName = "";

        /// <summary>
        /// Mirrors FirstName: both derived names concatenate LastName, so both are refreshed along
        /// with LastName itself.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    RaisePropertyChanged("LastName");
                    RaisePropertyChanged("FullName");
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        private string _middleName = "";

        /// <summary>
        /// Only FullName is refreshed here, not DisplayName. The DisplayName fallback is built from
        /// the first and last names alone and never includes the middle name.
        /// </summary>
        public string MiddleName
        {
            get { return _middleName; }
            set
            {
                if (_middleName != value)
                {
                    _middleName = value;
                    RaisePropertyChanged("MiddleName");
                    RaisePropertyChanged("FullName");
                }
            }
        }

        /// <summary>
        /// An empty string means no explicit display name has been chosen, and the getter then
        /// builds one from the first and last names instead.
        /// </summary>
        private string _displayName = "";

        /// <summary>
        /// Returns the stored override when one is set, and otherwise FirstName and LastName joined
        /// by a space and trimmed. FirstName "Ann" with an empty LastName therefore gives "Ann"
        /// rather than "Ann ". Assigning "" removes the override and brings the fallback back.
        /// </summary>
        public string DisplayName
        {
            get {
                if (_displayName == "")
                {
                    return (FirstName + " " + LastName).Trim();
                }
                else
                {
                    return _displayName;
                }
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// MiddleName is included only when it is non-empty, so an empty middle name leaves no
        /// double space. "Ann", "", "Lee" gives "Ann Lee", and "Ann", "B", "Lee" gives "Ann B Lee".
        /// Trim removes only the outer spaces, so an empty FirstName with "B" and "Lee" gives "B
        /// Lee". Kept out of JSON because it is rebuilt from the stored parts on every read.
        /// </summary>
        [JsonIgnore]
        public string FullName
        {
            get {
                if (MiddleName != "")
                {
                    return (FirstName + " " + MiddleName + " " + LastName).Trim();
                }
                else
                {
                    return (FirstName + " " + LastName).Trim();
                }
            }
        }

        /// <summary>
        /// Last name first, separated by a single space: "Lee Ann". Trim means an empty LastName
        /// yields just "Ann". The middle name is never part of this form.
        /// </summary>
        [JsonIgnore]
        public string FullNameReverse
        {
            get
            {
                return (LastName + " " + FirstName).Trim();
            }
        }

        /// <summary>
        /// The comma form is used only when LastName is non-empty, giving "Lee, Ann". With no last
        /// name the getter returns FirstName alone, so the text never starts with a comma.
        /// </summary>
        [JsonIgnore]
        public string FullNameReverseComma
        {
            get {
                if (LastName != "")
                {
                    return LastName + ", " + FirstName;
                }
                else
                {
                    return FirstName;
                }
            }
        }

        /// <summary>
        /// The comma is always present, and the middle name follows the first name: "Lee", "Ann",
        /// "B" gives "Lee, Ann B". An empty MiddleName leaves a trailing space, which Trim removes,
        /// giving "Lee, Ann".
        /// </summary>
        [JsonIgnore]
        public string FullNameReverseWithMiddleComma
        {
            get
            {
                return (LastName + ", " + FirstName + " " + MiddleName).Trim();
            }
        }

        private string _familyName = "";

        public string FamilyName
        {
            get { return _familyName; }
            set {
                if (_familyName != value)
                {
                    _familyName = value;
                    RaisePropertyChanged("FamilyName");
                }
            }
        }

        private bool _familyHead = false;

        /// <summary>
        /// NotFamilyHead is announced as well, so anything bound to the inverted flag below stays
        /// in step with this one.
        /// </summary>
        public bool FamilyHead
        {
            get { return _familyHead; }
            set
            {
                if (_familyHead != value)
                {
                    _familyHead = value;
                    RaisePropertyChanged("FamilyHead");
                    RaisePropertyChanged("NotFamilyHead");
                }
            }
        }

        /// <summary>
        /// Read-only negation of FamilyHead. It is excluded from JSON because it carries no
        /// information of its own.
        /// </summary>
        [JsonIgnore]
        public bool NotFamilyHead
        {
            get
            {
                return !FamilyHead;
            }
        }

        /// <summary>
        /// A new person starts at -1 rather than 0, so code reading FamilyID sees -1 until a value
        /// is assigned.
        /// </summary>
        private int _familyID = -1;

        public int FamilyID
        {
            get { return _familyID; }
            set
            {
                if (_familyID != value)
                {
                    _familyID = value;
                    RaisePropertyChanged("FamilyID");
                }
            }
        }

        private string _address = "";

        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        private string _email = "";

        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// The home, cell and work numbers are independent free-text strings with no format check.
        /// Each starts empty and notifies only its own name.
        /// </summary>
        private string _phoneHome = "";

        public string PhoneHome
        {
            get { return _phoneHome; }
            set
            {
                if (_phoneHome != value)
                {
                    _phoneHome = value;
                    RaisePropertyChanged("PhoneHome");
                }
            }
        }

        private string _phoneCell = "";

        public string PhoneCell
        {
            get { return _phoneCell; }
            set
            {
                if (_phoneCell != value)
                {
                    _phoneCell = value;
                    RaisePropertyChanged("PhoneCell");
                }
            }
        }

        private string _phoneWork = "";

        public string PhoneWork
        {
            get { return _phoneWork; }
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
        /// Nullable, so an unknown birth date is stored as null. The lifted != on DateTime? treats
        /// two nulls as equal, so clearing a date that is already empty raises nothing.
        /// </summary>
        private DateTime? _dOB;

        /// <summary>
        /// AgeYears is announced as well, since its value is computed from DOB.
        /// </summary>
        public DateTime? DOB
        {
            get { return _dOB; }
            set
            {
                if (_dOB != value)
                {
                    _dOB = value;
                    RaisePropertyChanged("DOB");
                    RaisePropertyChanged("AgeYears");
                }
            }
        }

        /// <summary>
        /// Returns the text "0", not "0.0", when no birth date is set. Otherwise it divides the
        /// days elapsed since DOB by 365, ignoring leap days, and formats to one decimal place
        /// using the current culture: 3652.5 days gives 10.0068, shown as "10.0". The value is read
        /// against DateTime.Now on each call, so it changes over time with no notification. A DOB
        /// in the future gives a negative figure.
        /// </summary>
        [JsonIgnore]
        public string AgeYears
        {
            get
            {
                if (!DOB.HasValue)
                    return "0";
                else
                    return ((DateTime.Now - DOB.Value).TotalDays / 365).ToString("0.0");
            }
        }

        private DateTime? _dateOfBaptism;

        /// <summary>
        /// BaptisedYears is raised alongside this property's own name, since that span is derived
        /// from this date.
        /// </summary>
        public DateTime? DateOfBaptism
        {
            get { return _dateOfBaptism; }
            set
            {
                if (_dateOfBaptism != value)
                {
                    _dateOfBaptism = value;
                    RaisePropertyChanged("DateOfBaptism");
                    RaisePropertyChanged("BaptisedYears");
                }
            }
        }

        /// <summary>
        /// Same calculation as AgeYears, applied to DateOfBaptism. It returns "0" when the date is
        /// unset; otherwise a baptism 730 days ago shows "2.0", and one 1000 days ago shows "2.7".
        /// </summary>
        [JsonIgnore]
        public string BaptisedYears
        {
            get {
                if (!DateOfBaptism.HasValue)
                    return "0";
                else
                    return ((DateTime.Now - DateOfBaptism.Value).TotalDays / 365).ToString("0.0");
            }
        }

        /// <summary>
        /// The dates from here through DateOfLastReport are stored and notified on their own. No
        /// derived property in this class reads them, so each setter raises only its own name.
        /// </summary>
        private DateTime? _dateOfRP;

        public DateTime? DateOfRP
        {
            get { return _dateOfRP; }
            set
            {
                if (_dateOfRP != value)
                {
                    _dateOfRP = value;
                    RaisePropertyChanged("DateOfRP");
                }
            }
        }

        private DateTime? _dateOfPioneerSchool;

        public DateTime? DateOfPioneerSchool
        {
            get { return _dateOfPioneerSchool; }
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

        public DateTime? DateOfDisfellowshipped
        {
            get { return _dateOfDisfellowshipped; }
            set
            {
                if (_dateOfDisfellowshipped != value)
                {
                    _dateOfDisfellowshipped = value;
                    RaisePropertyChanged("DateOfDisfellowshipped");
                }
            }
        }

        private DateTime? _dateOfFirstMonth;

        public DateTime? DateOfFirstMonth
        {
            get { return _dateOfFirstMonth; }
            set
            {
                if (_dateOfFirstMonth != value)
                {
                    _dateOfFirstMonth = value;
                    RaisePropertyChanged("DateOfFirstMonth");
                }
            }
        }

        private DateTime? _dateOfLastReport;

        public DateTime? DateOfLastReport
        {
            get { return _dateOfLastReport; }
            set
            {
                if (_dateOfLastReport != value)
                {
                    _dateOfLastReport = value;
                    RaisePropertyChanged("DateOfLastReport");
                }
            }
        }

        private string _RPNumber = "";

        /// <summary>
        /// [DefaultValue("")] matches the field initializer. Json.NET consults this attribute only
        /// when its DefaultValueHandling setting is told to ignore or populate defaults; in that
        /// case an empty RPNumber can be left out of the output or filled in when reading.
        /// </summary>
        [DefaultValue("")]
        public string RPNumber
        {
            get { return _RPNumber; }
            set
            {
                if (_RPNumber != value)
                {
                    _RPNumber = value;
                    RaisePropertyChanged("RPNumber");
                }
            }
        }

        private Gender _gender;

        /// <summary>
        /// Besides its own name, the setter announces AllowMSorE, which is computed from Gender,
        /// and Privilege, so anything bound to Privilege reads it again after a gender change. The
        /// Privilege value itself is not altered here.
        /// </summary>
        public Gender Gender
        {
            get { return _gender; }
            set {
                if (_gender != value)
                {
                    _gender = value;
                    RaisePropertyChanged("Gender");
                    RaisePropertyChanged("AllowMSorE");
                    RaisePropertyChanged("Privilege");
                }
            }
        }

        private Privilege _privilege;

        /// <summary>
        /// Setting No also forces Active to false, which in turn clears Regular through the Active
        /// setter, so both flags are already off before the four flag notifications below go out.
        /// Moving from No back to another privilege does not turn Active on again.
        /// </summary>
        public Privilege Privilege
        {
            get { return _privilege; }
            set
            {
                if (_privilege != value)
                {
                    _privilege = value;
                    RaisePropertyChanged("Privilege");
                    // The check reads the property just written, so it sees the new value. The
                    // Active setter raises Active and IsInactive itself, and does nothing if
                    // Active is already false.
                    if (Privilege == Privilege.No)
                    {
                        Active = false;
                    }
                    // All four getters test Privilege, so each must be announced again. For
                    // example, changing E to MS turns IsElder false while IsBaptised and
                    // IsPublisher stay true. IsInactive depends on both Privilege and Active,
                    // which is why it is raised here as well as in the Active setter.
                    RaisePropertyChanged("IsElder");
                    RaisePropertyChanged("IsBaptised");
                    RaisePropertyChanged("IsPublisher");
                    RaisePropertyChanged("IsInactive");
                }
            }
        }

        private HallTypes _allowedHall;

        /// <summary>
        /// The CLMStudent setter resets this to HallTypes.All when that flag is turned off; no
        /// other setter here changes it.
        /// </summary>
        public HallTypes AllowedHall
        {
            get { return _allowedHall; }
            set {
                if (_allowedHall != value)
                {
                    _allowedHall = value;
                    RaisePropertyChanged("AllowedHall");
                }
            }
        }

        private PioneerStatusTypes _pioneerStatus;

        /// <summary>
        /// IsRP and IsRPorSP are announced as well, since both are derived from this value.
        /// </summary>
        public PioneerStatusTypes PioneerStatus
        {
            get { return _pioneerStatus; }
            set
            {
                if (_pioneerStatus != value)
                {
                    _pioneerStatus = value;
                    RaisePropertyChanged("PioneerStatus");
                    RaisePropertyChanged("IsRP");
                    RaisePropertyChanged("IsRPorSP");
                }
            }
        }

        private GroupResponsibilities _groupResponsibility;

        public GroupResponsibilities GroupResponsibility
        {
            get { return _groupResponsibility; }
            set
            {
                if (_groupResponsibility != value)
                {
                    _groupResponsibility = value;
                    RaisePropertyChanged("GroupResponsibility");
                }
            }
        }

        private bool _moved;

        public bool Moved
        {
            get { return _moved; }
            set {
                if (_moved != value)
                {
                    _moved = value;
                    RaisePropertyChanged("Moved");
                }
            }
        }

        private bool _doesNotReportHere;

        public bool DoesNotReportHere
        {
            get { return _doesNotReportHere; }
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
        /// New people start with both Active and Regular set to true. Turning Active off is the
        /// only path in this class that clears Regular automatically.
        /// </summary>
        private bool _active = true;

        /// <summary>
        /// Only the change to false cascades: Regular is then set to false, and its setter raises a
        /// notification if Regular was true. Turning Active back on leaves Regular false until it
        /// is set again separately.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged("Active");
                    RaisePropertyChanged("IsInactive");
                    if (value == false)
                    {
                        Regular = false;
                    }
                }
            }
        }

        private bool _regular = true;

        public bool Regular
        {
            get { return _regular; }
            set {
                if (_regular != value)
                {
                    _regular = value;
                    RaisePropertyChanged("Regular");
                }
            }
        }

        private bool _anointed;

        public bool Anointed
        {
            get { return _anointed; }
            set {
                if (_anointed != value)
                {
                    _anointed = value;
                    RaisePropertyChanged("Anointed");
                }
            }
        }

        private bool _elderlyInfirm;

        public bool ElderlyInfirm
        {
            get { return _elderlyInfirm; }
            set {
                if (_elderlyInfirm != value)
                {
                    _elderlyInfirm = value;
                    RaisePropertyChanged("ElderlyInfirm");
                }
            }
        }

        private bool _disfellowshipped;

        /// <summary>
        /// Independent of DateOfDisfellowshipped; neither setter reads or writes the other, so the
        /// flag and the date have to be maintained separately.
        /// </summary>
        public bool Disfellowshipped
        {
            get { return _disfellowshipped; }
            set
            {
                if (_disfellowshipped != value)
                {
                    _disfellowshipped = value;
                    RaisePropertyChanged("Disfellowshipped");
                }
            }
        }

        private bool _cLMStudent;

        /// <summary>
        /// Turning this flag off clears six student-assignment flags and resets AllowedHall to All.
        /// Turning it on changes nothing else, so the cleared flags stay off until they are set
        /// again. UseForTreasuresTalk, UseForTreasuresGems and the other non-student flags are left
        /// untouched either way.
        /// </summary>
        public bool CLMStudent
        {
            get { return _cLMStudent; }
            set {
                if (_cLMStudent != value)
                {
                    _cLMStudent = value;
                    RaisePropertyChanged("CLMStudent");

                    if (!CLMStudent)
                    {
                        // The chained assignment runs right to left: UseForApplyStudentTalk is set
                        // first, and the value false is then passed to each setter in turn. Each
                        // flag that was true raises its own notification; a flag that was already
                        // false raises nothing.
                        UseForTreasuresBR = UseForApplyIC = UseForApplyRV = UseForApplyBS = UseForApplyAssistant = UseForApplyStudentTalk = false;
                        AllowedHall = HallTypes.All;
                    }
                }
            }
        }

        private bool _child;

        public bool Child
        {
            get { return _child; }
            set {
                if (_child != value)
                {
                    _child = value;
                    RaisePropertyChanged("Child");
                }
            }
        }

        private bool _deaf;

        public bool Deaf
        {
            get { return _deaf; }
            set
            {
                if (_deaf != value)
                {
                    _deaf = value;
                    RaisePropertyChanged("Deaf");
                }
            }
        }

        private bool _blind;

        public bool Blind
        {
            get { return _blind; }
            set
            {
                if (_blind != value)
                {
                    _blind = value;
                    RaisePropertyChanged("Blind");
                }
            }
        }

        private bool _lDCVolunteer;

        /// <summary>
        /// The flag and LDCVolunteerDate are stored separately. Setting or clearing one never sets
        /// or clears the other.
        /// </summary>
        public bool LDCVolunteer
        {
            get { return _lDCVolunteer; }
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

        public DateTime? LDCVolunteerDate
        {
            get { return _lDCVolunteerDate; }
            set
            {
                if (_lDCVolunteerDate != value)
                {
                    _lDCVolunteerDate = value;
                    RaisePropertyChanged("LDCVolunteerDate");
                }
            }
        }

        private bool _kingdomHallKey;

        public bool KingdomHallKey
        {
            get { return _kingdomHallKey; }
            set {
                if (_kingdomHallKey != value)
                {
                    _kingdomHallKey = value;
                    RaisePropertyChanged("KingdomHallKey");
                }
            }
        }

        private bool _customInformation1;

        public bool CustomInformation1
        {
            get { return _customInformation1; }
            set {
                if (_customInformation1 != value)
                {
                    _customInformation1 = value;
                    RaisePropertyChanged("CustomInformation1");
                }
            }
        }

        private bool _customSpiritual1;

        public bool CustomSpiritual1
        {
            get { return _customSpiritual1; }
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

        /// <summary>
        /// As with LDCVolunteer, this date is independent of its flag. Turning CustomSpiritual1 off
        /// leaves the date in place.
        /// </summary>
        public DateTime? CustomSpiritual1Date
        {
            get { return _customSpiritual1Date; }
            set
            {
                if (_customSpiritual1Date != value)
                {
                    _customSpiritual1Date = value;
                    RaisePropertyChanged("CustomSpiritual1Date");
                }
            }
        }

        private bool _customSpiritual2;

        public bool CustomSpiritual2
        {
            get { return _customSpiritual2; }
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

        public DateTime? CustomSpiritual2Date
        {
            get { return _customSpiritual2Date; }
            set
            {
                if (_customSpiritual2Date != value)
                {
                    _customSpiritual2Date = value;
                    RaisePropertyChanged("CustomSpiritual2Date");
                }
            }
        }

        private bool _customSpiritual3;

        public bool CustomSpiritual3
        {
            get { return _customSpiritual3; }
            set
            {
                if (_customSpiritual3 != value)
                {
                    _customSpiritual3 = value;
                    RaisePropertyChanged("CustomSpiritual3");
                }
            }
        }

        private string _customSpiritual3Text = "";

        /// <summary>
        /// Free text paired with CustomSpiritual3. It starts empty and is not cleared when that
        /// flag is turned off.
        /// </summary>
        [DefaultValue("")]
        public string CustomSpiritual3Text
        {
            get { return _customSpiritual3Text; }
            set
            {
                if (_customSpiritual3Text != value)
                {
                    _customSpiritual3Text = value;
                    RaisePropertyChanged("CustomSpiritual3Text");
                }
            }
        }

        private bool _customSpiritual4;

        public bool CustomSpiritual4
        {
            get { return _customSpiritual4; }
            set
            {
                if (_customSpiritual4 != value)
                {
                    _customSpiritual4 = value;
                    RaisePropertyChanged("CustomSpiritual4");
                }
            }
        }

        private string _customSpiritual4Text = "";

        [DefaultValue("")]
        public string CustomSpiritual4Text
        {
            get { return _customSpiritual4Text; }
            set
            {
                if (_customSpiritual4Text != value)
                {
                    _customSpiritual4Text = value;
                    RaisePropertyChanged("CustomSpiritual4Text");
                }
            }
        }

        private string _notes = "";

        [DefaultValue("")]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        private int _pIN;

        /// <summary>
        /// Held as an int, so a value written with leading zeros such as 0123 is stored as 123.
        /// Starts at 0.
        /// </summary>
        public int PIN
        {
            get { return _pIN; }
            set
            {
                if (_pIN != value)
                {
                    _pIN = value;
                    RaisePropertyChanged("PIN");
                }
            }
        }

        private bool _disableAppAccess;

        public bool DisableAppAccess
        {
            get { return _disableAppAccess; }
            set {
                if (_disableAppAccess != value)
                {
                    _disableAppAccess = value;
                    RaisePropertyChanged("DisableAppAccess");
                }
            }
        }

        private bool _aPPConnected;

        public bool AppConnected
        {
            get { return _aPPConnected; }
            set {
                if (_aPPConnected != value)
                {
                    _aPPConnected = value;
                    RaisePropertyChanged("AppConnected");
                }
            }
        }

        private bool _allowNotifications = true;

        /// <summary>
        /// Defaults to true, unlike DisableAppAccess and AppConnected, which start false.
        /// </summary>
        public bool AllowNotifications
        {
            get { return _allowNotifications; }
            set {
                if (_allowNotifications != value)
                {
                    _allowNotifications = value;
                    RaisePropertyChanged("AllowNotifications");
                }
            }
        }

        private int _delegateID;

        /// <summary>
        /// HasDelegate is raised as well, since it is derived from this ID.
        /// </summary>
        public int DelegateID
        {
            get { return _delegateID; }
            set { 
                if (_delegateID != value)
                {
                    _delegateID = value;
                    RaisePropertyChanged("DelegateID");
                    RaisePropertyChanged("HasDelegate");
                }
            }
        }

        /// <summary>
        /// True only for a positive ID. The default 0 and any negative value both read as no
        /// delegate.
        /// </summary>
        [JsonIgnore]
        public bool HasDelegate
        {
            get { return DelegateID > 0; }
        }

        private List<string> _tokens = new List<string>();

        /// <summary>
        /// The setter compares list references, not contents. Adding or removing items on the
        /// existing list raises no notification; only assigning a different List instance does. The
        /// list starts empty rather than null.
        /// </summary>
        public List<string> Tokens
        {
            get { return _tokens; }
            set { 
                if (_tokens != value)
                {
                    _tokens = value;
                    RaisePropertyChanged("Tokens");
                }
            }
        }

        private int _addressID;

        /// <summary>
        /// Excluded from JSON, so the value is not written out and reads as 0 on an object created
        /// by deserialization.
        /// </summary>
        [JsonIgnore]
        public int AddressID
        {
            get { return _addressID; }
            set {
                if (_addressID != value)
                {
                    _addressID = value;
                    RaisePropertyChanged("AddressID");
                }
            }
        }

        /// <summary>
        /// A plain auto-property: it raises no change notification and is excluded from JSON, so
        /// bound views do not see updates to it, and it is 0 after deserialization.
        /// </summary>
        [JsonIgnore]
        public int SpeakerID { get; set; }

        private int _fieldServiceGroupID;

        /// <summary>
        /// FieldServiceGroupID and GroupID below are stored separately; neither setter reads or
        /// changes the other.
        /// </summary>
        public int FieldServiceGroupID
        {
            get { return _fieldServiceGroupID; }
            set
            {
                if (_fieldServiceGroupID != value)
                {
                    _fieldServiceGroupID = value;
                    RaisePropertyChanged("FieldServiceGroupID");
                }
            }
        }

        private int _groupID;

        public int GroupID
        {
            get { return _groupID; }
            set {
                if (_groupID != value)
                {
                    _groupID = value;
                    RaisePropertyChanged("GroupID");
                }
            }
        }

        private bool _linkAddressToFamily;

        public bool LinkAddressToFamily
        {
            get { return _linkAddressToFamily; }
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
        /// True only for Gender.Male. It is kept current through the Gender setter, which raises
        /// this name.
        /// </summary>
        [JsonIgnore]
        public bool AllowMSorE
        {
            get
            {
                if (Gender == Gender.Male)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True only for Privilege.E.
        /// </summary>
        [JsonIgnore]
        public bool IsElder
        {
            get
            {
                if (Privilege == Privilege.E)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True for E, MS and Pub. No, and any other Privilege value, counts as not baptised.
        /// </summary>
        [JsonIgnore]
        public bool IsBaptised
        {
            get
            {
                if (Privilege == Privilege.E || Privilege == Privilege.MS || Privilege == Privilege.Pub)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True for every Privilege except No, so it is at least as wide as IsBaptised: any enum
        /// value other than E, MS, Pub and No would count here but not there.
        /// </summary>
        [JsonIgnore]
        public bool IsPublisher
        {
            get
            {
                if (Privilege != Privilege.No)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Requires both Active false and a Privilege other than No. Pub with Active false gives
        /// true, and No with Active false gives false. Because setting Privilege to No forces
        /// Active false, such a person reads as not active and also not inactive.
        /// </summary>
        [JsonIgnore]
        public bool IsInactive
        {
            get
            {
                if (Active == false && Privilege != Privilege.No)
                    return true;
                else
                    return false;
            }
        }

        [JsonIgnore]
        public bool IsRP
        {
            get
            {
                if (PioneerStatus == PioneerStatusTypes.RegularPioneer)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Special pioneers count here but not in IsRP; every other PioneerStatus value gives false
        /// in both properties.
        /// </summary>
        [JsonIgnore]
        public bool IsRPorSP
        {
            get
            {
                if (PioneerStatus == PioneerStatusTypes.RegularPioneer || PioneerStatus == PioneerStatusTypes.SpecialPioneer)
                    return true;
                else
                    return false;
            }
        }

        private bool _isSelected;

        /// <summary>
        /// UI-only state excluded from JSON, so every deserialized person starts with IsSelected
        /// false.
        /// </summary>
        [JsonIgnore]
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

        private string _publicTalksCanGive = "";

        /// <summary>
        /// Talk numbers are kept here as raw comma-separated text. PublicTalkNumbersCanGive parses
        /// the text on demand, and nothing is cached between reads.
        /// </summary>
        [DefaultValue("")]
        public string PublicTalksCanGive
        {
            get { return _publicTalksCanGive; }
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
        /// Parses on every read and returns a new list each time, so editing the returned list
        /// leaves PublicTalksCanGive unchanged. Empty segments are dropped, and int.Parse accepts
        /// surrounding spaces: "12, 45,,7" gives [12, 45, 7], and "" gives an empty list without
        /// parsing.
        /// </summary>
        [JsonIgnore]
        public List<int> PublicTalkNumbersCanGive
        {
            get {
                // If any entry fails to parse, or the string is null, the whole result is empty
                // rather than partial. "12,abc" and "12, ,7" both give an empty list, since a lone
                // space is not removed as an empty entry and cannot be parsed; a number too large
                // for int gives an empty list too.
                try
                {
                    if (PublicTalksCanGive != "")
                    {
                        return Array.ConvertAll(PublicTalksCanGive.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse).ToList();
                    }
                    else
                    {
                        return new List<int>();
                    }
                }
                catch
                {
                    return new List<int>();
                }
            }
        }

        /// <summary>
        /// Starts at 4, while AwayFrequencyType starts at 0. Neither value is checked or
        /// interpreted anywhere in this class.
        /// </summary>
        private int _awayFrequencyPeriod = 4;

        public int AwayFrequencyPeriod
        {
            get { return _awayFrequencyPeriod; }
            set
            {
                if (_awayFrequencyPeriod != value)
                {
                    _awayFrequencyPeriod = value;
                    RaisePropertyChanged("AwayFrequencyPeriod");
                }
            }
        }

        private int _awayFrequencyType;

        public int AwayFrequencyType
        {
            get { return _awayFrequencyType; }
            set {
                if (_awayFrequencyType != value)
                {
                    _awayFrequencyType = value;
                    RaisePropertyChanged("AwayFrequencyType");
                }
            }
        }

        /// <summary>
        /// True when either local or away public talks are enabled. Both of those setters raise
        /// this name, so it stays current.
        /// </summary>
        [JsonIgnore]
        public bool CanGivePublicTalks
        {
            get { return UseForPublicTalksLocal || UseForPublicTalksAway; }
        }

        private string _publicNotes = "";

        [DefaultValue("")]
        public string PublicNotes
        {
            get { return _publicNotes; }
            set {
                if (_publicNotes != value)
                {
                    _publicNotes = value;
                    RaisePropertyChanged("PublicNotes");
                }
            }
        }

        private string _kHKeyNumber = "";

        /// <summary>
        /// This number is kept apart from the KingdomHallKey flag, and neither setter changes the
        /// other.
        /// </summary>
        [DefaultValue("")]
        public string KHKeyNumber
        {
            get { return _kHKeyNumber; }
            set {
                if (_kHKeyNumber != value)
                {
                    _kHKeyNumber = value;
                    RaisePropertyChanged("KHKeyNumber");
                }
            }
        }

        private bool _useForChairman;

        /// <summary>
        /// The UseFor flags from here on share the same guarded-setter pattern and start false.
        /// They feed the UseForAll summaries at the end of the class, which are computed on read
        /// and have no backing fields.
        /// </summary>
        public bool UseForChairman
        {
            get { return _useForChairman; }
            set
            {
                if (_useForChairman != value)
                {
                    _useForChairman = value;
                    RaisePropertyChanged("UseForChairman");
                }
            }
        }

        private bool _useForAuxiliaryCounselor;

        public bool UseForAuxiliaryCounselor
        {
            get { return _useForAuxiliaryCounselor; }
            set
            {
                if (_useForAuxiliaryCounselor != value)
                {
                    _useForAuxiliaryCounselor = value;
                    RaisePropertyChanged("UseForAuxiliaryCounselor");
                }
            }
        }

        private bool _useForPrayers;

        public bool UseForPrayers
        {
            get { return _useForPrayers; }
            set
            {
                if (_useForPrayers != value)
                {
                    _useForPrayers = value;
                    RaisePropertyChanged("UseForPrayers");
                }
            }
        }

        private bool _useForFillins;

        public bool UseForFillins
        {
            get { return _useForFillins; }
            set
            {
                if (_useForFillins != value)
                {
                    _useForFillins = value;
                    RaisePropertyChanged("UseForFillins");
                }
            }
        }

        private bool _useForTreasuresTalk;

        public bool UseForTreasuresTalk
        {
            get { return _useForTreasuresTalk; }
            set
            {
                if (_useForTreasuresTalk != value)
                {
                    _useForTreasuresTalk = value;
                    RaisePropertyChanged("UseForTreasuresTalk");
                }
            }
        }

        private bool _useForTreasuresGems;

        public bool UseForTreasuresGems
        {
            get { return _useForTreasuresGems; }
            set
            {
                if (_useForTreasuresGems != value)
                {
                    _useForTreasuresGems = value;
                    RaisePropertyChanged("UseForTreasuresGems");
                }
            }
        }

        private bool _useForTreasuresBR;

        /// <summary>
        /// One of the six flags the CLMStudent setter clears when that flag goes off. It is also
        /// counted by UseForAllTreasures.
        /// </summary>
        public bool UseForTreasuresBR
        {
            get { return _useForTreasuresBR; }
            set
            {
                if (_useForTreasuresBR != value)
                {
                    _useForTreasuresBR = value;
                    RaisePropertyChanged("UseForTreasuresBR");
                }
            }
        }

        private bool _useForApplyIC;

        /// <summary>
        /// UseForApplyIC through UseForApplyStudentTalk are the other five flags cleared when
        /// CLMStudent is turned off. Together they make up UseForAllApply.
        /// </summary>
        public bool UseForApplyIC
        {
            get { return _useForApplyIC; }
            set
            {
                if (_useForApplyIC != value)
                {
                    _useForApplyIC = value;
                    RaisePropertyChanged("UseForApplyIC");
                }
            }
        }

        private bool _useForApplyRV;

        public bool UseForApplyRV
        {
            get { return _useForApplyRV; }
            set
            {
                if (_useForApplyRV != value)
                {
                    _useForApplyRV = value;
                    RaisePropertyChanged("UseForApplyRV");
                }
            }
        }

        private bool _useForApplyBS;

        public bool UseForApplyBS
        {
            get { return _useForApplyBS; }
            set
            {
                if (_useForApplyBS != value)
                {
                    _useForApplyBS = value;
                    RaisePropertyChanged("UseForApplyBS");
                }
            }
        }

        private bool _useForApplyAssistant;

        public bool UseForApplyAssistant
        {
            get { return _useForApplyAssistant; }
            set
            {
                if (_useForApplyAssistant != value)
                {
                    _useForApplyAssistant = value;
                    RaisePropertyChanged("UseForApplyAssistant");
                }
            }
        }

        private bool _useForApplyStudentTalk;

        public bool UseForApplyStudentTalk
        {
            get { return _useForApplyStudentTalk; }
            set
            {
                if (_useForApplyStudentTalk != value)
                {
                    _useForApplyStudentTalk = value;
                    RaisePropertyChanged("UseForApplyStudentTalk");
                }
            }
        }

        private bool _useForLivingParts;

        public bool UseForLivingParts
        {
            get { return _useForLivingParts; }
            set
            {
                if (_useForLivingParts != value)
                {
                    _useForLivingParts = value;
                    RaisePropertyChanged("UseForLivingParts");
                }
            }
        }

        private bool _useForCBS;

        public bool UseForCBS
        {
            get { return _useForCBS; }
            set
            {
                if (_useForCBS != value)
                {
                    _useForCBS = value;
                    RaisePropertyChanged("UseForCBS");
                }
            }
        }

        private bool _useForCBSReader;

        public bool UseForCBSReader
        {
            get { return _useForCBSReader; }
            set
            {
                if (_useForCBSReader != value)
                {
                    _useForCBSReader = value;
                    RaisePropertyChanged("UseForCBSReader");
                }
            }
        }

        private bool _useForPublicTalksLocal;

        /// <summary>
        /// This flag and UseForPublicTalksAway are the only UseFor setters that raise an extra
        /// name, CanGivePublicTalks.
        /// </summary>
        public bool UseForPublicTalksLocal
        {
            get { return _useForPublicTalksLocal; }
            set
            {
                if (_useForPublicTalksLocal != value)
                {
                    _useForPublicTalksLocal = value;
                    RaisePropertyChanged("UseForPublicTalksLocal");
                    RaisePropertyChanged("CanGivePublicTalks");
                }
            }
        }

        private bool _useForPublicTalksAway;

        public bool UseForPublicTalksAway
        {
            get { return _useForPublicTalksAway; }
            set
            {
                if (_useForPublicTalksAway != value)
                {
                    _useForPublicTalksAway = value;
                    RaisePropertyChanged("UseForPublicTalksAway");
                    RaisePropertyChanged("CanGivePublicTalks");
                }
            }
        }

        private bool _useForWeekendChairman;

        public bool UseForWeekendChairman
        {
            get { return _useForWeekendChairman; }
            set
            {
                if (_useForWeekendChairman != value)
                {
                    _useForWeekendChairman = value;
                    RaisePropertyChanged("UseForWeekendChairman");
                }
            }
        }

        private bool _useForWatchtowerReader;

        public bool UseForWatchtowerReader
        {
            get { return _useForWatchtowerReader; }
            set
            {
                if (_useForWatchtowerReader != value)
                {
                    _useForWatchtowerReader = value;
                    RaisePropertyChanged("UseForWatchtowerReader");
                }
            }
        }

        private bool _useForCustomPublicTalksLocal1;

        public bool UseForCustomPublicTalksLocal1
        {
            get { return _useForCustomPublicTalksLocal1; }
            set
            {
                if (_useForCustomPublicTalksLocal1 != value)
                {
                    _useForCustomPublicTalksLocal1 = value;
                    RaisePropertyChanged("UseForCustomPublicTalksLocal1");
                }
            }
        }

        private bool _useForCustomPublicTalksLocal2;

        public bool UseForCustomPublicTalksLocal2
        {
            get { return _useForCustomPublicTalksLocal2; }
            set
            {
                if (_useForCustomPublicTalksLocal2 != value)
                {
                    _useForCustomPublicTalksLocal2 = value;
                    RaisePropertyChanged("UseForCustomPublicTalksLocal2");
                }
            }
        }

        private bool _useForHospitality;

        public bool UseForHospitality
        {
            get { return _useForHospitality; }
            set
            {
                if (_useForHospitality != value)
                {
                    _useForHospitality = value;
                    RaisePropertyChanged("UseForHospitality");
                }
            }
        }

        private bool _useForAttendant;

        public bool UseForAttendant
        {
            get { return _useForAttendant; }
            set
            {
                if (_useForAttendant != value)
                {
                    _useForAttendant = value;
                    RaisePropertyChanged("UseForAttendant");
                }
            }
        }

        private bool _useForSecurity;

        public bool UseForSecurity
        {
            get { return _useForSecurity; }
            set
            {
                if (_useForSecurity != value)
                {
                    _useForSecurity = value;
                    RaisePropertyChanged("UseForSecurity");
                }
            }
        }

        private bool _useForSound;

        /// <summary>
        /// UseForSound, UseForVideo, UseForPlatform and the unnumbered UseForCustomDuty take no
        /// part in UseForAllDuties, unlike the numbered custom duties.
        /// </summary>
        public bool UseForSound
        {
            get { return _useForSound; }
            set
            {
                if (_useForSound != value)
                {
                    _useForSound = value;
                    RaisePropertyChanged("UseForSound");
                }
            }
        }

        private bool _useForVideo;

        public bool UseForVideo
        {
            get { return _useForVideo; }
            set
            {
                if (_useForVideo != value)
                {
                    _useForVideo = value;
                    RaisePropertyChanged("UseForVideo");
                }
            }
        }

        private bool _useForMicrophone;

        public bool UseForMicrophone
        {
            get { return _useForMicrophone; }
            set
            {
                if (_useForMicrophone != value)
                {
                    _useForMicrophone = value;
                    RaisePropertyChanged("UseForMicrophone");
                }
            }
        }

        private bool _useForPlatform;

        public bool UseForPlatform
        {
            get { return _useForPlatform; }
            set
            {
                if (_useForPlatform != value)
                {
                    _useForPlatform = value;
                    RaisePropertyChanged("UseForPlatform");
                }
            }
        }

        private bool _useForCustomDuty;

        public bool UseForCustomDuty
        {
            get { return _useForCustomDuty; }
            set
            {
                if (_useForCustomDuty != value)
                {
                    _useForCustomDuty = value;
                    RaisePropertyChanged("UseForCustomDuty");
                }
            }
        }

        private bool _useForCustomDuty1;

        public bool UseForCustomDuty1
        {
            get { return _useForCustomDuty1; }
            set
            {
                if (_useForCustomDuty1 != value)
                {
                    _useForCustomDuty1 = value;
                    RaisePropertyChanged("UseForCustomDuty1");
                }
            }
        }

        private bool _useForCustomDuty2;

        public bool UseForCustomDuty2
        {
            get { return _useForCustomDuty2; }
            set
            {
                if (_useForCustomDuty2 != value)
                {
                    _useForCustomDuty2 = value;
                    RaisePropertyChanged("UseForCustomDuty2");
                }
            }
        }

        private bool _useForCustomDuty3;

        public bool UseForCustomDuty3
        {
            get { return _useForCustomDuty3; }
            set
            {
                if (_useForCustomDuty3 != value)
                {
                    _useForCustomDuty3 = value;
                    RaisePropertyChanged("UseForCustomDuty3");
                }
            }
        }

        private bool _useForCustomDuty4;

        public bool UseForCustomDuty4
        {
            get { return _useForCustomDuty4; }
            set
            {
                if (_useForCustomDuty4 != value)
                {
                    _useForCustomDuty4 = value;
                    RaisePropertyChanged("UseForCustomDuty4");
                }
            }
        }
        private bool _useForLawnGardenCaptain;

        public bool UseForLawnGardenCaptain
        {
            get { return _useForLawnGardenCaptain; }
            set
            {
                if (_useForLawnGardenCaptain != value)
                {
                    _useForLawnGardenCaptain = value;
                    RaisePropertyChanged("UseForLawnGardenCaptain");
                }
            }
        }

        private bool _useForPublicWitnessing;

        public bool UseForPublicWitnessing
        {
            get { return _useForPublicWitnessing; }
            set
            {
                if (_useForPublicWitnessing != value)
                {
                    _useForPublicWitnessing = value;
                    RaisePropertyChanged("UseForPublicWitnessing");
                }
            }
        }

        private bool _useForConductFSGroups;

        public bool UseForConductFSGroups
        {
            get { return _useForConductFSGroups; }
            set
            {
                if (_useForConductFSGroups != value)
                {
                    _useForConductFSGroups = value;
                    RaisePropertyChanged("UseForConductFSGroups");
                }
            }
        }

        private bool _useForFSPrayers;

        public bool UseForFSPrayers
        {
            get { return _useForFSPrayers; }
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
        /// Tri-state summary of six flags: true when all are set, null when only some are, and
        /// false when none are. For example, Chairman and Prayers on with the other four off gives
        /// null. It has no [JsonIgnore], so Json.NET writes it out, but with no setter it is
        /// skipped when reading back.
        /// </summary>
        public bool? UseForAllTreasures
        {
            get
            {
                if (UseForChairman && UseForAuxiliaryCounselor && UseForPrayers && UseForTreasuresTalk && UseForTreasuresGems && UseForTreasuresBR)
                {
                    return true;
                }
                else if (UseForChairman || UseForAuxiliaryCounselor || UseForPrayers || UseForTreasuresTalk || UseForTreasuresGems || UseForTreasuresBR)
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Covers exactly the five apply flags that CLMStudent clears alongside UseForTreasuresBR,
        /// so turning CLMStudent off always leaves this summary false. All five on gives true; only
        /// UseForApplyIC on gives null.
        /// </summary>
        public bool? UseForAllApply
        {
            get
            {
                if (UseForApplyIC && UseForApplyRV && UseForApplyBS && UseForApplyStudentTalk && UseForApplyAssistant)
                {
                    return true;
                }
                else if (UseForApplyIC || UseForApplyRV || UseForApplyBS || UseForApplyStudentTalk || UseForApplyAssistant)
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// UseForPrayers is counted both here and in UseForAllTreasures, so turning on only
        /// UseForPrayers makes both summaries null at once.
        /// </summary>
        public bool? UseForAllLiving
        {
            get
            {
                if (UseForLivingParts && UseForCBS && UseForPrayers && UseForCBSReader)
                {
                    return true;
                }
                else if (UseForLivingParts || UseForCBS || UseForPrayers || UseForCBSReader)
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Seven flags count here: weekend chairman, Watchtower reader, local and away public
        /// talks, the two custom local talk flags, and hospitality. With all seven on except
        /// UseForHospitality, the result is null.
        /// </summary>
        public bool? UseForAllPublicTalks
        {
            get
            {
                if (UseForWeekendChairman && UseForWatchtowerReader && UseForPublicTalksLocal && UseForPublicTalksAway && UseForCustomPublicTalksLocal1 && UseForCustomPublicTalksLocal2 && UseForHospitality)
                {
                    return true;
                }
                else if (UseForWeekendChairman || UseForWatchtowerReader || UseForPublicTalksLocal || UseForPublicTalksAway || UseForCustomPublicTalksLocal1 || UseForCustomPublicTalksLocal2 || UseForHospitality)
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Eight flags count here: attendant, security, microphone, the four numbered custom
        /// duties, and lawn and garden captain. With all eight on except UseForSecurity, the result
        /// is null; with none on, it is false.
        /// </summary>
        public bool? UseForAllDuties
        {
            get
            {
                if (UseForAttendant && UseForSecurity && UseForMicrophone && UseForCustomDuty1 && UseForCustomDuty2 && UseForCustomDuty3 && UseForCustomDuty4 && UseForLawnGardenCaptain)
                {
                    return true;
                }
                else if (UseForAttendant || UseForSecurity || UseForMicrophone || UseForCustomDuty1 || UseForCustomDuty2 || UseForCustomDuty3 || UseForCustomDuty4 || UseForLawnGardenCaptain)
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The three field service flags: true only when public witnessing, conducting groups and
        /// field service prayers are all on, and false only when all three are off.
        /// </summary>
        public bool? UseForAllFieldService
        {
            get
            {
                if (UseForPublicWitnessing && UseForConductFSGroups && UseForFSPrayers)
                {
                    return true;
                }
                else if (UseForPublicWitnessing || UseForConductFSGroups || UseForFSPrayers)
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
