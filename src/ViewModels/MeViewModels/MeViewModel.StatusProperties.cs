/*
 * Exposes the status data a dashboard view can bind to, grouped into families that each hold up to
 * six numbered slots plus one boolean per slot. The slots are plain auto-properties that other
 * members of the class assign. The booleans store nothing: on every read they test their slot
 * against an empty marker, which is DateTime.MinValue for dates, null for object references, and
 * zero or below for IDs and counts. A few summary properties combine the slot 1 flags of two or
 * three families into one answer. None of the setters here raise PropertyChanged themselves.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using MicroMvvm;
using System;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal partial class MeViewModel : ObservableObject
    {
        /// <summary>
        /// Slots 5 and 6 of an away-period conflict list whose date properties are declared
        /// elsewhere in the class. A slot counts as occupied when its date differs from
        /// DateTime.MinValue. That value is also default(DateTime), so a slot that was never
        /// assigned reads as empty.
        /// </summary>
        public bool HasCLMLMMOAwayPeriodConflict5
        {
            get
            {
                return CLMLMMOAwayPeriodConflict5Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// The slots are tested independently. If slot 5 is left at MinValue and slot 6 holds a
        /// real date, HasCLMLMMOAwayPeriodConflict5 reads false while this one reads true.
        /// </summary>
        public bool HasCLMLMMOAwayPeriodConflict6
        {
            get
            {
                return CLMLMMOAwayPeriodConflict6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Six slots for the secretary's missing-report list, typed as
        /// NavigatePublisherRecordViewObject, whereas the contact lists further down hold Person.
        /// Each slot starts as null, and null marks it as empty.
        /// </summary>
        public NavigatePublisherRecordViewObject SecretaryMissingReportPerson1 { get; set; }
        public NavigatePublisherRecordViewObject SecretaryMissingReportPerson2 { get; set; }
        public NavigatePublisherRecordViewObject SecretaryMissingReportPerson3 { get; set; }
        public NavigatePublisherRecordViewObject SecretaryMissingReportPerson4 { get; set; }
        public NavigatePublisherRecordViewObject SecretaryMissingReportPerson5 { get; set; }
        public NavigatePublisherRecordViewObject SecretaryMissingReportPerson6 { get; set; }
        /// <summary>
        /// True exactly when slot 1 holds an object. The value is recomputed on every read, so
        /// assigning or clearing SecretaryMissingReportPerson1 changes the answer on the next read
        /// without any separate state to update.
        /// </summary>
        public bool HasSecretaryMissingReportPerson1
        {
            get
            {
                return SecretaryMissingReportPerson1 != null;
            }
        }
        public bool HasSecretaryMissingReportPerson2
        {
            get
            {
                return SecretaryMissingReportPerson2 != null;
            }
        }
        public bool HasSecretaryMissingReportPerson3
        {
            get
            {
                return SecretaryMissingReportPerson3 != null;
            }
        }
        public bool HasSecretaryMissingReportPerson4
        {
            get
            {
                return SecretaryMissingReportPerson4 != null;
            }
        }
        public bool HasSecretaryMissingReportPerson5
        {
            get
            {
                return SecretaryMissingReportPerson5 != null;
            }
        }
        /// <summary>
        /// Last of the six missing-report flags. These properties can show at most six entries, one
        /// per slot; any further people have no slot of their own here.
        /// </summary>
        public bool HasSecretaryMissingReportPerson6
        {
            get
            {
                return SecretaryMissingReportPerson6 != null;
            }
        }
        /// <summary>
        /// Six dates for the congregation's not-submitted report list, where DateTime.MinValue
        /// means the slot is unused. For example, if only slots 1 and 2 hold real dates,
        /// IsCongregationFieldServiceReportNotSubmitted1 and 2 read true and 3 to 6 read false.
        /// </summary>
        public DateTime CongregationFieldServiceReportNotSubmitted1Date { get; set; }
        public DateTime CongregationFieldServiceReportNotSubmitted2Date { get; set; }
        public DateTime CongregationFieldServiceReportNotSubmitted3Date { get; set; }
        public DateTime CongregationFieldServiceReportNotSubmitted4Date { get; set; }
        public DateTime CongregationFieldServiceReportNotSubmitted5Date { get; set; }
        public DateTime CongregationFieldServiceReportNotSubmitted6Date { get; set; }

        /// <summary>
        /// The slots are non-nullable DateTime, so emptiness is signalled by the MinValue sentinel
        /// instead of null. A stored value of exactly DateTime.MinValue therefore always reads as
        /// not set.
        /// </summary>
        public bool IsCongregationFieldServiceReportNotSubmitted1
        {
            get
            {
                return CongregationFieldServiceReportNotSubmitted1Date != DateTime.MinValue;
            }
        }
        public bool IsCongregationFieldServiceReportNotSubmitted2
        {
            get
            {
                return CongregationFieldServiceReportNotSubmitted2Date != DateTime.MinValue;
            }
        }
        public bool IsCongregationFieldServiceReportNotSubmitted3
        {
            get
            {
                return CongregationFieldServiceReportNotSubmitted3Date != DateTime.MinValue;
            }
        }
        public bool IsCongregationFieldServiceReportNotSubmitted4
        {
            get
            {
                return CongregationFieldServiceReportNotSubmitted4Date != DateTime.MinValue;
            }
        }
        public bool IsCongregationFieldServiceReportNotSubmitted5
        {
            get
            {
                return CongregationFieldServiceReportNotSubmitted5Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Sixth and last flag of the not-submitted list, following the same MinValue rule as the
        /// five before it.
        /// </summary>
        public bool IsCongregationFieldServiceReportNotSubmitted6
        {
            get
            {
                return CongregationFieldServiceReportNotSubmitted6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Summary for the secretary's contact section: true only when all three checks find
        /// nothing outstanding. For the two Person lists only slot 1 is consulted, so a person
        /// placed in slot 2 alone would leave this true. Example: an empty display string,
        /// SecretaryMissingContactInfoPerson1 null and SecretaryMissingEmergencyContactsPerson1 set
        /// gives false.
        /// </summary>
        public bool IsSecretaryContactInformationUpToDate
        {
            get
            {
                // The && chain stops at the first outstanding item. Every getter it reads is
                // side-effect free, so the order changes only which checks run, never the result.
                return !HasSecretaryContactInformationNotReturned && !HasSecretaryMissingContactInfoPerson1 && !HasSecretaryMissingEmergencyContactsPerson1;
            }
        }
        /// <summary>
        /// True when the not-returned display text has at least one non-whitespace character. Null,
        /// empty and whitespace-only text all count as nothing outstanding. The flag follows
        /// whatever text was last stored in SecretaryContactInformationNotReturnedPersonsDisplay.
        /// </summary>
        public bool HasSecretaryContactInformationNotReturned
        {
            get
            {
                return !string.IsNullOrWhiteSpace(SecretaryContactInformationNotReturnedPersonsDisplay);
            }
        }
        /// <summary>
        /// Six Person slots for people lacking contact information. A null slot is empty, so
        /// setting a slot back to null makes its flag read false again.
        /// </summary>
        public Person SecretaryMissingContactInfoPerson1 { get; set; }
        public Person SecretaryMissingContactInfoPerson2 { get; set; }
        public Person SecretaryMissingContactInfoPerson3 { get; set; }
        public Person SecretaryMissingContactInfoPerson4 { get; set; }
        public Person SecretaryMissingContactInfoPerson5 { get; set; }
        public Person SecretaryMissingContactInfoPerson6 { get; set; }

        /// <summary>
        /// Of these six flags, only slot 1 feeds IsSecretaryContactInformationUpToDate. Slots 2 to
        /// 6 affect nothing in this file beyond their own flags.
        /// </summary>
        public bool HasSecretaryMissingContactInfoPerson1
        {
            get
            {
                return SecretaryMissingContactInfoPerson1 != null;
            }
        }
        public bool HasSecretaryMissingContactInfoPerson2
        {
            get
            {
                return SecretaryMissingContactInfoPerson2 != null;
            }
        }
        public bool HasSecretaryMissingContactInfoPerson3
        {
            get
            {
                return SecretaryMissingContactInfoPerson3 != null;
            }
        }
        public bool HasSecretaryMissingContactInfoPerson4
        {
            get
            {
                return SecretaryMissingContactInfoPerson4 != null;
            }
        }
        public bool HasSecretaryMissingContactInfoPerson5
        {
            get
            {
                return SecretaryMissingContactInfoPerson5 != null;
            }
        }
        public bool HasSecretaryMissingContactInfoPerson6
        {
            get
            {
                return SecretaryMissingContactInfoPerson6 != null;
            }
        }
        /// <summary>
        /// Six Person slots for people without emergency contacts, tested the same way as the
        /// contact-information slots: null means empty.
        /// </summary>
        public Person SecretaryMissingEmergencyContactsPerson1 { get; set; }
        public Person SecretaryMissingEmergencyContactsPerson2 { get; set; }
        public Person SecretaryMissingEmergencyContactsPerson3 { get; set; }
        public Person SecretaryMissingEmergencyContactsPerson4 { get; set; }
        public Person SecretaryMissingEmergencyContactsPerson5 { get; set; }
        public Person SecretaryMissingEmergencyContactsPerson6 { get; set; }

        /// <summary>
        /// IsSecretaryContactInformationUpToDate reads this flag; the other five emergency-contact
        /// flags stand alone.
        /// </summary>
        public bool HasSecretaryMissingEmergencyContactsPerson1
        {
            get
            {
                return SecretaryMissingEmergencyContactsPerson1 != null;
            }
        }
        public bool HasSecretaryMissingEmergencyContactsPerson2
        {
            get
            {
                return SecretaryMissingEmergencyContactsPerson2 != null;
            }
        }
        public bool HasSecretaryMissingEmergencyContactsPerson3
        {
            get
            {
                return SecretaryMissingEmergencyContactsPerson3 != null;
            }
        }
        public bool HasSecretaryMissingEmergencyContactsPerson4
        {
            get
            {
                return SecretaryMissingEmergencyContactsPerson4 != null;
            }
        }
        public bool HasSecretaryMissingEmergencyContactsPerson5
        {
            get
            {
                return SecretaryMissingEmergencyContactsPerson5 != null;
            }
        }
        public bool HasSecretaryMissingEmergencyContactsPerson6
        {
            get
            {
                return SecretaryMissingEmergencyContactsPerson6 != null;
            }
        }
        /// <summary>
        /// Six Person slots for people not assigned to a group. No summary property here reads
        /// them, so each flag answers only for its own slot.
        /// </summary>
        public Person NotAssignedGroupPerson1 { get; set; }
        public Person NotAssignedGroupPerson2 { get; set; }
        public Person NotAssignedGroupPerson3 { get; set; }
        public Person NotAssignedGroupPerson4 { get; set; }
        public Person NotAssignedGroupPerson5 { get; set; }
        public Person NotAssignedGroupPerson6 { get; set; }

        /// <summary>
        /// True when slot 1 holds a Person. Like every slot flag in this file, it has no backing
        /// field and derives its value from the slot each time it is read.
        /// </summary>
        public bool HasNotAssignedGroupPerson1
        {
            get
            {
                return NotAssignedGroupPerson1 != null;
            }
        }
        public bool HasNotAssignedGroupPerson2
        {
            get
            {
                return NotAssignedGroupPerson2 != null;
            }
        }
        public bool HasNotAssignedGroupPerson3
        {
            get
            {
                return NotAssignedGroupPerson3 != null;
            }
        }
        public bool HasNotAssignedGroupPerson4
        {
            get
            {
                return NotAssignedGroupPerson4 != null;
            }
        }
        public bool HasNotAssignedGroupPerson5
        {
            get
            {
                return NotAssignedGroupPerson5 != null;
            }
        }
        public bool HasNotAssignedGroupPerson6
        {
            get
            {
                return NotAssignedGroupPerson6 != null;
            }
        }
        /// <summary>
        /// Six FieldServiceGroup slots for the FieldServiceGroupMissingOverseerAssistant list. Null
        /// marks an empty slot, which is also the starting value.
        /// </summary>
        public FieldServiceGroup FieldServiceGroupMissingOverseerAssistant1 { get; set; }
        public FieldServiceGroup FieldServiceGroupMissingOverseerAssistant2 { get; set; }
        public FieldServiceGroup FieldServiceGroupMissingOverseerAssistant3 { get; set; }
        public FieldServiceGroup FieldServiceGroupMissingOverseerAssistant4 { get; set; }
        public FieldServiceGroup FieldServiceGroupMissingOverseerAssistant5 { get; set; }
        public FieldServiceGroup FieldServiceGroupMissingOverseerAssistant6 { get; set; }
        /// <summary>
        /// True when slot 1 holds a group. The six group flags are independent and are not combined
        /// anywhere in this file.
        /// </summary>
        public bool HasFieldServiceGroupMissingOverseerAssistant1
        {
            get
            {
                return FieldServiceGroupMissingOverseerAssistant1 != null;
            }
        }
        public bool HasFieldServiceGroupMissingOverseerAssistant2
        {
            get
            {
                return FieldServiceGroupMissingOverseerAssistant2 != null;
            }
        }
        public bool HasFieldServiceGroupMissingOverseerAssistant3
        {
            get
            {
                return FieldServiceGroupMissingOverseerAssistant3 != null;
            }
        }
        public bool HasFieldServiceGroupMissingOverseerAssistant4
        {
            get
            {
                return FieldServiceGroupMissingOverseerAssistant4 != null;
            }
        }
        public bool HasFieldServiceGroupMissingOverseerAssistant5
        {
            get
            {
                return FieldServiceGroupMissingOverseerAssistant5 != null;
            }
        }
        public bool HasFieldServiceGroupMissingOverseerAssistant6
        {
            get
            {
                return FieldServiceGroupMissingOverseerAssistant6 != null;
            }
        }
        /// <summary>
        /// Six territory IDs for the overdue list. Here the empty marker is any value of zero or
        /// below, so the default of 0 reads as empty and a negative ID is treated the same way.
        /// Example: TerritoriesOverdue1ID = 12 makes IsTerritoriesOverdue1 true, while 0 or -1
        /// makes it false.
        /// </summary>
        public int TerritoriesOverdue1ID { get; set; }
        public int TerritoriesOverdue2ID { get; set; }
        public int TerritoriesOverdue3ID { get; set; }
        public int TerritoriesOverdue4ID { get; set; }
        public int TerritoriesOverdue5ID { get; set; }
        public int TerritoriesOverdue6ID { get; set; }
        /// <summary>
        /// Uses &gt; 0 rather than != 0, so only positive IDs count as entries.
        /// </summary>
        public bool IsTerritoriesOverdue1
        {
            get
            {
                return TerritoriesOverdue1ID > 0;
            }
        }
        public bool IsTerritoriesOverdue2
        {
            get
            {
                return TerritoriesOverdue2ID > 0;
            }
        }
        public bool IsTerritoriesOverdue3
        {
            get
            {
                return TerritoriesOverdue3ID > 0;
            }
        }
        public bool IsTerritoriesOverdue4
        {
            get
            {
                return TerritoriesOverdue4ID > 0;
            }
        }
        public bool IsTerritoriesOverdue5
        {
            get
            {
                return TerritoriesOverdue5ID > 0;
            }
        }
        public bool IsTerritoriesOverdue6
        {
            get
            {
                return TerritoriesOverdue6ID > 0;
            }
        }

        /// <summary>
        /// Two counts for the literature section. Both start at 0, which reads as nothing to show.
        /// </summary>
        public int LiteratureRequestedCount { get; set; }
        public int LiteratureWaitingToDeliverCount { get; set; }

        /// <summary>
        /// True for any positive count. A negative count reads the same as zero.
        /// </summary>
        public bool IsLiteratureRequested
        {
            get
            {
                return LiteratureRequestedCount > 0;
            }
        }
        /// <summary>
        /// Same positive-count rule, applied to LiteratureWaitingToDeliverCount.
        /// </summary>
        public bool IsLiteratureWaitingToDeliver
        {
            get
            {
                return LiteratureWaitingToDeliverCount > 0;
            }
        }
        /// <summary>
        /// Combined warning that equals IsLiteratureRequested || IsLiteratureWaitingToDeliver, but
        /// it is written against the counts directly. Example: requested 0 and waiting 3 gives
        /// true; both at 0 gives false. If the threshold in one of the single flags changes, this
        /// expression must change with it, or the flags will disagree.
        /// </summary>
        public bool LiteratureWarning
        {
            get
            {
                return LiteratureRequestedCount > 0 || LiteratureWaitingToDeliverCount > 0;
            }
        }
        
        /// <summary>
        /// Heading text for the current person's group. While Me is null it returns an empty
        /// string, which keeps the getter from dereferencing null. Otherwise it joins the
        /// ProgramUI.FieldServiceGroup label with the group name found for Me.FieldServiceGroupID,
        /// so a label "Group" and a name "East" give "Group (East)".
        /// </summary>
        public string FieldServiceGroupTitle
        {
            get
            {
                if (Me == null) return "";
                // The group name is looked up on every read rather than cached, so the title
                // reflects the group data as it stands at the moment of reading.
                return $"{JWSchedulerDataObject.ProgramUI.FieldServiceGroup} ({JWSchedulerDataObject.GetFieldServiceGroupName(Me.FieldServiceGroupID)})";
            }
        }



        /// <summary>
        /// Six slots for the group's missing-report list. They have the same shape and null rule as
        /// the secretary's list above but are held in separate properties.
        /// </summary>
        public NavigatePublisherRecordViewObject FieldServiceGroupMissingReportPerson1 { get; set; }
        public NavigatePublisherRecordViewObject FieldServiceGroupMissingReportPerson2 { get; set; }
        public NavigatePublisherRecordViewObject FieldServiceGroupMissingReportPerson3 { get; set; }
        public NavigatePublisherRecordViewObject FieldServiceGroupMissingReportPerson4 { get; set; }
        public NavigatePublisherRecordViewObject FieldServiceGroupMissingReportPerson5 { get; set; }
        public NavigatePublisherRecordViewObject FieldServiceGroupMissingReportPerson6 { get; set; }
        /// <summary>
        /// True when slot 1 holds an object. It is paired with
        /// FieldServiceGroupMissingReportPerson1 in the same way the secretary flags pair with
        /// their slots.
        /// </summary>
        public bool HasFieldServiceGroupMissingReportPerson1
        {
            get
            {
                return FieldServiceGroupMissingReportPerson1 != null;
            }
        }
        public bool HasFieldServiceGroupMissingReportPerson2
        {
            get
            {
                return FieldServiceGroupMissingReportPerson2 != null;
            }
        }
        public bool HasFieldServiceGroupMissingReportPerson3
        {
            get
            {
                return FieldServiceGroupMissingReportPerson3 != null;
            }
        }
        public bool HasFieldServiceGroupMissingReportPerson4
        {
            get
            {
                return FieldServiceGroupMissingReportPerson4 != null;
            }
        }
        public bool HasFieldServiceGroupMissingReportPerson5
        {
            get
            {
                return FieldServiceGroupMissingReportPerson5 != null;
            }
        }
        public bool HasFieldServiceGroupMissingReportPerson6
        {
            get
            {
                return FieldServiceGroupMissingReportPerson6 != null;
            }
        }
        /// <summary>
        /// Group counterpart of IsSecretaryContactInformationUpToDate, with the same rule. It is
        /// true only when the not-returned text is blank and slot 1 of both group Person lists is
        /// null. Example: text "" with both slot 1 values null gives true, while text holding any
        /// name gives false.
        /// </summary>
        public bool IsFieldServiceGroupContactInformationUpToDate
        {
            get
            {
                return !HasFieldServiceGroupContactInformationNotReturned && !HasFieldServiceGroupMissingContactInfoPerson1 && !HasFieldServiceGroupMissingEmergencyContactsPerson1;
            }
        }
        /// <summary>
        /// Whitespace-only text counts as blank, so a display string made only of spaces leaves
        /// this false.
        /// </summary>
        public bool HasFieldServiceGroupContactInformationNotReturned
        {
            get
            {
                return !string.IsNullOrWhiteSpace(FieldServiceGroupContactInformationNotReturnedPersonsDisplay);
            }
        }
        /// <summary>
        /// Group-level Person slots for people lacking contact information. A null slot is empty.
        /// </summary>
        public Person FieldServiceGroupMissingContactInfoPerson1 { get; set; }
        public Person FieldServiceGroupMissingContactInfoPerson2 { get; set; }
        public Person FieldServiceGroupMissingContactInfoPerson3 { get; set; }
        public Person FieldServiceGroupMissingContactInfoPerson4 { get; set; }
        public Person FieldServiceGroupMissingContactInfoPerson5 { get; set; }
        public Person FieldServiceGroupMissingContactInfoPerson6 { get; set; }

        /// <summary>
        /// The group contact summary reads only this slot 1 flag; slots 2 to 6 are reported through
        /// their own flags alone.
        /// </summary>
        public bool HasFieldServiceGroupMissingContactInfoPerson1
        {
            get
            {
                return FieldServiceGroupMissingContactInfoPerson1 != null;
            }
        }
        public bool HasFieldServiceGroupMissingContactInfoPerson2
        {
            get
            {
                return FieldServiceGroupMissingContactInfoPerson2 != null;
            }
        }
        public bool HasFieldServiceGroupMissingContactInfoPerson3
        {
            get
            {
                return FieldServiceGroupMissingContactInfoPerson3 != null;
            }
        }
        public bool HasFieldServiceGroupMissingContactInfoPerson4
        {
            get
            {
                return FieldServiceGroupMissingContactInfoPerson4 != null;
            }
        }
        public bool HasFieldServiceGroupMissingContactInfoPerson5
        {
            get
            {
                return FieldServiceGroupMissingContactInfoPerson5 != null;
            }
        }
        public bool HasFieldServiceGroupMissingContactInfoPerson6
        {
            get
            {
                return FieldServiceGroupMissingContactInfoPerson6 != null;
            }
        }
        /// <summary>
        /// Group-level Person slots for people without emergency contacts, using the same
        /// null-means-empty rule.
        /// </summary>
        public Person FieldServiceGroupMissingEmergencyContactsPerson1 { get; set; }
        public Person FieldServiceGroupMissingEmergencyContactsPerson2 { get; set; }
        public Person FieldServiceGroupMissingEmergencyContactsPerson3 { get; set; }
        public Person FieldServiceGroupMissingEmergencyContactsPerson4 { get; set; }
        public Person FieldServiceGroupMissingEmergencyContactsPerson5 { get; set; }
        public Person FieldServiceGroupMissingEmergencyContactsPerson6 { get; set; }

        /// <summary>
        /// The group contact summary reads this flag together with the slot 1 contact-information
        /// flag and the not-returned text check.
        /// </summary>
        public bool HasFieldServiceGroupMissingEmergencyContactsPerson1
        {
            get
            {
                return FieldServiceGroupMissingEmergencyContactsPerson1 != null;
            }
        }
        public bool HasFieldServiceGroupMissingEmergencyContactsPerson2
        {
            get
            {
                return FieldServiceGroupMissingEmergencyContactsPerson2 != null;
            }
        }
        public bool HasFieldServiceGroupMissingEmergencyContactsPerson3
        {
            get
            {
                return FieldServiceGroupMissingEmergencyContactsPerson3 != null;
            }
        }
        public bool HasFieldServiceGroupMissingEmergencyContactsPerson4
        {
            get
            {
                return FieldServiceGroupMissingEmergencyContactsPerson4 != null;
            }
        }
        public bool HasFieldServiceGroupMissingEmergencyContactsPerson5
        {
            get
            {
                return FieldServiceGroupMissingEmergencyContactsPerson5 != null;
            }
        }
        public bool HasFieldServiceGroupMissingEmergencyContactsPerson6
        {
            get
            {
                return FieldServiceGroupMissingEmergencyContactsPerson6 != null;
            }
        }
        /// <summary>
        /// True only when slot 1 of neither the not-scheduled list nor the away-conflict list holds
        /// a date. Example: with PublicTalksNotScheduled1Date left at MinValue but
        /// PublicTalksAwayConflicts1Date set to a real date, this gives false. Slots 2 to 6 of
        /// either list never change the result.
        /// </summary>
        public bool PublicTalksScheduled
        {
            get
            {
                return !IsPublicTalksNotScheduled1 && !IsPublicTalksAwayConflicts1;
            }
        }
        /// <summary>
        /// Text form of the not-scheduled list. Nothing in this file reads it; the summary above
        /// uses the date slots instead.
        /// </summary>
        public string PublicTalksNotScheduledDisplay { get; set; }
        /// <summary>
        /// Six dates for public talks that are not scheduled. DateTime.MinValue marks an unused
        /// slot.
        /// </summary>
        public DateTime PublicTalksNotScheduled1Date { get; set; }
        public DateTime PublicTalksNotScheduled2Date { get; set; }
        public DateTime PublicTalksNotScheduled3Date { get; set; }
        public DateTime PublicTalksNotScheduled4Date { get; set; }
        public DateTime PublicTalksNotScheduled5Date { get; set; }
        public DateTime PublicTalksNotScheduled6Date { get; set; }
        /// <summary>
        /// PublicTalksScheduled negates this slot 1 flag, so a real date here makes the summary
        /// read false.
        /// </summary>
        public bool IsPublicTalksNotScheduled1
        {
            get
            {
                return PublicTalksNotScheduled1Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksNotScheduled2
        {
            get
            {
                return PublicTalksNotScheduled2Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksNotScheduled3
        {
            get
            {
                return PublicTalksNotScheduled3Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksNotScheduled4
        {
            get
            {
                return PublicTalksNotScheduled4Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksNotScheduled5
        {
            get
            {
                return PublicTalksNotScheduled5Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksNotScheduled6
        {
            get
            {
                return PublicTalksNotScheduled6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Six dates for public-talk away conflicts, using the same MinValue sentinel.
        /// </summary>
        public DateTime PublicTalksAwayConflicts1Date { get; set; }
        public DateTime PublicTalksAwayConflicts2Date { get; set; }
        public DateTime PublicTalksAwayConflicts3Date { get; set; }
        public DateTime PublicTalksAwayConflicts4Date { get; set; }
        public DateTime PublicTalksAwayConflicts5Date { get; set; }
        public DateTime PublicTalksAwayConflicts6Date { get; set; }
        /// <summary>
        /// This is the second of the two flags that PublicTalksScheduled reads.
        /// </summary>
        public bool IsPublicTalksAwayConflicts1
        {
            get
            {
                return PublicTalksAwayConflicts1Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksAwayConflicts2
        {
            get
            {
                return PublicTalksAwayConflicts2Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksAwayConflicts3
        {
            get
            {
                return PublicTalksAwayConflicts3Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksAwayConflicts4
        {
            get
            {
                return PublicTalksAwayConflicts4Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksAwayConflicts5
        {
            get
            {
                return PublicTalksAwayConflicts5Date != DateTime.MinValue;
            }
        }
        public bool IsPublicTalksAwayConflicts6
        {
            get
            {
                return PublicTalksAwayConflicts6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Weekend counterpart of PublicTalksScheduled. It is true only while slot 1 of both the
        /// weekend not-scheduled list and the weekend away-conflict list is still at
        /// DateTime.MinValue.
        /// </summary>
        public bool WeekendAssignmentsScheduled
        {
            get
            {
                return !IsWeekendAssignmentsNotScheduled1 && !IsWeekendAwayConflicts1;
            }
        }
        /// <summary>
        /// Six dates for weekend assignments that are not scheduled, with MinValue as the empty
        /// marker.
        /// </summary>
        public DateTime WeekendAssignmentsNotScheduled1Date { get; set; }
        public DateTime WeekendAssignmentsNotScheduled2Date { get; set; }
        public DateTime WeekendAssignmentsNotScheduled3Date { get; set; }
        public DateTime WeekendAssignmentsNotScheduled4Date { get; set; }
        public DateTime WeekendAssignmentsNotScheduled5Date { get; set; }
        public DateTime WeekendAssignmentsNotScheduled6Date { get; set; }
        /// <summary>
        /// WeekendAssignmentsScheduled reads this slot 1 flag.
        /// </summary>
        public bool IsWeekendAssignmentsNotScheduled1
        {
            get
            {
                return WeekendAssignmentsNotScheduled1Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAssignmentsNotScheduled2
        {
            get
            {
                return WeekendAssignmentsNotScheduled2Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAssignmentsNotScheduled3
        {
            get
            {
                return WeekendAssignmentsNotScheduled3Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAssignmentsNotScheduled4
        {
            get
            {
                return WeekendAssignmentsNotScheduled4Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAssignmentsNotScheduled5
        {
            get
            {
                return WeekendAssignmentsNotScheduled5Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAssignmentsNotScheduled6
        {
            get
            {
                return WeekendAssignmentsNotScheduled6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Six dates for weekend away conflicts. Slot 1 feeds WeekendAssignmentsScheduled; the rest
        /// only feed their own flags.
        /// </summary>
        public DateTime WeekendAwayConflicts1Date { get; set; }
        public DateTime WeekendAwayConflicts2Date { get; set; }
        public DateTime WeekendAwayConflicts3Date { get; set; }
        public DateTime WeekendAwayConflicts4Date { get; set; }
        public DateTime WeekendAwayConflicts5Date { get; set; }
        public DateTime WeekendAwayConflicts6Date { get; set; }
        /// <summary>
        /// A real date here makes WeekendAssignmentsScheduled read false.
        /// </summary>
        public bool IsWeekendAwayConflicts1
        {
            get
            {
                return WeekendAwayConflicts1Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAwayConflicts2
        {
            get
            {
                return WeekendAwayConflicts2Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAwayConflicts3
        {
            get
            {
                return WeekendAwayConflicts3Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAwayConflicts4
        {
            get
            {
                return WeekendAwayConflicts4Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAwayConflicts5
        {
            get
            {
                return WeekendAwayConflicts5Date != DateTime.MinValue;
            }
        }
        public bool IsWeekendAwayConflicts6
        {
            get
            {
                return WeekendAwayConflicts6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Six dates for field service that is not scheduled. No summary property here combines
        /// them, so each flag is read on its own.
        /// </summary>
        public DateTime FieldServiceNotScheduled1Date { get; set; }
        public DateTime FieldServiceNotScheduled2Date { get; set; }
        public DateTime FieldServiceNotScheduled3Date { get; set; }
        public DateTime FieldServiceNotScheduled4Date { get; set; }
        public DateTime FieldServiceNotScheduled5Date { get; set; }
        public DateTime FieldServiceNotScheduled6Date { get; set; }
        /// <summary>
        /// Same MinValue test as every other date flag in this file.
        /// </summary>
        public bool IsFieldServiceNotScheduled1
        {
            get
            {
                return FieldServiceNotScheduled1Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceNotScheduled2
        {
            get
            {
                return FieldServiceNotScheduled2Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceNotScheduled3
        {
            get
            {
                return FieldServiceNotScheduled3Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceNotScheduled4
        {
            get
            {
                return FieldServiceNotScheduled4Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceNotScheduled5
        {
            get
            {
                return FieldServiceNotScheduled5Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceNotScheduled6
        {
            get
            {
                return FieldServiceNotScheduled6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Text form of the field-service away-conflict list. No getter in this file reads it.
        /// </summary>
        public string FieldServiceAwayConflictsDisplay { get; set; }
        /// <summary>
        /// Six dates for field-service away conflicts, with MinValue meaning the slot is empty.
        /// </summary>
        public DateTime FieldServiceAwayConflicts1Date { get; set; }
        public DateTime FieldServiceAwayConflicts2Date { get; set; }
        public DateTime FieldServiceAwayConflicts3Date { get; set; }
        public DateTime FieldServiceAwayConflicts4Date { get; set; }
        public DateTime FieldServiceAwayConflicts5Date { get; set; }
        public DateTime FieldServiceAwayConflicts6Date { get; set; }
        /// <summary>
        /// Reads true for any real date in slot 1, regardless of the state of slots 2 to 6.
        /// </summary>
        public bool IsFieldServiceAwayConflicts1
        {
            get
            {
                return FieldServiceAwayConflicts1Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceAwayConflicts2
        {
            get
            {
                return FieldServiceAwayConflicts2Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceAwayConflicts3
        {
            get
            {
                return FieldServiceAwayConflicts3Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceAwayConflicts4
        {
            get
            {
                return FieldServiceAwayConflicts4Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceAwayConflicts5
        {
            get
            {
                return FieldServiceAwayConflicts5Date != DateTime.MinValue;
            }
        }
        public bool IsFieldServiceAwayConflicts6
        {
            get
            {
                return FieldServiceAwayConflicts6Date != DateTime.MinValue;
            }
        }

        /// <summary>
        /// Six dates for duties that are not scheduled, following the same DateTime.MinValue rule.
        /// </summary>
        public DateTime DutiesNotScheduled1Date { get; set; }
        public DateTime DutiesNotScheduled2Date { get; set; }
        public DateTime DutiesNotScheduled3Date { get; set; }
        public DateTime DutiesNotScheduled4Date { get; set; }
        public DateTime DutiesNotScheduled5Date { get; set; }
        public DateTime DutiesNotScheduled6Date { get; set; }
        /// <summary>
        /// True when slot 1 holds a real date. No summary property combines the duties flags.
        /// </summary>
        public bool IsDutiesNotScheduled1
        {
            get
            {
                return DutiesNotScheduled1Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesNotScheduled2
        {
            get
            {
                return DutiesNotScheduled2Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesNotScheduled3
        {
            get
            {
                return DutiesNotScheduled3Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesNotScheduled4
        {
            get
            {
                return DutiesNotScheduled4Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesNotScheduled5
        {
            get
            {
                return DutiesNotScheduled5Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesNotScheduled6
        {
            get
            {
                return DutiesNotScheduled6Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Six dates for duty away conflicts, independent of the not-scheduled duty dates above.
        /// </summary>
        public DateTime DutiesAwayConflicts1Date { get; set; }
        public DateTime DutiesAwayConflicts2Date { get; set; }
        public DateTime DutiesAwayConflicts3Date { get; set; }
        public DateTime DutiesAwayConflicts4Date { get; set; }
        public DateTime DutiesAwayConflicts5Date { get; set; }
        public DateTime DutiesAwayConflicts6Date { get; set; }
        /// <summary>
        /// Same sentinel test. A conflict can be flagged here while IsDutiesNotScheduled1 reads
        /// false, because the two families share no state.
        /// </summary>
        public bool IsDutiesAwayConflicts1
        {
            get
            {
                return DutiesAwayConflicts1Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesAwayConflicts2
        {
            get
            {
                return DutiesAwayConflicts2Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesAwayConflicts3
        {
            get
            {
                return DutiesAwayConflicts3Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesAwayConflicts4
        {
            get
            {
                return DutiesAwayConflicts4Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesAwayConflicts5
        {
            get
            {
                return DutiesAwayConflicts5Date != DateTime.MinValue;
            }
        }
        public bool IsDutiesAwayConflicts6
        {
            get
            {
                return DutiesAwayConflicts6Date != DateTime.MinValue;
            }
        }

        /// <summary>
        /// Six dates for cleaning duties that are not scheduled. This is the last slot family in
        /// the class, and it follows the same MinValue rule.
        /// </summary>
        public DateTime CleaningDutiesNotScheduled1Date { get; set; }
        public DateTime CleaningDutiesNotScheduled2Date { get; set; }
        public DateTime CleaningDutiesNotScheduled3Date { get; set; }
        public DateTime CleaningDutiesNotScheduled4Date { get; set; }
        public DateTime CleaningDutiesNotScheduled5Date { get; set; }
        public DateTime CleaningDutiesNotScheduled6Date { get; set; }
        /// <summary>
        /// True when slot 1 holds a real date.
        /// </summary>
        public bool IsCleaningDutiesNotScheduled1
        {
            get
            {
                return CleaningDutiesNotScheduled1Date != DateTime.MinValue;
            }
        }
        public bool IsCleaningDutiesNotScheduled2
        {
            get
            {
                return CleaningDutiesNotScheduled2Date != DateTime.MinValue;
            }
        }
        public bool IsCleaningDutiesNotScheduled3
        {
            get
            {
                return CleaningDutiesNotScheduled3Date != DateTime.MinValue;
            }
        }
        public bool IsCleaningDutiesNotScheduled4
        {
            get
            {
                return CleaningDutiesNotScheduled4Date != DateTime.MinValue;
            }
        }
        public bool IsCleaningDutiesNotScheduled5
        {
            get
            {
                return CleaningDutiesNotScheduled5Date != DateTime.MinValue;
            }
        }
        /// <summary>
        /// Last slot of the family. Showing a seventh date would need another date property and
        /// flag pair like these.
        /// </summary>
        public bool IsCleaningDutiesNotScheduled6
        {
            get
            {
                return CleaningDutiesNotScheduled6Date != DateTime.MinValue;
            }
        }
    }
}
