/*
 * Raises PropertyChanged, one name after another, for every status value the MeViewModel dashboard
 * binds to, through the single method RefreshStatusDisplay, which has no parameters, returns
 * nothing and keeps no state. The names go in a fixed sequence: the CLMCOBE lists, then report,
 * group and contact lists, the CLMLMMO lists, the group overseer lists, public talks, weekend
 * assignments, field service, territories, literature, duties and cleaning duties, then the
 * completed and overdue flags, and last the overall indicators. The names raised by
 * RefreshMeDisplay (NoTasks, HasOverdueTasks, HasNearlyDueTasks, MeDisplayName) appear nowhere in
 * this list, so a change to tasks or to the display name needs that method as well.
 */
using CsvHelper;
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using LiveCharts;
using LiveCharts.Wpf;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;
using MicroMvvm;
using Newtonsoft.Json;
using RandomNameGeneratorLibrary;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Windows;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal partial class MeViewModel : ObservableObject
    {
        /// <summary>
        /// Tells the dashboard's bindings to re-read every status property. Nothing here computes
        /// or stores a value. Each call only raises PropertyChanged with a name, and WPF then calls
        /// that property's getter again. The data those getters read must already be current before
        /// this runs, or the screen refreshes to stale values. The names are plain strings, so
        /// renaming a property without changing its string here leaves that indicator frozen at its
        /// last value, with no compile error. A property left out of this list also won't update
        /// when the rest of the dashboard does.
        /// </summary>
        private void RefreshStatusDisplay()
        {
            // Each list on the dashboard is a heading text plus six fixed slots. Every slot has
            // three properties: its value (a date here), a flag for whether the slot is filled,
            // and the text it shows. All three must be raised for every slot. If the flag
            // refreshes but the text doesn't, the slot keeps showing its old entry. Showing a
            // seventh entry needs one new property of each kind, and all three raised here.
            RaisePropertyChanged("CLMCOBEPartsNotScheduledText");
            // All six dates are raised first, then all six flags, then all six display texts. Slot
            // N is tied together only by the digit in its three names. If a line is copied and its
            // digit is not changed, one slot is raised twice and another is never refreshed, with
            // no error to show it.
            RaisePropertyChanged("CLMCOBEPart1NotScheduledDate");
            RaisePropertyChanged("CLMCOBEPart2NotScheduledDate");
            RaisePropertyChanged("CLMCOBEPart3NotScheduledDate");
            RaisePropertyChanged("CLMCOBEPart4NotScheduledDate");
            RaisePropertyChanged("CLMCOBEPart5NotScheduledDate");
            RaisePropertyChanged("CLMCOBEPart6NotScheduledDate");
            // In these flag names the digit sits after Part, as in IsCLMCOBEPart1NotScheduled, the
            // same place it has in the date names above. Keep that position when adding a seventh,
            // so the Date, Is and Display names of one slot still differ only by prefix and
            // suffix.
            RaisePropertyChanged("IsCLMCOBEPart1NotScheduled");
            RaisePropertyChanged("IsCLMCOBEPart2NotScheduled");
            RaisePropertyChanged("IsCLMCOBEPart3NotScheduled");
            RaisePropertyChanged("IsCLMCOBEPart4NotScheduled");
            RaisePropertyChanged("IsCLMCOBEPart5NotScheduled");
            RaisePropertyChanged("IsCLMCOBEPart6NotScheduled");
            // Every slotted list in this method keeps this grouping by kind rather than by slot:
            // values, then flags, then displays. Because of that, each run of six should count 1
            // to 6 without gaps, and a skipped digit is easy to spot.
            RaisePropertyChanged("CLMCOBEPart1NotScheduledDisplay");
            RaisePropertyChanged("CLMCOBEPart2NotScheduledDisplay");
            RaisePropertyChanged("CLMCOBEPart3NotScheduledDisplay");
            RaisePropertyChanged("CLMCOBEPart4NotScheduledDisplay");
            RaisePropertyChanged("CLMCOBEPart5NotScheduledDisplay");
            RaisePropertyChanged("CLMCOBEPart6NotScheduledDisplay");
            // Away-period conflicts for CLMCOBE use the same six-slot layout, with Has instead of
            // Is as the flag prefix.
            RaisePropertyChanged("CLMCOBEAwayConflictsText");
            // The two CLM lists name their headings with Text, as in CLMCOBEAwayConflictsText,
            // while every other section ends its heading in Display. Their slots read
            // AwayPeriodConflictN, singular and with Period. The public talks, weekend, field
            // service and duties lists use AwayConflictsN instead, so a new slot must copy the
            // spelling of its own list.
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict1Date");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict2Date");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict3Date");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict4Date");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict5Date");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict6Date");
            RaisePropertyChanged("HasCLMCOBEAwayPeriodConflict1");
            RaisePropertyChanged("HasCLMCOBEAwayPeriodConflict2");
            RaisePropertyChanged("HasCLMCOBEAwayPeriodConflict3");
            RaisePropertyChanged("HasCLMCOBEAwayPeriodConflict4");
            RaisePropertyChanged("HasCLMCOBEAwayPeriodConflict5");
            RaisePropertyChanged("HasCLMCOBEAwayPeriodConflict6");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict1Display");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict2Display");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict3Display");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict4Display");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict5Display");
            RaisePropertyChanged("CLMCOBEAwayPeriodConflict6Display");

            // Secretary missing-report slots hold a person instead of a date. The
            // three-properties-per-slot rule is the same.
            RaisePropertyChanged("SecretaryMissingReportsDisplay");
            // The heading is plural, SecretaryMissingReportsDisplay, while each slot stem is
            // singular, SecretaryMissingReportPersonN. Both spellings have to be kept exactly when
            // a slot is edited or added.
            RaisePropertyChanged("SecretaryMissingReportPerson1");
            RaisePropertyChanged("SecretaryMissingReportPerson2");
            RaisePropertyChanged("SecretaryMissingReportPerson3");
            RaisePropertyChanged("SecretaryMissingReportPerson4");
            RaisePropertyChanged("SecretaryMissingReportPerson5");
            RaisePropertyChanged("SecretaryMissingReportPerson6");
            // Every person list in this method uses Has for its flags. The date lists use Is,
            // except the two CLM away-period lists, which also use Has.
            RaisePropertyChanged("HasSecretaryMissingReportPerson1");
            RaisePropertyChanged("HasSecretaryMissingReportPerson2");
            RaisePropertyChanged("HasSecretaryMissingReportPerson3");
            RaisePropertyChanged("HasSecretaryMissingReportPerson4");
            RaisePropertyChanged("HasSecretaryMissingReportPerson5");
            RaisePropertyChanged("HasSecretaryMissingReportPerson6");
            RaisePropertyChanged("SecretaryMissingReportPerson1Display");
            RaisePropertyChanged("SecretaryMissingReportPerson2Display");
            RaisePropertyChanged("SecretaryMissingReportPerson3Display");
            RaisePropertyChanged("SecretaryMissingReportPerson4Display");
            RaisePropertyChanged("SecretaryMissingReportPerson5Display");
            RaisePropertyChanged("SecretaryMissingReportPerson6Display");

            // Congregation reports not submitted, in six dated slots under one heading.
            RaisePropertyChanged("CongregationFieldServiceReportsNotSubmittedDisplay");
            // This list sits among person lists but holds dates, so its flags take the Is prefix
            // like the other date lists, and its slot names end in Date.
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted1Date");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted2Date");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted3Date");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted4Date");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted5Date");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted6Date");
            RaisePropertyChanged("IsCongregationFieldServiceReportNotSubmitted1");
            RaisePropertyChanged("IsCongregationFieldServiceReportNotSubmitted2");
            RaisePropertyChanged("IsCongregationFieldServiceReportNotSubmitted3");
            RaisePropertyChanged("IsCongregationFieldServiceReportNotSubmitted4");
            RaisePropertyChanged("IsCongregationFieldServiceReportNotSubmitted5");
            RaisePropertyChanged("IsCongregationFieldServiceReportNotSubmitted6");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted1Display");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted2Display");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted3Display");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted4Display");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted5Display");
            RaisePropertyChanged("CongregationFieldServiceReportNotSubmitted6Display");

            // Publishers not assigned to a group, in six person slots.
            RaisePropertyChanged("PublishersNotAssignedGroupDisplay");
            // The slot names drop the Publishers prefix of their heading. The heading is
            // PublishersNotAssignedGroupDisplay and the slots are NotAssignedGroupPersonN, so a
            // search on the heading's full name will not find the slot lines.
            RaisePropertyChanged("NotAssignedGroupPerson1");
            RaisePropertyChanged("NotAssignedGroupPerson2");
            RaisePropertyChanged("NotAssignedGroupPerson3");
            RaisePropertyChanged("NotAssignedGroupPerson4");
            RaisePropertyChanged("NotAssignedGroupPerson5");
            RaisePropertyChanged("NotAssignedGroupPerson6");
            RaisePropertyChanged("HasNotAssignedGroupPerson1");
            RaisePropertyChanged("HasNotAssignedGroupPerson2");
            RaisePropertyChanged("HasNotAssignedGroupPerson3");
            RaisePropertyChanged("HasNotAssignedGroupPerson4");
            RaisePropertyChanged("HasNotAssignedGroupPerson5");
            RaisePropertyChanged("HasNotAssignedGroupPerson6");
            RaisePropertyChanged("NotAssignedGroupPerson1Display");
            RaisePropertyChanged("NotAssignedGroupPerson2Display");
            RaisePropertyChanged("NotAssignedGroupPerson3Display");
            RaisePropertyChanged("NotAssignedGroupPerson4Display");
            RaisePropertyChanged("NotAssignedGroupPerson5Display");
            RaisePropertyChanged("NotAssignedGroupPerson6Display");

            // Groups missing an overseer or assistant follow the same six-slot pattern.
            RaisePropertyChanged("FieldServiceGroupsMissingOverseerAssistantDisplay");
            // These slots are named for groups rather than persons, yet the list keeps the Has
            // flag prefix of the person lists. The heading uses the plural Groups and the slots
            // the singular Group.
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant1");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant2");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant3");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant4");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant5");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant6");
            RaisePropertyChanged("HasFieldServiceGroupMissingOverseerAssistant1");
            RaisePropertyChanged("HasFieldServiceGroupMissingOverseerAssistant2");
            RaisePropertyChanged("HasFieldServiceGroupMissingOverseerAssistant3");
            RaisePropertyChanged("HasFieldServiceGroupMissingOverseerAssistant4");
            RaisePropertyChanged("HasFieldServiceGroupMissingOverseerAssistant5");
            RaisePropertyChanged("HasFieldServiceGroupMissingOverseerAssistant6");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant1Display");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant2Display");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant3Display");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant4Display");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant5Display");
            RaisePropertyChanged("FieldServiceGroupMissingOverseerAssistant6Display");

            // The completed flag for the secretary's field service groups sits between the group
            // lists and the contact sections.
            RaisePropertyChanged("IsSecretaryFieldServiceGroupsCompleted");
            // Contact information not returned has no slots. One text lists every person, and a
            // single flag decides whether it is shown.
            RaisePropertyChanged("SecretaryContactInformationNotReturnedDisplay");
            // With one combined text and one flag, this section always needs just these three
            // notifications, however many persons it names. More entries never mean more names
            // here, unlike the six-slot lists around it.
            RaisePropertyChanged("SecretaryContactInformationNotReturnedPersonsDisplay");
            RaisePropertyChanged("HasSecretaryContactInformationNotReturned");

            // Missing contact info and missing emergency contacts each use six person slots.
            // IsSecretaryContactInformationUpToDate closes the contact block after both lists.
            RaisePropertyChanged("SecretaryMissingContactInfoDisplay");
            // The contact-info slots and the emergency-contact slots below use different stems,
            // ContactInfo and EmergencyContacts. A change to the layout of one list has to be
            // repeated by hand in the other.
            RaisePropertyChanged("SecretaryMissingContactInfoPerson1");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson2");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson3");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson4");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson5");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson6");
            RaisePropertyChanged("HasSecretaryMissingContactInfoPerson1");
            RaisePropertyChanged("HasSecretaryMissingContactInfoPerson2");
            RaisePropertyChanged("HasSecretaryMissingContactInfoPerson3");
            RaisePropertyChanged("HasSecretaryMissingContactInfoPerson4");
            RaisePropertyChanged("HasSecretaryMissingContactInfoPerson5");
            RaisePropertyChanged("HasSecretaryMissingContactInfoPerson6");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson1Display");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson2Display");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson3Display");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson4Display");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson5Display");
            RaisePropertyChanged("SecretaryMissingContactInfoPerson6Display");
            // This heading starts the second list, and numbering restarts at 1 after it. The
            // contact section therefore has twelve person slots, six per list, each with its own
            // Has flag and display.
            RaisePropertyChanged("SecretaryMissingEmergencyContactsDisplay");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson1");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson2");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson3");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson4");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson5");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson6");
            RaisePropertyChanged("HasSecretaryMissingEmergencyContactsPerson1");
            RaisePropertyChanged("HasSecretaryMissingEmergencyContactsPerson2");
            RaisePropertyChanged("HasSecretaryMissingEmergencyContactsPerson3");
            RaisePropertyChanged("HasSecretaryMissingEmergencyContactsPerson4");
            RaisePropertyChanged("HasSecretaryMissingEmergencyContactsPerson5");
            RaisePropertyChanged("HasSecretaryMissingEmergencyContactsPerson6");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson1Display");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson2Display");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson3Display");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson4Display");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson5Display");
            RaisePropertyChanged("SecretaryMissingEmergencyContactsPerson6Display");
            RaisePropertyChanged("IsSecretaryContactInformationUpToDate");

            // Mirrors the CLMCOBE block name for name, with the CLMLMMO prefix. The two blocks
            // keep the same shape, so a slot added to one has a counterpart in the other.
            RaisePropertyChanged("CLMLMMOPartsNotScheduledText");
            // Each CLM block raises two headings and 36 slot names: 18 for the parts not scheduled
            // (six dates, six flags, six displays) and 18 for away-period conflicts. The CLMLMMO
            // block below matches that count, so a line that is in one block and not the other
            // shows up as a difference of one.
            RaisePropertyChanged("CLMLMMOPart1NotScheduledDate");
            RaisePropertyChanged("CLMLMMOPart2NotScheduledDate");
            RaisePropertyChanged("CLMLMMOPart3NotScheduledDate");
            RaisePropertyChanged("CLMLMMOPart4NotScheduledDate");
            RaisePropertyChanged("CLMLMMOPart5NotScheduledDate");
            RaisePropertyChanged("CLMLMMOPart6NotScheduledDate");
            RaisePropertyChanged("IsCLMLMMOPart1NotScheduled");
            RaisePropertyChanged("IsCLMLMMOPart2NotScheduled");
            RaisePropertyChanged("IsCLMLMMOPart3NotScheduled");
            RaisePropertyChanged("IsCLMLMMOPart4NotScheduled");
            RaisePropertyChanged("IsCLMLMMOPart5NotScheduled");
            RaisePropertyChanged("IsCLMLMMOPart6NotScheduled");
            RaisePropertyChanged("CLMLMMOPart1NotScheduledDisplay");
            RaisePropertyChanged("CLMLMMOPart2NotScheduledDisplay");
            RaisePropertyChanged("CLMLMMOPart3NotScheduledDisplay");
            RaisePropertyChanged("CLMLMMOPart4NotScheduledDisplay");
            RaisePropertyChanged("CLMLMMOPart5NotScheduledDisplay");
            RaisePropertyChanged("CLMLMMOPart6NotScheduledDisplay");
            // The LMMO away-period list keeps the singular AwayPeriodConflictN stems and the Has
            // flags of its CLMCOBE counterpart, and its heading again ends in Text rather than
            // Display.
            RaisePropertyChanged("CLMLMMOAwayConflictsText");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict1Date");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict2Date");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict3Date");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict4Date");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict5Date");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict6Date");
            RaisePropertyChanged("HasCLMLMMOAwayPeriodConflict1");
            RaisePropertyChanged("HasCLMLMMOAwayPeriodConflict2");
            RaisePropertyChanged("HasCLMLMMOAwayPeriodConflict3");
            RaisePropertyChanged("HasCLMLMMOAwayPeriodConflict4");
            RaisePropertyChanged("HasCLMLMMOAwayPeriodConflict5");
            RaisePropertyChanged("HasCLMLMMOAwayPeriodConflict6");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict1Display");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict2Display");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict3Display");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict4Display");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict5Display");
            RaisePropertyChanged("CLMLMMOAwayPeriodConflict6Display");

            // The same lists as the secretary block, under the FieldServiceGroup prefix, opened by
            // the group overseer's completed flag.
            RaisePropertyChanged("IsGroupOverseerFieldServiceGroupsCompleted");
            // The group overseer block opens with its completed flag. The secretary's matching
            // flag, IsSecretaryFieldServiceGroupsCompleted, comes after the group lists instead,
            // so the two completed flags sit in different places relative to their lists.
            RaisePropertyChanged("FieldServiceGroupMissingReportsDisplay");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson1");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson2");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson3");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson4");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson5");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson6");
            RaisePropertyChanged("HasFieldServiceGroupMissingReportPerson1");
            RaisePropertyChanged("HasFieldServiceGroupMissingReportPerson2");
            RaisePropertyChanged("HasFieldServiceGroupMissingReportPerson3");
            RaisePropertyChanged("HasFieldServiceGroupMissingReportPerson4");
            RaisePropertyChanged("HasFieldServiceGroupMissingReportPerson5");
            RaisePropertyChanged("HasFieldServiceGroupMissingReportPerson6");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson1Display");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson2Display");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson3Display");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson4Display");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson5Display");
            RaisePropertyChanged("FieldServiceGroupMissingReportPerson6Display");

            // Same split as the secretary's contact section. One combined text covers contact
            // information not returned, then come six-slot lists for missing contact info and
            // missing emergency contacts.
            RaisePropertyChanged("FieldServiceGroupContactInformationNotReturnedDisplay");
            // As in the secretary version, only a heading, a persons text and one Has flag are
            // raised for contact information not returned, three names with no numbered slots.
            RaisePropertyChanged("FieldServiceGroupContactInformationNotReturnedPersonsDisplay");
            RaisePropertyChanged("HasFieldServiceGroupContactInformationNotReturned");
            // Six contact-info slots and then six emergency-contact slots follow, twelve in all.
            // They match the secretary section slot for slot, with FieldServiceGroup in place of
            // Secretary.
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoDisplay");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson1");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson2");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson3");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson4");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson5");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson6");
            RaisePropertyChanged("HasFieldServiceGroupMissingContactInfoPerson1");
            RaisePropertyChanged("HasFieldServiceGroupMissingContactInfoPerson2");
            RaisePropertyChanged("HasFieldServiceGroupMissingContactInfoPerson3");
            RaisePropertyChanged("HasFieldServiceGroupMissingContactInfoPerson4");
            RaisePropertyChanged("HasFieldServiceGroupMissingContactInfoPerson5");
            RaisePropertyChanged("HasFieldServiceGroupMissingContactInfoPerson6");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson1Display");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson2Display");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson3Display");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson4Display");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson5Display");
            RaisePropertyChanged("FieldServiceGroupMissingContactInfoPerson6Display");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsDisplay");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson1");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson2");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson3");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson4");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson5");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson6");
            RaisePropertyChanged("HasFieldServiceGroupMissingEmergencyContactsPerson1");
            RaisePropertyChanged("HasFieldServiceGroupMissingEmergencyContactsPerson2");
            RaisePropertyChanged("HasFieldServiceGroupMissingEmergencyContactsPerson3");
            RaisePropertyChanged("HasFieldServiceGroupMissingEmergencyContactsPerson4");
            RaisePropertyChanged("HasFieldServiceGroupMissingEmergencyContactsPerson5");
            RaisePropertyChanged("HasFieldServiceGroupMissingEmergencyContactsPerson6");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson1Display");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson2Display");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson3Display");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson4Display");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson5Display");
            RaisePropertyChanged("FieldServiceGroupMissingEmergencyContactsPerson6Display");
            // Closes the group overseer contact block in the same place that
            // IsSecretaryContactInformationUpToDate closes the secretary block, after both
            // six-slot lists.
            RaisePropertyChanged("IsFieldServiceGroupContactInformationUpToDate");

            // Public talks: scheduled and not-scheduled headings, six dated not-scheduled slots,
            // then six away-conflict slots.
            RaisePropertyChanged("PublicTalksScheduledDisplay");
            // From here the slot names put the digit straight after the stem, as in
            // PublicTalksNotScheduled1Date. The CLM lists put it inside the stem, as in
            // CLMCOBEPart1NotScheduledDate. Copying a line from one style into the other gives a
            // name that matches no property.
            RaisePropertyChanged("PublicTalksNotScheduledDisplay");
            RaisePropertyChanged("PublicTalksNotScheduled1Date");
            RaisePropertyChanged("PublicTalksNotScheduled2Date");
            RaisePropertyChanged("PublicTalksNotScheduled3Date");
            RaisePropertyChanged("PublicTalksNotScheduled4Date");
            RaisePropertyChanged("PublicTalksNotScheduled5Date");
            RaisePropertyChanged("PublicTalksNotScheduled6Date");
            RaisePropertyChanged("IsPublicTalksNotScheduled1");
            RaisePropertyChanged("IsPublicTalksNotScheduled2");
            RaisePropertyChanged("IsPublicTalksNotScheduled3");
            RaisePropertyChanged("IsPublicTalksNotScheduled4");
            RaisePropertyChanged("IsPublicTalksNotScheduled5");
            RaisePropertyChanged("IsPublicTalksNotScheduled6");
            RaisePropertyChanged("PublicTalksNotScheduled1Display");
            RaisePropertyChanged("PublicTalksNotScheduled2Display");
            RaisePropertyChanged("PublicTalksNotScheduled3Display");
            RaisePropertyChanged("PublicTalksNotScheduled4Display");
            RaisePropertyChanged("PublicTalksNotScheduled5Display");
            RaisePropertyChanged("PublicTalksNotScheduled6Display");
            RaisePropertyChanged("PublicTalksScheduledDisplay");
            // Away conflicts for public talks are dated and use Is flags, the same prefix as the
            // not-scheduled flags above, so both lists in this section follow one pattern.
            RaisePropertyChanged("PublicTalksAwayConflictsDisplay");
            RaisePropertyChanged("PublicTalksAwayConflicts1Date");
            RaisePropertyChanged("PublicTalksAwayConflicts2Date");
            RaisePropertyChanged("PublicTalksAwayConflicts3Date");
            RaisePropertyChanged("PublicTalksAwayConflicts4Date");
            RaisePropertyChanged("PublicTalksAwayConflicts5Date");
            RaisePropertyChanged("PublicTalksAwayConflicts6Date");
            RaisePropertyChanged("IsPublicTalksAwayConflicts1");
            RaisePropertyChanged("IsPublicTalksAwayConflicts2");
            RaisePropertyChanged("IsPublicTalksAwayConflicts3");
            RaisePropertyChanged("IsPublicTalksAwayConflicts4");
            RaisePropertyChanged("IsPublicTalksAwayConflicts5");
            RaisePropertyChanged("IsPublicTalksAwayConflicts6");
            RaisePropertyChanged("PublicTalksAwayConflicts1Display");
            RaisePropertyChanged("PublicTalksAwayConflicts2Display");
            RaisePropertyChanged("PublicTalksAwayConflicts3Display");
            RaisePropertyChanged("PublicTalksAwayConflicts4Display");
            RaisePropertyChanged("PublicTalksAwayConflicts5Display");
            RaisePropertyChanged("PublicTalksAwayConflicts6Display");
            // PublicTalksScheduled is a different property from PublicTalksScheduledDisplay, so it
            // needs its own notification.
            RaisePropertyChanged("PublicTalksScheduled");

            // Weekend assignments follow the public-talks layout. It has the headings, six
            // not-scheduled slots and six away-conflict slots, then the bare
            // WeekendAssignmentsScheduled.
            RaisePropertyChanged("WeekendAssignmentsScheduledDisplay");
            // The weekend block raises 40 names: two headings, 18 not-scheduled slot names, one
            // away heading, 18 away slot names and the bare WeekendAssignmentsScheduled at the
            // end.
            RaisePropertyChanged("WeekendAssignmentsNotScheduledDisplay");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled1Date");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled2Date");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled3Date");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled4Date");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled5Date");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled6Date");
            RaisePropertyChanged("IsWeekendAssignmentsNotScheduled1");
            RaisePropertyChanged("IsWeekendAssignmentsNotScheduled2");
            RaisePropertyChanged("IsWeekendAssignmentsNotScheduled3");
            RaisePropertyChanged("IsWeekendAssignmentsNotScheduled4");
            RaisePropertyChanged("IsWeekendAssignmentsNotScheduled5");
            RaisePropertyChanged("IsWeekendAssignmentsNotScheduled6");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled1Display");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled2Display");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled3Display");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled4Display");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled5Display");
            RaisePropertyChanged("WeekendAssignmentsNotScheduled6Display");
            // The away list uses just Weekend as its stem, as in WeekendAwayConflicts1Date, where
            // the not-scheduled list above uses WeekendAssignments. A new weekend name must take
            // the stem of the list it belongs to.
            RaisePropertyChanged("WeekendAwayConflictsDisplay");
            RaisePropertyChanged("WeekendAwayConflicts1Date");
            RaisePropertyChanged("WeekendAwayConflicts2Date");
            RaisePropertyChanged("WeekendAwayConflicts3Date");
            RaisePropertyChanged("WeekendAwayConflicts4Date");
            RaisePropertyChanged("WeekendAwayConflicts5Date");
            RaisePropertyChanged("WeekendAwayConflicts6Date");
            RaisePropertyChanged("IsWeekendAwayConflicts1");
            RaisePropertyChanged("IsWeekendAwayConflicts2");
            RaisePropertyChanged("IsWeekendAwayConflicts3");
            RaisePropertyChanged("IsWeekendAwayConflicts4");
            RaisePropertyChanged("IsWeekendAwayConflicts5");
            RaisePropertyChanged("IsWeekendAwayConflicts6");
            RaisePropertyChanged("WeekendAwayConflicts1Display");
            RaisePropertyChanged("WeekendAwayConflicts2Display");
            RaisePropertyChanged("WeekendAwayConflicts3Display");
            RaisePropertyChanged("WeekendAwayConflicts4Display");
            RaisePropertyChanged("WeekendAwayConflicts5Display");
            RaisePropertyChanged("WeekendAwayConflicts6Display");
            // WeekendAssignmentsScheduled is the only weekend name here with no Display, Date or
            // Is part. It is raised after every slot display of the block.
            RaisePropertyChanged("WeekendAssignmentsScheduled");

            // The field service schedule uses the same layout, without a bare Scheduled property
            // at the end.
            RaisePropertyChanged("FieldServiceScheduledDisplay");
            // Field service slots use the same stem style as public talks,
            // FieldServiceNotScheduledN and FieldServiceAwayConflictsN, with Is flags in both
            // lists.
            RaisePropertyChanged("FieldServiceNotScheduledDisplay");
            RaisePropertyChanged("FieldServiceNotScheduled1Date");
            RaisePropertyChanged("FieldServiceNotScheduled2Date");
            RaisePropertyChanged("FieldServiceNotScheduled3Date");
            RaisePropertyChanged("FieldServiceNotScheduled4Date");
            RaisePropertyChanged("FieldServiceNotScheduled5Date");
            RaisePropertyChanged("FieldServiceNotScheduled6Date");
            RaisePropertyChanged("IsFieldServiceNotScheduled1");
            RaisePropertyChanged("IsFieldServiceNotScheduled2");
            RaisePropertyChanged("IsFieldServiceNotScheduled3");
            RaisePropertyChanged("IsFieldServiceNotScheduled4");
            RaisePropertyChanged("IsFieldServiceNotScheduled5");
            RaisePropertyChanged("IsFieldServiceNotScheduled6");
            RaisePropertyChanged("FieldServiceNotScheduled1Display");
            RaisePropertyChanged("FieldServiceNotScheduled2Display");
            RaisePropertyChanged("FieldServiceNotScheduled3Display");
            RaisePropertyChanged("FieldServiceNotScheduled4Display");
            RaisePropertyChanged("FieldServiceNotScheduled5Display");
            RaisePropertyChanged("FieldServiceNotScheduled6Display");
            RaisePropertyChanged("FieldServiceScheduledDisplay");
            RaisePropertyChanged("FieldServiceAwayConflictsDisplay");
            RaisePropertyChanged("FieldServiceAwayConflicts1Date");
            RaisePropertyChanged("FieldServiceAwayConflicts2Date");
            RaisePropertyChanged("FieldServiceAwayConflicts3Date");
            RaisePropertyChanged("FieldServiceAwayConflicts4Date");
            RaisePropertyChanged("FieldServiceAwayConflicts5Date");
            RaisePropertyChanged("FieldServiceAwayConflicts6Date");
            RaisePropertyChanged("IsFieldServiceAwayConflicts1");
            RaisePropertyChanged("IsFieldServiceAwayConflicts2");
            RaisePropertyChanged("IsFieldServiceAwayConflicts3");
            RaisePropertyChanged("IsFieldServiceAwayConflicts4");
            RaisePropertyChanged("IsFieldServiceAwayConflicts5");
            RaisePropertyChanged("IsFieldServiceAwayConflicts6");
            RaisePropertyChanged("FieldServiceAwayConflicts1Display");
            RaisePropertyChanged("FieldServiceAwayConflicts2Display");
            RaisePropertyChanged("FieldServiceAwayConflicts3Display");
            RaisePropertyChanged("FieldServiceAwayConflicts4Display");
            RaisePropertyChanged("FieldServiceAwayConflicts5Display");
            RaisePropertyChanged("FieldServiceAwayConflicts6Display");

            // Territory slots hold an ID instead of a date. NoTerritoriesOverdueDisplay and
            // TerritoriesOverdueDisplay are separate headings. They are raised together so the
            // empty-case text and the list heading switch on the same refresh.
            RaisePropertyChanged("NoTerritoriesOverdueDisplay");
            RaisePropertyChanged("TerritoriesOverdueDisplay");
            // Slot values end in ID and their flags use Is, as in TerritoriesOverdue1ID and
            // IsTerritoriesOverdue1. A seventh territory slot would need ID, Is and Display names
            // carrying the digit 7.
            RaisePropertyChanged("TerritoriesOverdue1ID");
            RaisePropertyChanged("TerritoriesOverdue2ID");
            RaisePropertyChanged("TerritoriesOverdue3ID");
            RaisePropertyChanged("TerritoriesOverdue4ID");
            RaisePropertyChanged("TerritoriesOverdue5ID");
            RaisePropertyChanged("TerritoriesOverdue6ID");
            RaisePropertyChanged("IsTerritoriesOverdue1");
            RaisePropertyChanged("IsTerritoriesOverdue2");
            RaisePropertyChanged("IsTerritoriesOverdue3");
            RaisePropertyChanged("IsTerritoriesOverdue4");
            RaisePropertyChanged("IsTerritoriesOverdue5");
            RaisePropertyChanged("IsTerritoriesOverdue6");
            RaisePropertyChanged("TerritoriesOverdue1Display");
            RaisePropertyChanged("TerritoriesOverdue2Display");
            RaisePropertyChanged("TerritoriesOverdue3Display");
            RaisePropertyChanged("TerritoriesOverdue4Display");
            RaisePropertyChanged("TerritoriesOverdue5Display");
            RaisePropertyChanged("TerritoriesOverdue6Display");

            // Literature has no slots: two counts, two flags and an overall warning.
            // LiteratureWarning is raised after the counts and flags it sits with.
            RaisePropertyChanged("LiteratureRequestedDisplay");
            // Requested and WaitingToDeliver each have a Display text, a Count and an Is flag, six
            // names in all. Renaming one kind of literature means changing three strings here.
            RaisePropertyChanged("LiteratureWaitingToDeliverDisplay");
            RaisePropertyChanged("LiteratureRequestedCount");
            RaisePropertyChanged("LiteratureWaitingToDeliverCount");
            RaisePropertyChanged("IsLiteratureRequested");
            RaisePropertyChanged("IsLiteratureWaitingToDeliver");
            RaisePropertyChanged("LiteratureWarning");

            // Duties use the same layout as the field service schedule: headings, six
            // not-scheduled slots, then six away-conflict slots.
            RaisePropertyChanged("DutiesScheduledDisplay");
            // Duty slots follow the public-talks stem style, DutiesNotScheduledN and
            // DutiesAwayConflictsN, with Is flags in both the not-scheduled and away-conflict
            // lists.
            RaisePropertyChanged("DutiesNotScheduledDisplay");
            RaisePropertyChanged("DutiesNotScheduled1Date");
            RaisePropertyChanged("DutiesNotScheduled2Date");
            RaisePropertyChanged("DutiesNotScheduled3Date");
            RaisePropertyChanged("DutiesNotScheduled4Date");
            RaisePropertyChanged("DutiesNotScheduled5Date");
            RaisePropertyChanged("DutiesNotScheduled6Date");
            RaisePropertyChanged("IsDutiesNotScheduled1");
            RaisePropertyChanged("IsDutiesNotScheduled2");
            RaisePropertyChanged("IsDutiesNotScheduled3");
            RaisePropertyChanged("IsDutiesNotScheduled4");
            RaisePropertyChanged("IsDutiesNotScheduled5");
            RaisePropertyChanged("IsDutiesNotScheduled6");
            RaisePropertyChanged("DutiesNotScheduled1Display");
            RaisePropertyChanged("DutiesNotScheduled2Display");
            RaisePropertyChanged("DutiesNotScheduled3Display");
            RaisePropertyChanged("DutiesNotScheduled4Display");
            RaisePropertyChanged("DutiesNotScheduled5Display");
            RaisePropertyChanged("DutiesNotScheduled6Display");
            RaisePropertyChanged("DutiesScheduledDisplay");
            RaisePropertyChanged("DutiesAwayConflictsDisplay");
            RaisePropertyChanged("DutiesAwayConflicts1Date");
            RaisePropertyChanged("DutiesAwayConflicts2Date");
            RaisePropertyChanged("DutiesAwayConflicts3Date");
            RaisePropertyChanged("DutiesAwayConflicts4Date");
            RaisePropertyChanged("DutiesAwayConflicts5Date");
            RaisePropertyChanged("DutiesAwayConflicts6Date");
            RaisePropertyChanged("IsDutiesAwayConflicts1");
            RaisePropertyChanged("IsDutiesAwayConflicts2");
            RaisePropertyChanged("IsDutiesAwayConflicts3");
            RaisePropertyChanged("IsDutiesAwayConflicts4");
            RaisePropertyChanged("IsDutiesAwayConflicts5");
            RaisePropertyChanged("IsDutiesAwayConflicts6");
            RaisePropertyChanged("DutiesAwayConflicts1Display");
            RaisePropertyChanged("DutiesAwayConflicts2Display");
            RaisePropertyChanged("DutiesAwayConflicts3Display");
            RaisePropertyChanged("DutiesAwayConflicts4Display");
            RaisePropertyChanged("DutiesAwayConflicts5Display");
            RaisePropertyChanged("DutiesAwayConflicts6Display");

            // Cleaning duties only have not-scheduled slots, with no away-conflict list.
            RaisePropertyChanged("CleaningDutiesScheduledDisplay");
            // Two headings and eighteen slot names, twenty in all. Cleaning duties, like weekend
            // assignments, territories and literature, have no Completed flag in the completion
            // group below.
            RaisePropertyChanged("CleaningDutiesNotScheduledDisplay");
            RaisePropertyChanged("CleaningDutiesNotScheduled1Date");
            RaisePropertyChanged("CleaningDutiesNotScheduled2Date");
            RaisePropertyChanged("CleaningDutiesNotScheduled3Date");
            RaisePropertyChanged("CleaningDutiesNotScheduled4Date");
            RaisePropertyChanged("CleaningDutiesNotScheduled5Date");
            RaisePropertyChanged("CleaningDutiesNotScheduled6Date");
            RaisePropertyChanged("IsCleaningDutiesNotScheduled1");
            RaisePropertyChanged("IsCleaningDutiesNotScheduled2");
            RaisePropertyChanged("IsCleaningDutiesNotScheduled3");
            RaisePropertyChanged("IsCleaningDutiesNotScheduled4");
            RaisePropertyChanged("IsCleaningDutiesNotScheduled5");
            RaisePropertyChanged("IsCleaningDutiesNotScheduled6");
            RaisePropertyChanged("CleaningDutiesNotScheduled1Display");
            RaisePropertyChanged("CleaningDutiesNotScheduled2Display");
            RaisePropertyChanged("CleaningDutiesNotScheduled3Display");
            RaisePropertyChanged("CleaningDutiesNotScheduled4Display");
            RaisePropertyChanged("CleaningDutiesNotScheduled5Display");
            RaisePropertyChanged("CleaningDutiesNotScheduled6Display");

            // Completion status
            RaisePropertyChanged("IsCLMCOBECompleted");
            // The CO visit areas carry an Overdue flag next to Completed. Both must be raised so
            // that a visit moving from overdue to completed updates both indicators on one
            // refresh.
            RaisePropertyChanged("IsCOVisitCOBECompleted");
            RaisePropertyChanged("IsCOVisitCOBEOverdue");
            // CLMLMMO, public talks, duties, congregation sharing and the field service schedule
            // each have only a Completed flag here, with no Overdue name.
            RaisePropertyChanged("IsCLMLMMOCompleted");
            RaisePropertyChanged("IsPublicTalksCompleted");
            RaisePropertyChanged("IsDutiesCompleted");
            RaisePropertyChanged("IsCongregationSharingCompleted");
            // Each of the three CO visit areas (COBE, Secretary, ServiceOverseer) raises Completed
            // and then Overdue, and no other area in this group has an Overdue flag.
            RaisePropertyChanged("IsCOVisitSecretaryCompleted");
            RaisePropertyChanged("IsCOVisitSecretaryOverdue");
            RaisePropertyChanged("IsFieldServiceScheduleCompleted");
            RaisePropertyChanged("IsCOVisitServiceOverseerCompleted");
            RaisePropertyChanged("IsCOVisitServiceOverseerOverdue");

            // The overall indicators are raised last, after every section they sit above on the
            // screen: person information, the tick, and the orange and red warnings. New sections
            // go above this group so it stays the final notification.
            RaisePropertyChanged("ShowPersonInformation");
            RaisePropertyChanged("ShowMeViewTick");
            RaisePropertyChanged("ShowMeViewOrangeWarning");
            RaisePropertyChanged("ShowMeViewRedWarning");
        }
    }
}
