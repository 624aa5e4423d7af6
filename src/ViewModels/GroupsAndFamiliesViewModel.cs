/*
 * Backs a screen that edits three kinds of groupings held in one shared data object: field service
 * groups, other groups and families. The group type index picks which list fills GroupNames, and
 * the index picked from those names becomes one selected entity. The code keeps at most one of the
 * three selections set by nulling the other two. Each selection change re-raises the derived
 * properties and rebuilds two person lists: members of the selection, and everyone else that
 * passes the person filters. Commands then change persons' group or family IDs or a group's member
 * IDs, usually after a confirmation dialog, and rebuild the lists again.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.CongregationViews;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    // This class is a ViewModel, which is a sort of middleware between the XAML UI and the
    // processing code in this project. It follows the MVVM pattern. The
    // GroupsAndFamiliesViewModel is linked to the GroupsAndFamiliesView (and vice versa).
    // Values/code is exchanged between the ViewModel and the View through data bindings that
    // have been established in the XAML file, as well as property and function calls which
    // are executed by the View.
    //
    // In this class we also want to take care of establishing/controlling variables of the GroupsAndFamiliesView tab
    // as well as constructing/updating UI Object classes establishing what (from the model)
    // should be shown, as well as what should be shown and NOT editable (control access)
    // within the UI to each user.
    class GroupsAndFamiliesViewModel : ObservableObject // ObservableObject is a recognized MVVM pattern supplied by MicroMvvm
    {
        #region Construction
        // This code is executed when the GroupsAndFamiliesViewModel is created
        public GroupsAndFamiliesViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            // The data object must be stored before SetGroupNames runs, because SetGroupNames
            // reads its group and family lists. The type index is still at its default 0 here, so
            // the names come from whichever GroupTypes value equals 0.
            JWSchedulerDataObject = jwSchedulerDataObject;

            SetGroupNames();
        }
        #endregion

        #region Locals
        /// <summary>
        /// Names shown in the group picker. Their order is the order SetGroupOrFamily indexes into,
        /// so both must read the same list with the same sort, or a picked index selects a
        /// different entity.
        /// </summary>
        private ObservableCollection<string> _groupNames = new ObservableCollection<string>();
        private int _selectedGroupTypeIndex;
        /// <summary>
        /// -1 means no entry is picked. SetGroupOrFamily gets null from ElementAtOrDefault at -1
        /// and leaves the selection alone.
        /// </summary>
        private int _selectedGroupOrFamilyIndex = -1;
        /// <summary>
        /// The three selections below are read in field service, other, family order by
        /// RefreshPersonsLists, SelectedName and SelectedGroupID, so if more than one were set, the
        /// first in that order would win.
        /// </summary>
        private FieldServiceGroup _selectedFieldServiceGroup;
        private OtherGroup _selectedOtherGroup;
        private Family _selectedFamily;
        /// <summary>
        /// Starts true, so the person lists hide inactive persons until the user turns it off.
        /// Persons whose Privilege is No are kept even while it is on.
        /// </summary>
        private bool _showActiveOnly = true;
        private ObservableCollection<Person> _personsInGroup = new ObservableCollection<Person>();
        private ObservableCollection<Person> _personsNotInGroup = new ObservableCollection<Person>();
        private Person _selectedPerson;
        /// <summary>
        /// Index into the PersonsFilter switch. The default 0 applies only the search and
        /// filter-group tests.
        /// </summary>
        private int _selectedFilter;
        /// <summary>
        /// An empty string turns off the name search in PersonsFilteredBySearch.
        /// </summary>
        private string _personSearchText = "";
        /// <summary>
        /// Index into FieldServiceGroupsListWithAll, used by FilterSelectedFieldServiceGroup to
        /// narrow PersonsFilter to one group.
        /// </summary>
        private int _selectedGroupIndex;
        #endregion

        #region Properties
        /// <summary>
        /// Store for persons, groups, families, reports, meetings and assignments. Every list and
        /// edit in this class reads or writes through it.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; set; }


        public int NavigatePersonID { get; set; }
        public int SelectedGroupTypeIndex
        {
            get => _selectedGroupTypeIndex;
            set
            {
                if (_selectedGroupTypeIndex != value)
                {
                    _selectedGroupTypeIndex = value;
                    RaisePropertyChanged("SelectedGroupTypeIndex");

                    // Order matters. GroupNames is rebuilt from the new type's list first, then
                    // the selections from the old type are cleared, and the not-in label is
                    // re-raised because its text depends on whether Families is the current type.
                    SetGroupNames();
                    // Each null assignment runs its setter only when the old value was non-null.
                    // So only the previously selected entity triggers RefreshDisplay and a
                    // RefreshPersonsLists that ends with an empty PersonsInGroup.
                    ClearSelected();
                    RaisePropertyChanged("PersonsNotInGroupFamilyText");
                }
            }
        }
        public ObservableCollection<string> GroupNames
        {
            get => _groupNames;
            set
            {
                if (_groupNames != value)
                {
                    _groupNames = value;
                    RaisePropertyChanged("GroupNames");
                }
            }
        }
        /// <summary>
        /// Rebuilds the picker names for the current type. Other groups are sorted by name here and
        /// in SetGroupOrFamily alike, so position N in GroupNames is the Nth group in that sort. A
        /// type index that matches none of the three values leaves GroupNames unchanged.
        /// </summary>
        private void SetGroupNames()
        {
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups)
                GroupNames = new ObservableCollection<string>(JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.Select(x => x.Name));
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
                GroupNames = new ObservableCollection<string>(JWSchedulerDataObject.FamiliesList.Select(x => x.Name));
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups) // Other group
                GroupNames = new ObservableCollection<string>(JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).Select(x => x.Name));
        }
        /// <summary>
        /// Nulls all three selections. Once none is set, RefreshPersonsLists falls to its last
        /// branch and PersonsInGroup becomes empty.
        /// </summary>
        private void ClearSelected()
        {
            SelectedFieldServiceGroup = null;
            SelectedFamily = null;
            SelectedOtherGroup = null;
        }
        public int SelectedGroupOrFamilyIndex // From a specific group type
        {
            get => _selectedGroupOrFamilyIndex;
            set
            {
                if (_selectedGroupOrFamilyIndex != value)
                {
                    _selectedGroupOrFamilyIndex = value;
                    RaisePropertyChanged("SelectedGroupOrFamilyIndex");
                    // The picked index is turned into an entity only after the change is raised.
                    // An index past the end, or -1, leaves the current selection as it is.
                    SetGroupOrFamily();
                }
            }
        }
        public FieldServiceGroup SelectedFieldServiceGroup
        {
            get => _selectedFieldServiceGroup;
            set
            {
                if (_selectedFieldServiceGroup != value)
                {
                    _selectedFieldServiceGroup = value;
                    RaisePropertyChanged("SelectedFieldServiceGroup");
                    // RefreshDisplay re-raises every flag derived from the selections, and
                    // RefreshPersonsLists rebuilds both person lists for the new group.
                    // SelectedPerson is cleared last, so the responsibility and captain bindings
                    // don't keep pointing at a person from the previous group.
                    RefreshDisplay();
                    RefreshPersonsLists();
                    SelectedPerson = null;
                }
            }
        }
        public OtherGroup SelectedOtherGroup // Prayer group or other group types
        {
            get => _selectedOtherGroup;
            set
            {
                if (_selectedOtherGroup != value)
                {
                    _selectedOtherGroup = value;
                    RaisePropertyChanged("SelectedOtherGroup");
                    // Same refresh sequence as for field service groups. Here the captain and the
                    // group's member IDs decide the lists.
                    RefreshDisplay();
                    RefreshPersonsLists();
                    SelectedPerson = null;
                }
            }
        }
        public Family SelectedFamily
        {
            get => _selectedFamily;
            set
            {
                if (_selectedFamily != value)
                {
                    _selectedFamily = value;
                    RaisePropertyChanged("SelectedFamily");
                    // Same refresh sequence. For a family, PersonsInGroup is every person whose
                    // FamilyID equals this family's ID.
                    RefreshDisplay();
                    RefreshPersonsLists();
                    SelectedPerson = null;
                }
            }
        }
        public bool IsFieldServiceGroupSelected
        {
            get => SelectedFieldServiceGroup != null;
        }
        public bool IsOtherGroupSelected
        {
            get => SelectedOtherGroup != null;
        }
        public bool IsFamilySelected
        {
            get => SelectedFamily != null; 
        }
        public bool IsNonDefaultGroupSelected
        {
            // A field service group with ID 0 and a family with ID -1 count as default entries.
            // Those are the IDs persons are reset to when they leave a group or family. Any
            // selected other group counts as non-default.
            get => (SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.ID != 0) || (SelectedFamily != null && SelectedFamily.ID != -1) || SelectedOtherGroup != null; 
        }
        public bool IsLanguageGroup
        {
            // Reads false when no other group is selected. The setter changes nothing unless an
            // other group is selected and the value differs.
            get => SelectedOtherGroup?.IsLanguageGroup ?? false;
            set
            {
                if (SelectedOtherGroup != null && SelectedOtherGroup.IsLanguageGroup != value)
                {
                    if (value == true)
                    {
                        // Turning the flag on asks a plain confirmation. Only a true dialog result
                        // applies it; false or null leaves the group as it was.
                        bool? result1 = new CustomAreYouSure
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();

                        if (result1 == true)
                        {
                            SelectedOtherGroup.IsLanguageGroup = value;

                            // Seeds one attendance record per month for this language group. i
                            // runs from 36 down to 0, giving 37 records, each dated the first day
                            // of a month. For i = 36 the date is the first of the month three
                            // years before the current UTC month; for i = 0 it is the first of the
                            // current UTC month.
                            for (int i = 36; i > -1; i--)
                            {
                                // AddMonths(-i) is evaluated twice, once for Year and once for
                                // Month. Both use the same offset, so together they name a single
                                // month.
                                JWSchedulerDataObject.AddUpdateMeetingAttendanceRecord(new MeetingAttendanceRecord { Date = new DateTime(DateTime.UtcNow.AddMonths(-i).Year, DateTime.UtcNow.AddMonths(-i).Month, 1), LanguageGroupID = SelectedOtherGroup.ID }, true);
                            }
                        }
                        // else do not change
                    }
                    else if (value == false)
                    {
                        // Turning the flag off uses the permanent-delete warning, because
                        // confirming removes records tied to this group.
                        bool? result2 =  new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();

                        if (result2 == true)
                        {
                            // The flag is cleared first, then three loops remove the attendance
                            // records, assignments and CLM assignments whose LanguageGroupID
                            // equals this group's ID. Each query is materialized with ToList, so
                            // the removals don't alter the sequence being enumerated.
                            SelectedOtherGroup.IsLanguageGroup = value;

                            // Remove existing meetings and assignments records
                            foreach (var meetingAttendanceRecord in JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.LanguageGroupID == SelectedOtherGroup.ID).ToList())
                            {
                                JWSchedulerDataObject.RemoveMeetingAttendanceRecord(meetingAttendanceRecord.ID, false);
                            }
                            foreach (var assignment in JWSchedulerDataObject.Assignments.Where(x => x.LanguageGroupID == SelectedOtherGroup.ID).ToList())
                            {
                                JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
                            }
                            foreach (var clmAssignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.LanguageGroupID == SelectedOtherGroup.ID).ToList())
                            {
                                JWSchedulerDataObject.RemoveCLMAssignment(clmAssignment.ID, false);
                            }
                        }
                        // else do not change
                    }

                    // Raised even when the dialog was cancelled. A bound checkbox that already
                    // toggled then re-reads the unchanged model value and flips back.
                    RaisePropertyChanged("IsLanguageGroup");
                }
            }
        }
        public bool HasMidweekMeeting
        {
            get => SelectedOtherGroup?.HasMidweekMeeting ?? false;
            set
            {
                if (SelectedOtherGroup != null && SelectedOtherGroup.HasMidweekMeeting != value)
                {
                    if (value == true)
                    {
                        // Same confirm pattern as IsLanguageGroup. Switching on only sets the flag
                        // and creates no records.
                        bool? result1 = new CustomAreYouSure
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();

                        if (result1 == true)
                        {
                            SelectedOtherGroup.HasMidweekMeeting = value;
                        }
                        // else do not change
                    }
                    else if (value == false)
                    {
                        bool? result2 = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();

                        if (result2 == true)
                        {
                            // Switching midweek meetings off deletes only this group's CLM
                            // assignments. Attendance records and the entries in Assignments stay.
                            SelectedOtherGroup.HasMidweekMeeting = value;

                            // Remove existing assignments records
                            foreach (var clmAssignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.LanguageGroupID == SelectedOtherGroup.ID).ToList())
                            {
                                JWSchedulerDataObject.RemoveCLMAssignment(clmAssignment.ID, false);
                            }
                        }
                        // else do not change
                    }

                    // Re-raised unconditionally so that a cancelled dialog resets the bound
                    // control to the model value.
                    RaisePropertyChanged("HasMidweekMeeting");
                }
            }
        }
        public bool HasWeekendMeeting
        {
            get => SelectedOtherGroup?.HasWeekendMeeting ?? false;
            set
            {
                if (SelectedOtherGroup != null && SelectedOtherGroup.HasWeekendMeeting != value)
                {
                    if (value == true)
                    {
                        // Switching weekend meetings on only sets the flag after confirmation.
                        bool? result1 = new CustomAreYouSure
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();

                        if (result1 == true)
                        {
                            SelectedOtherGroup.HasWeekendMeeting = value;
                        }
                        // else do not change
                    }
                    else if (value == false)
                    {
                        bool? result2 = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog();

                        if (result2 == true)
                        {
                            // Switching weekend meetings off deletes this group's entries in
                            // Assignments. CLM assignments and attendance records stay.
                            SelectedOtherGroup.HasWeekendMeeting = value;

                            // Remove existing assignments records
                            foreach (var assignment in JWSchedulerDataObject.Assignments.Where(x => x.LanguageGroupID == SelectedOtherGroup.ID).ToList())
                            {
                                JWSchedulerDataObject.RemoveAssignment(assignment.ID, false);
                            }
                        }
                        // else do not change
                    }

                    // Re-raised whether or not the change was confirmed, so the View shows the
                    // model value.
                    RaisePropertyChanged("HasWeekendMeeting");
                }
            }
        }
        
        // Just get the name of the group/family selected
        public string SelectedName
        {
            get
            {
                // Checks field service group, then other group, then family. With nothing selected
                // the name is an empty string.
                if (SelectedFieldServiceGroup != null)
                    return SelectedFieldServiceGroup.Name;
                else if (SelectedOtherGroup != null)
                    return SelectedOtherGroup.Name;
                else if (SelectedFamily != null)
                    return SelectedFamily.Name;
                else
                    return "";
            }
            set
            {
                // Renames only the first selected entity whose name differs; an unchanged name or
                // no selection does nothing. GroupNames is rebuilt afterwards so the picker shows
                // the new text. For other groups the name sort may move the renamed group to a new
                // position in that list.
                if (SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.Name != value)
                {
                    SelectedFieldServiceGroup.Name = value;
                    RaisePropertyChanged("SelectedName");
                    SetGroupNames();
                }
                else if (SelectedOtherGroup != null && SelectedOtherGroup.Name != value)
                {
                    SelectedOtherGroup.Name = value;
                    RaisePropertyChanged("SelectedName");
                    SetGroupNames();
                }
                else if (SelectedFamily != null && SelectedFamily.Name != value)
                {
                    SelectedFamily.Name = value;
                    RaisePropertyChanged("SelectedName");
                    SetGroupNames();
                }
            }
        }

        // Return the active group/family ID selected
        public int SelectedGroupID
        {
            get
            {
                // Returns 0 when nothing is selected. The same value is also the ID of the default
                // field service group.
                if (SelectedFieldServiceGroup != null)
                    return SelectedFieldServiceGroup.ID;
                else if (SelectedOtherGroup != null)
                    return SelectedOtherGroup.ID;
                else if (SelectedFamily != null)
                    return SelectedFamily.ID;
                else
                    return 0;
            }
        }

        // There is a text label within the UI that indicates "not in group" or "not in family" depending on what's selected; Set the text here
        public string PersonsNotInGroupFamilyText
        {
            get
            {
                if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
                    return JWSchedulerDataObject.ProgramUI.NotInFamily;
                else
                    return JWSchedulerDataObject.ProgramUI.NotInGroup;
            }
        }
        public Person SelectedPerson
        {
            get => _selectedPerson;
            set
            {
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    // SelectedGroupResponsibility and IsCaptain are read from SelectedPerson, so
                    // they are re-raised with it and the View refreshes both.
                    RaisePropertyChanged("SelectedPerson");
                    RaisePropertyChanged("SelectedGroupResponsibility");
                    RaisePropertyChanged("IsCaptain");
                }
            }
        }
        public GroupResponsibilities SelectedGroupResponsibility // Used with SelectedPerson within View
        {
            get
            {
                // Returns NA when no person is selected, so the bound control still has a value.
                if (SelectedPerson != null)
                    return SelectedPerson.GroupResponsibility;
                else
                    return GroupResponsibilities.NA;
            }
            set
            {
                if (SelectedPerson != null && SelectedPerson.GroupResponsibility != value)
                {
                    SelectedPerson.GroupResponsibility = value;
                    RaisePropertyChanged("SelectedGroupResponsibility");
                    // The lists are rebuilt because a field service group's PersonsInGroup is
                    // ordered by this value: overseers and servants first, then assistants, then
                    // everyone else.
                    RefreshPersonsLists();
                }
            }
        }
        public bool IsCaptain // Used with SelectedPerson within View
        {
            // True only when an other group and a person are both selected and the group's
            // CaptainID equals the person's ID. With a field service group or family selected it
            // always reads false.
            get => SelectedOtherGroup != null && SelectedPerson != null && SelectedOtherGroup.CaptainID == SelectedPerson.ID;
            set
            {
                if (SelectedOtherGroup != null && SelectedPerson != null)
                {
                    // Setting true on the person who is already captain changes nothing. Setting
                    // false clears CaptainID to an empty string whether or not this person was the
                    // captain.
                    if (value == true && SelectedOtherGroup.CaptainID != SelectedPerson.ID)
                    {
                        SelectedOtherGroup.CaptainID = SelectedPerson.ID;
                        RaisePropertyChanged("IsCaptain");
                        // The list is rebuilt so that the new captain moves to the top of
                        // PersonsInGroup.
                        RefreshPersonsLists();
                    }
                    else if (value == false)
                    {
                        SelectedOtherGroup.CaptainID = "";
                        RaisePropertyChanged("IsCaptain");
                        RefreshPersonsLists();
                    }
                }
            }
        }
        public bool ShowActiveOnly
        {
            get => _showActiveOnly;
            set
            {
                if (_showActiveOnly != value)
                {
                    _showActiveOnly = value;
                    RaisePropertyChanged("ShowActiveOnly");
                    // Both person lists test this flag, so they are rebuilt.
                    RefreshPersonsLists();
                }
            }
        }
        public ObservableCollection<Person> PersonsInGroup // Summary Data (quick references); Show and update a list of Persons that are part of the selected group/family
        {
            get => _personsInGroup;
            set
            {
                if (_personsInGroup != value)
                {
                    _personsInGroup = value;
                    RaisePropertyChanged("PersonsInGroup");
                }
            }
        }
        public ObservableCollection<Person> PersonsNotInGroup // Summary Data (quick references); Show and update a list of Persons that are NOT part of the selected group/family
        {
            get => _personsNotInGroup;
            set
            {
                if (_personsNotInGroup != value)
                {
                    _personsNotInGroup = value;
                    RaisePropertyChanged("PersonsNotInGroup");
                }
            }
        }


        // There is also a SelectedGroupOrFamilyIndex for the UI which was used above...
        //
        // Here we want to set a FieldServiceGroup OR Family OR OtherGroup from the selected value earlier and set the others to nothing (null) to ensure there is
        // only one group/family set at a time for the UI
        private void SetGroupOrFamily()
        {
            // For each type, ElementAtOrDefault returns null for an index below 0 or past the end,
            // so an invalid index skips every branch. The chosen entity is assigned before the
            // other two are nulled, and each assignment runs its own setter, so the display and
            // person lists refresh after each change.
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.ElementAtOrDefault(SelectedGroupOrFamilyIndex) != null)
            {
                SelectedFieldServiceGroup = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned[SelectedGroupOrFamilyIndex];
                SelectedOtherGroup = null;
                SelectedFamily = null;
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).ElementAtOrDefault(SelectedGroupOrFamilyIndex) != null)
            {
                // Uses the same name sort as SetGroupNames, so the index taken from GroupNames
                // maps back to the same group.
                SelectedOtherGroup = JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).ElementAt(SelectedGroupOrFamilyIndex);
                SelectedFieldServiceGroup = null;
                SelectedFamily = null;
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && JWSchedulerDataObject.FamiliesList.ElementAtOrDefault(SelectedGroupOrFamilyIndex) != null)
            {
                SelectedFamily = JWSchedulerDataObject.FamiliesList[SelectedGroupOrFamilyIndex];
                SelectedFieldServiceGroup = null;
                SelectedOtherGroup = null;
            }
        }

        // Create and load the Summary Data (PersonsInGroup and PersonsNotInGroup lists)
        private void RefreshPersonsLists()
        {
            // IsSelected is cleared on every person first. The add and remove commands act on
            // IsSelected, so checks made in the old lists can't carry over to the new ones.
            ClearSelectedPersons();

            if (SelectedFieldServiceGroup != null)
            {
                // The list named assistants holds the group's members whose responsibility is none
                // of overseer, servant or assistant. A person passes the activity test if active,
                // if their Privilege is No, or if ShowActiveOnly is off.
                List<Person> assistants = JWSchedulerDataObject.PersonsListHere.Where(x =>
                        (x.Active || x.Privilege == Privilege.No || !ShowActiveOnly) // Fill this summary log with those persons that are NOT Inactive
                        && x.FieldServiceGroupID == SelectedFieldServiceGroup.ID
                        && x.GroupResponsibility != GroupResponsibilities.Overseer
                        && x.GroupResponsibility != GroupResponsibilities.Servant
                        && x.GroupResponsibility != GroupResponsibilities.Assistant
                    ).ToList();

                // PersonsInGroup is built in three blocks: overseers and servants, then
                // assistants, then the assistants list above. The first two blocks ignore
                // ShowActiveOnly. Example: for a group with an inactive servant S, an assistant A
                // and an inactive publisher P, the list is S, A while ShowActiveOnly is on, and S,
                // A, P when it is off.
                PersonsInGroup = new ObservableCollection<Person>(JWSchedulerDataObject.PersonsListHere.Where(x =>
                        x.FieldServiceGroupID == SelectedFieldServiceGroup.ID
                        && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant)
                    ).Concat(JWSchedulerDataObject.PersonsListHere.Where(x => // and Concat
                        x.FieldServiceGroupID == SelectedFieldServiceGroup.ID
                        && (x.GroupResponsibility == GroupResponsibilities.Assistant)
                    )
                    .Concat(assistants)));
            }
            else if (SelectedOtherGroup != null) // and captain...
            {
                // The captain comes first whenever CaptainID matches a person in PersonsListHere,
                // whether or not the captain is active or in the group's member IDs. Members
                // follow, filtered by the activity test, with the captain left out so the captain
                // isn't listed twice.
                PersonsInGroup = new ObservableCollection<Person>(JWSchedulerDataObject.PersonsListHere.Where(x =>
                        x.ID == SelectedOtherGroup.CaptainID
                    ).Concat(JWSchedulerDataObject.PersonsListHere.Where(x => // and Concat
                        (x.Active || x.Privilege == Privilege.No || !ShowActiveOnly) // Fill this summary log with those persons that are NOT Inactive
                        && x.ID != SelectedOtherGroup.CaptainID
                        && SelectedOtherGroup.PersonsInGroup.Any(y => y == x.ID)
                    )));
            }
            else if (SelectedFamily != null)
            {
                // Family members are not filtered by ShowActiveOnly. OrderByDescending on the bool
                // puts family heads (true) before everyone else, and ThenBy orders each part by
                // DOB ascending.
                PersonsInGroup = new ObservableCollection<Person>(JWSchedulerDataObject.PersonsListHere.Where(x =>
                        x.FamilyID == SelectedFamily.ID
                    ).OrderByDescending(x => // First show those who are family head
                        x.FamilyHead
                    ).ThenBy(x => // Then by date of birth
                        x.DOB )
                );
            }
            else
            {
                // With no selection PersonsInGroup is empty, so PersonsNotInGroup becomes everyone
                // from PersonsFilter who passes the activity test.
                PersonsInGroup = new ObservableCollection<Person>();
            }

            // PersonsNotInGroup starts from PersonsFilter, so the search text, filter index and
            // filter group all narrow it. Anyone whose ID is in the freshly built PersonsInGroup
            // is excluded, so the two lists never share an ID.
            PersonsNotInGroup = new ObservableCollection<Person>(PersonsFilter.Where(x =>
                    (x.Active || x.Privilege == Privilege.No || !ShowActiveOnly) // Fill this summary log with those persons that are NOT Inactive
                    && !PersonsInGroup.Any(y => y.ID == x.ID) // and that are NOT in the displayed PersonsInGroup list
                )
            );
        }
        private void ClearSelectedPersons()
        {
            foreach (var person in JWSchedulerDataObject.PersonsListHere)
            {
                person.IsSelected = false;
            }
        }
        // Update UI data bindings
        private void RefreshDisplay()
        {
            // Re-raises every property derived from the three selections. A new property that
            // reads them must be added here, or the View keeps showing its old value after a
            // selection change.
            RaisePropertyChanged("IsLanguageGroup");
            RaisePropertyChanged("HasMidweekMeeting");
            RaisePropertyChanged("HasWeekendMeeting");
            RaisePropertyChanged("SelectedName");
            RaisePropertyChanged("SelectedGroupID");
            RaisePropertyChanged("IsFieldServiceGroupSelected");
            RaisePropertyChanged("IsFamilySelected");
            RaisePropertyChanged("IsOtherGroupSelected");
            RaisePropertyChanged("IsNonDefaultGroupSelected");
        }
        #region Person Filter Properties
        public int SelectedFilter // Person filter of options
        {
            get => _selectedFilter;
            set
            {
                if (_selectedFilter != value)
                {
                    _selectedFilter = value;
                    // PersonsFilter is computed on each read, so raising it makes bound views
                    // query it again. RefreshPersonsLists then rebuilds PersonsNotInGroup from the
                    // new result.
                    RaisePropertyChanged("SelectedFilter");
                    RaisePropertyChanged("PersonsFilter");
                    RefreshPersonsLists();
                }
            }
        }
        public string PersonSearchText // Allow to search for an individual person
        {
            get => _personSearchText;
            set
            {
                if (_personSearchText != value)
                {
                    _personSearchText = value;
                    // PersonsFilteredBySearch and PersonsFilter both derive from this text, so
                    // both are re-raised before the lists are rebuilt.
                    RaisePropertyChanged("PersonSearchText");
                    RaisePropertyChanged("PersonsFilteredBySearch");
                    RaisePropertyChanged("PersonsFilter");
                    RefreshPersonsLists();
                }
            }
        }
        public int SelectedGroupIndex // With SelectedFilters, the person could be in multiple groups, allow to pick them
        {
            get => _selectedGroupIndex;
            set
            {
                if (_selectedGroupIndex != value)
                {
                    _selectedGroupIndex = value;
                    // FilterSelectedFieldServiceGroup is derived from this index, and
                    // PersonsFilter from that group, so all three are re-raised.
                    RaisePropertyChanged("SelectedGroupIndex");
                    RaisePropertyChanged("FilterSelectedFieldServiceGroup");
                    RaisePropertyChanged("PersonsFilter");
                    RefreshPersonsLists();
                }
            }
        }
        public FieldServiceGroup FilterSelectedFieldServiceGroup
        {
            get
            {
                // Falls back to a new group with ID 0 when the index is out of range. The filters
                // then keep only persons whose FieldServiceGroupID is 0, whereas a list entry with
                // ID -1 keeps everyone.
                if (JWSchedulerDataObject.FieldServiceGroupsListWithAll.ElementAtOrDefault(SelectedGroupIndex) != null)
                    return JWSchedulerDataObject.FieldServiceGroupsListWithAll[SelectedGroupIndex];
                else
                    return new FieldServiceGroup { ID = 0 };
            }
        }
        public List<Person> PersonsFilteredBySearch // Apply the person name search filter
        {
            get
            {
                if (PersonSearchText != "")
                {
                    // Case-insensitive substring test using ToUpper on display name, first name
                    // and last name. A person who matches any one of the three is kept.
                    return JWSchedulerDataObject.PersonsListHere.Where(x => 
                        x.DisplayName.ToUpper().Contains(PersonSearchText.ToUpper()) 
                        || x.FirstName.ToUpper().Contains(PersonSearchText.ToUpper())
                        || x.LastName.ToUpper().Contains(PersonSearchText.ToUpper())
                    ).ToList();
                }
                else
                {
                    // Empty search text returns PersonsListHere with no name filter.
                    return JWSchedulerDataObject.PersonsListHere;
                }
            }
        }
        public List<Person> PersonsFilter // Apply person filters
        {
            get
            {
                // Every case except 36 and 37 starts from the search result and keeps persons in
                // FilterSelectedFieldServiceGroup, or everyone when that group's ID is -1. Values
                // with no case, such as 10, 11, 33, 34 or any negative number, fall to default and
                // yield an empty list, which leaves PersonsNotInGroup empty.
                switch (SelectedFilter)
                {
                    default:
                        return new List<Person>();

                    // Cases 0 and 1 apply only the search and group tests, with no test on
                    // privilege or activity.
                    case 0: // Rank/privilege:
                        return PersonsFilteredBySearch.Where(x => (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 1:
                        return PersonsFilteredBySearch.Where(x => (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 2: // Active:
                        // Active excludes disfellowshipped persons and those whose Privilege is
                        // No.
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Active && x.Privilege != Privilege.No && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 3: // Active, not regular:
                        // Same as case 2, plus Regular must be false.
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Active && x.Privilege != Privilege.No && x.Regular == false && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 4: // Inactive
                        // Inactive has no disfellowshipped test, unlike the cases around it, but
                        // it still drops Privilege No.
                        return PersonsFilteredBySearch.Where(x => !x.Active && x.Privilege != Privilege.No && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 5: // Publishers
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Privilege == Privilege.P && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 6: // Unbaptized publishers
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Privilege == Privilege.UBP  && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 7: // No privilege
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Privilege == Privilege.No && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 8: // Elders
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Privilege == Privilege.E && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 9: // Ministerial servants
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Privilege == Privilege.MS && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 12: // Males:
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Gender == Gender.Male && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 13: // Females:
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.Gender == Gender.Female && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 14: // All active pioneers:
                        // A person counts as a pioneer by status, or by any publisher report with
                        // AP set for the current local month and year. Reports are matched on the
                        // person's PersonID field, not ID.
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped
                                && (x.PioneerStatus == PioneerStatusTypes.SpecialPioneer || x.PioneerStatus == PioneerStatusTypes.RegularPioneer || x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer
                                    || JWSchedulerDataObject.PublisherReports.ToList().Any(y => y.PersonID == x.PersonID && y.Date.Month == DateTime.Now.Month && y.Date.Year == DateTime.Now.Year && y.AP == true))
                                && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)
                            ).ToList();
                    case 15: // Special pioneers:
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.PioneerStatus == PioneerStatusTypes.SpecialPioneer && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 16: // Regular pioneers:
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.PioneerStatus == PioneerStatusTypes.RegularPioneer && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 17: // Auxiliary pioneers:
                        // Auxiliary pioneers include persons with that status and persons whose
                        // report for the current month has AP set.
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped
                                && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)
                                && (x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || JWSchedulerDataObject.PublisherReports.ToList().Any(y => y.PersonID == x.PersonID && y.Date.Month == DateTime.Now.Month && y.Date.Year == DateTime.Now.Year && y.AP == true))
                            ).ToList();

                    case 18: // Group Overseers/Group Servants:
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant) && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 19: // Group Assistants:
                        return PersonsFilteredBySearch.Where(x => !x.Disfellowshipped && x.GroupResponsibility == GroupResponsibilities.Assistant && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 20: // Family Heads:
                        // Cases 20 to 35 each test a single boolean on the person plus the group
                        // test. None of them excludes disfellowshipped persons.
                        return PersonsFilteredBySearch.Where(x => x.FamilyHead && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 21: // Elderly (Infirm):
                        return PersonsFilteredBySearch.Where(x => x.ElderlyInfirm && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 22: // Minors:
                        return PersonsFilteredBySearch.Where(x => x.Child && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 23: // Blind Persons:
                        return PersonsFilteredBySearch.Where(x => x.Blind && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 24: // Deaf Persons:
                        return PersonsFilteredBySearch.Where(x => x.Deaf && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 25: // Tag1:
                        return PersonsFilteredBySearch.Where(x => x.CustomInformation1 && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 26: // Tag2:
                        return PersonsFilteredBySearch.Where(x => x.Anointed && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 27: // Tag3:
                        return PersonsFilteredBySearch.Where(x => x.LDCVolunteer && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 28: // Tag4:
                        return PersonsFilteredBySearch.Where(x => x.KingdomHallKey && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 29: // Tag5:
                        return PersonsFilteredBySearch.Where(x => x.CustomSpiritual1 && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 30: // Tag6:
                        return PersonsFilteredBySearch.Where(x => x.CustomSpiritual2 && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 31: // Tag7:
                        return PersonsFilteredBySearch.Where(x => x.CustomSpiritual3 && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 32: // Tag8:
                        return PersonsFilteredBySearch.Where(x => x.CustomSpiritual4 && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 35: // Does not report here:
                        return PersonsFilteredBySearch.Where(x => x.DoesNotReportHere && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();

                    case 36: // DF & R Report:
                        // Cases 36 and 37 read the full Persons list instead of PersonsListHere,
                        // ignore both the search text and the filter group, and sort by
                        // FullNameReverse. Case 36 leaves out moved persons; case 37 keeps every
                        // moved person, disfellowshipped or not.
                        return JWSchedulerDataObject.Persons.Where(x => x.Disfellowshipped && !x.Moved).OrderBy(x => x.FullNameReverse).ToList();
                    case 37: // Moved Report:
                        return JWSchedulerDataObject.Persons.Where(x => x.Moved).OrderBy(x => x.FullNameReverse).ToList();
                }
            }
        }
        #endregion
        #endregion


        #region Commands
        // RelayCommand (from MicroMvvm) which has a function to execute when the UI View button is
        // pressed and a function to call to determine if the button should be enabled or disabled.
        public ICommand NewGroupOrFamily
        {
            get
            {
                // A new RelayCommand is created on each read of the property, with
                // CanNewGroupOrFamilyExecute as its enabled check.
                return new RelayCommand(NewGroupOrFamilyExecute, CanNewGroupOrFamilyExecute);
            }
        }
        private bool CanNewGroupOrFamilyExecute()
        {
            // Creating requires a program status other than Undefined and Edit access to
            // congregation groups.
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit; // Based on program status and user access
        }
        private void NewGroupOrFamilyExecute() // When button is pressed
        {
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups)
            {
                // The new entity gets the next ID from the data object and a placeholder name made
                // of ProgramUI.Name in angle brackets. It is assigned to the selection before it
                // is added, so the setter's refresh runs first; the add call then stores it.
                SelectedFieldServiceGroup = new FieldServiceGroup { ID = JWSchedulerDataObject.FieldServiceGroupsNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">" };
                JWSchedulerDataObject.AddUpdateFieldServiceGroup(SelectedFieldServiceGroup, false);
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups)
            {
                SelectedOtherGroup = new OtherGroup { ID = JWSchedulerDataObject.OtherGroupsNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">" };
                JWSchedulerDataObject.AddUpdateOtherGroup(SelectedOtherGroup, false);
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
            {
                SelectedFamily = new Family { ID = JWSchedulerDataObject.FamiliesNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">" };
                JWSchedulerDataObject.AddUpdateFamily(SelectedFamily, false);
            }

            // Names are rebuilt so the new placeholder appears in the picker.
            SetGroupNames();

            // FindIndex returns the first position holding the placeholder name, or -1 if there is
            // none. Setting SelectedGroupOrFamilyIndex runs SetGroupOrFamily, which selects the
            // entity at that position.
            SelectedGroupOrFamilyIndex = GroupNames.ToList().FindIndex(x => x == "<" + JWSchedulerDataObject.ProgramUI.Name + ">");
        }

        public ICommand DeleteGroupOrFamily
        {
            get
            {
                return new RelayCommand(DeleteGroupOrFamilyExecute, CanDeleteGroupOrFamilyExecute);
            }
        }
        private bool CanDeleteGroupOrFamilyExecute()
        {
            // Deleting is blocked for the default field service group (ID 0) and the default
            // family (ID -1), the IDs members are reset to when their group or family is deleted.
            // Any selected other group can be deleted.
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit
                && ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.ID != 0)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null && SelectedFamily.ID != -1));
        }
        private void DeleteGroupOrFamilyExecute()
        {
            // Only a true result from the permanent-delete warning deletes anything.
            bool? result = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();

            if (result == true)
            {
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups)
                {
                    // Members are moved to field service group 0 before the group is removed, so
                    // none of them keeps the removed group's ID.
                    foreach (var person in JWSchedulerDataObject.Persons.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID))
                        person.FieldServiceGroupID = 0;

                    JWSchedulerDataObject.RemoveFieldServiceGroup(SelectedFieldServiceGroup.ID, false);
                    SelectedFieldServiceGroup = null;
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups)
                {
                    // Other groups hold their member IDs themselves, so no person needs updating
                    // before removal.
                    JWSchedulerDataObject.RemoveOtherGroup(SelectedOtherGroup.ID, false);
                    SelectedOtherGroup = null;
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
                {
                    // Family members get FamilyID -1 and lose the family-head flag, as in the
                    // other family removal paths.
                    foreach (var person in JWSchedulerDataObject.Persons.Where(x => x.FamilyID == SelectedFamily.ID))
                    {
                        person.FamilyID = -1;
                        person.FamilyHead = false;
                    }

                    JWSchedulerDataObject.RemoveFamily(SelectedFamily.ID, false);
                    SelectedFamily = null;
                }
                
                // -1 clears the picker selection, and SetGroupOrFamily finds no entity there.
                SelectedGroupOrFamilyIndex = -1;
            }

            // Runs whether or not the dialog was confirmed, refreshing the picker names from the
            // data object.
            SetGroupNames();
        }

        public ICommand OpenLanguageGroupInformation
        {
            get
            {
                return new RelayCommand(OpenLanguageGroupInformationExecute, CanOpenLanguageGroupInformationExecute);
            }
        }
        private bool CanOpenLanguageGroupInformationExecute()
        {
            // Needs a selected other group whose ID is not 0. Unlike creating and deleting, no
            // edit access is checked.
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Undefined && SelectedOtherGroup != null && SelectedOtherGroup.ID != 0;
        }
        private void OpenLanguageGroupInformationExecute()
        {
            // The dialog uses this view model as its DataContext, so its bindings read and edit
            // the same selected group.
            new LanguageGroupInformationView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
        }

        public ICommand AddPersonToGroup
        {
            get
            {
                return new RelayCommand(AddPersonToGroupExecute, CanAddPersonToGroupExecute);
            }
        }
        private bool CanAddPersonToGroupExecute()
        {
            // Enabled only when some person in PersonsNotInGroup has IsSelected set and the
            // current type has a selection.
            return PersonsNotInGroup.Any(x => x.IsSelected) // Only move if the item is actually selected
                && ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null));
        }
        private void AddPersonToGroupExecute()
        {
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
            {
                foreach (var person in PersonsNotInGroup.Where(x => x.IsSelected == true))
                {
                    // A person holds one FieldServiceGroupID, so assigning it moves each checked
                    // person out of any earlier field service group.
                    person.FieldServiceGroupID = SelectedFieldServiceGroup.ID;
                }

                // For each congregation event of this group whose start date is today or later
                // (local date), a Change entry is added to the app data. Its description joins the
                // group name and event name, and it carries the group ID.
                foreach(var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                {
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedFieldServiceGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.FieldServiceGroupID });
                }
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
            {
                foreach (var person in PersonsNotInGroup.Where(x => x.IsSelected == true))
                {
                    // Other groups keep membership as a list of person IDs on the group, so
                    // AddPerson is called and the person itself is not changed.
                    SelectedOtherGroup.AddPerson(person.ID);
                }

                foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.OtherGroupID == SelectedOtherGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                {
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedOtherGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.OtherGroupID });
                }
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
            {
                foreach (var person in PersonsNotInGroup.Where(x => x.IsSelected == true))
                {
                    // Families only get FamilyID set. No app data entries are written for
                    // families, and FamilyHead is left as it was.
                    person.FamilyID = SelectedFamily.ID;
                }
            }

            // Rebuilding also clears every IsSelected flag, so the next add starts with nothing
            // checked.
            RefreshPersonsLists();
        }

        public ICommand AddAllPersonsToGroup
        {
            get
            {
                return new RelayCommand(AddAllPersonsToGroupExecute, CanAddAllPersonsToGroupExecute);
            }
        }
        private bool CanAddAllPersonsToGroupExecute()
        {
            // Enabled when PersonsNotInGroup has any entry, checked or not.
            return PersonsNotInGroup.Count > 0
                && ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null));
        }
        private void AddAllPersonsToGroupExecute()
        {
            bool? result = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();

            if (result == true)
            {
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                {
                    // All means everyone currently listed in PersonsNotInGroup, which is already
                    // narrowed by search, person filter, filter group and ShowActiveOnly. Persons
                    // hidden by those filters are not added.
                    foreach (var person in PersonsNotInGroup)
                    {
                        person.FieldServiceGroupID = SelectedFieldServiceGroup.ID;
                    }

                    foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedFieldServiceGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.FieldServiceGroupID });
                    }
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                {
                    foreach (var person in PersonsNotInGroup)
                    {
                        SelectedOtherGroup.AddPerson(person.ID);
                    }

                    // Event change entries are written the same way as for a single add, keyed on
                    // OtherGroupID.
                    foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.OtherGroupID == SelectedOtherGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedOtherGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.OtherGroupID });
                    }
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
                {
                    foreach (var person in PersonsNotInGroup)
                    {
                        person.FamilyID = SelectedFamily.ID;
                    }
                }

                RefreshPersonsLists();
            }
        }

        public ICommand RemovePersonFromGroup
        {
            get
            {
                return new RelayCommand(RemovePersonFromGroupExecute, CanRemovePersonFromGroupExecute);
            }
        }
        private bool CanRemovePersonFromGroupExecute()
        {
            // Enabled by SelectedPerson, while the execute step acts on the persons in
            // PersonsInGroup whose IsSelected is set.
            return SelectedPerson != null
                && ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null));
        }
        private void RemovePersonFromGroupExecute()
        {
            bool? result = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();

            if (result == true)
            {
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                {
                    foreach (var person in PersonsInGroup.Where(x => x.IsSelected == true))
                    {
                        // 0 returns each checked member to the default field service group.
                        person.FieldServiceGroupID = 0;
                    }

                    foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedFieldServiceGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.FieldServiceGroupID });
                    }
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                {
                    foreach (var person in PersonsInGroup.Where(x => x.IsSelected == true))
                    {
                        // A removed captain also has CaptainID cleared, so the group doesn't keep
                        // a captain who is no longer a member.
                        if (SelectedOtherGroup.CaptainID == person.ID)
                            SelectedOtherGroup.CaptainID = "";

                        SelectedOtherGroup.RemovePerson(person.ID);
                    }

                    foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.OtherGroupID == SelectedOtherGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedOtherGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.OtherGroupID });
                    }
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
                {
                    foreach (var person in PersonsInGroup.Where(x => x.IsSelected == true))
                    {
                        // Removed family members also lose the family-head flag, so no person
                        // outside a family is marked head.
                        person.FamilyID = -1;
                        person.FamilyHead = false;
                    }
                }

                RefreshPersonsLists();
            }
        }

        public ICommand RemoveAllPersonsFromGroup
        {
            get
            {
                return new RelayCommand(RemoveAllPersonsFromGroupExecute, CanRemoveAllPersonsFromGroupExecute);
            }
        }
        private bool CanRemoveAllPersonsFromGroupExecute()
        {
            // Enabled when the displayed PersonsInGroup is not empty.
            return PersonsInGroup.Count > 0
                && ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                    || (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null));
        }
        private void RemoveAllPersonsFromGroupExecute()
        {
            bool? result = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();

            if (result == true)
            {
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                {
                    // Only persons shown in PersonsInGroup are moved to group 0. Members hidden by
                    // ShowActiveOnly keep this group's ID.
                    foreach (var person in PersonsInGroup)
                    {
                        person.FieldServiceGroupID = 0;
                    }

                    foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedFieldServiceGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.FieldServiceGroupID });
                    }
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                {
                    // Other groups are emptied from the group's own ID list, not the displayed
                    // one, so members hidden by ShowActiveOnly are removed too. ToList copies the
                    // IDs before RemovePerson runs on each, and the captain is cleared first.
                    SelectedOtherGroup.CaptainID = "";
                    foreach (var person in SelectedOtherGroup.PersonsInGroup.ToList())
                    {
                        SelectedOtherGroup.RemovePerson(person);
                    }

                    foreach (var congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.OtherGroupID == SelectedOtherGroup.ID && x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedOtherGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.OtherGroupID });
                    }
                }
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
                {
                    // PersonsInGroup for a family is not filtered by activity, so every member
                    // whose FamilyID matched is reset.
                    foreach (var person in PersonsInGroup)
                    {
                        person.FamilyID = -1;
                        person.FamilyHead = false;
                    }
                }

                RefreshPersonsLists();
            }
        }

        public ICommand CheckGroupOverseerServant
        {
            get
            {
                return new RelayCommand(CheckGroupOverseerServantExecute, CanCheckGroupOverseerServantExecute);
            }
        }
        private bool CanCheckGroupOverseerServantExecute()
        {
            // Needs a selected person whose field service group ID is above 0, which excludes the
            // default group 0.
            return SelectedPerson != null && SelectedPerson.FieldServiceGroupID > 0;
        }
        private void CheckGroupOverseerServantExecute()
        {
            // Looks in PersonsListActive for another member of the same group who is an overseer
            // or servant. The selected person's responsibility isn't changed here; only a warning
            // naming the other person is shown.
            var foundPerson = JWSchedulerDataObject.PersonsListActive.FirstOrDefault(x => x.FieldServiceGroupID == SelectedPerson.FieldServiceGroupID && x.ID != SelectedPerson.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

            if (foundPerson != null)
            {
                new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningGroupAlreadyHasOverseer + " (" + foundPerson.DisplayName + ")")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
            }
        }

        public ICommand CheckGroupAssistant
        {
            get
            {
                return new RelayCommand(CheckGroupAssistantExecute, CanCheckGroupAssistantExecute);
            }
        }
        private bool CanCheckGroupAssistantExecute()
        {
            return SelectedPerson != null && SelectedPerson.FieldServiceGroupID > 0;
        }
        private void CheckGroupAssistantExecute()
        {
            // Same check as for overseers, this time for another assistant in the same group.
            var foundPerson = JWSchedulerDataObject.PersonsListActive.FirstOrDefault(x => x.FieldServiceGroupID == SelectedPerson.FieldServiceGroupID && x.ID != SelectedPerson.ID && x.GroupResponsibility == GroupResponsibilities.Assistant);

            if (foundPerson != null)
            {
                new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningGroupAlreadyHasAssistant + " (" + foundPerson.DisplayName + ")")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();
            }
        }

        public ICommand SetFamilyHead
        {
            get
            {
                return new RelayCommand(SetFamilyHeadExecute, CanSetFamilyHeadExecute);
            }
        }
        private bool CanSetFamilyHeadExecute()
        {
            // Needs both a selected family and a selected person.
            return SelectedFamily != null && SelectedPerson != null;
        }
        private void SetFamilyHeadExecute()
        {
            if (SelectedPerson.FamilyHead == true)
            {
                // When the selected person's FamilyHead is true, another head of the same family
                // in PersonsListHere causes this person's flag to be reset and a warning with the
                // other head's name to be shown. With no other head, the flag stays set.
                var foundPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.ID != SelectedPerson.ID && x.FamilyHead == true && x.FamilyID == SelectedFamily.ID);

                if (foundPerson != null)
                {
                    SelectedPerson.FamilyHead = false;

                    new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningFamilyAlreadyHasFamilyHead + " (" + foundPerson.DisplayName + ")")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }
            }
            else
            {
                // When FamilyHead is false, the user is asked whether to also remove the family.
                // Confirming dissolves it; any other result changes nothing.
                bool? result = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AlsoRemoveFamily, "")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                }.ShowDialog();

                if (result == true)
                {
                    // The family ID is copied first because the loop sets every member's FamilyID
                    // to -1, the selected person's included. Reading SelectedPerson.FamilyID
                    // afterwards would give -1.
                    var familyID = SelectedPerson.FamilyID;
                    // The full Persons list is searched here, and each matching person gets
                    // FamilyID -1 and loses the family-head flag.
                    foreach (var person in JWSchedulerDataObject.Persons.Where(x => x.FamilyID == familyID))
                    {
                        person.FamilyID = -1;
                        person.FamilyHead = false;
                    }

                    JWSchedulerDataObject.RemoveFamily(familyID, false);
                    // Clearing SelectedFamily empties PersonsInGroup through its setter, and
                    // GroupNames is then rebuilt without the removed family.
                    SelectedFamily = null;
                    SetGroupNames();
                }
            }
        }

        #endregion
    }
}
