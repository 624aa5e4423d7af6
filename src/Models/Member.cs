/*
 * Holds one congregation member's record as a bindable model. Each stored property keeps a backing
 * field and raises change notifications through the MicroMvvm base class only when its value
 * actually changes. Json.NET serializes each stored property under a short key. Computed
 * properties, such as the name formats, ages, the parsed talk list and the tri-state UseForAll
 * groups, are marked JsonIgnore and rebuilt from the stored fields on every read. Some setters
 * cascade into others: Privilege set to No clears Active, clearing Active clears Regular, and
 * clearing CLMStudent resets several assignment flags and AllowedHall. The second constructor
 * builds a record from a PersonOLD by assigning its properties one by one through these same
 * setters.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Every setter below compares the new value with its backing field before writing. Assigning
    /// the current value therefore raises nothing and triggers no cascade, which also keeps the
    /// cascades between setters from looping.
    /// </summary>
    public class Member : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// As the public parameterless constructor, Json.NET uses this one when deserializing.
        /// Every property starts at its field initializer, so Active and Regular begin true,
        /// FamilyID -1 and AwayFrequencyPeriod 4. Json.NET then assigns properties through their
        /// setters, so cascades also run while loading, and the result can depend on key order. For
        /// example, if 'u' holds No and comes after 'ab', Active ends false whatever 'ab' said; if
        /// 'u' comes first, 'ab' decides.
        /// </summary>
        public Member()
        {

        }

        /// <summary>
        /// Copies in a PersonOLD (the old member record), don't want to write out every single line, so this works
        /// </summary>
        public Member(PersonOLD memberOLD)
        {
            // MemberID is copied but CongregationID is not, so ID reads as a hyphen followed by
            // the number, e.g. '-7', until CongregationID is assigned.
            MemberID = memberOLD.ID;

            // Each name setter also raises DisplayName and FullName. The order of these
            // assignments therefore affects only which notifications fire, not the stored values.
            FirstName = memberOLD.FirstName;
            LastName = memberOLD.LastName;
            MiddleName = memberOLD.MiddleName;
            // If the copied value is empty, the DisplayName getter keeps composing the name from
            // FirstName and LastName; any other value is stored and fixes the display name.
            DisplayName = memberOLD.DisplayName;
            FamilyHead = memberOLD.FamilyHead;
            FamilyID = memberOLD.FamilyID;
            Address = memberOLD.Address;
            Email = memberOLD.Email;
            PhoneHome = memberOLD.PhoneHome;
            PhoneCell = memberOLD.PhoneCell;
            PhoneWork = memberOLD.PhoneWork;
            // DOB and DateOfBaptism go through setters that also raise AgeYears and BaptisedYears.
            DOB = memberOLD.DOB;
            DateOfBaptism = memberOLD.DateOfBaptism;
            DateOfRP = memberOLD.DateOfRP;
            DateOfPioneerSchool = memberOLD.DateOfPioneerSchool;
            DateOfDisfellowshipped = memberOLD.DateOfDisfellowshipped;
            DateOfFirstMonth = memberOLD.DateOfFirstMonth;
            DateOfLastReport = memberOLD.DateOfLastReport;
            RPNumber = memberOLD.RPNumber;
            Gender = memberOLD.Gender;
            // The order matters here. If the copied Privilege is No, its setter forces Active, and
            // through it Regular, to false. The Active and Regular assignments further down then
            // put back the old record's own values.
            Privilege = memberOLD.Privilege;
            AllowedHall = memberOLD.AllowedHall;
            PioneerStatus = memberOLD.PioneerStatus;
            GroupResponsibility = memberOLD.GroupResponsibility;
            Moved = memberOLD.Moved;
            DoesNotReportHere = memberOLD.DoesNotReportHere;
            // Active must come before Regular, because setting Active to false also clears
            // Regular. With Regular assigned afterwards, an old record with Active false and
            // Regular true keeps Regular true here.
            Active = memberOLD.Active;
            Regular = memberOLD.Regular;
            Anointed = memberOLD.Anointed;
            ElderlyInfirm = memberOLD.ElderlyInfirm;
            Disfellowshipped = memberOLD.Disfellowshipped;
            // CLMStudent starts false, so copying false changes nothing and its clearing cascade
            // never fires in this constructor. Copying true only raises notifications. The
            // UseForApply flags are assigned later anyway, so they keep the old record's values
            // either way.
            CLMStudent = memberOLD.CLMStudent;
            Child = memberOLD.Child;
            Deaf = memberOLD.Deaf;
            Blind = memberOLD.Blind;
            LDCVolunteer = memberOLD.LDCVolunteer;
            LDCVolunteerDate = memberOLD.LDCVolunteerDate;
            KingdomHallKey = memberOLD.KingdomHallKey;
            CustomInformation1 = memberOLD.CustomInformation1;
            CustomSpiritual1 = memberOLD.CustomSpiritual1;
            CustomSpiritual1Date = memberOLD.CustomSpiritual1Date;
            CustomSpiritual2 = memberOLD.CustomSpiritual2;
            CustomSpiritual2Date = memberOLD.CustomSpiritual2Date;
            CustomSpiritual3 = memberOLD.CustomSpiritual3;
            CustomSpiritual3Text = memberOLD.CustomSpiritual3Text;
            CustomSpiritual4 = memberOLD.CustomSpiritual4;
            CustomSpiritual4Text = memberOLD.CustomSpiritual4Text;
            Notes = memberOLD.Notes;
            FieldServiceGroupID = memberOLD.FieldServiceGroupID;
            LinkAddressToFamily = memberOLD.LinkAddressToFamily;
            PublicTalksCanGive = memberOLD.PublicTalksCanGive;
            AwayFrequencyPeriod = memberOLD.AwayFrequencyPeriod;
            AwayFrequencyType = memberOLD.AwayFrequencyType;
            PublicNotes = memberOLD.PublicNotes;
            KHKeyNumber = memberOLD.KHKeyNumber;
            PIN = memberOLD.PIN;
            DisableAppAccess = memberOLD.DisableAppAccess;
            DelegateID = memberOLD.DelegateID;
            Tokens = memberOLD.Tokens;

            // The assignment flags are copied last. Their setters have no cascades, so their order
            // among themselves does not affect the result.
            UseForChairman = memberOLD.UseForChairman;
            UseForAuxiliaryCounselor = memberOLD.UseForAuxiliaryCounselor;
            UseForPrayers = memberOLD.UseForPrayers;
            UseForFillins = memberOLD.UseForFillins;
            UseForTreasuresTalk = memberOLD.UseForTreasuresTalk;
            UseForTreasuresGems = memberOLD.UseForTreasuresGems;
            UseForTreasuresBR = memberOLD.UseForTreasuresBR;
            UseForApplyIC = memberOLD.UseForApplyIC;
            UseForApplyRV = memberOLD.UseForApplyRV;
            UseForApplyBS = memberOLD.UseForApplyBS;
            UseForApplyAssistant = memberOLD.UseForApplyAssistant;
            UseForApplyStudentTalk = memberOLD.UseForApplyStudentTalk;
            UseForLivingParts = memberOLD.UseForLivingParts;
            UseForCBS = memberOLD.UseForCBS;
            UseForCBSReader = memberOLD.UseForCBSReader;
            UseForPublicTalksLocal = memberOLD.UseForPublicTalksLocal;
            UseForPublicTalksAway = memberOLD.UseForPublicTalksAway;
            UseForWeekendChairman = memberOLD.UseForWeekendChairman;
            UseForWatchtowerReader = memberOLD.UseForWatchtowerReader;
            UseForCustomPublicTalksLocal1 = memberOLD.UseForCustomPublicTalksLocal1;
            UseForCustomPublicTalksLocal2 = memberOLD.UseForCustomPublicTalksLocal2;
            UseForHospitality = memberOLD.UseForHospitality;
            UseForAttendant = memberOLD.UseForAttendant;
            UseForSecurity = memberOLD.UseForSecurity;
            UseForMicrophone = memberOLD.UseForMicrophone;
            UseForCustomDuty1 = memberOLD.UseForCustomDuty1;
            UseForCustomDuty2 = memberOLD.UseForCustomDuty2;
            UseForCustomDuty3 = memberOLD.UseForCustomDuty3;
            UseForCustomDuty4 = memberOLD.UseForCustomDuty4;
            UseForPublicWitnessing = memberOLD.UseForPublicWitnessing;
            UseForConductFSGroups = memberOLD.UseForConductFSGroups;
            // Only the properties listed here come from PersonOLD. Others, such as Email2,
            // FamilyName, DateReinstated, PrivilegeDate, MovedDate, UseForLanguageGroup and
            // UseForCustomFS, keep their field initializers.
            UseForFSPrayers = memberOLD.UseForFSPrayers;
        }

        /// <summary>
        /// Composite key of CongregationID and MemberID joined by a hyphen, e.g. 'C1' and 42 give
        /// 'C1-42', so equal member numbers in different congregations stay distinct. It is not
        /// serialized, and it raises no notification because both parts are plain auto-properties.
        /// </summary>
        [JsonIgnore] public string ID { get { return CongregationID + "-" + MemberID.ToString(); } }

        /// <summary>
        /// cid, mid and ts are plain auto-properties, so assigning them raises no change
        /// notification. No setter in this class updates Timestamp when other properties change.
        /// </summary>
        [JsonProperty(PropertyName = "cid")] public string CongregationID { get; set; }
        [JsonProperty(PropertyName = "mid")] public int MemberID { get; set; }
        [JsonProperty(PropertyName = "ts")] public long Timestamp { get; set; } //last updated data timestamp

        //demographics
        private string _firstName = "";
        /// <summary>
        /// Changing FirstName also raises FullName and DisplayName, because both read it. Any new
        /// derived property that reads FirstName needs its name raised here too, or bindings to it
        /// will not refresh.
        /// </summary>
        [DefaultValue("")] [JsonProperty(PropertyName = "a")]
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
        /// Same pattern as FirstName. FullNameReverse and the two comma forms also read LastName,
        /// but neither name setter raises them, so bindings to them refresh only when they are read
        /// again.
        /// </summary>
        [DefaultValue("")] [JsonProperty(PropertyName = "b")]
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
        /// MiddleName raises FullName but not DisplayName, since the composed DisplayName uses only
        /// FirstName and LastName.
        /// </summary>
        [DefaultValue("")] [JsonProperty(PropertyName = "c")]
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
        private string _displayName = "";
        /// <summary>
        /// An empty backing field means no explicit display name, and the getter composes one
        /// instead. For example, 'Ann' and 'Lee' give 'Ann Lee', and Trim drops the space when
        /// either part is empty. Json.NET serializes through this getter, so a record saved with an
        /// empty field stores the composed text under 'd'. After loading, that text sits in the
        /// field and no longer follows name changes.
        /// </summary>
        [DefaultValue("")] [JsonProperty(PropertyName = "d")]
        public string DisplayName
        {
            get
            {
                if (_displayName == "")
                    return (FirstName + " " + LastName).Trim();

                return _displayName;
            }
            set
            {
                // The comparison is against the backing field, not the getter. With the field
                // empty and names 'Ann' and 'Lee', assigning 'Ann Lee' still stores it, so the
                // name stops being derived.
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// With a middle name, all three parts are joined, e.g. 'Ann', 'J' and 'Lee' give 'Ann J
        /// Lee'. Without one, the result equals the composed DisplayName form. Trim removes only
        /// outer spaces, so an empty FirstName still gives 'J Lee'.
        /// </summary>
        [JsonIgnore] public string FullName { get { return MiddleName != "" ? (FirstName + " " + MiddleName + " " + LastName).Trim() : (FirstName + " " + LastName).Trim(); } }
        [JsonIgnore] public string FullNameReverse { get { return (LastName + " " + FirstName).Trim(); } }
        /// <summary>
        /// Leaves out the comma when LastName is empty: 'Lee' and 'Ann' give 'Lee, Ann', while ''
        /// and 'Ann' give 'Ann'.
        /// </summary>
        [JsonIgnore] public string FullNameReverseComma { get { return LastName != "" ? LastName + ", " + FirstName : FirstName; } }
        /// <summary>
        /// The middle name follows the first name, e.g. 'Lee', 'Ann', 'J' give 'Lee, Ann J'. With
        /// no middle name, the trailing space is trimmed, giving 'Lee, Ann'.
        /// </summary>
        [JsonIgnore] public string FullNameReverseWithMiddleComma { get { return (LastName + ", " + FirstName + " " + MiddleName).Trim(); } }

        private string _familyName = "";
        [JsonProperty(PropertyName = "ct")]
        public string FamilyName { get { return _familyName; } set { if (_familyName != value) { _familyName = value; RaisePropertyChanged("FamilyName"); } } }
        private bool _familyHead = false;
        /// <summary>
        /// Also raises NotFamilyHead, because that read-only inverse has no setter of its own to
        /// announce the change.
        /// </summary>
        [JsonProperty(PropertyName = "e")]
        public bool FamilyHead { get { return _familyHead; } set { if (_familyHead != value) { _familyHead = value; RaisePropertyChanged("FamilyHead"); RaisePropertyChanged("NotFamilyHead"); } } }
        [JsonIgnore] public bool NotFamilyHead { get { return !FamilyHead; } }
        private int _familyID = -1;
        /// <summary>
        /// As elsewhere in this class, the DefaultValue attribute mirrors the field initializer,
        /// here -1. When serializer settings let Json.NET omit values equal to the attribute, a
        /// record written with -1 has no 'f' key, and loading leaves the initializer in place. The
        /// two must therefore stay equal.
        /// </summary>
        [DefaultValue(-1)]
        [JsonProperty(PropertyName = "f")]
        public int FamilyID { get { return _familyID; } set { if (_familyID != value) { _familyID = value; RaisePropertyChanged("FamilyID"); } } }
        private string _address = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "g")]
        public string Address { get { return _address; } set { if (_address != value) { _address = value; RaisePropertyChanged("Address"); } } }
        private string _email = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "h")]
        public string Email { get { return _email; } set { if (_email != value) { _email = value; RaisePropertyChanged("Email"); } } }
        private string _email2 = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "db")]
        public string Email2 { get { return _email2; } set { if (_email2 != value) { _email2 = value; RaisePropertyChanged("Email2"); } } }
        private string _phoneHome = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "i")]
        public string PhoneHome { get { return _phoneHome; } set { if (_phoneHome != value) { _phoneHome = value; RaisePropertyChanged("PhoneHome"); } } }
        private string _phoneCell = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "j")]
        public string PhoneCell { get { return _phoneCell; } set { if (_phoneCell != value) { _phoneCell = value; RaisePropertyChanged("PhoneCell"); } } }
        private string _phoneWork = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "k")]
        public string PhoneWork { get { return _phoneWork; } set { if (_phoneWork != value) { _phoneWork = value; RaisePropertyChanged("PhoneWork"); } } }
        private DateTime? _dOB = null;
        /// <summary>
        /// Nullable dates use null for 'not set'. This setter also raises AgeYears, which is
        /// computed from DOB.
        /// </summary>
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
                    RaisePropertyChanged("AgeYears");
                }
            }
        }

        /// <summary>
        /// Divides the days since DOB by 365 and formats to one decimal in the current culture. For
        /// example, 3,660 days gives 10.03, shown as '10.0'. No DOB gives '0'. The value moves with
        /// the clock but is announced only when DOB changes, so a binding shows the age as of its
        /// last refresh.
        /// </summary>
        [JsonIgnore] public string AgeYears { get { return DOB.HasValue ? ((DateTime.Now - DOB.Value).TotalDays / 365).ToString("0.0") : "0"; } }

        private DateTime? _dateOfBaptism = null;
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
                    RaisePropertyChanged("BaptisedYears");
                }
            }
        }

        /// <summary>
        /// Same calculation as AgeYears, applied to DateOfBaptism; e.g. 730 days gives 2.0, shown
        /// as '2.0'. It is re-announced only from the DateOfBaptism setter.
        /// </summary>
        [JsonIgnore] public string BaptisedYears { get { return DateOfBaptism.HasValue ? ((DateTime.Now - DateOfBaptism.Value).TotalDays / 365).ToString("0.0") : "0"; } }

        private DateTime? _dateOfRP = null;
        /// <summary>
        /// This and the following dates have no DefaultValue attribute. Json.NET writes them even
        /// when null unless its settings drop null values.
        /// </summary>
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
                    RaisePropertyChanged("DateOfRP");
                }
            }
        }
        private DateTime? _dateOfPioneerSchool = null;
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
        private DateTime? _dateOfDisfellowshipped = null;
        /// <summary>
        /// Independent of the Disfellowshipped flag: setting this date or DateReinstated does not
        /// change the flag, and the flag's setter leaves both dates alone.
        /// </summary>
        [JsonProperty(PropertyName = "p")]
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
        private DateTime? _dateReinstated = null;
        [JsonProperty(PropertyName = "dd")]
        public DateTime? DateReinstated
        {
            get { return _dateReinstated; }
            set
            {
                if (_dateReinstated != value)
                {
                    _dateReinstated = value;
                    RaisePropertyChanged("DateReinstated");
                }
            }
        }

        private DateTime? _dateOfFirstMonth = null;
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
        private DateTime? _dateOfLastReport = null;
        [JsonProperty(PropertyName = "r")]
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
        [DefaultValue("")] [JsonProperty(PropertyName = "s")]
        public string RPNumber { get { return _RPNumber; } set { if (_RPNumber != value) { _RPNumber = value; RaisePropertyChanged("RPNumber"); } } }

        /// <summary>
        /// Without an initializer, the enum field starts at its zero value. A new record, or a
        /// loaded one without 't', holds that value.
        /// </summary>
        private UI_Objects.Enums.Gender _gender;
        [JsonProperty(PropertyName = "t")]
        public UI_Objects.Enums.Gender Gender { get { return _gender; } set { if (_gender != value) { _gender = value; RaisePropertyChanged("Gender"); } } }
        private UI_Objects.Enums.Privilege _privilege;
        /// <summary>
        /// Setting Privilege to No sets Active to false, which in turn clears Regular. The check
        /// reads the property after the field is written, so it sees the new value. Moving away
        /// from No restores neither flag, so Active and Regular must be set again explicitly.
        /// </summary>
        [JsonProperty(PropertyName = "u")]
        public UI_Objects.Enums.Privilege Privilege
        {
            get { return _privilege; }
            set
            {
                if (_privilege != value)
                {
                    _privilege = value;
                    RaisePropertyChanged("Privilege");
                    if (Privilege == UI_Objects.Enums.Privilege.No)
                        Active = false;
                }
            }
        }
        private DateTime? _privilegeDate = null;
        /// <summary>
        /// The Privilege setter does not update this date; it changes only when assigned directly.
        /// </summary>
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


        private UI_Objects.Enums.HallTypes _allowedHall;
        /// <summary>
        /// Also written by the CLMStudent setter, which resets it to All whenever CLMStudent is
        /// cleared.
        /// </summary>
        [JsonProperty(PropertyName = "v")]
        public UI_Objects.Enums.HallTypes AllowedHall { get { return _allowedHall; } set { if (_allowedHall != value) { _allowedHall = value; RaisePropertyChanged("AllowedHall"); } } }

        private UI_Objects.Enums.PioneerStatusTypes _pioneerStatus;
        [JsonProperty(PropertyName = "w")]
        public UI_Objects.Enums.PioneerStatusTypes PioneerStatus { get { return _pioneerStatus; } set { if (_pioneerStatus != value) { _pioneerStatus = value; RaisePropertyChanged("PioneerStatus"); } } }
        private UI_Objects.Enums.GroupResponsibilities _groupResponsibility;
        [JsonProperty(PropertyName = "x")]
        public UI_Objects.Enums.GroupResponsibilities GroupResponsibility { get { return _groupResponsibility; } set { if (_groupResponsibility != value) { _groupResponsibility = value; RaisePropertyChanged("GroupResponsibility"); } } }

        private bool _moved = false;
        /// <summary>
        /// Moved and MovedDate are independent, and the Moved setter leaves MovedDate as it is.
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public bool Moved { get { return _moved; } set { if (_moved != value) { _moved = value; RaisePropertyChanged("Moved"); } } }

        private DateTime? _movedDate = null;
        [JsonProperty(PropertyName = "z")]
        public DateTime? MovedDate { get { return _movedDate; } set { if (_movedDate != value) { _movedDate = value; RaisePropertyChanged("MovedDate"); } } }

        private bool _doesNotReportHere = false;
        [JsonProperty(PropertyName = "aa")]
        public bool DoesNotReportHere { get { return _doesNotReportHere; } set { if (_doesNotReportHere != value) { _doesNotReportHere = value; RaisePropertyChanged("DoesNotReportHere"); } } }

        private bool _active = true;
        /// <summary>
        /// Clearing Active also clears Regular, after Active's own notification is raised. Setting
        /// Active back to true leaves Regular false until Regular is set again. Both fields start
        /// true, matching their DefaultValue attributes.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "ab")]
        public bool Active { get { return _active; } set { if (_active != value) { _active = value; RaisePropertyChanged("Active"); if (!value) { Regular = false; } } } }
        private bool _regular = true;
        /// <summary>
        /// Regular can be set to true while Active is false. Only the Active setter ties the two,
        /// and only in the false direction.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "ac")]
        public bool Regular { get { return _regular; } set { if (_regular != value) { _regular = value; RaisePropertyChanged("Regular"); } } }

        private bool _anointed = false;
        [JsonProperty(PropertyName = "ad")]
        public bool Anointed { get { return _anointed; } set { if (_anointed != value) { _anointed = value; RaisePropertyChanged("Anointed"); } } }

        private bool _elderlyInfirm = false;
        [JsonProperty(PropertyName = "ae")]
        public bool ElderlyInfirm { get { return _elderlyInfirm; } set { if (_elderlyInfirm != value) { _elderlyInfirm = value; RaisePropertyChanged("ElderlyInfirm"); } } }

        private bool _disfellowshipped = false;
        [JsonProperty(PropertyName = "af")]
        public bool Disfellowshipped { get { return _disfellowshipped; } set { if (_disfellowshipped != value) { _disfellowshipped = value; RaisePropertyChanged("Disfellowshipped"); } } }

        private bool _cLMStudent = false;
        /// <summary>
        /// Clearing CLMStudent turns off six flags: UseForApplyAssistant, UseForApplyStudentTalk,
        /// UseForApplyBS, UseForApplyRV, UseForApplyIC and UseForTreasuresBR. It also sets
        /// AllowedHall to All. Each goes through its own setter, so each raises its own
        /// notification. UseForAllApply then reads false, and UseForAllTreasures drops to null or
        /// false. Setting CLMStudent back to true restores none of them.
        /// </summary>
        [JsonProperty(PropertyName = "ag")]
        public bool CLMStudent { get { return _cLMStudent; } set { if (_cLMStudent != value) { _cLMStudent = value; RaisePropertyChanged("CLMStudent"); if (!CLMStudent) { UseForApplyAssistant = UseForApplyStudentTalk = UseForApplyBS = UseForApplyRV = UseForApplyIC = UseForTreasuresBR = false; AllowedHall = UI_Objects.Enums.HallTypes.All; } } } }

        private bool _child = false;
        [JsonProperty(PropertyName = "ah")]
        public bool Child { get { return _child; } set { if (_child != value) { _child = value; RaisePropertyChanged("Child"); } } }

        private bool _deaf = false;
        [JsonProperty(PropertyName = "ai")]
        public bool Deaf { get { return _deaf; } set { if (_deaf != value) { _deaf = value; RaisePropertyChanged("Deaf"); } } }

        private bool _blind = false;
        [JsonProperty(PropertyName = "aj")]
        public bool Blind { get { return _blind; } set { if (_blind != value) { _blind = value; RaisePropertyChanged("Blind"); } } }

        private bool _lDCVolunteer = false;
        [JsonProperty(PropertyName = "ak")]
        public bool LDCVolunteer { get { return _lDCVolunteer; } set { if (_lDCVolunteer != value) { _lDCVolunteer = value; RaisePropertyChanged("LDCVolunteer"); } } }

        private DateTime? _lDCVolunteerDate = null;
        [JsonProperty(PropertyName = "al")]
        public DateTime? LDCVolunteerDate { get { return _lDCVolunteerDate; } set { if (_lDCVolunteerDate != value) { _lDCVolunteerDate = value; RaisePropertyChanged("LDCVolunteerDate"); } } }

        private bool _kingdomHallKey = false;
        [JsonProperty(PropertyName = "am")]
        public bool KingdomHallKey { get { return _kingdomHallKey; } set { if (_kingdomHallKey != value) { _kingdomHallKey = value; RaisePropertyChanged("KingdomHallKey"); } } }

        private bool _customInformation1 = false;
        [JsonProperty(PropertyName = "an")]
        public bool CustomInformation1 { get { return _customInformation1; } set { if (_customInformation1 != value) { _customInformation1 = value; RaisePropertyChanged("CustomInformation1"); } } }

        /// <summary>
        /// CustomSpiritual1 and 2 each pair a flag with a date, and 3 and 4 pair one with text.
        /// Each flag and its companion are stored independently; neither setter touches the other.
        /// </summary>
        private bool _customSpiritual1 = false;
        [JsonProperty(PropertyName = "ao")]
        public bool CustomSpiritual1 { get { return _customSpiritual1; } set { if (_customSpiritual1 != value) { _customSpiritual1 = value; RaisePropertyChanged("CustomSpiritual1"); } } }

        private DateTime? _customSpiritual1Date = null;
        [JsonProperty(PropertyName = "ap")]
        public DateTime? CustomSpiritual1Date { get { return _customSpiritual1Date; } set { if (_customSpiritual1Date != value) { _customSpiritual1Date = value; RaisePropertyChanged("CustomSpiritual1Date"); } } }

        private bool _customSpiritual2 = false;
        [JsonProperty(PropertyName = "aq")]
        public bool CustomSpiritual2 { get { return _customSpiritual2; } set { if (_customSpiritual2 != value) { _customSpiritual2 = value; RaisePropertyChanged("CustomSpiritual2"); } } }

        private DateTime? _customSpiritual2Date = null;
        [JsonProperty(PropertyName = "ar")]
        public DateTime? CustomSpiritual2Date { get { return _customSpiritual2Date; } set { if (_customSpiritual2Date != value) { _customSpiritual2Date = value; RaisePropertyChanged("CustomSpiritual2Date"); } } }

        private bool _customSpiritual3 = false;
        [JsonProperty(PropertyName = "as")]
        public bool CustomSpiritual3 { get { return _customSpiritual3; } set { if (_customSpiritual3 != value) { _customSpiritual3 = value; RaisePropertyChanged("CustomSpiritual3"); } } }
        private string _customSpiritual3Text = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "at")]
        public string CustomSpiritual3Text { get { return _customSpiritual3Text; } set { if (_customSpiritual3Text != value) { _customSpiritual3Text = value; RaisePropertyChanged("CustomSpiritual3Text"); } } }

        private bool _customSpiritual4 = false;
        [JsonProperty(PropertyName = "au")]
        public bool CustomSpiritual4 { get { return _customSpiritual4; } set { if (_customSpiritual4 != value) { _customSpiritual4 = value; RaisePropertyChanged("CustomSpiritual4"); } } }
        private string _customSpiritual4Text = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "av")]
        public string CustomSpiritual4Text { get { return _customSpiritual4Text; } set { if (_customSpiritual4Text != value) { _customSpiritual4Text = value; RaisePropertyChanged("CustomSpiritual4Text"); } } }

        private string _notes = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "aw")]
        public string Notes { get { return _notes; } set { if (_notes != value) { _notes = value; RaisePropertyChanged("Notes"); } } }

        private int _fieldServiceGroupID = 0;
        [JsonProperty(PropertyName = "ax")]
        public int FieldServiceGroupID { get { return _fieldServiceGroupID; } set { if (_fieldServiceGroupID != value) { _fieldServiceGroupID = value; RaisePropertyChanged("FieldServiceGroupID"); } } }

        private bool _linkAddressToFamily = false;
        [JsonProperty(PropertyName = "ay")]
        public bool LinkAddressToFamily { get { return _linkAddressToFamily; } set { if (_linkAddressToFamily != value) { _linkAddressToFamily = value; RaisePropertyChanged("LinkAddressToFamily"); } } }

        private string _publicTalksCanGive = "";
        /// <summary>
        /// A comma-separated list of talk numbers kept as text. PublicTalkNumbersCanGive parses it
        /// on every read. Setting this property does not raise that parsed property.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty(PropertyName = "az")]
        public string PublicTalksCanGive { get { return _publicTalksCanGive; } set { if (_publicTalksCanGive != value) { _publicTalksCanGive = value; RaisePropertyChanged("PublicTalksCanGive"); } } }

        [JsonIgnore]
        public List<int> PublicTalkNumbersCanGive
        {
            get
            {
                try
                {
                    if (PublicTalksCanGive != "")
                        return Array.ConvertAll(PublicTalksCanGive.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse).ToList();
                    else
                        return new List<int>();

                }
                catch
                {
                    return new List<int>();
                }
            }
        }
        /// <summary>
        /// AwayFrequencyPeriod starts at 4 with a matching DefaultValue; AwayFrequencyType starts
        /// at 0 and has no DefaultValue attribute.
        /// </summary>
        private int _awayFrequencyPeriod = 4;
        [DefaultValue(4)]
        [JsonProperty(PropertyName = "ba")]
        public int AwayFrequencyPeriod { get { return _awayFrequencyPeriod; } set { if (_awayFrequencyPeriod != value) { _awayFrequencyPeriod = value; RaisePropertyChanged("AwayFrequencyPeriod"); } } }
        private int _awayFrequencyType = 0;
        [JsonProperty(PropertyName = "bb")]
        public int AwayFrequencyType { get { return _awayFrequencyType; } set { if (_awayFrequencyType != value) { _awayFrequencyType = value; RaisePropertyChanged("AwayFrequencyType"); } } }

        private string _publicNotes = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "bc")]
        public string PublicNotes { get { return _publicNotes; } set { if (_publicNotes != value) { _publicNotes = value; RaisePropertyChanged("PublicNotes"); } } }

        private string _kHKeyNumber = "";
        [DefaultValue("")] [JsonProperty(PropertyName = "bd")]
        public string KHKeyNumber { get { return _kHKeyNumber; } set { if (_kHKeyNumber != value) { _kHKeyNumber = value; RaisePropertyChanged("KHKeyNumber"); } } }

        private int _pIN = 0;
        [JsonProperty(PropertyName = "be")]
        public int PIN { get { return _pIN; } set { if (_pIN != value) { _pIN = value; RaisePropertyChanged("PIN"); } } }
        private bool _disableAppAccess = false;
        [JsonProperty(PropertyName = "bf")]
        public bool DisableAppAccess { get { return _disableAppAccess; } set { if (_disableAppAccess != value) { _disableAppAccess = value; RaisePropertyChanged("DisableAppAccess"); } } }

        /// <summary>
        /// DateTime.MinValue means no check is waiting; any other value makes CheckCIWaiting true.
        /// The setter raises both properties, and setting the value back to MinValue clears the
        /// flag.
        /// </summary>
        private DateTime _contactInformationCheckDate = DateTime.MinValue;
        [JsonProperty(PropertyName = "cz")]
        public DateTime ContactInformationCheckDate { get { return _contactInformationCheckDate; } set { if (_contactInformationCheckDate != value) { _contactInformationCheckDate = value; RaisePropertyChanged("ContactInformationCheckDate"); RaisePropertyChanged("CheckCIWaiting"); } } }

        [JsonIgnore] public bool CheckCIWaiting { get { return ContactInformationCheckDate != DateTime.MinValue; } }

        /// <summary>
        /// Raises IsAppConnected along with AppVersion. Empty or whitespace-only text counts as not
        /// connected, so ' ' gives false while any visible text gives true.
        /// </summary>
        private string _aPPVersion = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "cu")]
        public string AppVersion { get { return _aPPVersion; } set { if (_aPPVersion != value) { _aPPVersion = value; RaisePropertyChanged("AppVersion"); RaisePropertyChanged("IsAppConnected"); } } }

        [JsonIgnore] public bool IsAppConnected { get { return !string.IsNullOrWhiteSpace(AppVersion); } }

        private bool _notificationsAnnouncementsEvents = true;
        /// <summary>
        /// Both notification preferences start true, and their DefaultValue attributes match,
        /// following the same rule as the other defaulted fields.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "cv")]
        public bool NotificationsAnnouncementsEvents { get { return _notificationsAnnouncementsEvents; } set { if (_notificationsAnnouncementsEvents != value) { _notificationsAnnouncementsEvents = value; RaisePropertyChanged("NotificationsAnnouncementsEvents"); } } }
        private bool _notificationsAssignmentsAndDuties = true;
        [DefaultValue(true)]
        [JsonProperty(PropertyName = "cw")]
        public bool NotificationsAssignmentsAndDuties { get { return _notificationsAssignmentsAndDuties; } set { if (_notificationsAssignmentsAndDuties != value) { _notificationsAssignmentsAndDuties = value; RaisePropertyChanged("NotificationsAssignmentsAndDuties"); } } }
        private int _delegateID = 0;
        [JsonProperty(PropertyName = "bi")]
        public int DelegateID { get { return _delegateID; } set { if (_delegateID != value) { _delegateID = value; RaisePropertyChanged("DelegateID"); } } }

        /// <summary>
        /// The setter compares list references. Adding to or removing from the current list raises
        /// no notification; only assigning a different list instance does. UnavailablePeriods
        /// follows the same rule.
        /// </summary>
        private List<string> _tokens = new List<string>();
        [JsonProperty(PropertyName = "bj")]
        public List<string> Tokens { get { return _tokens; } set { if (_tokens != value) { _tokens = value; RaisePropertyChanged("Tokens"); } } }

        private PublisherReport _lastPublisherReport = null;
        /// <summary>
        /// Also a reference comparison: assigning the same report object again raises nothing, and
        /// changes inside the report are not announced here. DateOfLastReport is a separate field
        /// and is not updated from this property.
        /// </summary>
        [JsonProperty(PropertyName = "cy")]
        public PublisherReport LastPublisherReport { get { return _lastPublisherReport; } set { if (_lastPublisherReport != value) { _lastPublisherReport = value; RaisePropertyChanged("LastPublisherReport"); } } }
        private List<UnavailablePeriod> _unavailablePeriods = new List<UnavailablePeriod>();
        [JsonProperty(PropertyName = "cs")]
        public List<UnavailablePeriod> UnavailablePeriods { get { return _unavailablePeriods; } set { if (_unavailablePeriods != value) { _unavailablePeriods = value; RaisePropertyChanged("UnavailablePeriods"); } } }

        #region Meeting Configuration
        /// <summary>
        /// Each assignment flag is a plain notifying bool with no cascade of its own. Within this
        /// class, only the CLMStudent setter writes some of them. None of these setters raises the
        /// UseForAll group properties further down.
        /// </summary>
        private bool _useForChairman = false;
        [JsonProperty(PropertyName = "bk")]
        public bool UseForChairman { get { return _useForChairman; } set { if (_useForChairman != value) { _useForChairman = value; RaisePropertyChanged("UseForChairman"); } } }
        private bool _useForAuxiliaryCounselor = false;
        [JsonProperty(PropertyName = "bl")]
        public bool UseForAuxiliaryCounselor { get { return _useForAuxiliaryCounselor; } set { if (_useForAuxiliaryCounselor != value) { _useForAuxiliaryCounselor = value; RaisePropertyChanged("UseForAuxiliaryCounselor"); } } }
        private bool _useForPrayers = false;
        [JsonProperty(PropertyName = "bm")]
        public bool UseForPrayers { get { return _useForPrayers; } set { if (_useForPrayers != value) { _useForPrayers = value; RaisePropertyChanged("UseForPrayers"); } } }
        private bool _useForFillins = false;
        [JsonProperty(PropertyName = "bn")]
        public bool UseForFillins { get { return _useForFillins; } set { if (_useForFillins != value) { _useForFillins = value; RaisePropertyChanged("UseForFillins"); } } }
        private bool _useForTreasuresTalk = false;
        [JsonProperty(PropertyName = "bo")]
        public bool UseForTreasuresTalk { get { return _useForTreasuresTalk; } set { if (_useForTreasuresTalk != value) { _useForTreasuresTalk = value; RaisePropertyChanged("UseForTreasuresTalk"); } } }
        private bool _useForTreasuresGems = false;
        [JsonProperty(PropertyName = "bp")]
        public bool UseForTreasuresGems { get { return _useForTreasuresGems; } set { if (_useForTreasuresGems != value) { _useForTreasuresGems = value; RaisePropertyChanged("UseForTreasuresGems"); } } }
        private bool _useForTreasuresBR = false;
        [JsonProperty(PropertyName = "bq")]
        public bool UseForTreasuresBR { get { return _useForTreasuresBR; } set { if (_useForTreasuresBR != value) { _useForTreasuresBR = value; RaisePropertyChanged("UseForTreasuresBR"); } } }
        private bool _useForApplyIC = false;
        [JsonProperty(PropertyName = "br")]
        public bool UseForApplyIC { get { return _useForApplyIC; } set { if (_useForApplyIC != value) { _useForApplyIC = value; RaisePropertyChanged("UseForApplyIC"); } } }
        private bool _useForApplyRV = false;
        [JsonProperty(PropertyName = "bs")]
        public bool UseForApplyRV { get { return _useForApplyRV; } set { if (_useForApplyRV != value) { _useForApplyRV = value; RaisePropertyChanged("UseForApplyRV"); } } }
        private bool _useForApplyBS = false;
        [JsonProperty(PropertyName = "bt")]
        public bool UseForApplyBS { get { return _useForApplyBS; } set { if (_useForApplyBS != value) { _useForApplyBS = value; RaisePropertyChanged("UseForApplyBS"); } } }
        private bool _useForApplyAssistant = false;
        [JsonProperty(PropertyName = "bu")]
        public bool UseForApplyAssistant { get { return _useForApplyAssistant; } set { if (_useForApplyAssistant != value) { _useForApplyAssistant = value; RaisePropertyChanged("UseForApplyAssistant"); } } }
        private bool _useForApplyStudentTalk = false;
        [JsonProperty(PropertyName = "bv")]
        public bool UseForApplyStudentTalk { get { return _useForApplyStudentTalk; } set { if (_useForApplyStudentTalk != value) { _useForApplyStudentTalk = value; RaisePropertyChanged("UseForApplyStudentTalk"); } } }

        private bool _useForLanguageGroup = false;
        /// <summary>
        /// Not counted in any UseForAll group and not cleared when CLMStudent is cleared.
        /// </summary>
        [JsonProperty(PropertyName = "dc")]
        public bool UseForLanguageGroup { get { return _useForLanguageGroup; } set { if (_useForLanguageGroup != value) { _useForLanguageGroup = value; RaisePropertyChanged("UseForLanguageGroup"); } } }

        private bool _useForLivingParts = false;
        [JsonProperty(PropertyName = "bw")]
        public bool UseForLivingParts { get { return _useForLivingParts; } set { if (_useForLivingParts != value) { _useForLivingParts = value; RaisePropertyChanged("UseForLivingParts"); } } }
        private bool _useForCBS = false;
        [JsonProperty(PropertyName = "bx")]
        public bool UseForCBS { get { return _useForCBS; } set { if (_useForCBS != value) { _useForCBS = value; RaisePropertyChanged("UseForCBS"); } } }
        private bool _useForCBSReader = false;
        [JsonProperty(PropertyName = "by")]
        public bool UseForCBSReader { get { return _useForCBSReader; } set { if (_useForCBSReader != value) { _useForCBSReader = value; RaisePropertyChanged("UseForCBSReader"); } } }

        private bool _useForPublicTalksLocal = false;
        [JsonProperty(PropertyName = "bz")]
        public bool UseForPublicTalksLocal { get { return _useForPublicTalksLocal; } set { if (_useForPublicTalksLocal != value) { _useForPublicTalksLocal = value; RaisePropertyChanged("UseForPublicTalksLocal"); } } }
        private bool _useForPublicTalksAway = false;
        [JsonProperty(PropertyName = "ca")]
        public bool UseForPublicTalksAway { get { return _useForPublicTalksAway; } set { if (_useForPublicTalksAway != value) { _useForPublicTalksAway = value; RaisePropertyChanged("UseForPublicTalksAway"); } } }
        private bool _useForWeekendChairman = false;
        [JsonProperty(PropertyName = "cb")]
        public bool UseForWeekendChairman { get { return _useForWeekendChairman; } set { if (_useForWeekendChairman != value) { _useForWeekendChairman = value; RaisePropertyChanged("UseForWeekendChairman"); } } }
        private bool _useForWatchtowerReader = false;
        [JsonProperty(PropertyName = "cd")]
        public bool UseForWatchtowerReader { get { return _useForWatchtowerReader; } set { if (_useForWatchtowerReader != value) { _useForWatchtowerReader = value; RaisePropertyChanged("UseForWatchtowerReader"); } } }
        private bool _useForCustomPublicTalksLocal1 = false;
        [JsonProperty(PropertyName = "ce")]
        public bool UseForCustomPublicTalksLocal1 { get { return _useForCustomPublicTalksLocal1; } set { if (_useForCustomPublicTalksLocal1 != value) { _useForCustomPublicTalksLocal1 = value; RaisePropertyChanged("UseForCustomPublicTalksLocal1"); } } }
        private bool _useForCustomPublicTalksLocal2 = false;
        [JsonProperty(PropertyName = "cf")]
        public bool UseForCustomPublicTalksLocal2 { get { return _useForCustomPublicTalksLocal2; } set { if (_useForCustomPublicTalksLocal2 != value) { _useForCustomPublicTalksLocal2 = value; RaisePropertyChanged("UseForCustomPublicTalksLocal2"); } } }
        private bool _useForHospitality = false;
        [JsonProperty(PropertyName = "cg")]
        public bool UseForHospitality { get { return _useForHospitality; } set { if (_useForHospitality != value) { _useForHospitality = value; RaisePropertyChanged("UseForHospitality"); } } }

        private bool _useForAttendant = false;
        [JsonProperty(PropertyName = "ch")]
        public bool UseForAttendant { get { return _useForAttendant; } set { if (_useForAttendant != value) { _useForAttendant = value; RaisePropertyChanged("UseForAttendant"); } } }
        private bool _useForSecurity = false;
        [JsonProperty(PropertyName = "ci")]
        public bool UseForSecurity { get { return _useForSecurity; } set { if (_useForSecurity != value) { _useForSecurity = value; RaisePropertyChanged("UseForSecurity"); } } }
        private bool _useForMicrophone = false;
        [JsonProperty(PropertyName = "cj")]
        public bool UseForMicrophone { get { return _useForMicrophone; } set { if (_useForMicrophone != value) { _useForMicrophone = value; RaisePropertyChanged("UseForMicrophone"); } } }
        private bool _useForCustomDuty1 = false;
        [JsonProperty(PropertyName = "ck")]
        public bool UseForCustomDuty1 { get { return _useForCustomDuty1; } set { if (_useForCustomDuty1 != value) { _useForCustomDuty1 = value; RaisePropertyChanged("UseForCustomDuty1"); } } }
        private bool _useForCustomDuty2 = false;
        [JsonProperty(PropertyName = "cl")]
        public bool UseForCustomDuty2 { get { return _useForCustomDuty2; } set { if (_useForCustomDuty2 != value) { _useForCustomDuty2 = value; RaisePropertyChanged("UseForCustomDuty2"); } } }
        private bool _useForCustomDuty3 = false;
        [JsonProperty(PropertyName = "cm")]
        public bool UseForCustomDuty3 { get { return _useForCustomDuty3; } set { if (_useForCustomDuty3 != value) { _useForCustomDuty3 = value; RaisePropertyChanged("UseForCustomDuty3"); } } }
        private bool _useForCustomDuty4 = false;
        [JsonProperty(PropertyName = "cn")]
        public bool UseForCustomDuty4 { get { return _useForCustomDuty4; } set { if (_useForCustomDuty4 != value) { _useForCustomDuty4 = value; RaisePropertyChanged("UseForCustomDuty4"); } } }

        private bool _useForPublicWitnessing = false;
        [JsonProperty(PropertyName = "cp")]
        public bool UseForPublicWitnessing { get { return _useForPublicWitnessing; } set { if (_useForPublicWitnessing != value) { _useForPublicWitnessing = value; RaisePropertyChanged("UseForPublicWitnessing"); } } }
        private bool _useForConductFSGroups = false;
        [JsonProperty(PropertyName = "cq")]
        public bool UseForConductFSGroups { get { return _useForConductFSGroups; } set { if (_useForConductFSGroups != value) { _useForConductFSGroups = value; RaisePropertyChanged("UseForConductFSGroups"); } } }
        private bool _useForCustomFS = false;
        /// <summary>
        /// Counted in UseForAllFieldService along with the other three field-service flags.
        /// </summary>
        [JsonProperty(PropertyName = "da")]
        public bool UseForCustomFS { get { return _useForCustomFS; } set { if (_useForCustomFS != value) { _useForCustomFS = value; RaisePropertyChanged("UseForCustomFS"); } } }
        private bool _useForFSPrayers = false;
        /// <summary>
        /// Separate from UseForPrayers; it counts only toward UseForAllFieldService.
        /// </summary>
        [JsonProperty(PropertyName = "cr")]
        public bool UseForFSPrayers { get { return _useForFSPrayers; } set { if (_useForFSPrayers != value) { _useForFSPrayers = value; RaisePropertyChanged("UseForFSPrayers"); } } }


        /// <summary>
        /// Tri-state summary: true when all six flags are set, null when some but not all are, and
        /// false when none are. Besides the three Treasures flags, the group includes
        /// UseForChairman, UseForAuxiliaryCounselor and UseForPrayers, so setting only
        /// UseForPrayers gives null. Nothing raises a change for this property, so a binding
        /// refreshes only when it reads the property again.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllTreasures
        {
            get
            {
                if (UseForChairman && UseForAuxiliaryCounselor && UseForPrayers && UseForTreasuresTalk && UseForTreasuresGems && UseForTreasuresBR)
                    return true;
                else if (UseForChairman || UseForAuxiliaryCounselor || UseForPrayers || UseForTreasuresTalk || UseForTreasuresGems || UseForTreasuresBR)
                    return null;
                else
                    return false;
            }
        }

        /// <summary>
        /// Same tri-state rule over the five apply flags; UseForLanguageGroup is not counted.
        /// Clearing CLMStudent clears all five, so this then reads false.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllApply
        {
            get
            {
                if (UseForApplyIC && UseForApplyRV && UseForApplyBS && UseForApplyStudentTalk && UseForApplyAssistant)
                    return true;
                else if (UseForApplyIC || UseForApplyRV || UseForApplyBS || UseForApplyStudentTalk || UseForApplyAssistant)
                    return null;
                else
                    return false;
            }
        }

        /// <summary>
        /// UseForPrayers also belongs to the Treasures group. Setting only UseForPrayers therefore
        /// makes both UseForAllTreasures and UseForAllLiving read null.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllLiving
        {
            get
            {
                if (UseForLivingParts && UseForCBS && UseForPrayers && UseForCBSReader)
                    return true;
                else if (UseForLivingParts || UseForCBS || UseForPrayers || UseForCBSReader)
                    return null;
                else
                    return false;
            }
        }

        /// <summary>
        /// Covers seven flags, including UseForWeekendChairman, UseForWatchtowerReader and
        /// UseForHospitality alongside the four public talk flags. All seven must be set for true.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllPublicTalks
        {
            get
            {
                if (UseForWeekendChairman && UseForWatchtowerReader && UseForPublicTalksLocal && UseForPublicTalksAway && UseForCustomPublicTalksLocal1 && UseForCustomPublicTalksLocal2 && UseForHospitality)
                    return true;
                else if (UseForWeekendChairman || UseForWatchtowerReader || UseForPublicTalksLocal || UseForPublicTalksAway || UseForCustomPublicTalksLocal1 || UseForCustomPublicTalksLocal2 || UseForHospitality)
                    return null;
                else
                    return false;
            }
        }

        /// <summary>
        /// The same rule over the seven duty flags: the three named duties plus four custom ones.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllDuties
        {
            get
            {
                if (UseForAttendant && UseForSecurity && UseForMicrophone && UseForCustomDuty1 && UseForCustomDuty2 && UseForCustomDuty3 && UseForCustomDuty4)
                    return true;
                else if (UseForAttendant || UseForSecurity || UseForMicrophone || UseForCustomDuty1 || UseForCustomDuty2 || UseForCustomDuty3 || UseForCustomDuty4)
                    return null;
                else
                    return false;
            }
        }

        /// <summary>
        /// Covers four flags. UseForCustomFS counts here even though the PersonOLD constructor does
        /// not set it.
        /// </summary>
        [JsonIgnore]
        public bool? UseForAllFieldService
        {
            get
            {
                if (UseForPublicWitnessing && UseForConductFSGroups && UseForCustomFS && UseForFSPrayers)
                    return true;
                else if (UseForPublicWitnessing || UseForConductFSGroups || UseForCustomFS || UseForFSPrayers)
                    return null;
                else
                    return false;
            }
        }
        #endregion


        private bool _isSelected = false;
        /// <summary>
        /// JsonIgnore marks IsSelected as in-memory state only: it is not written out, and every
        /// loaded or newly built record starts unselected.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get { return _isSelected; } set { if (_isSelected != value) { _isSelected = value; RaisePropertyChanged("IsSelected"); } } }

        private int _addressID = 0;
        /// <summary>
        /// Also not serialized; it starts at 0 on each load and changes only when assigned in
        /// memory.
        /// </summary>
        [JsonIgnore]
        public int AddressID { get { return _addressID; } set { if (_addressID != value) { _addressID = value; RaisePropertyChanged("AddressID"); } } }

        /// <summary>
        /// Not serialized and, as a plain auto-property, raises no change notification. It starts
        /// at 0 on every new or loaded record.
        /// </summary>
        [JsonIgnore] public int SpeakerID { get; set; }

    }
}
