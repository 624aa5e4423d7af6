using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The Life and Ministry meeting screen. It lists the meetings (CLM schedules) of the selected
    /// language group and holds the one selected, offers the parts of that meeting, and assigns a
    /// person to the selected part from the persons offered for it, or clears it.
    /// </summary>
    public class CLMViewModel : ObservableObject
    {
        private int _selectedLanguageGroupIndex;
        private ObservableCollection<CLMSchedule> _meetings = new ObservableCollection<CLMSchedule>();
        private CLMSchedule _selectedMeeting;
        private List<CLMAssignment> _parts = new List<CLMAssignment>();
        private CLMAssignment _selectedPart;
        private List<SelectCLMPersonItem> _selectCLMPersonList = new List<SelectCLMPersonItem>();
        private SelectCLMPersonItem _selectedCLMPersonItem;

        public CLMViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Changing the group rebuilds the meetings for that group.
        /// </summary>
        public int SelectedLanguageGroupIndex
        {
            get { return _selectedLanguageGroupIndex; }
            set
            {
                if (_selectedLanguageGroupIndex != value)
                {
                    _selectedLanguageGroupIndex = value;
                    RaisePropertyChanged("SelectedLanguageGroupIndex");
                    RaisePropertyChanged("SelectedLanguageGroup");
                    SetMeetings();
                }
            }
        }

        /// <summary>
        /// Null when the index is out of range; the meetings are then those of the congregation's
        /// own language (group ID -2).
        /// </summary>
        public OtherGroup SelectedLanguageGroup => JWSchedulerDataObject.LanguageGroupsMidweekMeeting.ElementAtOrDefault(SelectedLanguageGroupIndex);

        public ObservableCollection<CLMSchedule> Meetings
        {
            get { return _meetings; }
            set
            {
                if (_meetings != value)
                {
                    _meetings = value;
                    RaisePropertyChanged("Meetings");
                }
            }
        }

        public CLMSchedule SelectedMeeting
        {
            get { return _selectedMeeting; }
            set
            {
                if (_selectedMeeting != value)
                {
                    _selectedMeeting = value;
                    RaisePropertyChanged("SelectedMeeting");
                    SetParts();
                }
            }
        }

        /// <summary>
        /// One row for each part of the selected meeting: the stored assignment, or a new one with
        /// ID 0 and no person while the part is not assigned.
        /// </summary>
        public List<CLMAssignment> Parts
        {
            get { return _parts; }
            set
            {
                if (_parts != value)
                {
                    _parts = value;
                    RaisePropertyChanged("Parts");
                }
            }
        }

        /// <summary>
        /// Choosing a part builds the persons offered for it and selects the one assigned.
        /// </summary>
        public CLMAssignment SelectedPart
        {
            get { return _selectedPart; }
            set
            {
                if (_selectedPart != value)
                {
                    _selectedPart = value;
                    RaisePropertyChanged("SelectedPart");
                    RaisePropertyChanged("SelectedPartName");
                    SelectCLMPersonList = value == null ? new List<SelectCLMPersonItem>() : CLMPersonList(value);
                    SelectedCLMPersonItem = SelectCLMPersonList.FirstOrDefault(x => value != null && x.PersonID == value.PersonID);
                }
            }
        }

        public string SelectedPartName => SelectedPart == null ? "" : JWSchedulerDataObject.GetCLMPartName(SelectedPart);

        public List<SelectCLMPersonItem> SelectCLMPersonList
        {
            get { return _selectCLMPersonList; }
            set
            {
                if (_selectCLMPersonList != value)
                {
                    _selectCLMPersonList = value;
                    RaisePropertyChanged("SelectCLMPersonList");
                }
            }
        }

        public SelectCLMPersonItem SelectedCLMPersonItem
        {
            get { return _selectedCLMPersonItem; }
            set
            {
                if (_selectedCLMPersonItem != value)
                {
                    _selectedCLMPersonItem = value;
                    RaisePropertyChanged("SelectedCLMPersonItem");
                }
            }
        }

        /// <summary>
        /// Builds the meetings of the selected language group from the CLM schedules, in date
        /// order, and selects the meeting of the week holding the given date. Without a date the
        /// meeting of the current week is selected, or the next one when this week has none.
        /// </summary>
        public void SetMeetings(DateTime? date = null)
        {
            int languageGroupID = SelectedLanguageGroup?.ID ?? -2;
            CLMSchedule previous = SelectedMeeting;

            Meetings = new ObservableCollection<CLMSchedule>(JWSchedulerDataObject.CLMSchedules.Where(x => x.LanguageGroupID == languageGroupID).OrderBy(x => x.Date));

            // A meeting is dated on the Monday of its week.
            DateTime monday = HelperMethods.GetPreviousWeekday((date ?? DateTime.Now).Date, DayOfWeek.Monday);
            if (date != null)
            {
                SelectedMeeting = Meetings.FirstOrDefault(x => x.Date.Date == monday.Date);
            }
            else
            {
                SelectedMeeting = Meetings.FirstOrDefault(x => x.Date.Date >= monday.Date);
            }

            // When the same meeting is selected again its setter does nothing, so its parts are
            // rebuilt from the stored assignments here.
            if (SelectedMeeting == previous)
            {
                SetParts();
            }
        }

        /// <summary>
        /// The parts of the selected meeting, in the order of the meeting. The apply parts are those
        /// the meeting's workbook gives a type, each with an assistant where its type has one; the
        /// Bible reading, apply parts and a counselor are offered again for each further school of
        /// the week.
        /// </summary>
        public void SetParts()
        {
            CLMAssignment selectedPart = SelectedPart;
            List<CLMAssignment> parts = new List<CLMAssignment>();

            if (SelectedMeeting != null)
            {
                List<Meeting> meetings = SelectedLanguageGroup?.LanguageMidweekMeetings ?? JWSchedulerDataObject.MeetingsCongregationLanguage;
                Meeting meeting = meetings?.FirstOrDefault(x => x.Date.Date == SelectedMeeting.Date.Date);
                List<SchoolPartTypes> applyTypes = meeting == null ? new List<SchoolPartTypes>() : new List<SchoolPartTypes> { meeting.Apply1Type, meeting.Apply2Type, meeting.Apply3Type, meeting.Apply4Type };

                AddPart(parts, PartTypes.Chairman, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.OpeningPrayer, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.TreasuresTalk, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.Gems, SchoolPartTypes.NonSchool, 1);
                for (int school = 1; school <= Math.Max(1, SelectedMeeting.SchoolsThisWeek); school++)
                {
                    if (school > 1)
                    {
                        AddPart(parts, PartTypes.AuxiliaryCounselor, SchoolPartTypes.AuxiliaryCounselor, school);
                    }
                    AddPart(parts, PartTypes.BibleReading, SchoolPartTypes.BR, school);
                    for (int i = 0; i < applyTypes.Count; i++)
                    {
                        if (applyTypes[i] != SchoolPartTypes.None)
                        {
                            CLMAssignment applyPart = AddPart(parts, PartTypes.Apply1 + i, applyTypes[i], school);
                            if (applyPart.PartHasAssistant)
                            {
                                AddPart(parts, PartTypes.Apply1Assistant + i, SchoolPartTypes.Assistant, school);
                            }
                        }
                    }
                }
                AddPart(parts, PartTypes.Living1, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.Living2, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.CBS, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.CBSReader, SchoolPartTypes.NonSchool, 1);
                AddPart(parts, PartTypes.ClosingPrayer, SchoolPartTypes.NonSchool, 1);
            }

            Parts = parts;
            SelectedPart = selectedPart == null ? null : Parts.FirstOrDefault(x => x.PartType == selectedPart.PartType && x.School == selectedPart.School);
        }

        /// <summary>
        /// Adds the stored assignment of the part, found as the loading finds one (date, part,
        /// school and language group), or a new unassigned one.
        /// </summary>
        private CLMAssignment AddPart(List<CLMAssignment> parts, PartTypes partType, SchoolPartTypes schoolPartType, int school)
        {
            int languageGroupID = SelectedLanguageGroup?.ID ?? -2;
            CLMAssignment part = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == SelectedMeeting.Date.Date && x.PartType == partType && x.School == school && x.LanguageGroupID == languageGroupID)
                ?? new CLMAssignment { Date = SelectedMeeting.Date, LanguageGroupID = languageGroupID, PartType = partType, SchoolPartType = schoolPartType, School = school };
            parts.Add(part);
            return part;
        }

        /// <summary>
        /// The active persons of the language group who are used for the part, each with the
        /// warnings for the meeting's week (away, other parts, duties) and the date of their latest
        /// part of this kind, of any school part and as an assistant; those longest without this
        /// part come first.
        /// </summary>
        private List<SelectCLMPersonItem> CLMPersonList(CLMAssignment part)
        {
            Func<Person, bool> usedForPart;
            switch (part.PartType)
            {
                case PartTypes.Chairman: usedForPart = x => x.UseForChairman; break;
                case PartTypes.AuxiliaryCounselor: usedForPart = x => x.UseForAuxiliaryCounselor; break;
                case PartTypes.OpeningPrayer:
                case PartTypes.ClosingPrayer: usedForPart = x => x.UseForPrayers; break;
                case PartTypes.TreasuresTalk: usedForPart = x => x.UseForTreasuresTalk; break;
                case PartTypes.Gems: usedForPart = x => x.UseForTreasuresGems; break;
                case PartTypes.BibleReading: usedForPart = x => x.UseForTreasuresBR; break;
                case PartTypes.Living1:
                case PartTypes.Living2: usedForPart = x => x.UseForLivingParts; break;
                case PartTypes.CBS: usedForPart = x => x.UseForCBS; break;
                case PartTypes.CBSReader: usedForPart = x => x.UseForCBSReader; break;
                default:
                    switch (part.SchoolPartType)
                    {
                        case SchoolPartTypes.IC: usedForPart = x => x.UseForApplyIC; break;
                        case SchoolPartTypes.RV1:
                        case SchoolPartTypes.RV2:
                        case SchoolPartTypes.RV3: usedForPart = x => x.UseForApplyRV; break;
                        case SchoolPartTypes.BS: usedForPart = x => x.UseForApplyBS; break;
                        case SchoolPartTypes.StudentTalk: usedForPart = x => x.UseForApplyStudentTalk; break;
                        case SchoolPartTypes.Assistant: usedForPart = x => x.UseForApplyAssistant; break;
                        // A discussion or video part is given as a living part is.
                        default: usedForPart = x => x.UseForLivingParts; break;
                    }
                    break;
            }

            List<SelectCLMPersonItem> selectCLMPersonItemList = new List<SelectCLMPersonItem>();
            OtherGroup languageGroup = SelectedLanguageGroup;
            foreach (Person p in JWSchedulerDataObject.PersonsListActive.Where(x => usedForPart(x) && (languageGroup == null || languageGroup.ID == -2 || languageGroup.PersonsInGroup.Contains(x.ID))))
            {
                (bool away, string warningText) = HelperMethods.GetWarningText(JWSchedulerDataObject, part.Date, p);
                List<CLMAssignment> personParts = JWSchedulerDataObject.CLMAssignments.Where(x => x.PersonID == p.PersonID).ToList();
                selectCLMPersonItemList.Add(new SelectCLMPersonItem
                {
                    PersonID = p.PersonID,
                    Away = away,
                    WarningText = warningText,
                    DisplayName = p.DisplayName,
                    Gender = p.Gender,
                    Privilege = p.Privilege,
                    RecentThisPart = personParts.Where(x => x.PartType == part.PartType && x.SchoolPartType == part.SchoolPartType).OrderByDescending(x => x.Date).FirstOrDefault()?.Date,
                    RecentAnySchoolPart = personParts.Where(x => x.IsSchoolPart && x.SchoolPartType != SchoolPartTypes.Assistant && x.SchoolPartType != SchoolPartTypes.AuxiliaryCounselor).OrderByDescending(x => x.Date).FirstOrDefault()?.Date,
                    RecentAssistantPart = personParts.Where(x => x.SchoolPartType == SchoolPartTypes.Assistant).OrderByDescending(x => x.Date).FirstOrDefault()?.Date,
                    Group = JWSchedulerDataObject.GetFieldServiceGroupName(p.FieldServiceGroupID)
                });
            }

            // A null date sorts first, so those who never had the part come before the others.
            return selectCLMPersonItemList.OrderBy(x => x.RecentThisPart).ToList();
        }

        private bool CanEditCLMExecute()
        {
            return SelectedPart != null && JWSchedulerDataObject.UserAccess.ScheduleLifeAndMinistryMeetingAccess == ViewAccessTypes.Edit;
        }

        public ICommand AssignCLMPerson
        {
            get { return new RelayCommand(AssignCLMPersonExecute, CanAssignCLMPersonExecute); }
        }

        private bool CanAssignCLMPersonExecute()
        {
            return CanEditCLMExecute() && SelectedCLMPersonItem != null;
        }

        /// <summary>
        /// Saves the part with the chosen person: a stored part is replaced under its own ID, a
        /// new one takes the next free ID.
        /// </summary>
        private void AssignCLMPersonExecute()
        {
            CLMAssignment cLMAssignment = new CLMAssignment
            {
                ID = SelectedPart.ID != 0 ? SelectedPart.ID : JWSchedulerDataObject.CLMAssignmentNextID(),
                Date = SelectedPart.Date,
                LanguageGroupID = SelectedPart.LanguageGroupID,
                PartType = SelectedPart.PartType,
                SchoolPartType = SelectedPart.SchoolPartType,
                School = SelectedPart.School,
                PersonID = SelectedCLMPersonItem.PersonID
            };
            JWSchedulerDataObject.AddUpdateCLMAssignment(cLMAssignment);
            SetParts();
        }

        public ICommand ClearCLMPerson
        {
            get { return new RelayCommand(ClearCLMPersonExecute, CanClearCLMPersonExecute); }
        }

        private bool CanClearCLMPersonExecute()
        {
            return CanEditCLMExecute() && SelectedPart.ID != 0;
        }

        private void ClearCLMPersonExecute()
        {
            JWSchedulerDataObject.RemoveCLMAssignment(SelectedPart.ID);
            SetParts();
        }
    }
}
