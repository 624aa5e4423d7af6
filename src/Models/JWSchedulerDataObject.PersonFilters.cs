/*
 * Builds two person lists for display from the current filter selections. PersonsFilter takes a
 * search-filtered source, keeps the people matching the category chosen by the SelectedFilter
 * index, and, for most categories, also limits them to the selected field service group.
 * PersonsAssignFilter reads PersonsFilter and keeps only people marked for the assignment chosen
 * by SelectedAssignFilter, so every assignment list has already passed the category and group
 * filters. Neither property stores a result: each read recomputes the list from the current
 * selections and data.
 */
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System.Windows.Controls;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Returns a new list on each get, so callers can keep or change it without touching the
        /// source collections. An index with no matching case yields an empty list instead of
        /// throwing.
        /// </summary>
        public List<Person> PersonsFilter
        {
            get
            {
                // The selector is a plain integer with no named constants here, so each case
                // number is tied to its position, and renumbering a case changes what that index
                // selects. Cases 0 to 35 filter by field service group: a group ID of -1 keeps
                // every group, and any other ID keeps only people whose FieldServiceGroupID equals
                // it. For example, ID 3 keeps only people in group 3.
                switch (SelectedFilter)
                {
                    // Only this case reads PersonsEveryoneFilteredBySearch instead of
                    // PersonsFilteredBySearch. It drops people who have moved or are
                    // disfellowshipped. It is also the only case from 0 to 35 that sorts: ordering
                    // by the Inactive flag puts false before true, so active people come first,
                    // each part sorted by FullNameReverse. Cases 1 to 35 keep the order of their
                    // source.
                    case 0: return PersonsEveryoneFilteredBySearch.Where(x => x.Moved == false && x.Disfellowshipped == false && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).OrderBy(x => x.Inactive).ThenBy(x => x.FullNameReverse).ToList();
                    // Applies only the group condition, so with group -1 it returns the whole
                    // search-filtered source.
                    case 1: return PersonsFilteredBySearch.Where(x => (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    // Keeps active people whose Privilege is anything other than No.
                    case 2: return PersonsFilteredBySearch.Where(x => x.Active == true && x.Privilege != Privilege.No && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    // Same as case 2, but also excludes anyone with the Regular flag set.
                    case 3: return PersonsFilteredBySearch.Where(x => x.Active == true && x.Privilege != Privilege.No && x.Regular == false && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    // Mirror of case 2 for inactive people: Active false and Privilege not No.
                    case 4: return PersonsFilteredBySearch.Where(x => x.Active == false && x.Privilege != Privilege.No && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    // Cases 5 to 9 each match a single Privilege value exactly, and case 10
                    // accepts either Elder or MS.
                    case 5: return PersonsFilteredBySearch.Where(x => x.Privilege == Privilege.P && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 6: return PersonsFilteredBySearch.Where(x => x.Privilege == Privilege.UBP && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    case 7: return PersonsFilteredBySearch.Where(x => x.Privilege == Privilege.No && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    case 8: return PersonsFilteredBySearch.Where(x => x.Privilege == Privilege.Elder && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 9: return PersonsFilteredBySearch.Where(x => x.Privilege == Privilege.MS && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    // Someone who is Elder appears in both case 8 and case 10, since these filters
                    // overlap and do not split people into separate groups.
                    case 10: return PersonsFilteredBySearch.Where(x => (x.Privilege == Privilege.Elder || x.Privilege == Privilege.MS) && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    // Unlike case 12, which takes every male regardless of status, this case also
                    // requires Active, so it is a subset of case 12.
                    case 11: return PersonsFilteredBySearch.Where(x => x.Active == true && x.Gender == Gender.Male && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 12: return PersonsFilteredBySearch.Where(x => x.Gender == Gender.Male && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 13: return PersonsFilteredBySearch.Where(x => x.Gender == Gender.Female && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    // A person passes either with any PioneerStatus other than NonPioneer, or with
                    // a publisher report whose AP flag is set and whose Date falls in the current
                    // month of the current year. The report test reads DateTime.Now for each
                    // check, so the same data can give a different result after the calendar month
                    // changes. A report from the previous month does not count.
                    case 14: return PersonsFilteredBySearch.Where(x => (x.PioneerStatus != PioneerStatusTypes.NonPioneer || PublisherReports.ToList().Any(y => y.PersonID == x.PersonID && y.Date.Month == DateTime.Now.Month && y.Date.Year == DateTime.Now.Year && y.AP == true)) && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 15: return PersonsFilteredBySearch.Where(x => x.PioneerStatus == PioneerStatusTypes.SpecialPioneer && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 16: return PersonsFilteredBySearch.Where(x => x.PioneerStatus == PioneerStatusTypes.RegularPioneer && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    // Narrower than case 14: only AuxiliaryPioneer status, or the same
                    // current-month AP report test, qualifies. Regular and special pioneers are
                    // excluded here, while case 14 includes them. The group test comes first in
                    // this expression, so the report scan runs only for people in the selected
                    // group.
                    case 17: return PersonsFilteredBySearch.Where(x => (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1) && (x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || PublisherReports.ToList().Any(y => y.PersonID == x.PersonID && y.Date.Month == DateTime.Now.Month && y.Date.Year == DateTime.Now.Year && y.AP == true))).ToList();
                    // Overseer and Servant are grouped together, while Assistant gets its own case
                    // 19.
                    case 18: return PersonsFilteredBySearch.Where(x => (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant) && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 19: return PersonsFilteredBySearch.Where(x => x.GroupResponsibility == GroupResponsibilities.Assistant && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    // Cases 20 to 35 each test one boolean flag on the person, combined with the
                    // group condition.
                    case 20: return PersonsFilteredBySearch.Where(x => x.FamilyHead == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 21: return PersonsFilteredBySearch.Where(x => x.ElderlyInfirm == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 22: return PersonsFilteredBySearch.Where(x => x.Child == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 23: return PersonsFilteredBySearch.Where(x => x.Blind == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 24: return PersonsFilteredBySearch.Where(x => x.Deaf == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 25: return PersonsFilteredBySearch.Where(x => x.CustomInformation1 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 26: return PersonsFilteredBySearch.Where(x => x.Anointed == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    case 27: return PersonsFilteredBySearch.Where(x => x.LDCVolunteer == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 28: return PersonsFilteredBySearch.Where(x => x.KingdomHallKey == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 29: return PersonsFilteredBySearch.Where(x => x.CustomSpiritual1 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 30: return PersonsFilteredBySearch.Where(x => x.CustomSpiritual2 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 31: return PersonsFilteredBySearch.Where(x => x.CustomSpiritual3 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 32: return PersonsFilteredBySearch.Where(x => x.CustomSpiritual4 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 33: return PersonsFilteredBySearch.Where(x => x.CustomSpiritual5 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();
                    case 34: return PersonsFilteredBySearch.Where(x => x.CustomSpiritual6 == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    // A person with DoesNotReportHere set still appears in the other categories
                    // that match them. Only this case selects on the flag.
                    case 35: return PersonsFilteredBySearch.Where(x => x.DoesNotReportHere == true && (x.FieldServiceGroupID == SelectedFieldServiceGroup.ID || SelectedFieldServiceGroup.ID == -1)).ToList();

                    // Cases 36 and 37 read the full Persons collection, so they ignore both the
                    // search text and the selected field service group, and they sort by
                    // FullNameReverse. This case keeps disfellowshipped people who have not moved.
                    // A person who has moved appears only in case 37, whatever their other flags.
                    case 36: return Persons.Where(x => x.Moved == false && x.Disfellowshipped == true).OrderBy(x => x.FullNameReverse).ToList();
                    // Includes everyone flagged Moved, whether or not they are also
                    // disfellowshipped.
                    case 37: return Persons.Where(x => x.Moved == true).OrderBy(x => x.FullNameReverse).ToList();

                    // Reached for any index outside 0 to 37, such as a negative value.
                    default: return new List<Person>();
                }
            }
        }

        /// <summary>
        /// Every case except the default reads PersonsFilter again, which recomputes the full
        /// category filter, so the assignment list always reflects the current SelectedFilter and
        /// field service group. The result is the intersection of the two selections: with category
        /// case 11 and assignment case 1, only active males in the group who are flagged
        /// UseForChairman remain.
        /// </summary>
        public List<Person> PersonsAssignFilter
        {
            get
            {
                // As in PersonsFilter, these are bare indexes, and each case from 1 to 41 keeps
                // people whose matching UseFor or CLMStudent flag is true.
                switch (SelectedAssignFilter)
                {
                    // Returns the category result unchanged. This is already a new list, so no
                    // further copy is made.
                    case 0: return PersonsFilter;
                    // Filtering keeps the order of PersonsFilter, so the sort from category case 0
                    // or case 36 carries through to every assignment list.
                    case 1: return PersonsFilter.Where(x => x.UseForChairman == true).ToList();
                    case 2: return PersonsFilter.Where(x => x.UseForAuxiliaryCounselor == true).ToList();
                    case 3: return PersonsFilter.Where(x => x.UseForPrayers == true).ToList();
                    case 4: return PersonsFilter.Where(x => x.UseForTreasuresTalk == true).ToList();
                    case 5: return PersonsFilter.Where(x => x.UseForTreasuresGems == true).ToList();
                    case 6: return PersonsFilter.Where(x => x.UseForTreasuresBR == true).ToList();
                    case 7: return PersonsFilter.Where(x => x.CLMStudent == true).ToList();
                    case 8: return PersonsFilter.Where(x => x.UseForApplyIC == true).ToList();
                    case 9: return PersonsFilter.Where(x => x.UseForApplyRV == true).ToList();
                    case 10: return PersonsFilter.Where(x => x.UseForApplyBS == true).ToList();
                    case 11: return PersonsFilter.Where(x => x.UseForApplyStudentTalk == true).ToList();
                    case 12: return PersonsFilter.Where(x => x.UseForApplyAssistant == true).ToList();
                    case 13: return PersonsFilter.Where(x => x.UseForLivingParts == true).ToList();
                    case 14: return PersonsFilter.Where(x => x.UseForCBS == true).ToList();
                    case 15: return PersonsFilter.Where(x => x.UseForCBSReader == true).ToList();
                    case 16: return PersonsFilter.Where(x => x.UseForPublicTalksLocal == true).ToList();
                    case 17: return PersonsFilter.Where(x => x.UseForPublicTalksAway == true).ToList();
                    case 18: return PersonsFilter.Where(x => x.UseForWeekendChairman == true).ToList();
                    case 19: return PersonsFilter.Where(x => x.UseForWatchtowerReader == true).ToList();

                    // Cases 20 to 41 follow the same pattern as cases 1 to 19: a single flag test
                    // applied to the category result.
                    case 20: return PersonsFilter.Where(x => x.UseForCustomPublicTalksLocal1 == true).ToList();
                    case 21: return PersonsFilter.Where(x => x.UseForCustomPublicTalksLocal2 == true).ToList();
                    case 22: return PersonsFilter.Where(x => x.UseForHospitality == true).ToList();
                    case 23: return PersonsFilter.Where(x => x.UseForPublicWitnessing == true).ToList();

                    case 24: return PersonsFilter.Where(x => x.UseForConductFSGroups == true).ToList();
                    case 25: return PersonsFilter.Where(x => x.UseForCustomFS == true).ToList();
                    case 26: return PersonsFilter.Where(x => x.UseForFSPrayers == true).ToList();

                    case 27: return PersonsFilter.Where(x => x.UseForDuty1 == true).ToList();
                    case 28: return PersonsFilter.Where(x => x.UseForDuty2 == true).ToList();
                    case 29: return PersonsFilter.Where(x => x.UseForDuty3 == true).ToList();
                    case 30: return PersonsFilter.Where(x => x.UseForDuty4 == true).ToList();
                    case 31: return PersonsFilter.Where(x => x.UseForDuty5 == true).ToList();
                    case 32: return PersonsFilter.Where(x => x.UseForDuty6 == true).ToList();
                    case 33: return PersonsFilter.Where(x => x.UseForDuty7 == true).ToList();
                    case 34: return PersonsFilter.Where(x => x.UseForDuty8 == true).ToList();

                    case 35: return PersonsFilter.Where(x => x.UseForMaintenance == true).ToList();
                    case 36: return PersonsFilter.Where(x => x.UseForCleaningType1 == true).ToList();
                    case 37: return PersonsFilter.Where(x => x.UseForCleaningType2 == true).ToList();
                    case 38: return PersonsFilter.Where(x => x.UseForCleaningType3 == true).ToList();
                    case 39: return PersonsFilter.Where(x => x.UseForCleaningType4 == true).ToList();
                    case 40: return PersonsFilter.Where(x => x.UseForGardenCareType1 == true).ToList();
                    case 41: return PersonsFilter.Where(x => x.UseForGardenCareType2 == true).ToList();

                    // Any index outside 0 to 41 yields an empty list, even when PersonsFilter
                    // itself has entries.
                    default: return new List<Person>();
                }
            }
        }
    }
}
