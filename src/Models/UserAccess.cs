/*
 * Holds one access level (None, View or Edit) for each of 28 areas of the application as
 * change-notifying properties that views can bind to. Levels are set one at a time through the
 * properties, all to Edit by the constructor when given Privilege.Elder, or from a per-role preset
 * in LoadRecommendedUserAccess. Three read-only values are derived from the stored levels:
 * IsAllUnlocked checks every area for Edit, PersonAccess folds the four person areas into one
 * level, and IsPublisherRecordsGroupIDEnabled follows the publisher-records level. Every setter
 * compares before storing, so assigning the level already held raises no notification. The
 * constructor, IsAllUnlocked and each role branch all cover the same 28 areas, so a new area has
 * to be added to each of them.
 */
using MicroMvvm;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// Derives from MicroMvvm's ObservableObject to get RaisePropertyChanged. Each setter passes
    /// its property's name as a string literal, and listeners match on that exact text, so renaming
    /// a property means changing its string too, along with any string that names a derived
    /// property.
    /// </summary>
    public class UserAccess : ObservableObject
    {
        /// <summary>
        /// Leaves every level at its field initializer. CongregationInformationAccess and
        /// TerritoryAssignmentsAccess start at View, every other area starts at
        /// default(ViewAccessTypes), the member whose underlying value is zero, and
        /// PublisherRecordsGroupID starts at -1.
        /// </summary>
        public UserAccess()
        {

        }

        /// <summary>
        /// Only Privilege.Elder changes anything: it sets all 28 areas to Edit, the same values
        /// LoadRecommendedUserAccess gives Roles.COBE, so IsAllUnlocked reads true afterward. Any
        /// other privilege leaves the same defaults as the parameterless constructor. Field
        /// initializers run before this body, so each setter compares Edit against those starting
        /// values.
        /// </summary>
        public UserAccess(Privilege privilege)
        {
            if (privilege == Privilege.Elder)
            {
                // Notifications raised here reach no outside listener, because no caller can hold
                // the instance until the constructor returns; a view bound later simply reads the
                // finished values.
                CongregationInformationAccess = ViewAccessTypes.Edit;
                CongregationSharingAccess = ViewAccessTypes.Edit;
                InformationBoardAccess = ViewAccessTypes.Edit;
                CongregationEventsAccess = ViewAccessTypes.Edit;
                PublicSpeakerSharingAccess = ViewAccessTypes.Edit;
                CongregationFieldServiceReportAccess = ViewAccessTypes.Edit;
                CongregationGroupsAccess = ViewAccessTypes.Edit;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.Edit;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.Edit;
                CongregationResponsibilitiesAccess = ViewAccessTypes.Edit;
                TerritoriesAccess = ViewAccessTypes.Edit;
                TerritoryAssignmentsAccess = ViewAccessTypes.Edit;
                LiteratureAccess = ViewAccessTypes.Edit;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.Edit;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.Edit;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.Edit;
                SchedulePublicTalksAccess = ViewAccessTypes.Edit;
                ScheduleFieldServiceAccess = ViewAccessTypes.Edit;
                SchedulePublicWitnessingAccess = ViewAccessTypes.Edit;
                ScheduleDutiesAccess = ViewAccessTypes.Edit;
                ScheduleMaintenanceAccess = ViewAccessTypes.Edit;
                ScheduleCleaningAccess = ViewAccessTypes.Edit;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.Edit;
                NWPublisherAppAccess = ViewAccessTypes.Edit;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.Edit;
            }
        }

        /// <summary>
        /// True only when all 28 areas are Edit; a single View or None anywhere makes it false, and
        /// the &amp;&amp; chain stops at the first area that is not Edit. It stores nothing and is
        /// recomputed on every read. No setter raises a notification under this name, so a binding
        /// sees a new value only when it reads the property again. Example: after
        /// LoadRecommendedUserAccess(Roles.Secretary), PublicSpeakerSharingAccess is View, so this
        /// returns false.
        /// </summary>
        public bool IsAllUnlocked
        {
            get
            {
                // The checks run in a different order from the constructor's assignments, with
                // PublicSpeakerSharingAccess placed after LiteratureAccess, but they cover the
                // same 28 areas.
                return  CongregationInformationAccess == ViewAccessTypes.Edit &&
                        CongregationSharingAccess == ViewAccessTypes.Edit &&   
                        InformationBoardAccess == ViewAccessTypes.Edit &&           
                        CongregationEventsAccess == ViewAccessTypes.Edit &&        
                        CongregationFieldServiceReportAccess == ViewAccessTypes.Edit &&
                        CongregationGroupsAccess == ViewAccessTypes.Edit &&            
                        CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit && 
                        CongregationMeetingAttendanceAccess == ViewAccessTypes.Edit && 
                        CongregationResponsibilitiesAccess == ViewAccessTypes.Edit &&  
                        TerritoriesAccess == ViewAccessTypes.Edit &&                   
                        TerritoryAssignmentsAccess == ViewAccessTypes.Edit &&          
                        LiteratureAccess == ViewAccessTypes.Edit &&                    
                        PublicSpeakerSharingAccess == ViewAccessTypes.Edit && 
                        PersonInformationAccess == ViewAccessTypes.Edit &&             
                        PersonSpiritualAccess == ViewAccessTypes.Edit &&               
                        PersonAssignAccess == ViewAccessTypes.Edit &&                  
                        PersonPublisherRecordsAccess == ViewAccessTypes.Edit &&        
                        ScheduleLifeAndMinistryMeetingAccess == ViewAccessTypes.Edit && 
                        SchedulePublicTalksAccess == ViewAccessTypes.Edit &&           
                        ScheduleFieldServiceAccess == ViewAccessTypes.Edit &&          
                        SchedulePublicWitnessingAccess == ViewAccessTypes.Edit &&      
                        ScheduleCircuitOverseerAccess == ViewAccessTypes.Edit &&   
                        ScheduleDutiesAccess == ViewAccessTypes.Edit &&                
                        ScheduleMaintenanceAccess == ViewAccessTypes.Edit &&           
                        ScheduleCleaningAccess == ViewAccessTypes.Edit &&              
                        NWPublisherAppAccess == ViewAccessTypes.Edit && 
                        AppSendAppDataAccess == ViewAccessTypes.Edit &&
                        TasksAccess == ViewAccessTypes.Edit;
            }
        }

        #region Congregation Access
        /// <summary>
        /// One of only two area fields with an explicit starting value. Every role preset sets it
        /// to View or Edit, never None; Edit comes only from COBE, Secretary and ServiceOverseer.
        /// </summary>
        private ViewAccessTypes _congregationInformationAccess = ViewAccessTypes.View;
        public ViewAccessTypes CongregationInformationAccess
        {
            get
            {
                return _congregationInformationAccess;
            }
            set
            {
                // The equality guard means reassigning the current level does nothing and raises
                // no event. Every setter in this class follows the same pattern, so a bulk load
                // notifies only the areas whose level actually changes.
                if (_congregationInformationAccess != value)
                {
                    _congregationInformationAccess = value;
                    RaisePropertyChanged("CongregationInformationAccess");
                }
            }
        }

        /// <summary>
        /// Starts at default(ViewAccessTypes) like the other uninitialised area fields. Among the
        /// role presets, only COBE and Secretary give it Edit; ServiceOverseer, CLMO, GO and
        /// OtherElder give View, and the rest give None.
        /// </summary>
        private ViewAccessTypes _congregationSharingAccess;
        public ViewAccessTypes CongregationSharingAccess
        {
            get
            {
                return _congregationSharingAccess;
            }
            set
            {
                if (_congregationSharingAccess != value)
                {
                    _congregationSharingAccess = value;
                    RaisePropertyChanged("CongregationSharingAccess");
                }
            }
        }


        /// <summary>
        /// The role presets treat this area exactly as they treat CongregationSharingAccess: Edit
        /// for COBE and Secretary, View for ServiceOverseer, CLMO, GO and OtherElder, None for the
        /// rest.
        /// </summary>
        private ViewAccessTypes _informationBoardAccess;
        public ViewAccessTypes InformationBoardAccess
        {
            get
            {
                return _informationBoardAccess;
            }
            set
            {
                if (_informationBoardAccess != value)
                {
                    _informationBoardAccess = value;
                    RaisePropertyChanged("InformationBoardAccess");
                }
            }
        }
        
        /// <summary>
        /// Edit for the COBE, Secretary and ServiceOverseer presets, View for CLMO, GO and
        /// OtherElder, None for the others; CongregationFieldServiceReportAccess below follows the
        /// same pattern.
        /// </summary>
        private ViewAccessTypes _congregationEventsAccess;
        public ViewAccessTypes CongregationEventsAccess
        {
            get
            {
                return _congregationEventsAccess;
            }
            set
            {
                if (_congregationEventsAccess != value)
                {
                    _congregationEventsAccess = value;
                    RaisePropertyChanged("CongregationEventsAccess");
                }
            }
        }

        private ViewAccessTypes _congregationFieldServiceReportAccess;
        public ViewAccessTypes CongregationFieldServiceReportAccess
        {
            get
            {
                return _congregationFieldServiceReportAccess;
            }
            set
            {
                if (_congregationFieldServiceReportAccess != value)
                {
                    _congregationFieldServiceReportAccess = value;
                    RaisePropertyChanged("CongregationFieldServiceReportAccess");
                }
            }
        }

        /// <summary>
        /// GO is the one preset outside COBE, Secretary and ServiceOverseer that gives Edit here.
        /// </summary>
        private ViewAccessTypes _congregationGroupsAccess;
        public ViewAccessTypes CongregationGroupsAccess
        {
            get
            {
                return _congregationGroupsAccess;
            }
            set
            {
                if (_congregationGroupsAccess != value)
                {
                    _congregationGroupsAccess = value;
                    RaisePropertyChanged("CongregationGroupsAccess");
                }
            }
        }

        /// <summary>
        /// Edit in more presets than most congregation areas: COBE, Secretary, ServiceOverseer, PTC
        /// and GO. TerritoryServant gets View here while the other servant presets get None.
        /// </summary>
        private ViewAccessTypes _congregationLocationsCircuitsAccess;
        public ViewAccessTypes CongregationLocationsCircuitsAccess
        {
            get
            {
                return _congregationLocationsCircuitsAccess;
            }
            set
            {
                if (_congregationLocationsCircuitsAccess != value)
                {
                    _congregationLocationsCircuitsAccess = value;
                    RaisePropertyChanged("CongregationLocationsCircuitsAccess");
                }
            }
        }

        /// <summary>
        /// Besides COBE and Secretary, only AttendantsServant gets Edit; the KHServant preset,
        /// otherwise identical to AttendantsServant, sets this to None.
        /// </summary>
        private ViewAccessTypes _congregationMeetingAttendanceAccess;
        public ViewAccessTypes CongregationMeetingAttendanceAccess
        {
            get
            {
                return _congregationMeetingAttendanceAccess;
            }
            set
            {
                if (_congregationMeetingAttendanceAccess != value)
                {
                    _congregationMeetingAttendanceAccess = value;
                    RaisePropertyChanged("CongregationMeetingAttendanceAccess");
                }
            }
        }

        /// <summary>
        /// The backing field's name differs from the property it serves. The notification string is
        /// the property name, CongregationResponsibilitiesAccess, which is what listeners match on,
        /// so the string must follow the property and not the field.
        /// </summary>
        private ViewAccessTypes _congregationAssignmentsAccess;
        public ViewAccessTypes CongregationResponsibilitiesAccess
        {
            get
            {
                return _congregationAssignmentsAccess;
            }
            set
            {
                if (_congregationAssignmentsAccess != value)
                {
                    _congregationAssignmentsAccess = value;
                    RaisePropertyChanged("CongregationResponsibilitiesAccess");
                }
            }
        }
        #endregion

        #region Territories and Literature

        /// <summary>
        /// Edit for COBE, Secretary, ServiceOverseer and TerritoryServant, View for CLMO, GO and
        /// OtherElder, None for the rest.
        /// </summary>
        private ViewAccessTypes _territoriesAccess;
        public ViewAccessTypes TerritoriesAccess
        {
            get
            {
                return _territoriesAccess;
            }
            set
            {
                if (_territoriesAccess != value)
                {
                    _territoriesAccess = value;
                    RaisePropertyChanged("TerritoriesAccess");
                }
            }
        }

        /// <summary>
        /// The second field with an explicit View start. No role preset sets it to None: COBE,
        /// Secretary, ServiceOverseer and TerritoryServant give Edit, and every other role gives
        /// View.
        /// </summary>
        private ViewAccessTypes _territoryAssignmentsAccess = ViewAccessTypes.View;
        public ViewAccessTypes TerritoryAssignmentsAccess
        {
            get
            {
                return _territoryAssignmentsAccess;
            }
            set
            {
                if (_territoryAssignmentsAccess != value)
                {
                    _territoryAssignmentsAccess = value;
                    RaisePropertyChanged("TerritoryAssignmentsAccess");
                }
            }
        }

            /// <summary>
            /// Edit only for COBE, Secretary and ServiceOverseer; the presets that give None here
            /// are PTC, the four servant roles and OtherMS.
            /// </summary>
            private ViewAccessTypes _literatureAccess;
        public ViewAccessTypes LiteratureAccess
        {
            get
            {
                return _literatureAccess;
            }
            set
            {
                if (_literatureAccess != value)
                {
                    _literatureAccess = value;
                    RaisePropertyChanged("LiteratureAccess");
                }
            }
        }

        /// <summary>
        /// Edit only for COBE and PTC. Secretary, which holds Edit on all the other congregation
        /// and territory areas, gets View here, which is what keeps IsAllUnlocked false for that
        /// preset.
        /// </summary>
        private ViewAccessTypes _publicSpeakerSharingAccess;
        public ViewAccessTypes PublicSpeakerSharingAccess
        {
            get
            {
                return _publicSpeakerSharingAccess;
            }
            set
            {
                if (_publicSpeakerSharingAccess != value)
                {
                    _publicSpeakerSharingAccess = value;
                    RaisePropertyChanged("PublicSpeakerSharingAccess");
                }
            }
        }

        #endregion
        #region Persons

        /// <summary>
        /// Summarises the four person areas and never returns Edit: None only when all four are
        /// None, View in every other case, even when all four are Edit. Example: the OtherMS preset
        /// sets all four to None, so this is None; PTC sets PersonPublisherRecordsAccess to None
        /// but PersonInformationAccess to Edit, so this is View.
        /// </summary>
        public ViewAccessTypes PersonAccess
        {
            get
            {
                if (PersonInformationAccess == ViewAccessTypes.None &&
                    PersonSpiritualAccess == ViewAccessTypes.None &&
                    PersonAssignAccess == ViewAccessTypes.None &&
                    PersonPublisherRecordsAccess == ViewAccessTypes.None)
                    return ViewAccessTypes.None;
                else
                    return ViewAccessTypes.View;
            }
        }

        /// <summary>
        /// Only the OtherMS preset sets this to None; COBE, Secretary, ServiceOverseer, CLMO, PTC
        /// and GO give Edit, and the rest give View.
        /// </summary>
        private ViewAccessTypes _personInformationAccess;
        public ViewAccessTypes PersonInformationAccess
        {
            get
            {
                return _personInformationAccess;
            }
            set
            {
                if (_personInformationAccess != value)
                {
                    _personInformationAccess = value;
                    RaisePropertyChanged("PersonInformationAccess");
                    // Each of the four person setters raises PersonAccess after its own name
                    // because that derived value reads all four; without this line a binding on
                    // PersonAccess could keep showing None after this area became View or Edit.
                    RaisePropertyChanged("PersonAccess");
                }
            }
        }

        /// <summary>
        /// PTC is the one preset that gives View here while giving Edit on PersonInformationAccess
        /// and PersonAssignAccess.
        /// </summary>
        private ViewAccessTypes _personSpiritualAccess;
        public ViewAccessTypes PersonSpiritualAccess
        {
            get
            {
                return _personSpiritualAccess;
            }
            set
            {
                if (_personSpiritualAccess != value)
                {
                    _personSpiritualAccess = value;
                    RaisePropertyChanged("PersonSpiritualAccess");
                    RaisePropertyChanged("PersonAccess");
                }
            }
        }

        private ViewAccessTypes _personAssignAccess;
        public ViewAccessTypes PersonAssignAccess
        {
            get
            {
                return _personAssignAccess;
            }
            set
            {
                if (_personAssignAccess != value)
                {
                    _personAssignAccess = value;
                    RaisePropertyChanged("PersonAssignAccess");
                    RaisePropertyChanged("PersonAccess");
                }
            }
        }

        private ViewAccessTypes _personPublisherRecordsAccess;
        public ViewAccessTypes PersonPublisherRecordsAccess
        {
            get
            {
                return _personPublisherRecordsAccess;
            }
            set
            {
                if (_personPublisherRecordsAccess != value)
                {
                    _personPublisherRecordsAccess = value;
                    RaisePropertyChanged("PersonPublisherRecordsAccess");
                    RaisePropertyChanged("PersonAccess");
                    // Only this person setter also raises IsPublisherRecordsGroupIDEnabled,
                    // because that is the one derived value that reads
                    // PersonPublisherRecordsAccess alone.
                    RaisePropertyChanged("IsPublisherRecordsGroupIDEnabled");
                }
            }
        }

        /// <summary>
        /// A plain stored value starting at -1. Neither constructor nor LoadRecommendedUserAccess
        /// assigns it, and the setter accepts any int without consulting
        /// IsPublisherRecordsGroupIDEnabled.
        /// </summary>
        private int _publisherRecordsGroupID = -1;
        public int PublisherRecordsGroupID
        {
            get
            {
                return _publisherRecordsGroupID;
            }
            set
            {
                if (_publisherRecordsGroupID != value)
                {
                    _publisherRecordsGroupID = value;
                    RaisePropertyChanged("PublisherRecordsGroupID");
                }
            }
        }

        /// <summary>
        /// True when PersonPublisherRecordsAccess is View or Edit, false only for None; it does not
        /// read PublisherRecordsGroupID. The PTC, AttendantsServant, TerritoryServant, KHServant,
        /// AVServant and OtherMS presets set that access to None, so this reads false after any of
        /// those loads.
        /// </summary>
        public bool IsPublisherRecordsGroupIDEnabled
        {
            get
            {
                return PersonPublisherRecordsAccess != ViewAccessTypes.None;
            }
        }

        #endregion
        #region Schedules

        /// <summary>
        /// Edit only for COBE and CLMO; CLMO's preset is otherwise View or None on every schedule
        /// area.
        /// </summary>
        private ViewAccessTypes _scheduleLifeAndMinistryMeetingAccess;
        public ViewAccessTypes ScheduleLifeAndMinistryMeetingAccess
        {
            get
            {
                return _scheduleLifeAndMinistryMeetingAccess;
            }
            set
            {
                if (_scheduleLifeAndMinistryMeetingAccess != value)
                {
                    _scheduleLifeAndMinistryMeetingAccess = value;
                    RaisePropertyChanged("ScheduleLifeAndMinistryMeetingAccess");
                }
            }
        }

        /// <summary>
        /// Edit only for COBE and PTC, View for Secretary, ServiceOverseer, CLMO, GO and
        /// OtherElder, None for the rest.
        /// </summary>
        private ViewAccessTypes _schedulePublicTalksAccess;
        public ViewAccessTypes SchedulePublicTalksAccess
        {
            get
            {
                return _schedulePublicTalksAccess;
            }
            set
            {
                if (_schedulePublicTalksAccess != value)
                {
                    _schedulePublicTalksAccess = value;
                    RaisePropertyChanged("SchedulePublicTalksAccess");
                }
            }
        }

        /// <summary>
        /// Edit for COBE, ServiceOverseer and TerritoryServant; SchedulePublicWitnessingAccess
        /// below is set identically in every preset.
        /// </summary>
        private ViewAccessTypes _scheduleFieldServiceAccess;
        public ViewAccessTypes ScheduleFieldServiceAccess
        {
            get
            {
                return _scheduleFieldServiceAccess;
            }
            set
            {
                if (_scheduleFieldServiceAccess != value)
                {
                    _scheduleFieldServiceAccess = value;
                    RaisePropertyChanged("ScheduleFieldServiceAccess");
                }
            }
        }

        private ViewAccessTypes _schedulePublicWitnessingAccess;
        public ViewAccessTypes SchedulePublicWitnessingAccess
        {
            get
            {
                return _schedulePublicWitnessingAccess;
            }
            set
            {
                if (_schedulePublicWitnessingAccess != value)
                {
                    _schedulePublicWitnessingAccess = value;
                    RaisePropertyChanged("SchedulePublicWitnessingAccess");
                }
            }
        }

        /// <summary>
        /// Secretary, which gets View on the other schedule areas, gets Edit here, as do COBE and
        /// ServiceOverseer.
        /// </summary>
        private ViewAccessTypes _scheduleCircuitOverseerAccess;
        public ViewAccessTypes ScheduleCircuitOverseerAccess
        {
            get
            {
                return _scheduleCircuitOverseerAccess;
            }
            set
            {
                if (_scheduleCircuitOverseerAccess != value)
                {
                    _scheduleCircuitOverseerAccess = value;
                    RaisePropertyChanged("ScheduleCircuitOverseerAccess");
                }
            }
        }

        /// <summary>
        /// Edit for COBE, AttendantsServant, KHServant and AVServant; ScheduleMaintenanceAccess is
        /// set identically in every preset.
        /// </summary>
        private ViewAccessTypes _scheduleDutiesAccess;
        public ViewAccessTypes ScheduleDutiesAccess
        {
            get
            {
                return _scheduleDutiesAccess;
            }
            set
            {
                if (_scheduleDutiesAccess != value)
                {
                    _scheduleDutiesAccess = value;
                    RaisePropertyChanged("ScheduleDutiesAccess");
                }
            }
        }

        private ViewAccessTypes _scheduleMaintenanceAccess;
        public ViewAccessTypes ScheduleMaintenanceAccess
        {
            get
            {
                return _scheduleMaintenanceAccess;
            }
            set
            {
                if (_scheduleMaintenanceAccess != value)
                {
                    _scheduleMaintenanceAccess = value;
                    RaisePropertyChanged("ScheduleMaintenanceAccess");
                }
            }
        }

        /// <summary>
        /// Differs from duties and maintenance only in the AVServant preset, which leaves cleaning
        /// at None while giving Edit on the other two.
        /// </summary>
        private ViewAccessTypes _scheduleCleaningAccess;
        public ViewAccessTypes ScheduleCleaningAccess
        {
            get
            {
                return _scheduleCleaningAccess;
            }
            set
            {
                if (_scheduleCleaningAccess != value)
                {
                    _scheduleCleaningAccess = value;
                    RaisePropertyChanged("ScheduleCleaningAccess");
                }
            }
        }
        #endregion
        #region Other Access

        /// <summary>
        /// This field backs NWPublisherAppAccess despite its different name, and the notification
        /// uses the property name. Only COBE and Secretary presets give Edit, and only OtherMS sets
        /// it to None.
        /// </summary>
        private ViewAccessTypes _jWSchedulerAppAccess;
        public ViewAccessTypes NWPublisherAppAccess
        {
            get
            {
                return _jWSchedulerAppAccess;
            }
            set
            {
                if (_jWSchedulerAppAccess != value)
                {
                    _jWSchedulerAppAccess = value;
                    RaisePropertyChanged("NWPublisherAppAccess");
                }
            }
        }

        /// <summary>
        /// Every branch of LoadRecommendedUserAccess sets this to Edit, so after loading any
        /// matched role it is Edit whatever the other areas hold.
        /// </summary>
        private ViewAccessTypes _appSendAppDataAccess;
        public ViewAccessTypes AppSendAppDataAccess
        {
            get
            {
                return _appSendAppDataAccess;
            }
            set
            {
                if (_appSendAppDataAccess != value)
                {
                    _appSendAppDataAccess = value;
                    RaisePropertyChanged("AppSendAppDataAccess");
                }
            }
        }

        /// <summary>
        /// Edit for the COBE, Secretary, ServiceOverseer, CLMO and GO presets, View for OtherElder,
        /// None for the rest.
        /// </summary>
        private ViewAccessTypes _tasksAccess;
        public ViewAccessTypes TasksAccess
        {
            get
            {
                return _tasksAccess;
            }
            set
            {
                if (_tasksAccess != value)
                {
                    _tasksAccess = value;
                    RaisePropertyChanged("TasksAccess");
                }
            }
        }

        #endregion

        /// <summary>
        /// Overwrites all 28 area levels with a fixed preset for the given role. Each matched
        /// branch assigns every area once, so the result does not depend on the levels held before.
        /// A role that matches no branch leaves every level unchanged, and PublisherRecordsGroupID
        /// is never touched. Since setters skip equal values, only changed areas raise
        /// notifications, plus PersonAccess and IsPublisherRecordsGroupIDEnabled when a person area
        /// changes.
        /// </summary>
        public void LoadRecommendedUserAccess(Roles role)
        {
            // COBE gets Edit on every area, the same result as the Elder constructor, so
            // IsAllUnlocked reads true afterward; no other preset produces that.
            if (role == Roles.COBE)
            {
                CongregationInformationAccess = ViewAccessTypes.Edit;
                CongregationSharingAccess = ViewAccessTypes.Edit;
                InformationBoardAccess = ViewAccessTypes.Edit;
                CongregationEventsAccess = ViewAccessTypes.Edit;
                CongregationFieldServiceReportAccess = ViewAccessTypes.Edit;
                CongregationGroupsAccess = ViewAccessTypes.Edit;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.Edit;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.Edit;
                CongregationResponsibilitiesAccess = ViewAccessTypes.Edit;
                TerritoriesAccess = ViewAccessTypes.Edit;
                TerritoryAssignmentsAccess = ViewAccessTypes.Edit;
                LiteratureAccess = ViewAccessTypes.Edit;
                PublicSpeakerSharingAccess = ViewAccessTypes.Edit;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.Edit;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.Edit;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.Edit;
                SchedulePublicTalksAccess = ViewAccessTypes.Edit;
                ScheduleFieldServiceAccess = ViewAccessTypes.Edit;
                SchedulePublicWitnessingAccess = ViewAccessTypes.Edit;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.Edit;
                ScheduleDutiesAccess = ViewAccessTypes.Edit;
                ScheduleMaintenanceAccess = ViewAccessTypes.Edit;
                ScheduleCleaningAccess = ViewAccessTypes.Edit;
                NWPublisherAppAccess = ViewAccessTypes.Edit;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.Edit;
            }
            else if (role == Roles.Secretary)
            {
                // Secretary keeps Edit on every congregation, territory, literature and person
                // area and on circuit overseer scheduling, NWPublisherAppAccess,
                // AppSendAppDataAccess and TasksAccess, but drops PublicSpeakerSharingAccess and
                // the remaining schedule areas to View, so IsAllUnlocked reads false.
                CongregationInformationAccess = ViewAccessTypes.Edit;
                CongregationSharingAccess = ViewAccessTypes.Edit;
                InformationBoardAccess = ViewAccessTypes.Edit;
                CongregationEventsAccess = ViewAccessTypes.Edit;
                CongregationFieldServiceReportAccess = ViewAccessTypes.Edit;
                CongregationGroupsAccess = ViewAccessTypes.Edit;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.Edit;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.Edit;
                CongregationResponsibilitiesAccess = ViewAccessTypes.Edit;
                TerritoriesAccess = ViewAccessTypes.Edit;
                TerritoryAssignmentsAccess = ViewAccessTypes.Edit;
                LiteratureAccess = ViewAccessTypes.Edit;
                PublicSpeakerSharingAccess = ViewAccessTypes.View;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.Edit;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.Edit;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.View;
                SchedulePublicTalksAccess = ViewAccessTypes.View;
                ScheduleFieldServiceAccess = ViewAccessTypes.View;
                SchedulePublicWitnessingAccess = ViewAccessTypes.View;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.Edit;
                ScheduleDutiesAccess = ViewAccessTypes.View;
                ScheduleMaintenanceAccess = ViewAccessTypes.View;
                ScheduleCleaningAccess = ViewAccessTypes.View;
                NWPublisherAppAccess = ViewAccessTypes.Edit;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.Edit;
            }
            else if (role == Roles.ServiceOverseer)
            {
                // ServiceOverseer gets View on sharing, information board, meeting attendance,
                // responsibilities, public speaker sharing, publisher records,
                // NWPublisherAppAccess and the meeting, talk, duty, maintenance and cleaning
                // schedules, and Edit everywhere else. With publisher records at View,
                // IsPublisherRecordsGroupIDEnabled stays true.
                CongregationInformationAccess = ViewAccessTypes.Edit;
                CongregationSharingAccess = ViewAccessTypes.View;
                InformationBoardAccess = ViewAccessTypes.View;
                CongregationEventsAccess = ViewAccessTypes.Edit;
                CongregationFieldServiceReportAccess = ViewAccessTypes.Edit;
                CongregationGroupsAccess = ViewAccessTypes.Edit;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.Edit;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.View;
                CongregationResponsibilitiesAccess = ViewAccessTypes.View;
                TerritoriesAccess = ViewAccessTypes.Edit;
                TerritoryAssignmentsAccess = ViewAccessTypes.Edit;
                LiteratureAccess = ViewAccessTypes.Edit;
                PublicSpeakerSharingAccess = ViewAccessTypes.View;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.Edit;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.View;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.View;
                SchedulePublicTalksAccess = ViewAccessTypes.View;
                ScheduleFieldServiceAccess = ViewAccessTypes.Edit;
                SchedulePublicWitnessingAccess = ViewAccessTypes.Edit;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.Edit;
                ScheduleDutiesAccess = ViewAccessTypes.View;
                ScheduleMaintenanceAccess = ViewAccessTypes.View;
                ScheduleCleaningAccess = ViewAccessTypes.View;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.Edit;
            }
            else if (role == Roles.CLMO)
            {
                // CLMO gets View everywhere except the Information, Spiritual and Assign person
                // areas, ScheduleLifeAndMinistryMeetingAccess, AppSendAppDataAccess and
                // TasksAccess, which are Edit. No area is None, so PersonAccess resolves to View.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.View;
                InformationBoardAccess = ViewAccessTypes.View;
                CongregationEventsAccess = ViewAccessTypes.View;
                CongregationFieldServiceReportAccess = ViewAccessTypes.View;
                CongregationGroupsAccess = ViewAccessTypes.View;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.View;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.View;
                CongregationResponsibilitiesAccess = ViewAccessTypes.View;
                TerritoriesAccess = ViewAccessTypes.View;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.View;
                PublicSpeakerSharingAccess = ViewAccessTypes.View;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.Edit;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.View;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.Edit;
                SchedulePublicTalksAccess = ViewAccessTypes.View;
                ScheduleFieldServiceAccess = ViewAccessTypes.View;
                SchedulePublicWitnessingAccess = ViewAccessTypes.View;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.View;
                ScheduleDutiesAccess = ViewAccessTypes.View;
                ScheduleMaintenanceAccess = ViewAccessTypes.View;
                ScheduleCleaningAccess = ViewAccessTypes.View;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.Edit;
            }
            else if (role == Roles.PTC)
            {
                // The first preset in the chain to use None. PTC gets Edit on locations and
                // circuits, public speaker sharing, person information, person assign, public
                // talks and AppSendAppDataAccess; View on congregation information, territory
                // assignments, PersonSpiritualAccess and NWPublisherAppAccess; None elsewhere.
                // PersonPublisherRecordsAccess at None turns IsPublisherRecordsGroupIDEnabled
                // false while PersonAccess stays View.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.None;
                CongregationEventsAccess = ViewAccessTypes.None;
                InformationBoardAccess = ViewAccessTypes.None;
                CongregationFieldServiceReportAccess = ViewAccessTypes.None;
                CongregationGroupsAccess = ViewAccessTypes.None;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.Edit;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.None;
                CongregationResponsibilitiesAccess = ViewAccessTypes.None;
                TerritoriesAccess = ViewAccessTypes.None;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.None;
                PublicSpeakerSharingAccess = ViewAccessTypes.Edit;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.View;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.None;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.None;
                SchedulePublicTalksAccess = ViewAccessTypes.Edit;
                ScheduleFieldServiceAccess = ViewAccessTypes.None;
                SchedulePublicWitnessingAccess = ViewAccessTypes.None;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.None;
                ScheduleDutiesAccess = ViewAccessTypes.None;
                ScheduleMaintenanceAccess = ViewAccessTypes.None;
                ScheduleCleaningAccess = ViewAccessTypes.None;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.None;
            }
            else if (role == Roles.GO)
            {
                // GO gets Edit on groups, locations and circuits, all four person areas,
                // AppSendAppDataAccess and TasksAccess, and View on every other area, with no None
                // anywhere.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.View;
                CongregationEventsAccess = ViewAccessTypes.View;
                InformationBoardAccess = ViewAccessTypes.View;
                CongregationFieldServiceReportAccess = ViewAccessTypes.View;
                CongregationGroupsAccess = ViewAccessTypes.Edit;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.Edit;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.View;
                CongregationResponsibilitiesAccess = ViewAccessTypes.View;
                TerritoriesAccess = ViewAccessTypes.View;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.View;
                PublicSpeakerSharingAccess = ViewAccessTypes.View;
                PersonInformationAccess = ViewAccessTypes.Edit;
                PersonSpiritualAccess = ViewAccessTypes.Edit;
                PersonAssignAccess = ViewAccessTypes.Edit;
                PersonPublisherRecordsAccess = ViewAccessTypes.Edit;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.View;
                SchedulePublicTalksAccess = ViewAccessTypes.View;
                ScheduleFieldServiceAccess = ViewAccessTypes.View;
                SchedulePublicWitnessingAccess = ViewAccessTypes.View;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.View;
                ScheduleDutiesAccess = ViewAccessTypes.View;
                ScheduleMaintenanceAccess = ViewAccessTypes.View;
                ScheduleCleaningAccess = ViewAccessTypes.View;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.Edit;
            }
            else if (role == Roles.AttendantsServant)
            {
                // AttendantsServant gets Edit on meeting attendance, duties, maintenance, cleaning
                // and AppSendAppDataAccess; View on congregation information, territory
                // assignments, the first three person areas and NWPublisherAppAccess; None
                // elsewhere.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.None;
                InformationBoardAccess = ViewAccessTypes.None;
                CongregationEventsAccess = ViewAccessTypes.None;
                CongregationFieldServiceReportAccess = ViewAccessTypes.None;
                CongregationGroupsAccess = ViewAccessTypes.None;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.None;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.Edit;
                CongregationResponsibilitiesAccess = ViewAccessTypes.None;
                TerritoriesAccess = ViewAccessTypes.None;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.None;
                PublicSpeakerSharingAccess = ViewAccessTypes.None;
                PersonInformationAccess = ViewAccessTypes.View;
                PersonSpiritualAccess = ViewAccessTypes.View;
                PersonAssignAccess = ViewAccessTypes.View;
                PersonPublisherRecordsAccess = ViewAccessTypes.None;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.None;
                SchedulePublicTalksAccess = ViewAccessTypes.None;
                ScheduleFieldServiceAccess = ViewAccessTypes.None;
                SchedulePublicWitnessingAccess = ViewAccessTypes.None;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.None;
                ScheduleDutiesAccess = ViewAccessTypes.Edit;
                ScheduleMaintenanceAccess = ViewAccessTypes.Edit;
                ScheduleCleaningAccess = ViewAccessTypes.Edit;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.None;
            }
            else if (role == Roles.TerritoryServant)
            {
                // TerritoryServant gets Edit on territories, territory assignments, the field
                // service and public witnessing schedules and AppSendAppDataAccess; View on
                // congregation information, locations and circuits, the first three person areas
                // and NWPublisherAppAccess; None elsewhere.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.None;
                InformationBoardAccess = ViewAccessTypes.None;
                CongregationEventsAccess = ViewAccessTypes.None;
                CongregationFieldServiceReportAccess = ViewAccessTypes.None;
                CongregationGroupsAccess = ViewAccessTypes.None;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.View;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.None;
                CongregationResponsibilitiesAccess = ViewAccessTypes.None;
                TerritoriesAccess = ViewAccessTypes.Edit;
                TerritoryAssignmentsAccess = ViewAccessTypes.Edit;
                LiteratureAccess = ViewAccessTypes.None;
                PublicSpeakerSharingAccess = ViewAccessTypes.None;
                PersonInformationAccess = ViewAccessTypes.View;
                PersonSpiritualAccess = ViewAccessTypes.View;
                PersonAssignAccess = ViewAccessTypes.View;
                PersonPublisherRecordsAccess = ViewAccessTypes.None;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.None;
                SchedulePublicTalksAccess = ViewAccessTypes.None;
                ScheduleFieldServiceAccess = ViewAccessTypes.Edit;
                SchedulePublicWitnessingAccess = ViewAccessTypes.Edit;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.None;
                ScheduleDutiesAccess = ViewAccessTypes.None;
                ScheduleMaintenanceAccess = ViewAccessTypes.None;
                ScheduleCleaningAccess = ViewAccessTypes.None;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.None;
            }
            else if (role == Roles.KHServant)
            {
                // Matches the AttendantsServant preset in every area except
                // CongregationMeetingAttendanceAccess, which is None here instead of Edit.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.None;
                InformationBoardAccess = ViewAccessTypes.None;
                CongregationEventsAccess = ViewAccessTypes.None;
                CongregationFieldServiceReportAccess = ViewAccessTypes.None;
                CongregationGroupsAccess = ViewAccessTypes.None;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.None;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.None;
                CongregationResponsibilitiesAccess = ViewAccessTypes.None;
                TerritoriesAccess = ViewAccessTypes.None;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.None;
                PublicSpeakerSharingAccess = ViewAccessTypes.None;
                PersonInformationAccess = ViewAccessTypes.View;
                PersonSpiritualAccess = ViewAccessTypes.View;
                PersonAssignAccess = ViewAccessTypes.View;
                PersonPublisherRecordsAccess = ViewAccessTypes.None;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.None;
                SchedulePublicTalksAccess = ViewAccessTypes.None;
                ScheduleFieldServiceAccess = ViewAccessTypes.None;
                SchedulePublicWitnessingAccess = ViewAccessTypes.None;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.None;
                ScheduleDutiesAccess = ViewAccessTypes.Edit;
                ScheduleMaintenanceAccess = ViewAccessTypes.Edit;
                ScheduleCleaningAccess = ViewAccessTypes.Edit;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.None;
            }
            else if (role == Roles.AVServant)
            {
                // Matches the KHServant preset in every area except ScheduleCleaningAccess, which
                // is None here, leaving Edit only on duties, maintenance and AppSendAppDataAccess.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.None;
                InformationBoardAccess = ViewAccessTypes.None;
                CongregationEventsAccess = ViewAccessTypes.None;
                CongregationFieldServiceReportAccess = ViewAccessTypes.None;
                CongregationGroupsAccess = ViewAccessTypes.None;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.None;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.None;
                CongregationResponsibilitiesAccess = ViewAccessTypes.None;
                TerritoriesAccess = ViewAccessTypes.None;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.None;
                PublicSpeakerSharingAccess = ViewAccessTypes.None;
                PersonInformationAccess = ViewAccessTypes.View;
                PersonSpiritualAccess = ViewAccessTypes.View;
                PersonAssignAccess = ViewAccessTypes.View;
                PersonPublisherRecordsAccess = ViewAccessTypes.None;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.None;
                SchedulePublicTalksAccess = ViewAccessTypes.None;
                ScheduleFieldServiceAccess = ViewAccessTypes.None;
                SchedulePublicWitnessingAccess = ViewAccessTypes.None;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.None;
                ScheduleDutiesAccess = ViewAccessTypes.Edit;
                ScheduleMaintenanceAccess = ViewAccessTypes.Edit;
                ScheduleCleaningAccess = ViewAccessTypes.None;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.None;
            }
            else if (role == Roles.OtherElder)
            {
                // OtherElder gets View on every area except AppSendAppDataAccess, which is Edit.
                // Nothing is None, so PersonAccess is View and IsPublisherRecordsGroupIDEnabled is
                // true.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.View;
                InformationBoardAccess = ViewAccessTypes.View;
                CongregationEventsAccess = ViewAccessTypes.View;
                CongregationFieldServiceReportAccess = ViewAccessTypes.View;
                CongregationGroupsAccess = ViewAccessTypes.View;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.View;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.View;
                CongregationResponsibilitiesAccess = ViewAccessTypes.View;
                TerritoriesAccess = ViewAccessTypes.View;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.View;
                PublicSpeakerSharingAccess = ViewAccessTypes.View;
                PersonInformationAccess = ViewAccessTypes.View;
                PersonSpiritualAccess = ViewAccessTypes.View;
                PersonAssignAccess = ViewAccessTypes.View;
                PersonPublisherRecordsAccess = ViewAccessTypes.View;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.View;
                SchedulePublicTalksAccess = ViewAccessTypes.View;
                ScheduleFieldServiceAccess = ViewAccessTypes.View;
                SchedulePublicWitnessingAccess = ViewAccessTypes.View;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.View;
                ScheduleDutiesAccess = ViewAccessTypes.View;
                ScheduleMaintenanceAccess = ViewAccessTypes.View;
                ScheduleCleaningAccess = ViewAccessTypes.View;
                NWPublisherAppAccess = ViewAccessTypes.View;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.View;
            }
            else if (role == Roles.OtherMS)
            {
                // OtherMS gets None on every area except congregation information and territory
                // assignments (View) and AppSendAppDataAccess (Edit). It is the only preset that
                // makes all four person areas None, so PersonAccess becomes None and
                // IsPublisherRecordsGroupIDEnabled becomes false.
                CongregationInformationAccess = ViewAccessTypes.View;
                CongregationSharingAccess = ViewAccessTypes.None;
                InformationBoardAccess = ViewAccessTypes.None;
                CongregationEventsAccess = ViewAccessTypes.None;
                CongregationFieldServiceReportAccess = ViewAccessTypes.None;
                CongregationGroupsAccess = ViewAccessTypes.None;
                CongregationLocationsCircuitsAccess = ViewAccessTypes.None;
                CongregationMeetingAttendanceAccess = ViewAccessTypes.None;
                CongregationResponsibilitiesAccess = ViewAccessTypes.None;
                TerritoriesAccess = ViewAccessTypes.None;
                TerritoryAssignmentsAccess = ViewAccessTypes.View;
                LiteratureAccess = ViewAccessTypes.None;
                PublicSpeakerSharingAccess = ViewAccessTypes.None;
                PersonInformationAccess = ViewAccessTypes.None;
                PersonSpiritualAccess = ViewAccessTypes.None;
                PersonAssignAccess = ViewAccessTypes.None;
                PersonPublisherRecordsAccess = ViewAccessTypes.None;
                ScheduleLifeAndMinistryMeetingAccess = ViewAccessTypes.None;
                SchedulePublicTalksAccess = ViewAccessTypes.None;
                ScheduleFieldServiceAccess = ViewAccessTypes.None;
                SchedulePublicWitnessingAccess = ViewAccessTypes.None;
                ScheduleCircuitOverseerAccess = ViewAccessTypes.None;
                ScheduleDutiesAccess = ViewAccessTypes.None;
                ScheduleMaintenanceAccess = ViewAccessTypes.None;
                ScheduleCleaningAccess = ViewAccessTypes.None;
                NWPublisherAppAccess = ViewAccessTypes.None;
                AppSendAppDataAccess = ViewAccessTypes.Edit;
                TasksAccess = ViewAccessTypes.None;
            }
            
        }
    }
}
