/*
 * Builds the personal dashboard state for the current user. SetMe finds the person whose PersonID
 * matches the shared person ID in settings, stores it in Me, and SetRolesAndStatus then builds a
 * comma-separated roles string, switches on the Show flags for each section that person is
 * responsible for, and runs that section's status setters. The properties at the top turn that
 * state, the stored settings checkboxes and the shared-person list into per-section completion,
 * preparation and overdue flags and display texts. Most of them are computed getters that raise no
 * change event of their own, so the stored-value setters raise change events for the getters that
 * depend on them.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Linq;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal partial class MeViewModel : ObservableObject
    {
        // ############################################## PROPERTIES ##############################################
        public bool HasUpcomingCOVisit
        {
            // Backing field for the flag; every derived CO-visit value below reads it, directly or
            // through this property.
            get => _hasUpcomingCOVisit;
            // The setter raises change events for the visit text and for all three NotPrepared
            // flags, because those are computed getters that read this value and would otherwise
            // not refresh in bound views.
            set
            {
                // The equality guard means assigning the same value twice raises no events at all.
                if (_hasUpcomingCOVisit != value)
                {
                    _hasUpcomingCOVisit = value;
                    RaisePropertyChanged(nameof(HasUpcomingCOVisit));
                    RaisePropertyChanged(nameof(UpcomingCircuitOverseerVisitText));
                    RaisePropertyChanged(nameof(HasUpcomingCOVisitNotPreparedCOBE));
                    RaisePropertyChanged(nameof(HasUpcomingCOVisitNotPreparedSecretary));
                    RaisePropertyChanged(nameof(HasUpcomingCOVisitNotPreparedServiceOverseer));
                }
            }
        }
        /// <summary>
        /// Preparation state for the coordinator's part of the visit; it feeds
        /// HasUpcomingCOVisitNotPreparedCOBE, which the setter refreshes.
        /// </summary>
        public bool COVisitPreparationCompleteCOBE
        {
            get => _cOVisitPreparationCompleteCOBE;
            set
            {
                if (_cOVisitPreparationCompleteCOBE != value)
                {
                    _cOVisitPreparationCompleteCOBE = value;
                    RaisePropertyChanged(nameof(COVisitPreparationCompleteCOBE));
                    // Only the CO-visit flag for this one role depends on this value, so only that
                    // flag is raised besides the property itself.
                    RaisePropertyChanged(nameof(HasUpcomingCOVisitNotPreparedCOBE));
                }
            }
        }
        /// <summary>
        /// Same pattern as the coordinator flag, for the secretary's preparation.
        /// </summary>
        public bool COVisitPreparationCompleteSecretary
        {
            get => _cOVisitPreparationCompleteSecretary;
            set
            {
                if (_cOVisitPreparationCompleteSecretary != value)
                {
                    _cOVisitPreparationCompleteSecretary = value;
                    RaisePropertyChanged(nameof(COVisitPreparationCompleteSecretary));
                    RaisePropertyChanged(nameof(HasUpcomingCOVisitNotPreparedSecretary));
                }
            }
        }
        /// <summary>
        /// Same pattern again, for the service overseer's preparation.
        /// </summary>
        public bool COVisitPreparationCompleteServiceOverseer
        {
            get => _cOVisitPreparationCompleteServiceOverseer;
            set
            {
                if (_cOVisitPreparationCompleteServiceOverseer != value)
                {
                    _cOVisitPreparationCompleteServiceOverseer = value;
                    RaisePropertyChanged(nameof(COVisitPreparationCompleteServiceOverseer));
                    RaisePropertyChanged(nameof(HasUpcomingCOVisitNotPreparedServiceOverseer));
                }
            }
        }
        /// <summary>
        /// True only while a visit is pending and this role has not finished preparing. For
        /// example, HasUpcomingCOVisit true and COVisitPreparationCompleteCOBE false gives true;
        /// with no visit pending it is false whatever the preparation state.
        /// </summary>
        public bool HasUpcomingCOVisitNotPreparedCOBE => HasUpcomingCOVisit && !COVisitPreparationCompleteCOBE;
        public bool HasUpcomingCOVisitNotPreparedSecretary => HasUpcomingCOVisit && !COVisitPreparationCompleteSecretary;
        public bool HasUpcomingCOVisitNotPreparedServiceOverseer => HasUpcomingCOVisit && !COVisitPreparationCompleteServiceOverseer;
        /// <summary>
        /// An auto-property, so setting it raises no change event. The visit text and the overdue
        /// flags that read it refresh in bound views only when some other notification fires, such
        /// as HasUpcomingCOVisit actually changing value.
        /// </summary>
        public DateTime UpcomingCOVisitDate { get; set; }
        /// <summary>
        /// Empty when no visit is pending. Otherwise it gives the date in the configured short
        /// format and the days remaining. TimeSpan.Days truncates toward zero, so a visit at
        /// midnight five days ahead, checked at 9:00 today, is 4 days 15 hours away and shows 4.
        /// Math.Max clamps past dates to 0 rather than showing a negative count.
        /// </summary>
        public string UpcomingCircuitOverseerVisitText => !HasUpcomingCOVisit ? "" :
            "Upcoming Circuit Overseer visit on" +
            $"{JWSchedulerDataObject.ProgramUI.SPACECHAR}" +
            $"{UpcomingCOVisitDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat)}" +
            $" ({Math.Max(0, (UpcomingCOVisitDate - DateTime.Now).Days)}" +
            $"{JWSchedulerDataObject.ProgramUI.SPACECHAR}" +
            $"{JWSchedulerDataObject.ProgramUI.Days.ToLower()})";
        /// <summary>
        /// Holds the list of shared persons who have not connected lately. Its setter also
        /// refreshes HasAllPersonsRecentlyConnected, which is derived from this text.
        /// </summary>
        public string PersonsNotRecentlyConnectedText
        {
            get => _personsNotRecentlyConnectedText;
            set
            {
                if (_personsNotRecentlyConnectedText != value)
                {
                    _personsNotRecentlyConnectedText = value;
                    RaisePropertyChanged(nameof(PersonsNotRecentlyConnectedText));
                    RaisePropertyChanged(nameof(HasAllPersonsRecentlyConnected));
                }
            }
        }
        /// <summary>
        /// Appends the configured period in months in parentheses, joined with SPACECHAR. For
        /// example, with a period of 6 the text reads as the label followed by "(6", a space and
        /// the Months label, then ")".
        /// </summary>
        public string AllPersonsRecentlyConnectedText => JWSchedulerDataObject.ProgramUI.AllSharedPersonsRecentlyConnected +
            $" ({JWSchedulerDataObject.Settings.SharedPersonsNotRecentlyConnectedPeriod.ToString()}" +
            $"{JWSchedulerDataObject.ProgramUI.SPACECHAR}" +
            $"{JWSchedulerDataObject.ProgramUI.Months})";
        /// <summary>
        /// Null, empty or whitespace-only text counts as everyone having connected, so clearing the
        /// list text is what marks the check as passed.
        /// </summary>
        public bool HasAllPersonsRecentlyConnected => string.IsNullOrWhiteSpace(PersonsNotRecentlyConnectedText);
        public bool SharingPasswordNeedsUpdating => JWSchedulerDataObject.ShouldChangeCongregationSharingPassword;
        /// <summary>
        /// Counts shared persons with Edit access to congregation sharing. Zero administrators also
        /// makes this true, not only exactly one.
        /// </summary>
        public bool SharingOnlyOneAdministrator => JWSchedulerDataObject.SharedPersons.Count(x => x.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit) <= 1;
        /// <summary>
        /// The coordinator's meeting section is complete when part 1 is scheduled and there is no
        /// away-period conflict.
        /// </summary>
        public bool IsCLMCOBECompleted => !IsCLMCOBEPart1NotScheduled && !HasCLMCOBEAwayPeriodConflict1;
        /// <summary>
        /// With no visit pending the section counts as complete. Otherwise all seven stored
        /// coordinator checkboxes must be set; any one cleared makes it incomplete.
        /// </summary>
        public bool IsCOVisitCOBECompleted => !HasUpcomingCOVisit || (HasUpcomingCOVisit &&
            JWSchedulerDataObject.Settings.COVisitCOBECheckbox1 && JWSchedulerDataObject.Settings.COVisitCOBECheckbox2 && JWSchedulerDataObject.Settings.COVisitCOBECheckbox3 &&
            JWSchedulerDataObject.Settings.COVisitCOBECheckbox4 && JWSchedulerDataObject.Settings.COVisitCOBECheckbox5 && JWSchedulerDataObject.Settings.COVisitCOBECheckbox6 && JWSchedulerDataObject.Settings.COVisitCOBECheckbox7);
        /// <summary>
        /// Overdue means a visit is pending, preparation is incomplete, and the visit date is no
        /// later than seven days from today. Only dates are compared, not times. If today is the
        /// 1st, a visit on the 8th is overdue and one on the 9th is not. Past visit dates also
        /// count as overdue while this stays incomplete.
        /// </summary>
        public bool IsCOVisitCOBEOverdue => HasUpcomingCOVisit && !IsCOVisitCOBECompleted && UpcomingCOVisitDate.Date <= DateTime.Now.AddDays(7).Date;
        /// <summary>
        /// The secretary's groups section needs every person placed in a group and no group missing
        /// its overseer or assistant.
        /// </summary>
        public bool IsSecretaryFieldServiceGroupsCompleted => !HasNotAssignedGroupPerson1 && !HasFieldServiceGroupMissingOverseerAssistant1;
        /// <summary>
        /// Same rule as the coordinator's check, but over six secretary checkboxes.
        /// </summary>
        public bool IsCOVisitSecretaryCompleted => !HasUpcomingCOVisit || (HasUpcomingCOVisit &&
            JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox1 && JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox2 && JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox3 &&
            JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox4 && JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox5 && JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox6);
        /// <summary>
        /// Uses the same seven-day window as the coordinator's overdue flag.
        /// </summary>
        public bool IsCOVisitSecretaryOverdue => HasUpcomingCOVisit && !IsCOVisitSecretaryCompleted && UpcomingCOVisitDate.Date <= DateTime.Now.AddDays(7).Date;
        /// <summary>
        /// The field service schedule is complete when nothing is left unscheduled and there are no
        /// away conflicts.
        /// </summary>
        public bool IsFieldServiceScheduleCompleted => !IsFieldServiceNotScheduled1 && !IsFieldServiceAwayConflicts1;
        /// <summary>
        /// Same rule over the six service overseer checkboxes.
        /// </summary>
        public bool IsCOVisitServiceOverseerCompleted => !HasUpcomingCOVisit || (HasUpcomingCOVisit &&
            JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox1 && JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox2 && JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox3 &&
            JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox4 && JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox5 && JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox6);
        /// <summary>
        /// Uses the same seven-day window, applied to the service overseer's checklist.
        /// </summary>
        public bool IsCOVisitServiceOverseerOverdue => HasUpcomingCOVisit && !IsCOVisitServiceOverseerCompleted && UpcomingCOVisitDate.Date <= DateTime.Now.AddDays(7).Date;
        /// <summary>
        /// Unlike the other checks, this one needs a positive flag: the group's contact information
        /// must be up to date, as well as no group missing its report person.
        /// </summary>
        public bool IsGroupOverseerFieldServiceGroupsCompleted => !HasFieldServiceGroupMissingReportPerson1 && IsFieldServiceGroupContactInformationUpToDate;
        public bool IsCLMLMMOCompleted => !IsCLMLMMOPart1NotScheduled && !HasCLMLMMOAwayPeriodConflict1;
        /// <summary>
        /// Both the talks and the weekend assignments must be scheduled.
        /// </summary>
        public bool IsPublicTalksCompleted => PublicTalksScheduled && WeekendAssignmentsScheduled;
        /// <summary>
        /// All three duty checks must pass: scheduling, away conflicts and cleaning.
        /// </summary>
        public bool IsDutiesCompleted => !IsDutiesNotScheduled1 && !IsDutiesAwayConflicts1 && !IsCleaningDutiesNotScheduled1;
        /// <summary>
        /// Sharing is complete only when everyone has connected lately, the password needs no
        /// update, and there is more than one administrator.
        /// </summary>
        public bool IsCongregationSharingCompleted => HasAllPersonsRecentlyConnected && !SharingPasswordNeedsUpdating && !SharingOnlyOneAdministrator;


        /////////////////////////////////////////////////// SET ON LOAD /////////////////////////////////////////////////////////
        public void SetMe()
        {
            // FirstOrDefault returns the first match, so a duplicate PersonID resolves to the
            // earlier entry, and it returns null when no person matches the shared ID.
            Person me = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID);

            // With no match, Me keeps whatever value it already had and roles and statuses are not
            // recomputed, but RefreshMeDisplay still runs below.
            if (me != null)
            {
                // Me must be assigned first, because SetRolesAndStatus reads Me.PersonID
                // throughout.
                Me = me;
                SetRolesAndStatus();
                CreateNewTasks();
                // Runs after the role pass so the display reflects the statuses that the
                // role-specific setters just computed.
                RefreshStatusDisplay();
                DataConnection.TaskCreator.CreateTasks(JWSchedulerDataObject);
            }
            RefreshMeDisplay();
        }
        /// <summary>
        /// Checks Me against each responsibility slot in turn, and each slot that matches appends
        /// its label and enables its sections. One person can hold several roles, so several blocks
        /// may run. Some status setters are reached from more than one block, such as
        /// SetUpcomingCOVisitStatus from the coordinator, secretary and service overseer blocks.
        /// Show flags are only ever switched on after the reset, so any matching role is enough to
        /// show a section.
        /// </summary>
        private void SetRolesAndStatus()
        {
            // The text and every Show flag are cleared first, so a second call does not keep roles
            // or sections left over from an earlier person.
            RolesText = "";
            ShowLiterature = ShowDuties = ShowCongregationSharing = ShowTerritories = ShowPublisherReports = ShowPublicTalks = ShowLMMO = ShowFieldServiceGroup = ShowServiceOverseer = ShowSecretary = ShowCOBE = false;
            // A role matches on its main person ID or on either of its two assistant IDs; only the
            // assistant IDs add the Assistant label.
            if (Me.PersonID == JWSchedulerDataObject.Congregation.COBEPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.CoordinatorOfTheBodyOfElders;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.COBEAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                // Each matched role ends with ", " so the labels can be joined by appending; the
                // trailing separator is stripped once at the end.
                RolesText += $", ";
                // The coordinator also sees the public talks section, alongside the public talk
                // coordinator's own block below.
                ShowCOBE = ShowPublicTalks = true;
                SetCLMCOBEStatus();
                SetUpcomingCOVisitStatus();
                SetPublicTalksStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.SecretaryPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.Secretary;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                // The secretary sees publisher reports as well, as the reports servant does.
                ShowSecretary = ShowPublisherReports = true;
                SetSecretaryReportsMissing();
                SetCongregationFieldServiceReportsStatus();
                SetFieldServiceGroupsStatus();
                SetSecretaryMissingInfo();
                SetUpcomingCOVisitStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.ServiceOverseer;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                // The service overseer also gets the territories and literature sections and runs
                // their status setters, the same ones the territory and literature servant blocks
                // use.
                ShowServiceOverseer = ShowTerritories = ShowLiterature = true;
                SetUpcomingCOVisitStatus();
                SetFieldServiceScheduleStatus();
                SetTerritoriesStatus();
                SetLiteratureStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.LMMOPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.LifeAndMinistryMeetingOverseer;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.LMMOAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowLMMO = true;
                SetCLMLMMOStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.PublicTalkCoordinator;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowPublicTalks = true;
                SetPublicTalksStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.ReportsServantPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.ReportsServant;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.ReportsServantAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowPublisherReports = true;
                SetSecretaryReportsMissing();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.TerritoryServant;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.TerritoryServantAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowTerritories = true;
                SetTerritoriesStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.LiteratureServant;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.LiteratureServantAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowLiterature = true;
                SetLiteratureStatus();
            }
            // The attendants, sound and video, and cleaning blocks all enable the same duties
            // section and run the same two status setters.
            if (Me.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.AttendantsServant;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AttendantsServantAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowDuties = true;
                SetDutiesStatus();
                SetCleaningDutiesStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.SoundAndVideoServant;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.SoundAndVideoServantAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowDuties = true;
                SetDutiesStatus();
                SetCleaningDutiesStatus();
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.CleaningCoordinator;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CleaningCoordinatorAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
                ShowDuties = true;
                SetDutiesStatus();
                SetCleaningDutiesStatus();
            }
            // Group roles come from the person's own GroupResponsibility rather than from a
            // congregation slot.
            if (Me.GroupResponsibility != GroupResponsibilities.None)
            {
                if (Me.GroupResponsibility == GroupResponsibilities.Overseer)
                {
                    RolesText += $"{JWSchedulerDataObject.ProgramUI.GroupOverseer}, ";
                }
                else if (Me.GroupResponsibility == GroupResponsibilities.Servant)
                {
                    RolesText += $"{JWSchedulerDataObject.ProgramUI.GroupServant}, ";
                }
                else
                {
                    // Any value other than None, Overseer or Servant is labelled as group
                    // assistant.
                    RolesText += $"{JWSchedulerDataObject.ProgramUI.GroupAssistant}, ";
                }
                ShowFieldServiceGroup = true;
                SetFieldServiceGroupReportsMissing();
                SetFieldServiceGroupMissingInfo();
            }

            // Sharing administrator status is read from the shared-person list: an entry whose ID
            // equals Me.PersonID and whose congregation sharing access is Edit.
            if (JWSchedulerDataObject.SharedPersons.Any(x => x.ID == Me.PersonID && x.UserAccess.CongregationSharingAccess == ViewAccessTypes.Edit))
            {
                RolesText += $"{JWSchedulerDataObject.ProgramUI.SharingAdministrator}, ";
                ShowCongregationSharing = true;
                SetCongregationSharingStatus();
            }

            // From here on, the matching blocks only add a label; they enable no section and run
            // no status setter.
            if (Me.PersonID == JWSchedulerDataObject.Congregation.AccountsServantPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.AccountsServant;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AccountsServantAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.AuxiliaryCounselor;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.AuxiliaryCounselorAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.WatchtowerStudyConductor;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.WatchtowerStudyConductorAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            // The operating committee has three member slots and no assistant slots, so it never
            // adds the Assistant label.
            if (Me.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee2PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.KingdomHallOperatingCommittee3PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.KingdomHallOperatingCommittee;
                RolesText += $", ";
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorPersonID || Me.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.ProgramUI.MaintenanceCoordinator;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            // Custom roles take their label from the congregation's stored title rather than from
            // the UI strings, so the label appears exactly as it was entered.
            if (Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1Assistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1Assistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.Congregation.CustomResponsibility1Title;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1Assistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility1Assistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2Assistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2Assistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.Congregation.CustomResponsibility2Title;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2Assistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility2Assistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            if (Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3Assistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3Assistant2PersonID)
            {
                RolesText += JWSchedulerDataObject.Congregation.CustomResponsibility3Title;
                if (Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3Assistant1PersonID || Me.PersonID == JWSchedulerDataObject.Congregation.CustomResponsibility3Assistant2PersonID)
                {
                    RolesText += $" ({JWSchedulerDataObject.ProgramUI.Assistant})";
                }
                RolesText += $", ";
            }
            // TrimEnd strips every trailing space and comma, not just the final separator. For
            // example, "Secretary (Assistant), Territory Servant, " becomes "Secretary
            // (Assistant), Territory Servant". A custom title that itself ends in a comma or space
            // loses those characters when it is the last role.
            RolesText = RolesText.TrimEnd(' ', ',');
        }
        private void CreateNewTasks()
        {
        }
    }
}
