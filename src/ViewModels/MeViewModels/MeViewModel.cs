/*
 * Backs a personal dashboard for one person. It holds who that person is, the text of their
 * congregation roles, a visibility flag per role section, and, per section, a heading string plus
 * up to six numbered display strings and dates. Setters of the backed properties raise change
 * notifications for themselves and for any computed property that reads them. The many
 * auto-properties raise nothing when set. ShowMeViewTick, ShowMeViewOrangeWarning and
 * ShowMeViewRedWarning combine the role flags with per-section completion checks into one overall
 * status.
 */
using System;
using System.Security.Cryptography;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using MicroMvvm;
using Microsoft.WindowsAPICodePack.Dialogs;
using static System.DateTime;
using static System.TimeSpan;
using JW_Scheduler.ViewModels.MeViewModels;
using JW_Scheduler.Models;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    partial class MeViewModel : ObservableObject
    {
        /// <summary>
        /// Starts as a new Person rather than null, so MeDisplayName reads that object's
        /// DisplayName until Me is replaced. PersonIdentified then depends on that object's
        /// PersonID.
        /// </summary>
        private Person _me = new Person();
        /// <summary>
        /// Null until a person is chosen; IsFilterPersonSelected reports that null state.
        /// </summary>
        private Person _selectedFilterPerson;        
        /// <summary>
        /// Starts empty, so NoRoles is true and CongregationResponsibilitiesText returns the
        /// no-responsibilities message until roles are assigned.
        /// </summary>
        private string _rolesText = "";

        /// <summary>
        /// Role visibility flags, all false until set. A false flag makes its section count as
        /// passed in ShowMeViewTick and ShowMeViewRedWarning, so a person with no roles shown gets
        /// the tick once identified.
        /// </summary>
        private bool _showCOBE;
        private bool _showSecretary;
        private bool _showServiceOverseer;
        private bool _showFieldServiceGroup;
        private bool _showLMMO;
        private bool _showPublicTalks;
        private bool _showPublisherReports;
        private bool _showTerritories;
        private bool _showLiterature;
        private bool _showDuties;
        private bool _showCongregationSharing;
        private bool _hasUpcomingCOVisit;
        private bool _cOVisitPreparationCompleteCOBE;
        private bool _cOVisitPreparationCompleteSecretary;
        private bool _cOVisitPreparationCompleteServiceOverseer;

        private string _personsNotRecentlyConnectedText = "";

        /// <summary>
        /// Heading text plus six numbered slots. Each slot lines up by number with a
        /// CLMCOBEPartNNotScheduledDate property further down, whose non-default value marks that
        /// slot as filled. Strings and dates are separate properties and must be set together by
        /// whoever fills them.
        /// </summary>
        public string CLMCOBEPartsNotScheduledText { get; set; } = "";
        public string CLMCOBEPart1NotScheduledDisplay { get; set; } = "";
        public string CLMCOBEPart2NotScheduledDisplay { get; set; } = "";
        public string CLMCOBEPart3NotScheduledDisplay { get; set; } = "";
        public string CLMCOBEPart4NotScheduledDisplay { get; set; } = "";
        public string CLMCOBEPart5NotScheduledDisplay { get; set; } = "";
        public string CLMCOBEPart6NotScheduledDisplay { get; set; } = "";
        /// <summary>
        /// Same six-slot layout for away-period conflicts, paired by number with the
        /// CLMCOBEAwayPeriodConflictNDate properties.
        /// </summary>
        public string CLMCOBEAwayConflictsText { get; set; } = "";
        public string CLMCOBEAwayPeriodConflict1Display { get; set; } = "";
        public string CLMCOBEAwayPeriodConflict2Display { get; set; } = "";
        public string CLMCOBEAwayPeriodConflict3Display { get; set; } = "";
        public string CLMCOBEAwayPeriodConflict4Display { get; set; } = "";
        public string CLMCOBEAwayPeriodConflict5Display { get; set; } = "";
        public string CLMCOBEAwayPeriodConflict6Display { get; set; } = "";

        // Life & Ministry Meeting-Mid-Week Overseer 
        public string CLMLMMOPartsNotScheduledText { get; set; } = "";
        /// <summary>
        /// Six-slot layout mirroring the CLMCOBE group, paired by number with the
        /// CLMLMMOPartNNotScheduledDate properties.
        /// </summary>
        public string CLMLMMOPart1NotScheduledDisplay { get; set; } = "";
        public string CLMLMMOPart2NotScheduledDisplay { get; set; } = "";
        public string CLMLMMOPart3NotScheduledDisplay { get; set; } = "";
        public string CLMLMMOPart4NotScheduledDisplay { get; set; } = "";
        public string CLMLMMOPart5NotScheduledDisplay { get; set; } = "";
        public string CLMLMMOPart6NotScheduledDisplay { get; set; } = "";
        public string CLMLMMOAwayConflictsText { get; set; } = "";
        /// <summary>
        /// Conflict slots paired by number with the CLMLMMOAwayPeriodConflictNDate properties
        /// below.
        /// </summary>
        public string CLMLMMOAwayPeriodConflict1Display { get; set; } = "";
        public string CLMLMMOAwayPeriodConflict2Display { get; set; } = "";
        public string CLMLMMOAwayPeriodConflict3Display { get; set; } = "";
        public string CLMLMMOAwayPeriodConflict4Display { get; set; } = "";
        public string CLMLMMOAwayPeriodConflict5Display { get; set; } = "";
        public string CLMLMMOAwayPeriodConflict6Display { get; set; } = "";

        // Secretary
        public string SecretaryMissingReportsDisplay { get; set; } = "";
        /// <summary>
        /// Secretary slots follow the heading-plus-six pattern. These strings have no date partners
        /// in this class, so nothing here tells whether a slot is in use except the string itself.
        /// </summary>
        public string SecretaryMissingReportPerson1Display { get; set; } = "";
        public string SecretaryMissingReportPerson2Display { get; set; } = "";
        public string SecretaryMissingReportPerson3Display { get; set; } = "";
        public string SecretaryMissingReportPerson4Display { get; set; } = "";
        public string SecretaryMissingReportPerson5Display { get; set; } = "";
        public string SecretaryMissingReportPerson6Display { get; set; } = "";
        public string CongregationFieldServiceReportsNotSubmittedDisplay { get; set; } = "";
        public string CongregationFieldServiceReportNotSubmitted1Display { get; set; } = "";
        public string CongregationFieldServiceReportNotSubmitted2Display { get; set; } = "";
        public string CongregationFieldServiceReportNotSubmitted3Display { get; set; } = "";
        public string CongregationFieldServiceReportNotSubmitted4Display { get; set; } = "";
        public string CongregationFieldServiceReportNotSubmitted5Display { get; set; } = "";
        public string CongregationFieldServiceReportNotSubmitted6Display { get; set; } = "";
        public string SecretaryContactInformationNotReturnedDisplay { get; set; } = "";
        /// <summary>
        /// Unlike the neighbouring groups, this holds all persons in one string instead of six
        /// numbered slots.
        /// </summary>
        public string SecretaryContactInformationNotReturnedPersonsDisplay { get; set; } = "";
        public string SecretaryMissingContactInfoDisplay { get; set; } = "";
        public string SecretaryMissingContactInfoPerson1Display { get; set; } = "";
        public string SecretaryMissingContactInfoPerson2Display { get; set; } = "";
        public string SecretaryMissingContactInfoPerson3Display { get; set; } = "";
        public string SecretaryMissingContactInfoPerson4Display { get; set; } = "";
        public string SecretaryMissingContactInfoPerson5Display { get; set; } = "";
        public string SecretaryMissingContactInfoPerson6Display { get; set; } = "";
        public string SecretaryMissingEmergencyContactsDisplay { get; set; } = "";
        public string SecretaryMissingEmergencyContactsPerson1Display { get; set; } = "";
        public string SecretaryMissingEmergencyContactsPerson2Display { get; set; } = "";
        public string SecretaryMissingEmergencyContactsPerson3Display { get; set; } = "";
        public string SecretaryMissingEmergencyContactsPerson4Display { get; set; } = "";
        public string SecretaryMissingEmergencyContactsPerson5Display { get; set; } = "";
        public string SecretaryMissingEmergencyContactsPerson6Display { get; set; } = "";

        // Service Overseer
        public string PublishersNotAssignedGroupDisplay { get; set; } = "";
        /// <summary>
        /// Up to six names shown under the not-assigned-to-a-group heading.
        /// </summary>
        public string NotAssignedGroupPerson1Display { get; set; } = "";
        public string NotAssignedGroupPerson2Display { get; set; } = "";
        public string NotAssignedGroupPerson3Display { get; set; } = "";
        public string NotAssignedGroupPerson4Display { get; set; } = "";
        public string NotAssignedGroupPerson5Display { get; set; } = "";
        public string NotAssignedGroupPerson6Display { get; set; } = "";
        public string FieldServiceGroupsMissingOverseerAssistantDisplay { get; set; } = "";
        public string FieldServiceGroupMissingOverseerAssistant1Display { get; set; } = "";
        public string FieldServiceGroupMissingOverseerAssistant2Display { get; set; } = "";
        public string FieldServiceGroupMissingOverseerAssistant3Display { get; set; } = "";
        public string FieldServiceGroupMissingOverseerAssistant4Display { get; set; } = "";
        public string FieldServiceGroupMissingOverseerAssistant5Display { get; set; } = "";
        public string FieldServiceGroupMissingOverseerAssistant6Display { get; set; } = "";

        // Territory Servant
        public string NoTerritoriesOverdueDisplay { get; set; } = "";
        /// <summary>
        /// A separate string exists for the no-overdue case. Of the six overdue slots,
        /// ShowMeViewTick and ShowMeViewRedWarning consult only the first, through
        /// IsTerritoriesOverdue1.
        /// </summary>
        public string TerritoriesOverdueDisplay { get; set; } = "";
        public string TerritoriesOverdue1Display { get; set; } = "";
        public string TerritoriesOverdue2Display { get; set; } = "";
        public string TerritoriesOverdue3Display { get; set; } = "";
        public string TerritoriesOverdue4Display { get; set; } = "";
        public string TerritoriesOverdue5Display { get; set; } = "";
        public string TerritoriesOverdue6Display { get; set; } = "";

        // Literature Servant
        public string LiteratureRequestedDisplay { get; set; } = "";
        /// <summary>
        /// Two single strings with no numbered slots.
        /// </summary>
        public string LiteratureWaitingToDeliverDisplay { get; set; } = "";

        // Group Overseer
        public string FieldServiceGroupMissingReportsDisplay { get; set; } = "";
        /// <summary>
        /// Group-level copies of the secretary lists. The first missing-report slot's flag,
        /// HasFieldServiceGroupMissingReportPerson1, is what the status properties test for both
        /// the Secretary and the publisher-reports sections.
        /// </summary>
        public string FieldServiceGroupMissingReportPerson1Display { get; set; } = "";
        public string FieldServiceGroupMissingReportPerson2Display { get; set; } = "";
        public string FieldServiceGroupMissingReportPerson3Display { get; set; } = "";
        public string FieldServiceGroupMissingReportPerson4Display { get; set; } = "";
        public string FieldServiceGroupMissingReportPerson5Display { get; set; } = "";
        public string FieldServiceGroupMissingReportPerson6Display { get; set; } = "";
        public string FieldServiceGroupContactInformationNotReturnedDisplay { get; set; } = "";
        /// <summary>
        /// All persons in one string, like the secretary equivalent.
        /// </summary>
        public string FieldServiceGroupContactInformationNotReturnedPersonsDisplay { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoDisplay { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoPerson1Display { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoPerson2Display { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoPerson3Display { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoPerson4Display { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoPerson5Display { get; set; } = "";
        public string FieldServiceGroupMissingContactInfoPerson6Display { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsDisplay { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsPerson1Display { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsPerson2Display { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsPerson3Display { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsPerson4Display { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsPerson5Display { get; set; } = "";
        public string FieldServiceGroupMissingEmergencyContactsPerson6Display { get; set; } = "";

        // Public Talk Coordinator
        public string PublicTalksScheduledDisplay { get; set; } = "";
        /// <summary>
        /// The heading here reads as a scheduled summary, while the numbered slots list talks not
        /// yet scheduled.
        /// </summary>
        public string PublicTalksNotScheduled1Display { get; set; } = "";
        public string PublicTalksNotScheduled2Display { get; set; } = "";
        public string PublicTalksNotScheduled3Display { get; set; } = "";
        public string PublicTalksNotScheduled4Display { get; set; } = "";
        public string PublicTalksNotScheduled5Display { get; set; } = "";
        public string PublicTalksNotScheduled6Display { get; set; } = "";
        public string PublicTalksAwayConflictsDisplay { get; set; } = "";
        public string PublicTalksAwayConflicts1Display { get; set; } = "";
        public string PublicTalksAwayConflicts2Display { get; set; } = "";
        public string PublicTalksAwayConflicts3Display { get; set; } = "";
        public string PublicTalksAwayConflicts4Display { get; set; } = "";
        public string PublicTalksAwayConflicts5Display { get; set; } = "";
        public string PublicTalksAwayConflicts6Display { get; set; } = "";

        /// <summary>
        /// Weekend assignments use a scheduled summary, a not-scheduled heading and six slots, plus
        /// a separate six-slot away-conflict list.
        /// </summary>
        public string WeekendAssignmentsScheduledDisplay { get; set; } = "";
        public string WeekendAssignmentsNotScheduledDisplay { get; set; } = "";
        public string WeekendAssignmentsNotScheduled1Display { get; set; } = "";
        public string WeekendAssignmentsNotScheduled2Display { get; set; } = "";
        public string WeekendAssignmentsNotScheduled3Display { get; set; } = "";
        public string WeekendAssignmentsNotScheduled4Display { get; set; } = "";
        public string WeekendAssignmentsNotScheduled5Display { get; set; } = "";
        public string WeekendAssignmentsNotScheduled6Display { get; set; } = "";
        public string WeekendAwayConflictsDisplay { get; set; } = "";
        public string WeekendAwayConflicts1Display { get; set; } = "";
        public string WeekendAwayConflicts2Display { get; set; } = "";
        public string WeekendAwayConflicts3Display { get; set; } = "";
        public string WeekendAwayConflicts4Display { get; set; } = "";
        public string WeekendAwayConflicts5Display { get; set; } = "";
        public string WeekendAwayConflicts6Display { get; set; } = "";
        /// <summary>
        /// Field service follows the weekend pattern. Its away-conflict list has six slots but no
        /// heading string of its own.
        /// </summary>
        public string FieldServiceScheduledDisplay { get; set; } = "";
        public string FieldServiceNotScheduledDisplay { get; set; } = "";
        public string FieldServiceNotScheduled1Display { get; set; } = "";
        public string FieldServiceNotScheduled2Display { get; set; } = "";
        public string FieldServiceNotScheduled3Display { get; set; } = "";
        public string FieldServiceNotScheduled4Display { get; set; } = "";
        public string FieldServiceNotScheduled5Display { get; set; } = "";
        public string FieldServiceNotScheduled6Display { get; set; } = "";
        public string FieldServiceAwayConflicts1Display { get; set; } = "";
        public string FieldServiceAwayConflicts2Display { get; set; } = "";
        public string FieldServiceAwayConflicts3Display { get; set; } = "";
        public string FieldServiceAwayConflicts4Display { get; set; } = "";
        public string FieldServiceAwayConflicts5Display { get; set; } = "";
        public string FieldServiceAwayConflicts6Display { get; set; } = "";

        // Me 
        public string DutiesScheduledDisplay { get; set; } = "";
        /// <summary>
        /// Duties and cleaning duties use the same scheduled/not-scheduled heading pair with six
        /// slots; only duties also has an away-conflict list.
        /// </summary>
        public string DutiesNotScheduledDisplay { get; set; } = "";
        public string DutiesNotScheduled1Display { get; set; } = "";
        public string DutiesNotScheduled2Display { get; set; } = "";
        public string DutiesNotScheduled3Display { get; set; } = "";
        public string DutiesNotScheduled4Display { get; set; } = "";
        public string DutiesNotScheduled5Display { get; set; } = "";
        public string DutiesNotScheduled6Display { get; set; } = "";
        public string DutiesAwayConflictsDisplay { get; set; } = "";
        public string DutiesAwayConflicts1Display { get; set; } = "";
        public string DutiesAwayConflicts2Display { get; set; } = "";
        public string DutiesAwayConflicts3Display { get; set; } = "";
        public string DutiesAwayConflicts4Display { get; set; } = "";
        public string DutiesAwayConflicts5Display { get; set; } = "";
        public string DutiesAwayConflicts6Display { get; set; } = "";
        public string CleaningDutiesScheduledDisplay { get; set; } = "";
        public string CleaningDutiesNotScheduledDisplay { get; set; } = "";
        public string CleaningDutiesNotScheduled1Display { get; set; } = "";
        public string CleaningDutiesNotScheduled2Display { get; set; } = "";
        public string CleaningDutiesNotScheduled3Display { get; set; } = "";
        public string CleaningDutiesNotScheduled4Display { get; set; } = "";
        public string CleaningDutiesNotScheduled5Display { get; set; } = "";
        public string CleaningDutiesNotScheduled6Display { get; set; } = "";



        // Constructors
        public MeViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            // No null check. A null data object would make MeDisplayName (when Me is null),
            // CongregationResponsibilitiesText, NoPersons, NoTasks and the task flags throw
            // NullReferenceException on first read.
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        // Properties
        public JWSchedulerDataObject JWSchedulerDataObject { get; }
        /// <summary>
        /// The person the dashboard describes. Replacing it also notifies PersonIdentified and
        /// MeDisplayName, because both are computed from it.
        /// </summary>
        public Person Me
        {
            get { return _me; }
            set
            {
                // Assigning the same object again raises nothing.
                if (_me != value)
                {
                    _me = value;
                    RaisePropertyChanged(nameof(Me));
                    RaisePropertyChanged(nameof(PersonIdentified));
                    RaisePropertyChanged(nameof(MeDisplayName));
                }
            }
        }
        /// <summary>
        /// Falls back to the Unknown text from ProgramUI when Me is null; otherwise returns the
        /// person's own DisplayName.
        /// </summary>
        public string MeDisplayName
        {
            get
            {
                if (Me == null)
                    return JWSchedulerDataObject.ProgramUI.Unknown;
                return Me.DisplayName;
            }
        }
        /// <summary>
        /// Setting it also notifies IsFilterPersonSelected, which is computed from this value.
        /// </summary>
        public Person SelectedFilterPerson
        {
            get { return _selectedFilterPerson; }
            set
            {
                if (_selectedFilterPerson != value)
                {
                    _selectedFilterPerson = value;
                    RaisePropertyChanged(nameof(SelectedFilterPerson));
                    RaisePropertyChanged(nameof(IsFilterPersonSelected));
                }
            }
        }
        public bool IsFilterPersonSelected
        {
            get
            {
                return SelectedFilterPerson != null;
            }
        }
        /// <summary>
        /// Setting new text notifies NoRoles and CongregationResponsibilitiesText, which read it,
        /// and also NoPersons. In this class, setting RolesText is the path that refreshes bindings
        /// on NoPersons.
        /// </summary>
        public string RolesText
        {
            get { return _rolesText; }
            set
            {
                if (_rolesText != value)
                {
                    _rolesText = value;
                    RaisePropertyChanged(nameof(RolesText));
                    RaisePropertyChanged(nameof(NoPersons));
                    RaisePropertyChanged(nameof(CongregationResponsibilitiesText));
                    RaisePropertyChanged(nameof(NoRoles));
                }
            }
        }
        /// <summary>
        /// Whitespace counts as no roles. For example, RolesText of "  " gives true, the same as an
        /// empty string.
        /// </summary>
        public bool NoRoles
        {
            get
            {
                return string.IsNullOrWhiteSpace(RolesText);
            }
        }
        /// <summary>
        /// Same whitespace test as NoRoles. Any text with a visible character is returned
        /// unchanged; otherwise the ProgramUI message is shown.
        /// </summary>
        public string CongregationResponsibilitiesText
        {
            get
            {
                if (string.IsNullOrWhiteSpace(RolesText))
                    return JWSchedulerDataObject.ProgramUI.YouHaveNoCongregationResponsibilities;
                return RolesText;
            }
        }
        /// <summary>
        /// Reads the shared persons list count live on each get. A change to that list is not
        /// announced by this class except through the RolesText setter.
        /// </summary>
        public bool NoPersons
        {
            get { return JWSchedulerDataObject.PersonsListHere.Count == 0; }
        }
        /// <summary>
        /// Needs both a non-null Me and a positive ID. An ID of 0 or below counts as unidentified,
        /// which forces all three status properties to false.
        /// </summary>
        public bool PersonIdentified
        {
            get
            {
                return Me != null && Me.PersonID > 0;
            }
        }
        /// <summary>
        /// Reads the shared task list live; no notification is raised here when it changes.
        /// </summary>
        public bool NoTasks
        {
            get { return JWSchedulerDataObject.MyTasks.Count == 0; }
        }
        /// <summary>
        /// Only tasks that are both incomplete and overdue count; a completed overdue task does
        /// not.
        /// </summary>
        public bool HasOverdueTasks
        {
            get
            {
                return JWSchedulerDataObject.MyTasks.Any(x => x.Completed == false && x.Overdue == true);
            }
        }
        /// <summary>
        /// Same filter as HasOverdueTasks but on NearlyDue.
        /// </summary>
        public bool HasNearlyDueTasks
        {
            get
            {
                return JWSchedulerDataObject.MyTasks.Any(x => x.Completed == false && x.NearlyDue == true);
            }
        }

        /// <summary>
        /// Setting a flag notifies only that flag. The status properties that read it are not
        /// re-announced by these setters.
        /// </summary>
        public bool ShowCOBE
        {
            get
            {
                return _showCOBE;
            }
            set
            {
                if (_showCOBE != value)
                {
                    _showCOBE = value;
                    RaisePropertyChanged(nameof(ShowCOBE));
                }
            }
        }

        public bool ShowSecretary
        {
            get
            {
                return _showSecretary;
            }
            // Also notifies ShowPersonInformation, which is computed from this flag and
            // ShowFieldServiceGroup.
            set
            {
                if (_showSecretary != value)
                {
                    _showSecretary = value;
                    RaisePropertyChanged(nameof(ShowSecretary));
                    RaisePropertyChanged(nameof(ShowPersonInformation));
                }
            }
        }

        public bool ShowServiceOverseer
        {
            get
            {
                return _showServiceOverseer;
            }
            set
            {
                if (_showServiceOverseer != value)
                {
                    _showServiceOverseer = value;
                    RaisePropertyChanged(nameof(ShowServiceOverseer));
                }
            }
        }

        public bool ShowFieldServiceGroup
        {
            get
            {
                return _showFieldServiceGroup;
            }
            set
            {
                // Also notifies ShowPersonInformation, the second of its two inputs.
                if (_showFieldServiceGroup != value)
                {
                    _showFieldServiceGroup = value;
                    RaisePropertyChanged(nameof(ShowFieldServiceGroup));
                    RaisePropertyChanged(nameof(ShowPersonInformation));
                }
            }
        }

        public bool ShowLMMO
        {
            get
            {
                return _showLMMO;
            }
            set
            {
                if (_showLMMO != value)
                {
                    _showLMMO = value;
                    RaisePropertyChanged(nameof(ShowLMMO));
                }
            }
        }
        public bool ShowPublicTalks
        {
            get
            {
                return _showPublicTalks;
            }
            set
            {
                if (_showPublicTalks != value)
                {
                    _showPublicTalks = value;
                    RaisePropertyChanged(nameof(ShowPublicTalks));
                }
            }
        }
        public bool ShowPublisherReports
        {
            get
            {
                return _showPublisherReports;
            }
            set
            {
                if (_showPublisherReports != value)
                {
                    _showPublisherReports = value;
                    RaisePropertyChanged(nameof(ShowPublisherReports));
                }
            }
        }
        public bool ShowTerritories
        {
            get
            {
                return _showTerritories;
            }
            set
            {
                if (_showTerritories != value)
                {
                    _showTerritories = value;
                    RaisePropertyChanged(nameof(ShowTerritories));
                }
            }
        }
        public bool ShowLiterature
        {
            get
            {
                return _showLiterature;
            }
            set
            {
                if (_showLiterature != value)
                {
                    _showLiterature = value;
                    RaisePropertyChanged(nameof(ShowLiterature));
                }
            }
        }
        public bool ShowDuties
        {
            get
            {
                return _showDuties;
            }
            set
            {
                if (_showDuties != value)
                {
                    _showDuties = value;
                    RaisePropertyChanged(nameof(ShowDuties));
                }
            }
        }
        public bool ShowCongregationSharing
        {
            get
            {
                return _showCongregationSharing;
            }
            set
            {
                if (_showCongregationSharing != value)
                {
                    _showCongregationSharing = value;
                    RaisePropertyChanged(nameof(ShowCongregationSharing));
                }
            }
        }
        /// <summary>
        /// True when either the Secretary or the field service group section is shown.
        /// </summary>
        public bool ShowPersonInformation
        {
            get
            {
                return ShowSecretary || ShowFieldServiceGroup;
            }
        }
        public bool ShowMeViewTick
        {
            get
            {
                // Each nested level passes when its role is hidden or all of that role's checks
                // succeed. The first failing level skips every inner one and reaches return false.
                // Example: ShowLMMO true with IsCLMLMMOCompleted false gives false no matter how
                // the other sections stand. The CO visit checks here need the visit preparation to
                // be completed, not merely not overdue.
                if (PersonIdentified)
                    if (ShowCOBE == false || (ShowCOBE == true && IsCLMCOBECompleted && IsCOVisitCOBECompleted))
                        if (ShowSecretary == false || (ShowSecretary == true && !HasFieldServiceGroupMissingReportPerson1 && IsSecretaryFieldServiceGroupsCompleted && IsSecretaryContactInformationUpToDate && IsCOVisitSecretaryCompleted))
                            if (ShowServiceOverseer == false || (ShowServiceOverseer == true && IsFieldServiceScheduleCompleted && IsCOVisitServiceOverseerCompleted))
                                if (ShowFieldServiceGroup == false || (ShowFieldServiceGroup == true && IsGroupOverseerFieldServiceGroupsCompleted))
                                    if (ShowLMMO == false || (ShowLMMO == true && IsCLMLMMOCompleted))
                                        if (ShowPublicTalks == false || (ShowPublicTalks == true && IsPublicTalksCompleted))
                                            if (ShowPublisherReports == false || (ShowPublisherReports == true && !HasFieldServiceGroupMissingReportPerson1))
                                                if (ShowTerritories == false || (ShowTerritories == true && !IsTerritoriesOverdue1))
                                                    if (ShowLiterature == false || (ShowLiterature == true && !LiteratureWarning))
                                                        if (ShowDuties == false || (ShowDuties == true && IsDutiesCompleted))
                                                            if (ShowCongregationSharing == false || (ShowCongregationSharing == true && IsCongregationSharingCompleted))
                                                                return true;
                // Reached when the person is unidentified or any shown section fails its checks.
                return false;
            }
        }

        public bool ShowMeViewOrangeWarning
        {
            get
            {
                // True when a shown CO-visit section is neither completed nor overdue, meaning
                // pending but not late. Example: ShowCOBE true, IsCOVisitCOBECompleted false and
                // IsCOVisitCOBEOverdue false fails the first test and returns true below. If COBE
                // and Secretary both pass, the result is the same pending-not-overdue test applied
                // to the service overseer.
                if (PersonIdentified)
                {
                    if (ShowCOBE == false || IsCOVisitCOBECompleted || IsCOVisitCOBEOverdue)
                        if (ShowSecretary == false || IsCOVisitSecretaryCompleted || IsCOVisitSecretaryOverdue)
                            return ShowServiceOverseer == true && !IsCOVisitServiceOverseerCompleted && !IsCOVisitServiceOverseerOverdue;
                    // Reached when the COBE or Secretary CO visit is pending and not yet overdue.
                    return true;
                }
                return false;
            }
        }

        public bool ShowMeViewRedWarning
        {
            get
            {
                // Unlike ShowMeViewTick, the CO-visit parts pass when the visit is completed or
                // simply not overdue, so a pending visit raises orange rather than red. Any shown
                // section that fails skips to return true. When every level passes, the result is
                // true only if congregation sharing is shown and incomplete. Example: ShowDuties
                // true with IsDutiesCompleted false gives true.
                if (PersonIdentified)
                {
                    if (ShowCOBE == false || (IsCLMCOBECompleted && (IsCOVisitCOBECompleted || !IsCOVisitCOBEOverdue)))
                        if (ShowSecretary == false || (!HasFieldServiceGroupMissingReportPerson1 && IsSecretaryFieldServiceGroupsCompleted && IsSecretaryContactInformationUpToDate && (IsCOVisitSecretaryCompleted || !IsCOVisitSecretaryOverdue)))
                            if (ShowServiceOverseer == false || (IsFieldServiceScheduleCompleted && (IsCOVisitServiceOverseerCompleted || !IsCOVisitServiceOverseerOverdue)))
                                if (ShowFieldServiceGroup == false || (ShowFieldServiceGroup == true && IsGroupOverseerFieldServiceGroupsCompleted))
                                    if (ShowLMMO == false || (ShowLMMO == true && IsCLMLMMOCompleted))
                                        if (ShowPublicTalks == false || (ShowPublicTalks == true && IsPublicTalksCompleted))
                                            if (ShowPublisherReports == false || (ShowPublisherReports == true && !HasFieldServiceGroupMissingReportPerson1))
                                                if (ShowTerritories == false || (ShowTerritories == true && !IsTerritoriesOverdue1))
                                                    if (ShowLiterature == false || (ShowLiterature == true && !LiteratureWarning))
                                                        if (ShowDuties == false || (ShowDuties == true && IsDutiesCompleted))
                                                            return ShowCongregationSharing == true && !IsCongregationSharingCompleted;
                    // Reached when any shown section before congregation sharing fails its checks.
                    return true;
                }
                // An unidentified person never shows the red warning.
                return false;
            }
        }
        /// <summary>
        /// A DateTime left at its default value, DateTime.MinValue, means the matching slot is
        /// empty.
        /// </summary>
        public DateTime CLMCOBEPart1NotScheduledDate { get; set; }
        public DateTime CLMCOBEPart2NotScheduledDate { get; set; }
        public DateTime CLMCOBEPart3NotScheduledDate { get; set; }
        public DateTime CLMCOBEPart4NotScheduledDate { get; set; }
        public DateTime CLMCOBEPart5NotScheduledDate { get; set; }
        public DateTime CLMCOBEPart6NotScheduledDate { get; set; }
        /// <summary>
        /// True for any non-default date. A date deliberately set to DateTime.MinValue reads as not
        /// set.
        /// </summary>
        public bool IsCLMCOBEPart1NotScheduled
        {
            get { return CLMCOBEPart1NotScheduledDate != default; }
        }
        public bool IsCLMCOBEPart2NotScheduled
        {
            get { return CLMCOBEPart2NotScheduledDate != default; }
        }
        public bool IsCLMCOBEPart3NotScheduled
        {
            get { return CLMCOBEPart3NotScheduledDate != default; }
        }
        public bool IsCLMCOBEPart4NotScheduled
        {
            get { return CLMCOBEPart4NotScheduledDate != default; }
        }
        public bool IsCLMCOBEPart5NotScheduled
        {
            get { return CLMCOBEPart5NotScheduledDate != default; }
        }
        public bool IsCLMCOBEPart6NotScheduled
        {
            get { return CLMCOBEPart6NotScheduledDate != default; }
        }
        /// <summary>
        /// Away-conflict dates use the same default-means-empty rule as the part dates above.
        /// </summary>
        public DateTime CLMCOBEAwayPeriodConflict1Date { get; set; }
        public DateTime CLMCOBEAwayPeriodConflict2Date { get; set; }
        public DateTime CLMCOBEAwayPeriodConflict3Date { get; set; }
        public DateTime CLMCOBEAwayPeriodConflict4Date { get; set; }
        public DateTime CLMCOBEAwayPeriodConflict5Date { get; set; }
        public DateTime CLMCOBEAwayPeriodConflict6Date { get; set; }
        /// <summary>
        /// True when the matching conflict date has been set to anything other than the default.
        /// </summary>
        public bool HasCLMCOBEAwayPeriodConflict1
        {
            get { return CLMCOBEAwayPeriodConflict1Date != default; }
        }
        public bool HasCLMCOBEAwayPeriodConflict2
        {
            get { return CLMCOBEAwayPeriodConflict2Date != default; }
        }
        public bool HasCLMCOBEAwayPeriodConflict3
        {
            get { return CLMCOBEAwayPeriodConflict3Date != default; }
        }
        public bool HasCLMCOBEAwayPeriodConflict4
        {
            get { return CLMCOBEAwayPeriodConflict4Date != default; }
        }
        public bool HasCLMCOBEAwayPeriodConflict5
        {
            get { return CLMCOBEAwayPeriodConflict5Date != default; }
        }
        public bool HasCLMCOBEAwayPeriodConflict6
        {
            get { return CLMCOBEAwayPeriodConflict6Date != default; }
        }
        /// <summary>
        /// LMMO part dates follow the same rule as the CLMCOBE part dates.
        /// </summary>
        public DateTime CLMLMMOPart1NotScheduledDate { get; set; }
        public DateTime CLMLMMOPart2NotScheduledDate { get; set; }
        public DateTime CLMLMMOPart3NotScheduledDate { get; set; }
        public DateTime CLMLMMOPart4NotScheduledDate { get; set; }
        public DateTime CLMLMMOPart5NotScheduledDate { get; set; }
        public DateTime CLMLMMOPart6NotScheduledDate { get; set; }
        /// <summary>
        /// Non-default date means this part slot is filled.
        /// </summary>
        public bool IsCLMLMMOPart1NotScheduled
        {
            get { return CLMLMMOPart1NotScheduledDate != default; }
        }
        public bool IsCLMLMMOPart2NotScheduled
        {
            get { return CLMLMMOPart2NotScheduledDate != default; }
        }
        public bool IsCLMLMMOPart3NotScheduled
        {
            get { return CLMLMMOPart3NotScheduledDate != default; }
        }
        public bool IsCLMLMMOPart4NotScheduled
        {
            get { return CLMLMMOPart4NotScheduledDate != default; }
        }
        public bool IsCLMLMMOPart5NotScheduled
        {
            get { return CLMLMMOPart5NotScheduledDate != default; }
        }
        public bool IsCLMLMMOPart6NotScheduled
        {
            get { return CLMLMMOPart6NotScheduledDate != default; }
        }
        /// <summary>
        /// LMMO conflict dates use the same default-means-empty rule.
        /// </summary>
        public DateTime CLMLMMOAwayPeriodConflict1Date { get; set; }
        public DateTime CLMLMMOAwayPeriodConflict2Date { get; set; }
        public DateTime CLMLMMOAwayPeriodConflict3Date { get; set; }
        public DateTime CLMLMMOAwayPeriodConflict4Date { get; set; }
        public DateTime CLMLMMOAwayPeriodConflict5Date { get; set; }
        public DateTime CLMLMMOAwayPeriodConflict6Date { get; set; }
        /// <summary>
        /// True once the matching conflict date is set to a non-default value.
        /// </summary>
        public bool HasCLMLMMOAwayPeriodConflict1
        {
            get { return CLMLMMOAwayPeriodConflict1Date != default; }
        }
        public bool HasCLMLMMOAwayPeriodConflict2
        {
            get { return CLMLMMOAwayPeriodConflict2Date != default; }
        }
        public bool HasCLMLMMOAwayPeriodConflict3
        {
            get { return CLMLMMOAwayPeriodConflict3Date != default; }
        }
        public bool HasCLMLMMOAwayPeriodConflict4
        {
            get { return CLMLMMOAwayPeriodConflict4Date != default; }
        }
    }
}
