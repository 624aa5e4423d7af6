using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.GroupsAndFamilies;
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
    /// <summary>
    /// The ViewModel class for CongregationGroupsView.xaml.
    /// </summary>
    class CongregationGroupsViewModel : ObservableObject
    {
        /// <summary>
        /// CongregationGroupsViewModel Constructor.
        /// </summary>
        /// <param name="jwSchedulerDataObject">The main data object.</param>
        public CongregationGroupsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            // Populates list of group names (at start).
            SetGroupNames();
        }

        /// <summary>
        /// The main data object.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; set; }

        private int _selectedGroupTypeIndex;
        /// <summary>
        /// Gets or sets the index of the selected group type (0: field service group, 1: other group or 2: family).
        /// </summary>
        public int SelectedGroupTypeIndex
        {
            get { return _selectedGroupTypeIndex; }
            set
            {
                if (_selectedGroupTypeIndex != value)
                {
                    _selectedGroupTypeIndex = value;

                    RaisePropertyChanged("SelectedGroupTypeIndex");

                    // Populates group names.
                    SetGroupNames();

                    // Clears selected group.
                    ClearSelected();

                    // The button text differs for families, so it depends on the group type.
                    RaisePropertyChanged("MembersNotInGroupFamilyText");
                }
            }
        }

        private ObservableCollection<string> _groupNames = new ObservableCollection<string>();
        /// <summary>
        /// Gets or sets the list of names of FieldServiceGroups or OtherGroups or Families.
        /// </summary>
        public ObservableCollection<string> GroupNames
        {
            get { return _groupNames; }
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
        /// Populates list of group names.
        /// </summary>
        private void SetGroupNames()
        {
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups)
            {
                // The list is replaced with a new collection rather than updated in place, so the
                // view rebinds through the GroupNames change notification.
                GroupNames = new ObservableCollection<string>(JWSchedulerDataObject.FieldServiceGroupsList.Select(x => x.Name));
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
            {
                GroupNames = new ObservableCollection<string>(JWSchedulerDataObject.FamiliesList.Select(x => x.Name));
            }
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups)
            {
                // Other groups are sorted by name here while field service groups and families
                // keep their list order; SetGroupOrFamily must apply the same ordering or the
                // selected index points at the wrong group.
                GroupNames = new ObservableCollection<string>(JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).Select(x => x.Name));
            }
        }

        /// <summary>
        /// Clears the selected group.
        /// </summary>
        private void ClearSelected()
        {
            SelectedFieldServiceGroup = null;
            SelectedFamily = null;
            SelectedOtherGroup = null;
        }

        /// <summary>
        /// -1 means no group or family is selected.
        /// </summary>
        private int _selectedGroupOrFamilyIndex = -1;
        /// <summary>
        /// Gets or sets the index of the selected group or family.
        /// </summary>
        public int SelectedGroupOrFamilyIndex
        {
            get { return _selectedGroupOrFamilyIndex; }
            set
            {
                if (_selectedGroupOrFamilyIndex != value)
                {
                    _selectedGroupOrFamilyIndex = value;

                    RaisePropertyChanged("SelectedGroupOrFamilyIndex");

                    // Sets the selected group or family.
                    SetGroupOrFamily();
                }
            }
        }

        private FieldServiceGroup _selectedFieldServiceGroup;
        /// <summary>
        /// Gets or sets the selected FieldServiceGroup.
        /// </summary>
        public FieldServiceGroup SelectedFieldServiceGroup
        {
            get { return _selectedFieldServiceGroup; }
            set
            {
                if (_selectedFieldServiceGroup != value)
                {
                    _selectedFieldServiceGroup = value;

                    RaisePropertyChanged("SelectedFieldServiceGroup");
                    RaisePropertyChanged("SelectedName");
                    RaisePropertyChanged("SelectedGroupID");
                    RaisePropertyChanged("IsFieldServiceGroupSelected");
                    RaisePropertyChanged("SelectedDayIndex");
                    RaisePropertyChanged("CanEditName");

                    // Refreshes the members lists.
                    RefreshMembersLists();

                    // A new group means a new members list, so the member picked from the previous
                    // list is cleared.
                    SelectedMember = null;
                }
            }
        }

        private OtherGroup _selectedOtherGroup;
        /// <summary>
        /// Gets or sets the selected OtherGroup.
        /// </summary>
        public OtherGroup SelectedOtherGroup
        {
            get { return _selectedOtherGroup; }
            set
            {
                if (_selectedOtherGroup != value)
                {
                    _selectedOtherGroup = value;

                    RaisePropertyChanged("SelectedOtherGroup");
                    RaisePropertyChanged("SelectedName");
                    RaisePropertyChanged("SelectedGroupID");
                    RaisePropertyChanged("IsOtherGroupSelected");
                    RaisePropertyChanged("CanEditName");

                    // Refreshes the members lists.
                    RefreshMembersLists();

                    SelectedMember = null;
                }
            }
        }


        private Family _selectedFamily;
        /// <summary>
        /// Gets or sets the selected Family.
        /// </summary>
        public Family SelectedFamily
        {
            get { return _selectedFamily; }
            set
            {
                if (_selectedFamily != value)
                {
                    _selectedFamily = value;

                    RaisePropertyChanged("SelectedFamily");
                    RaisePropertyChanged("SelectedName");
                    RaisePropertyChanged("SelectedGroupID");
                    RaisePropertyChanged("IsFamilySelected");
                    RaisePropertyChanged("CanEditName");

                    // Refreshes the members lists.
                    RefreshMembersLists();

                    SelectedMember = null;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether a field service group has been selected.
        /// </summary>
        public bool IsFieldServiceGroupSelected
        {
            get { return SelectedFieldServiceGroup != null; }
        }

        /// <summary>
        /// Gets a value indicating whether a other group has been selected.
        /// </summary>
        public bool IsOtherGroupSelected
        {
            get { return SelectedOtherGroup != null; }
        }

        /// <summary>
        /// Gets a value indicating whether a family has been selected.
        /// </summary>
        public bool IsFamilySelected
        {
            get { return SelectedFamily != null; }
        }

        /// <summary>
        /// Gets a value indicating whether name can be edited (FieldServiceGroup ID not equal to 0, Family ID not equal to -1, OtherGroup selected).
        /// </summary>
        public bool CanEditName
        {
            get
            {
                // Field service group ID 0 and family ID -1 are the "none" entries that members
                // are reset to; these cannot be renamed or deleted.
                if (SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.ID != 0)
                {
                    return true;
                }

                if (SelectedFamily != null && SelectedFamily.ID != -1)
                {
                    return true;
                }

                return SelectedOtherGroup != null;
            }
        }

        /// <summary>
        /// Gets or sets the name of the selected group or family.
        /// </summary>
        public string SelectedName
        {
            get
            {
                if (SelectedFieldServiceGroup != null)
                {
                    return SelectedFieldServiceGroup.Name;
                }
                else if (SelectedOtherGroup != null)
                {
                    return SelectedOtherGroup.Name;
                }
                else if (SelectedFamily != null)
                {
                    return SelectedFamily.Name;
                }

                // With nothing selected the name is empty, and the setter then does nothing.
                return "";
            }
            set
            {
                if (SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.Name != value)
                {
                    SelectedFieldServiceGroup.Name = value;
                    RaisePropertyChanged("SelectedName");
                    // GroupNames is rebuilt after a rename so the list shows the new name and
                    // keeps name-sorted other groups in order.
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

        /// <summary>
        /// Gets the ID of the selected group or family.
        /// </summary>
        public int SelectedGroupID
        {
            get
            {
                if (SelectedFieldServiceGroup != null)
                {
                    return SelectedFieldServiceGroup.ID;
                }
                else if (SelectedOtherGroup != null)
                {
                    return SelectedOtherGroup.ID;
                }
                else if (SelectedFamily != null)
                {
                    return SelectedFamily.ID;
                }

                // Returns 0 when nothing is selected; this is the same value as the "no group"
                // field service group ID.
                return 0;
            }
        }

        /// <summary>
        /// Gets the text for Members Not In Group/Family buttons.
        /// </summary>
        public string MembersNotInGroupFamilyText
        {
            // Index 2 is families; the other types share the group text.
            get { return SelectedGroupTypeIndex == (int)GroupTypes.Families ? JWSchedulerDataObject.ProgramUI.MembersNotInFamily : JWSchedulerDataObject.ProgramUI.MembersNotInGroup; }
        }

        /// <summary>
        /// Sets the selected group or family.
        /// </summary>
        private void SetGroupOrFamily()
        {
            // FieldServiceGroup.
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && JWSchedulerDataObject.FieldServiceGroupsList.ElementAtOrDefault(SelectedGroupOrFamilyIndex) != null)
            {
                // ElementAtOrDefault above guards the index, so -1 or an out-of-range index leaves
                // the current selection unchanged.
                SelectedFieldServiceGroup = JWSchedulerDataObject.FieldServiceGroupsList[SelectedGroupOrFamilyIndex];
                SelectedOtherGroup = null;
                SelectedFamily = null;
            }
            // OtherGroup.
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).ElementAtOrDefault(SelectedGroupOrFamilyIndex) != null)
            {
                // Other groups are shown sorted by name, so the index must be resolved against the
                // same OrderBy used in SetGroupNames, not against OtherGroups' own order.
                SelectedOtherGroup = JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name).ElementAt(SelectedGroupOrFamilyIndex);

                SelectedFieldServiceGroup = null;
                SelectedFamily = null;
            }
            // Family.
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && JWSchedulerDataObject.FamiliesList.ElementAtOrDefault(SelectedGroupOrFamilyIndex) != null)
            {
                SelectedFamily = JWSchedulerDataObject.FamiliesList[SelectedGroupOrFamilyIndex];

                SelectedFieldServiceGroup = null;
                SelectedOtherGroup = null;
            }
        }

        /// <summary>
        /// Gets or sets the field service day of the selected field service group.
        /// </summary>
        public int SelectedDayIndex
        {
            get
            {
                if (SelectedFieldServiceGroup == null)
                {
                    return 0;
                }

                // The int value follows DayOfWeek numbering, with Sunday as 0.
                return (int)SelectedFieldServiceGroup.FieldServiceDay;
            }
            set
            {
                // Writing the day has no effect unless a field service group is selected.
                if (SelectedFieldServiceGroup != null && (int)SelectedFieldServiceGroup.FieldServiceDay != value)
                {
                    SelectedFieldServiceGroup.FieldServiceDay = (DayOfWeek)value;
                    RaisePropertyChanged("SelectedDayIndex");
                }
            }
        }

        private Member _selectedMember;
        /// <summary>
        /// Gets or sets the selected member in group.
        /// </summary>
        public Member SelectedMember
        {
            get { return _selectedMember; }
            set
            {
                if (_selectedMember != value)
                {
                    _selectedMember = value;

                    RaisePropertyChanged("SelectedMember");
                    RaisePropertyChanged("SelectedGroupResponsibility");
                    RaisePropertyChanged("IsCaptain");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected members responsibility in the group.
        /// </summary>
        public GroupResponsibilities SelectedGroupResponsibility
        {
            get
            {
                if (SelectedMember != null)
                {
                    return SelectedMember.GroupResponsibility;
                }

                return GroupResponsibilities.NA;
            }
            set
            {
                if (SelectedMember != null && SelectedMember.GroupResponsibility != value)
                {
                    // Changing a member's responsibility moves them within the leaders-first
                    // order, so both lists are rebuilt.
                    SelectedMember.GroupResponsibility = value;

                    RaisePropertyChanged("SelectedGroupResponsibility");

                    // Refreshes the members lists.
                    RefreshMembersLists();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected member is captain of the group.
        /// </summary>
        public bool IsCaptain
        {
            get { return SelectedOtherGroup != null && SelectedMember != null && SelectedOtherGroup.CaptainID == SelectedMember.ID; }
            set
            {
                if (SelectedOtherGroup != null && SelectedMember != null)
                {
                    // Checks if member is not captain.
                    if (value == true && SelectedOtherGroup.CaptainID != SelectedMember.ID)
                    {
                        SelectedOtherGroup.CaptainID = SelectedMember.ID;

                        RaisePropertyChanged("IsCaptain");

                        // Refreshes the members lists.
                        RefreshMembersLists();
                    }
                    // Checks if member is captain.
                    else if (value == false)
                    {
                        // An empty CaptainID means the group has no captain. Setting false clears
                        // the captain even when the selected member was not the captain.
                        SelectedOtherGroup.CaptainID = "";

                        RaisePropertyChanged("IsCaptain");

                        // Refreshes the members lists.
                        RefreshMembersLists();
                    }
                }
            }
        }

        private bool _showActiveOnly = true;
        /// <summary>
        /// Gets or sets a value indicating whether to show active only.
        /// </summary>
        public bool ShowActiveOnly
        {
            get { return _showActiveOnly; }
            set
            {
                if (_showActiveOnly != value)
                {
                    _showActiveOnly = value;
                    RaisePropertyChanged("ShowActiveOnly");

                    // Refreshes the members lists.
                    RefreshMembersLists();
                }
            }
        }

        private ObservableCollection<Member> _membersInGroup = new ObservableCollection<Member>();
        /// <summary>
        /// Gets or sets the list of members in group/family.
        /// </summary>
        public ObservableCollection<Member> MembersInGroup
        {
            get { return _membersInGroup; }
            set
            {
                if (_membersInGroup != value)
                {
                    _membersInGroup = value;
                    RaisePropertyChanged("MembersInGroup");
                }
            }
        }

        private ObservableCollection<Member> _membersNotInGroup = new ObservableCollection<Member>();
        /// <summary>
        /// Gets or sets the list of members not in group/family.
        /// </summary>
        public ObservableCollection<Member> MembersNotInGroup
        {
            get { return _membersNotInGroup; }
            set
            {
                if (_membersNotInGroup != value)
                {
                    _membersNotInGroup = value;
                    RaisePropertyChanged("MembersNotInGroup");
                }
            }
        }

        private int _selectedFilter;
        /// <summary>
        /// Gets or sets the index of the selected filter for members not in group/family.
        /// </summary>
        public int SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                if (_selectedFilter != value)
                {
                    _selectedFilter = value;

                    RaisePropertyChanged("SelectedFilter");
                    RaisePropertyChanged("MembersFilter");

                    // Refreshes the members lists.
                    RefreshMembersLists();
                }
            }
        }

        private string _memberSearchText = "";
        /// <summary>
        /// Gets or sets the member search text.
        /// </summary>
        public string MemberSearchText
        {
            get { return _memberSearchText; }
            set
            {
                if (_memberSearchText != value)
                {
                    _memberSearchText = value;

                    RaisePropertyChanged("MemberSearchText");
                    RaisePropertyChanged("MembersFilteredBySearch");
                    RaisePropertyChanged("MembersFilter");

                    // Refreshes the members lists.
                    RefreshMembersLists();
                }
            }
        }

        private int _selectedGroupIndex;
        /// <summary>
        /// Gets or sets the index of the selected group for members not in group/family.
        /// </summary>
        public int SelectedGroupIndex
        {
            get { return _selectedGroupIndex; }
            set
            {
                if (_selectedGroupIndex != value)
                {
                    _selectedGroupIndex = value;

                    RaisePropertyChanged("SelectedGroupIndex");
                    RaisePropertyChanged("FilterSelectedFieldServiceGroup");
                    RaisePropertyChanged("MembersFilter");

                    // Refreshes the members lists.
                    RefreshMembersLists();
                }
            }
        }

        /// <summary>
        /// Gets the reference of the FieldServiceGroup selected for filter.
        /// </summary>
        public FieldServiceGroup FilterSelectedFieldServiceGroup
        {
            get
            {
                // Falls back to a new group with ID 0 when the index is out of range, so callers
                // always get an object and never null.
                return JWSchedulerDataObject.FieldServiceGroupsListWithAll.ElementAtOrDefault(SelectedGroupIndex) ?? new FieldServiceGroup() { ID = 0 };
            }
        }

        /// <summary>
        /// Gets the list of member objects filtered by members search.
        /// </summary>
        public List<Member> MembersFilteredBySearch
        {
            get
            {
                // Checks if search text is not empty.
                if (MemberSearchText != "")
                {
                    // The search is case-insensitive and matches display, first or last name as a
                    // substring. An empty search returns the full list unchanged.
                    return JWSchedulerDataObject.MembersListHere.Where(x => x.DisplayName.ToUpper().Contains(MemberSearchText.ToUpper()) || x.FirstName.ToUpper().Contains(MemberSearchText.ToUpper()) || x.LastName.ToUpper().Contains(MemberSearchText.ToUpper())).ToList();
                }

                return JWSchedulerDataObject.MembersListHere;
            }
        }

        /// <summary>
        /// Gets the list of members filtered by the selected filter or search text.
        /// </summary>
        public List<Member> MembersFilter
        {
            get
            {
                switch (SelectedFilter)
                {
                    case 0: // All
                        // A filter group ID of -1 means "all groups".
                        // FilterSelectedFieldServiceGroup falls back to ID 0 when the index is out
                        // of range, which matches only members with no group.
                        return MembersFilteredBySearch.Where(x => x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1).ToList();
                    case 1: // All (Active)
                        return MembersFilteredBySearch.Where(x => x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1).ToList();
                    case 2: // Can Assign
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Active == true && x.Privilege != Privilege.No && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 3: // Can Assign (Regular)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Active == true && x.Privilege != Privilege.No && x.Regular == false && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 4: // Inactive (Privileges)
                        return MembersFilteredBySearch.Where(x => x.Active == false && x.Privilege != Privilege.No && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 5: // CLM Students
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.CLMStudent == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 6: // Elders (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Privilege == Privilege.E && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 7: // Ministerial Servants (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Privilege == Privilege.MS && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 8: // No Privileges (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Privilege == Privilege.BP && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 9: // Unbaptised Publishers (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Privilege == Privilege.UBP && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 10: // Privilege: No (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Privilege == Privilege.No && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 12: // Brothers (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Gender == Gender.Male && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 13: // Sisters (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.Gender == Gender.Female && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 14: // Pioneers (Active)
                        // A member also counts as a pioneer when they have an AP report for the
                        // current calendar month.
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && (x.PioneerStatus == PioneerStatusTypes.SpecialPioneer || x.PioneerStatus == PioneerStatusTypes.RegularPioneer || x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || JWSchedulerDataObject.PublisherReports.ToList().Any(y => y.MemberID == x.MemberID && y.Date.Month == DateTime.Now.Month && y.Date.Year == DateTime.Now.Year && y.AP == true)) && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 15: // Special Pioneers (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.PioneerStatus == PioneerStatusTypes.SpecialPioneer && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 16: // Regular Pioneers (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.PioneerStatus == PioneerStatusTypes.RegularPioneer && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 17: // Auxiliary Pioneers (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1) && (x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || JWSchedulerDataObject.PublisherReports.ToList().Any(y => y.MemberID == x.MemberID && y.Date.Month == DateTime.Now.Month && y.Date.Year == DateTime.Now.Year && y.AP == true))).ToList();
                    case 18: // Group Overseer & Servant (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant) && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 19: // Group Assistant (Active)
                        return MembersFilteredBySearch.Where(x => x.Disfellowshipped == false && x.GroupResponsibility == GroupResponsibilities.Assistant && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 20: // Family Heads
                        return MembersFilteredBySearch.Where(x => x.FamilyHead == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 21: // Elderly/Infirm
                        return MembersFilteredBySearch.Where(x => x.ElderlyInfirm == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 22: // Children
                        return MembersFilteredBySearch.Where(x => x.Child == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 23: // Blind
                        return MembersFilteredBySearch.Where(x => x.Blind == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 24: // Deaf
                        return MembersFilteredBySearch.Where(x => x.Deaf == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 25: // CustomInformation1
                        return MembersFilteredBySearch.Where(x => x.CustomInformation1 == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 26: // Anointed
                        return MembersFilteredBySearch.Where(x => x.Anointed == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 27: // LDC Volunteer
                        return MembersFilteredBySearch.Where(x => x.LDCVolunteer == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 28: // Kingdom Hall Key
                        return MembersFilteredBySearch.Where(x => x.KingdomHallKey == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 29: // CustomSpiritual1
                        return MembersFilteredBySearch.Where(x => x.CustomSpiritual1 == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 30: // CustomSpiritual2
                        return MembersFilteredBySearch.Where(x => x.CustomSpiritual2 == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 31: // CustomSpiritual3
                        return MembersFilteredBySearch.Where(x => x.CustomSpiritual3 == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 32: // CustomSpiritual4
                        return MembersFilteredBySearch.Where(x => x.CustomSpiritual4 == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 33: // Does not report here
                        return MembersFilteredBySearch.Where(x => x.DoesNotReportHere == true && (x.FieldServiceGroupID == FilterSelectedFieldServiceGroup.ID || FilterSelectedFieldServiceGroup.ID == -1)).ToList();
                    case 34: // Disfellowshipped
                        // Disfellowshipped and moved members come from the full Members list and
                        // ignore both search text and the group filter, unlike every other case.
                        return JWSchedulerDataObject.Members.Where(x => x.Disfellowshipped == true && x.Moved == false).OrderBy(x => x.FullNameReverse).ToList();
                    case 35: // Moved
                        return JWSchedulerDataObject.Members.Where(x => x.Moved == true).OrderBy(x => x.FullNameReverse).ToList();
                    default:
                        // Index 11 has no case here, so it falls to the default and yields an
                        // empty list, as does any index out of range.
                        return new List<Member>();
                }
            }
        }

        /// <summary>
        /// Gets the observable collection of Meetings of the selected FieldServiceGroup.
        /// </summary>
        public ObservableCollection<FieldServiceMeeting> FieldServiceMeetings
        {
            get
            {
                if (SelectedFieldServiceGroup == null)
                {
                    return new ObservableCollection<FieldServiceMeeting>();
                }

                // A new collection is built on every read; the view sees changes only after a
                // FieldServiceMeetings change notification.
                return new ObservableCollection<FieldServiceMeeting>(JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.GroupID == SelectedFieldServiceGroup.ID));
            }
        }

        private FieldServiceMeeting _selectedFieldServiceMeeting;
        /// <summary>
        /// Gets or sets the selected field service meeting.
        /// </summary>
        public FieldServiceMeeting SelectedFieldServiceMeeting
        {
            get { return _selectedFieldServiceMeeting; }
            set
            {
                if (_selectedFieldServiceMeeting != value)
                {
                    _selectedFieldServiceMeeting = value;
                    RaisePropertyChanged("SelectedFieldServiceMeeting");
                    RaisePropertyChanged("IsFieldServiceMeetingSelected");
                    RaisePropertyChanged("SelectedDayOfWeek");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Field Service Meeting is selected.
        /// </summary>
        public bool IsFieldServiceMeetingSelected
        {
            get { return SelectedFieldServiceMeeting != null; }
        }

        /// <summary>
        /// Gets or sets the index of the day of the week of the selected Field Service Meeting.
        /// </summary>
        public int SelectedDayOfWeek
        {
            get
            {
                if (SelectedFieldServiceMeeting != null)
                {
                    return (int)SelectedFieldServiceMeeting.DayOfWeek;
                }

                return 0; // SUNDAY
            }
            set
            {
                if (SelectedFieldServiceMeeting != null && (int)SelectedFieldServiceMeeting.DayOfWeek != value)
                {
                    SelectedFieldServiceMeeting.DayOfWeek = (DayOfWeek)value;
                    RaisePropertyChanged("SelectedDayOfWeek");
                }
            }
        }

        /// <summary>
        /// Refreshes the members in group and not in group lists.
        /// </summary>
        private void RefreshMembersLists()
        {
            // Clears selected members.
            ClearSelectedMembers();

            // FieldServiceGroup.
            if (SelectedFieldServiceGroup != null)
            {
                // Field Service Group.
                List<Member> fieldServiceGroup = JWSchedulerDataObject.MembersListHere.Where(x => (x.Active == true || ShowActiveOnly == false) && x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && x.GroupResponsibility != GroupResponsibilities.Overseer && x.GroupResponsibility != GroupResponsibilities.Servant && x.GroupResponsibility != GroupResponsibilities.Assistant).ToList();

                // Overseers and servants come first, then assistants, then everyone else, so
                // leaders head the list. The leader parts draw from MembersListActive and ignore
                // ShowActiveOnly, while the rest honour it.
                MembersInGroup = new ObservableCollection<Member>(JWSchedulerDataObject.MembersListActive.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant)).Concat(JWSchedulerDataObject.MembersListActive.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID && x.GroupResponsibility == GroupResponsibilities.Assistant)).Concat(fieldServiceGroup));
            }
            // OtherGroup.
            else if (SelectedOtherGroup != null)
            {
                MembersInGroup = new ObservableCollection<Member>(
                    JWSchedulerDataObject.MembersListActive.Where(x => x.ID == SelectedOtherGroup.CaptainID).Concat(
                    JWSchedulerDataObject.MembersListActive.Where(x => (x.Active == true || ShowActiveOnly == false) && x.ID != SelectedOtherGroup.CaptainID && SelectedOtherGroup.MembersInGroup.Any<string>(y => y == x.ID))));
            }
            // Family.
            else if (SelectedFamily != null)
            {
                // The family head sorts first because true orders above false when descending; the
                // remaining members follow in date-of-birth order.
                MembersInGroup = new ObservableCollection<Member>(JWSchedulerDataObject.MembersListHere.Where(x => x.FamilyID == SelectedFamily.ID).OrderByDescending(x => x.FamilyHead).ThenBy(x => x.DOB));
            }
            // No Field Service Group, OtherGroup or Family selected.
            else
            {
                MembersInGroup = new ObservableCollection<Member>();
            }

            // Everything shown as not in the group is matched by ID against MembersInGroup. This
            // list is built after MembersInGroup and depends on it, so the two assignments must
            // stay in this order.
            MembersNotInGroup = new ObservableCollection<Member>(MembersFilter.Where(x => (x.Active == true || ShowActiveOnly == false) && MembersInGroup.Any(y => y.ID == x.ID) == false));
        }

        /// <summary>
        /// Clears all the selected members in the group (MembersInGroup) and not in group (MembersNotInGroup) lists.
        /// </summary>
        private void ClearSelectedMembers()
        {
            // Clears all selected members.
            foreach (Member member in JWSchedulerDataObject.MembersListHere)
            {
                member.IsSelected = false;
            }
        }

        /// <summary>
        /// Creates new group or family.
        /// </summary>
        public ICommand NewGroupOrFamily
        {
            get { return new RelayCommand(NewGroupOrFamilyExecute, CanNewGroupOrFamilyExecute); }
        }

        /// <summary>
        /// Determines whether can create new group or family.
        /// </summary>
        /// <returns>A boolean value indicating whether can create new group or family.</returns>
        private bool CanNewGroupOrFamilyExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Creates new group or family.
        /// </summary>
        private void NewGroupOrFamilyExecute()
        {
            // FieldServiceGroup.
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups)
            {
                // Creates new FieldServiceGroup.
                SelectedFieldServiceGroup = new FieldServiceGroup() { ID = JWSchedulerDataObject.FieldServiceGroupsNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">" };

                // Adds FieldServiceGroup to data object.
                JWSchedulerDataObject.AddUpdateFieldServiceGroup(SelectedFieldServiceGroup, false);
            }
            // OtherGroup.
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups)
            {
                // Creates new OtherGroup.
                SelectedOtherGroup = new OtherGroup() { ID = JWSchedulerDataObject.OtherGroupsNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">" };

                // Adds other group to data object.
                JWSchedulerDataObject.AddUpdateOtherGroup(SelectedOtherGroup, false);
            }
            // Family.
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
            {
                // Creates new Family.
                SelectedFamily = new Family() { ID = JWSchedulerDataObject.FamiliesNextID(), Name = "<" + JWSchedulerDataObject.ProgramUI.Name + ">" };

                // Adds family to data object.
                JWSchedulerDataObject.AddUpdateFamily(SelectedFamily, false);
            }

            // Updates group names.
            SetGroupNames();

            // Selects newly created group/family.
            SelectedGroupOrFamilyIndex = GroupNames.ToList().FindIndex(x => x == "<" + JWSchedulerDataObject.ProgramUI.Name + ">");
        }

        /// <summary>
        /// Deletes the selected group or family.
        /// </summary>
        public ICommand DeleteGroupOrFamily
        {
            get { return new RelayCommand(DeleteGroupOrFamilyExecute, CanDeleteGroupOrFamilyExecute); }
        }

        /// <summary>
        /// Determines whether can delete the selected group or family.
        /// </summary>
        /// <returns>A boolean value indicating whether can delete the selected group or family.</returns>
        private bool CanDeleteGroupOrFamilyExecute()
        {
            if (JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit)
            {
                if ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.ID != 0) ||
                    (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null) ||
                    (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null && SelectedFamily.ID != -1))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the selected group or family.
        /// </summary>
        private void DeleteGroupOrFamilyExecute()
        {
            CustomAreYouSure areYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (areYouSure.ShowDialog() == true)
            {
                // FieldServiceGroup.
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups)
                {
                    // Sets group to none for the members.
                    foreach (Member member in JWSchedulerDataObject.Members.Where(x => x.FieldServiceGroupID == SelectedFieldServiceGroup.ID))
                    {
                        // Members of a deleted group move to group 0 so that they never reference
                        // a group that no longer exists.
                        member.FieldServiceGroupID = 0;
                    }

                    // Removes field service group.
                    JWSchedulerDataObject.RemoveFieldServiceGroup(SelectedFieldServiceGroup.ID, false);
                    SelectedFieldServiceGroup = null;
                }
                // OtherGroup.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups)
                {
                    // Removes other group.
                    JWSchedulerDataObject.RemoveOtherGroup(SelectedOtherGroup.ID, false);
                    SelectedOtherGroup = null;
                }
                // Family.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families)
                {
                    // Sets family relationship to none for the members.
                    foreach (Member member in JWSchedulerDataObject.Members.Where(x => x.FamilyID == SelectedFamily.ID))
                    {
                        // Members of a deleted family move to the "no family" ID -1 and lose head
                        // status, since they no longer have a family to head.
                        member.FamilyID = -1;
                        member.FamilyHead = false;
                    }

                    // Removes family.
                    JWSchedulerDataObject.RemoveFamily(SelectedFamily.ID, false);
                    SelectedFamily = null;
                }

                // Reset after deletion, since the old index now points at a different item or is
                // past the end.
                SelectedGroupOrFamilyIndex = -1;
            }

            // Updates group names.
            SetGroupNames();
        }

        /// <summary>
        /// Opens field service meetings pop up.
        /// </summary>
        public ICommand OpenFieldServiceMeetings
        {
            get { return new RelayCommand(OpenFieldServiceMeetingsExecute, CanOpenFieldServiceMeetingsExecute); }
        }

        /// <summary>
        /// Determines whether can open field service meetings.
        /// </summary>
        /// <returns>Returns true if can open field service meetings.</returns>
        private bool CanOpenFieldServiceMeetingsExecute()
        {
            // Group 0 is the "no group" entry and has no meetings.
            return SelectedFieldServiceGroup != null && SelectedFieldServiceGroup.ID != 0;
        }

        /// <summary>
        /// Opens field service meetings pop up.
        /// </summary>
        private void OpenFieldServiceMeetingsExecute()
        {
            // The meeting list is rebuilt and the selection cleared before the dialog opens, so it
            // shows the current group's meetings.
            RaisePropertyChanged("FieldServiceMeetings");
            SelectedFieldServiceMeeting = null;

            // Opens Field Service Meetings view.
            FieldServiceGroupsAddEditRemoveView addeditremove = new FieldServiceGroupsAddEditRemoveView
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            addeditremove.ShowDialog();
        }

        /// <summary>
        /// Creates a new field service meeting.
        /// </summary>
        public ICommand NewFieldServiceMeeting
        {
            get { return new RelayCommand(NewFieldServiceMeetingExecute, CanNewFieldServiceMeetingExecute); }
        }

        /// <summary>
        /// Determines whether can create a new field service meeting.
        /// </summary>
        /// <returns>Returns true if can create a new field service meeting.</returns>
        private bool CanNewFieldServiceMeetingExecute()
        {
            return JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Creates a new field service meeting.
        /// </summary>
        private void NewFieldServiceMeetingExecute()
        {
            // The meeting is tied to the current group through GroupID, which is how the
            // FieldServiceMeetings list finds it. This requires a field service group to be
            // selected.
            SelectedFieldServiceMeeting = new FieldServiceMeeting() { ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(), GroupID = SelectedFieldServiceGroup.ID };

            JWSchedulerDataObject.AddUpdateFieldServiceMeeting(SelectedFieldServiceMeeting, false);

            RaisePropertyChanged("FieldServiceMeetings");
        }

        /// <summary>
        /// Removes a field service meeting.
        /// </summary>
        public ICommand RemoveFieldServiceMeeting
        {
            get { return new RelayCommand(RemoveFieldServiceMeetingExecute, CanRemoveFieldServiceMeetingExecute); }
        }

        /// <summary>
        /// Determines whether can remove a field service meeting.
        /// </summary>
        /// <returns>Returns true if can remove a field service meeting.</returns>
        private bool CanRemoveFieldServiceMeetingExecute()
        {
            return SelectedFieldServiceMeeting != null && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Removes a field service meeting.
        /// </summary>
        private void RemoveFieldServiceMeetingExecute()
        {
            CustomAreYouSure areYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (areYouSure.ShowDialog() == true)
            {
                JWSchedulerDataObject.RemoveFieldServiceMeeting(SelectedFieldServiceMeeting.ID, false);

                RaisePropertyChanged("FieldServiceMeetings");
            }
        }

        /// <summary>
        /// Add selected member to group or family.
        /// </summary>
        public ICommand AddMemberToGroup
        {
            get { return new RelayCommand(AddMemberToGroupExecute, CanAddMemberToGroupExecute); }
        }

        /// <summary>
        /// Determines whether can add selected member to the group or family.
        /// </summary>
        /// <returns>A boolean value indicating whether can add selected member to the group or family.</returns>
        private bool CanAddMemberToGroupExecute()
        {
            if (MembersNotInGroup.Any(x => x.IsSelected == true))
            {
                if ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null) || 
                    (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null) || 
                    (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Add selected member to group or family.
        /// </summary>
        private void AddMemberToGroupExecute()
        {
            // FieldServiceGroup.
            if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
            {
                // Adds member to group.
                foreach (Member item in MembersNotInGroup.Where(x => x.IsSelected == true))
                {
                    item.FieldServiceGroupID = SelectedFieldServiceGroup.ID;
                }
            }
            // OtherGroup.
            else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
            {
                // Adds member to other group.
                foreach (Member item in MembersNotInGroup.Where(x => x.IsSelected == true))
                {
                    SelectedOtherGroup.AddMember(item.ID);
                }

                // Edits future events for this other group.
                foreach (CongregationEvent item in JWSchedulerDataObject.CongregationEvents.Where(x => x.GroupID == SelectedOtherGroup.ID && x.StartDate.Date >= DateTime.Now.Date))
                {
                    // Every future event of this group is recorded as changed, so its list of
                    // members is brought up to date. Past events are left as they were.
                    JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = item.ID, Description = SelectedOtherGroup.Name + ": " + item.Name, GroupID = item.GroupID });
                }
            }
            // Family.
            else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
            {
                // Adds member to family.
                foreach (Member item in MembersNotInGroup.Where(x => x.IsSelected == true))
                {
                    item.FamilyID = SelectedFamily.ID;
                }
            }

            // Refreshes the members lists.
            RefreshMembersLists();
        }

        /// <summary>
        /// Adds all members to group or family.
        /// </summary>
        public ICommand AddAllMembersToGroup
        {
            get { return new RelayCommand(AddAllMembersToGroupExecute, CanAddAllMembersToGroupExecute); }
        }

        /// <summary>
        /// Determines whether can add all members to the group or family.
        /// </summary>
        /// <returns>A boolean value indicating whether can add all members to the group or family.</returns>
        private bool CanAddAllMembersToGroupExecute()
        {
            if (MembersNotInGroup.Count > 0)
            {
                if ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null) || 
                    (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null) || 
                    (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds all members to group or family.
        /// </summary>
        private void AddAllMembersToGroupExecute()
        {
            CustomAreYouSure areYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (areYouSure.ShowDialog() == true)
            {
                // FieldServiceGroup.
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                {
                    // Adds member to group.
                    foreach (Member member in MembersNotInGroup)
                    {
                        member.FieldServiceGroupID = SelectedFieldServiceGroup.ID;
                    }
                }
                // OtherGroup.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                {
                    // Adds member to other group.
                    foreach (Member member in MembersNotInGroup)
                    {
                        SelectedOtherGroup.AddMember(member.ID);
                    }

                    // Edits future events for this other group.
                    foreach (CongregationEvent congregationEvent in JWSchedulerDataObject.CongregationEvents.Where(x => x.GroupID == SelectedOtherGroup.ID && x.StartDate.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = congregationEvent.ID, Description = SelectedOtherGroup.Name + ": " + congregationEvent.Name, GroupID = congregationEvent.GroupID });
                    }
                }
                // Family.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
                {
                    // Adds member to family.
                    foreach (Member member in MembersNotInGroup)
                    {
                        member.FamilyID = SelectedFamily.ID;
                    }
                }

                // Refreshes the members lists.
                RefreshMembersLists();
            }
        }

        /// <summary>
        /// Removes selected member from group or family.
        /// </summary>
        public ICommand RemoveMemberFromGroup
        {
            get { return new RelayCommand(RemoveMemberFromGroupExecute, CanRemoveMemberFromGroupExecute); }
        }

        /// <summary>
        /// Determines whether can remove selected member from the group or family.
        /// </summary>
        /// <returns>A boolean value indicating whether can remove selected member from the group or family.</returns>
        private bool CanRemoveMemberFromGroupExecute()
        {
            if (SelectedMember != null)
            {
                if ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null) || 
                    (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null) || 
                    (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes selected member from group or family.
        /// </summary>
        private void RemoveMemberFromGroupExecute()
        {
            CustomAreYouSure areYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (areYouSure.ShowDialog() == true)
            {
                // FieldServiceGroup.
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                {
                    // Removes member from group.
                    foreach (Member item in MembersInGroup.Where(x => x.IsSelected == true))
                    {
                        item.FieldServiceGroupID = 0;
                    }
                }
                // OtherGroup.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                {
                    // Removes member from other group.
                    foreach (Member item in MembersInGroup.Where(x => x.IsSelected == true))
                    {
                        // Member is captain.
                        if (SelectedOtherGroup.CaptainID == item.ID)
                        {
                            // Removes captain.
                            SelectedOtherGroup.CaptainID = "";
                        }

                        // Removes member from list of member IDs.
                        SelectedOtherGroup.RemoveMember(item.ID);
                    }

                    // Edits future events for this other group.
                    foreach (CongregationEvent item in JWSchedulerDataObject.CongregationEvents.Where(x => x.GroupID == SelectedOtherGroup.ID && x.StartDate.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = item.ID, Description = SelectedOtherGroup.Name + ": " + item.Name, GroupID = item.GroupID });
                    }
                }
                // Family.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
                {
                    // Removes member from family.
                    foreach (Member item in MembersInGroup.Where(x => x.IsSelected == true))
                    {
                        item.FamilyID = -1;
                        item.FamilyHead = false;
                    }
                }

                // Refreshes the members lists.
                RefreshMembersLists();
            }
        }

        /// <summary>
        /// Removes all members from group or family.
        /// </summary>
        public ICommand RemoveAllMembersFromGroup
        {
            get { return new RelayCommand(RemoveAllMembersFromGroupExecute, CanRemoveAllMembersFromGroupExecute); }
        }

        /// <summary>
        /// Determines whether can remove all members from the group or family.
        /// </summary>
        /// <returns>A boolean value indicating whether can remove all members from the group or family.</returns>
        private bool CanRemoveAllMembersFromGroupExecute()
        {
            if (MembersInGroup.Count > 0)
            {
                if ((SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null) ||
                    (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null) ||
                    (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes all members from group or family.
        /// </summary>
        private void RemoveAllMembersFromGroupExecute()
        {
            CustomAreYouSure areYouSure = new CustomAreYouSure
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            if (areYouSure.ShowDialog() == true)
            {
                // FieldServiceGroup.
                if (SelectedGroupTypeIndex == (int)GroupTypes.FieldServiceGroups && SelectedFieldServiceGroup != null)
                {
                    // Removes member from group.
                    foreach (Member member in MembersInGroup)
                    {
                        member.FieldServiceGroupID = 0;
                    }
                }
                // OtherGroup.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.OtherGroups && SelectedOtherGroup != null)
                {
                    // Removes captain.
                    SelectedOtherGroup.CaptainID = "";

                    // Removes all members.
                    foreach (string memberID in SelectedOtherGroup.MembersInGroup.ToList())
                    {
                        SelectedOtherGroup.RemoveMember(memberID);
                    }

                    // Edits future events for this other group.
                    foreach (CongregationEvent item in JWSchedulerDataObject.CongregationEvents.Where(x => x.GroupID == SelectedOtherGroup.ID && x.StartDate.Date >= DateTime.Now.Date))
                    {
                        JWSchedulerDataObject.AddAppData(new AppData() { Type = AppDataTypes.CongregationEvent, Action = AppDataActions.Change, DataID = item.ID, Description = SelectedOtherGroup.Name + ": " + item.Name, GroupID = item.GroupID });
                    }
                }
                // Family.
                else if (SelectedGroupTypeIndex == (int)GroupTypes.Families && SelectedFamily != null)
                {
                    // Removes all members from family.
                    foreach (Member member in MembersInGroup)
                    {
                        member.FamilyID = -1;
                        member.FamilyHead = false;
                    }
                }

                // Refreshes the members lists.
                RefreshMembersLists();
            }
        }

        /// <summary>
        /// Checks if the selected member's group already has an overseer/servant.
        /// </summary>
        public ICommand CheckGroupOverseerServant
        {
            get { return new RelayCommand(CheckGroupOverseerServantExecute, CanCheckGroupOverseerServantExecute); }
        }

        /// <summary>
        /// Determines whether can check whether the selected member's group already has an overseer/servant.
        /// </summary>
        /// <returns>A boolean value indicating whether can check whether the selected member's group already has an overseer/servant.</returns>
        private bool CanCheckGroupOverseerServantExecute()
        {
            // A group ID of 0 or less means the member is in no field service group, so there is
            // nothing to check.
            return SelectedMember != null && SelectedMember.FieldServiceGroupID > 0;
        }

        /// <summary>
        /// Checks if the selected member's group already has an overseer/servant.
        /// </summary>
        private void CheckGroupOverseerServantExecute()
        {
            // Gets group overseer.
            Member currentOverseer = JWSchedulerDataObject.MembersListActive.FirstOrDefault(x => x.FieldServiceGroupID == SelectedMember.FieldServiceGroupID && x.ID != SelectedMember.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

            if (currentOverseer != null)
            {
                CustomWarningInformationView warning = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningGroupAlreadyHasOverseer + " (" + currentOverseer.DisplayName + ")")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                warning.ShowDialog();
            }
        }

        /// <summary>
        /// Checks if the selected member's group already has an assistant.
        /// </summary>
        public ICommand CheckGroupAssistant
        {
            get { return new RelayCommand(CheckGroupAssistantExecute, CanCheckGroupAssistantExecute); }
        }

        /// <summary>
        /// Determines whether can check whether the selected member's group already has an assistant.
        /// </summary>
        /// <returns>A boolean value indicating whether can check whether the selected member's group already has an assistant.</returns>
        private bool CanCheckGroupAssistantExecute()
        {
            return SelectedMember != null && SelectedMember.FieldServiceGroupID > 0;
        }

        /// <summary>
        /// Checks if the selected member's group already has an assistant.
        /// </summary>
        private void CheckGroupAssistantExecute()
        {
            // Gets group assistant.
            Member currentAssistant = JWSchedulerDataObject.MembersListActive.FirstOrDefault(x => x.FieldServiceGroupID == SelectedMember.FieldServiceGroupID && x.ID != SelectedMember.ID && x.GroupResponsibility == GroupResponsibilities.Assistant);

            if (currentAssistant != null)
            {
                CustomWarningInformationView warning = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningGroupAlreadyHasAssistant + " (" + currentAssistant.DisplayName + ")")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                warning.ShowDialog();
            }
        }

        /// <summary>
        /// Sets the family head of the family.
        /// </summary>
        public ICommand SetFamilyHead
        {
            get { return new RelayCommand(SetFamilyHeadExecute, CanSetFamilyHeadExecute); }
        }

        /// <summary>
        /// Determines whether can set the family head of the family.
        /// </summary>
        /// <returns>A boolean value indicating whether can set the family head of the family.</returns>
        private bool CanSetFamilyHeadExecute()
        {
            return SelectedFamily != null && SelectedMember != null;
        }

        /// <summary>
        /// Sets the family head of the family.
        /// </summary>
        private void SetFamilyHeadExecute()
        {
            // This runs after the FamilyHead flag has already been toggled by the view, so true
            // means the member was just made head and false means the head was just cleared.
            if (SelectedMember.FamilyHead == true)
            {
                Member currentFamilyHead = JWSchedulerDataObject.MembersListHere.Where(x => x.ID != SelectedMember.ID && x.FamilyHead == true && x.FamilyID == SelectedFamily.ID).FirstOrDefault();

                // Checks if there is already a family head for this family.
                if (currentFamilyHead != null)
                {
                    // Only one head per family is allowed, so the new flag is reverted before the
                    // warning is shown and the existing head stays in place.
                    SelectedMember.FamilyHead = false;

                    CustomWarningInformationView warning = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.WarningFamilyAlreadyHasFamilyHead + " (" + currentFamilyHead.DisplayName + ")")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    warning.ShowDialog();
                }
            }
            else
            {
                CustomQuestionBigView customQuestion = new CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AlsoRemoveFamily, "")
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                if (customQuestion.ShowDialog() == true)
                {
                    var familyID = SelectedMember.FamilyID;
                    foreach (Member member in JWSchedulerDataObject.Members.Where(x => x.FamilyID == familyID))
                    {
                        member.FamilyID = -1;
                        member.FamilyHead = false;
                    }

                    JWSchedulerDataObject.RemoveFamily(familyID, false);
                    SelectedFamily = null;
                    SetGroupNames();
                }
            }
        }
    }
}
