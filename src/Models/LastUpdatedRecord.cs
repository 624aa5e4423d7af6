/*
 * Tracks one long value per shared collection in 39 properties, each a thin wrapper over its own
 * private field in the Fields region. Every setter compares the incoming value with the stored one
 * and acts only when they differ: it stores the value and then raises PropertyChanged with the
 * property's own name. Listeners therefore hear about real changes and never about rewrites of the
 * same value. ResetAll drives each property to 0 through those same setters, so a reset notifies
 * once for each property that was not already 0. No order of calls is required, because the values
 * are independent and the class holds no other state.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// The time of the last change to each shared collection, as UTC digits yyyyMMddHHmmss in a
    /// long (0 = never). Kept in LastUpdatedRecord.json (plain JSON); each change raises
    /// PropertyChanged so the data object saves it.
    /// </summary>
    public class LastUpdatedRecord : ObservableObject
    {
        /// <summary>
        /// All 39 properties follow this pattern. The field is written before RaisePropertyChanged
        /// runs, so a handler that reads AssignmentsOtherTimestamp back gets the new value. For
        /// example, if 5 is stored, setting 5 does nothing, while setting 7 stores 7 and sends one
        /// notification named AssignmentsOtherTimestamp.
        /// </summary>
        public long AssignmentsOtherTimestamp { get { return _assignmentsOtherTimestamp; } set { if (_assignmentsOtherTimestamp != value) { _assignmentsOtherTimestamp = value; RaisePropertyChanged(nameof(AssignmentsOtherTimestamp)); } } }
        /// <summary>
        /// The notified name comes from nameof, so renaming a property renames its notification
        /// too, and any code that matches on the old string would stop matching it.
        /// </summary>
        public long AssignmentsPTTimestamp { get { return _assignmentsPTTimestamp; } set { if (_assignmentsPTTimestamp != value) { _assignmentsPTTimestamp = value; RaisePropertyChanged(nameof(AssignmentsPTTimestamp)); } } }
        /// <summary>
        /// The setter accepts any long, including negatives, and does not check the digit layout,
        /// so callers must store values in the expected form themselves.
        /// </summary>
        public long CLMAssignmentsTimestamp { get { return _cLMAssignmentsTimestamp; } set { if (_cLMAssignmentsTimestamp != value) { _cLMAssignmentsTimestamp = value; RaisePropertyChanged(nameof(CLMAssignmentsTimestamp)); } } }
        public long CLMSchedulesTimestamp { get { return _cLMSchedulesTimestamp; } set { if (_cLMSchedulesTimestamp != value) { _cLMSchedulesTimestamp = value; RaisePropertyChanged(nameof(CLMSchedulesTimestamp)); } } }
        /// <summary>
        /// Properties sit in ordinal order, where uppercase letters sort before lowercase, which is
        /// why COVisitActivitiesTimestamp comes before CircuitsTimestamp. The fields and ResetAll
        /// follow the same order, which makes a missing entry easy to spot.
        /// </summary>
        public long COVisitActivitiesTimestamp { get { return _cOVisitActivitiesTimestamp; } set { if (_cOVisitActivitiesTimestamp != value) { _cOVisitActivitiesTimestamp = value; RaisePropertyChanged(nameof(COVisitActivitiesTimestamp)); } } }
        public long CircuitsTimestamp { get { return _circuitsTimestamp; } set { if (_circuitsTimestamp != value) { _circuitsTimestamp = value; RaisePropertyChanged(nameof(CircuitsTimestamp)); } } }
        public long CongregationAnnouncementsTimestamp { get { return _congregationAnnouncementsTimestamp; } set { if (_congregationAnnouncementsTimestamp != value) { _congregationAnnouncementsTimestamp = value; RaisePropertyChanged(nameof(CongregationAnnouncementsTimestamp)); } } }
        public long CongregationDocumentsTimestamp { get { return _congregationDocumentsTimestamp; } set { if (_congregationDocumentsTimestamp != value) { _congregationDocumentsTimestamp = value; RaisePropertyChanged(nameof(CongregationDocumentsTimestamp)); } } }
        public long CongregationEventsTimestamp { get { return _congregationEventsTimestamp; } set { if (_congregationEventsTimestamp != value) { _congregationEventsTimestamp = value; RaisePropertyChanged(nameof(CongregationEventsTimestamp)); } } }
        public long CongregationFieldServiceReportsTimestamp { get { return _congregationFieldServiceReportsTimestamp; } set { if (_congregationFieldServiceReportsTimestamp != value) { _congregationFieldServiceReportsTimestamp = value; RaisePropertyChanged(nameof(CongregationFieldServiceReportsTimestamp)); } } }
        public long CongregationTimestamp { get { return _congregationTimestamp; } set { if (_congregationTimestamp != value) { _congregationTimestamp = value; RaisePropertyChanged(nameof(CongregationTimestamp)); } } }
        public long CustomTasksTimestamp { get { return _customTasksTimestamp; } set { if (_customTasksTimestamp != value) { _customTasksTimestamp = value; RaisePropertyChanged(nameof(CustomTasksTimestamp)); } } }
        public long DevicesTimestamp { get { return _devicesTimestamp; } set { if (_devicesTimestamp != value) { _devicesTimestamp = value; RaisePropertyChanged(nameof(DevicesTimestamp)); } } }
        /// <summary>
        /// Equality is the only check, so moving a value backwards, say from 9 to 3, counts as a
        /// change like any other and is stored and announced.
        /// </summary>
        public long DutiesTimestamp { get { return _dutiesTimestamp; } set { if (_dutiesTimestamp != value) { _dutiesTimestamp = value; RaisePropertyChanged(nameof(DutiesTimestamp)); } } }
        public long EmailTemplatesTimestamp { get { return _emailTemplatesTimestamp; } set { if (_emailTemplatesTimestamp != value) { _emailTemplatesTimestamp = value; RaisePropertyChanged(nameof(EmailTemplatesTimestamp)); } } }
        public long EmergencyContactsTimestamp { get { return _emergencyContactsTimestamp; } set { if (_emergencyContactsTimestamp != value) { _emergencyContactsTimestamp = value; RaisePropertyChanged(nameof(EmergencyContactsTimestamp)); } } }
        public long FamiliesTimestamp { get { return _familiesTimestamp; } set { if (_familiesTimestamp != value) { _familiesTimestamp = value; RaisePropertyChanged(nameof(FamiliesTimestamp)); } } }
        public long FieldServiceGroupsTimestamp { get { return _fieldServiceGroupsTimestamp; } set { if (_fieldServiceGroupsTimestamp != value) { _fieldServiceGroupsTimestamp = value; RaisePropertyChanged(nameof(FieldServiceGroupsTimestamp)); } } }
        public long FieldServiceLocationsTimestamp { get { return _fieldServiceLocationsTimestamp; } set { if (_fieldServiceLocationsTimestamp != value) { _fieldServiceLocationsTimestamp = value; RaisePropertyChanged(nameof(FieldServiceLocationsTimestamp)); } } }
        public long FieldServiceMeetingsTimestamp { get { return _fieldServiceMeetingsTimestamp; } set { if (_fieldServiceMeetingsTimestamp != value) { _fieldServiceMeetingsTimestamp = value; RaisePropertyChanged(nameof(FieldServiceMeetingsTimestamp)); } } }
        public long FieldServiceTemplatesTimestamp { get { return _fieldServiceTemplatesTimestamp; } set { if (_fieldServiceTemplatesTimestamp != value) { _fieldServiceTemplatesTimestamp = value; RaisePropertyChanged(nameof(FieldServiceTemplatesTimestamp)); } } }
        public long LiteratureItemsTimestamp { get { return _literatureItemsTimestamp; } set { if (_literatureItemsTimestamp != value) { _literatureItemsTimestamp = value; RaisePropertyChanged(nameof(LiteratureItemsTimestamp)); } } }
        public long LiteratureRequestsTimestamp { get { return _literatureRequestsTimestamp; } set { if (_literatureRequestsTimestamp != value) { _literatureRequestsTimestamp = value; RaisePropertyChanged(nameof(LiteratureRequestsTimestamp)); } } }
        public long MaintenanceTaskCategoriesTimestamp { get { return _maintenanceTaskCategoriesTimestamp; } set { if (_maintenanceTaskCategoriesTimestamp != value) { _maintenanceTaskCategoriesTimestamp = value; RaisePropertyChanged(nameof(MaintenanceTaskCategoriesTimestamp)); } } }
        public long MaintenanceTasksTimestamp { get { return _maintenanceTasksTimestamp; } set { if (_maintenanceTasksTimestamp != value) { _maintenanceTasksTimestamp = value; RaisePropertyChanged(nameof(MaintenanceTasksTimestamp)); } } }
        public long MeetingAttendanceRecordsTimestamp { get { return _meetingAttendanceRecordsTimestamp; } set { if (_meetingAttendanceRecordsTimestamp != value) { _meetingAttendanceRecordsTimestamp = value; RaisePropertyChanged(nameof(MeetingAttendanceRecordsTimestamp)); } } }
        public long OtherGroupsTimestamp { get { return _otherGroupsTimestamp; } set { if (_otherGroupsTimestamp != value) { _otherGroupsTimestamp = value; RaisePropertyChanged(nameof(OtherGroupsTimestamp)); } } }
        /// <summary>
        /// Each property is independent. Setting PersonsTimestamp touches no other field and raises
        /// only its own notification, so a change that affects several collections needs one set
        /// per property.
        /// </summary>
        public long PersonsTimestamp { get { return _personsTimestamp; } set { if (_personsTimestamp != value) { _personsTimestamp = value; RaisePropertyChanged(nameof(PersonsTimestamp)); } } }
        public long PublicSpeakerCongregationsTimestamp { get { return _publicSpeakerCongregationsTimestamp; } set { if (_publicSpeakerCongregationsTimestamp != value) { _publicSpeakerCongregationsTimestamp = value; RaisePropertyChanged(nameof(PublicSpeakerCongregationsTimestamp)); } } }
        public long PublicSpeakerRequestsTimestamp { get { return _publicSpeakerRequestsTimestamp; } set { if (_publicSpeakerRequestsTimestamp != value) { _publicSpeakerRequestsTimestamp = value; RaisePropertyChanged(nameof(PublicSpeakerRequestsTimestamp)); } } }
        public long PublicSpeakersTimestamp { get { return _publicSpeakersTimestamp; } set { if (_publicSpeakersTimestamp != value) { _publicSpeakersTimestamp = value; RaisePropertyChanged(nameof(PublicSpeakersTimestamp)); } } }
        public long PublicWitnessingLocationsTimestamp { get { return _publicWitnessingLocationsTimestamp; } set { if (_publicWitnessingLocationsTimestamp != value) { _publicWitnessingLocationsTimestamp = value; RaisePropertyChanged(nameof(PublicWitnessingLocationsTimestamp)); } } }
        public long PublicWitnessingReservationsTimestamp { get { return _publicWitnessingReservationsTimestamp; } set { if (_publicWitnessingReservationsTimestamp != value) { _publicWitnessingReservationsTimestamp = value; RaisePropertyChanged(nameof(PublicWitnessingReservationsTimestamp)); } } }
        public long PublisherReportsTimestamp { get { return _publisherReportsTimestamp; } set { if (_publisherReportsTimestamp != value) { _publisherReportsTimestamp = value; RaisePropertyChanged(nameof(PublisherReportsTimestamp)); } } }
        public long TerritoriesTimestamp { get { return _territoriesTimestamp; } set { if (_territoriesTimestamp != value) { _territoriesTimestamp = value; RaisePropertyChanged(nameof(TerritoriesTimestamp)); } } }
        public long TerritoryAreasTimestamp { get { return _territoryAreasTimestamp; } set { if (_territoryAreasTimestamp != value) { _territoryAreasTimestamp = value; RaisePropertyChanged(nameof(TerritoryAreasTimestamp)); } } }
        public long TerritoryAssignmentsTimestamp { get { return _territoryAssignmentsTimestamp; } set { if (_territoryAssignmentsTimestamp != value) { _territoryAssignmentsTimestamp = value; RaisePropertyChanged(nameof(TerritoryAssignmentsTimestamp)); } } }
        public long TerritoryTypesTimestamp { get { return _territoryTypesTimestamp; } set { if (_territoryTypesTimestamp != value) { _territoryTypesTimestamp = value; RaisePropertyChanged(nameof(TerritoryTypesTimestamp)); } } }
        /// <summary>
        /// This is the last of the 39 properties. Adding a collection needs a new property here, a
        /// matching field in the Fields region and a matching line in ResetAll, or a reset would
        /// leave the new value unchanged.
        /// </summary>
        public long UnavailablePeriodsTimestamp { get { return _unavailablePeriodsTimestamp; } set { if (_unavailablePeriodsTimestamp != value) { _unavailablePeriodsTimestamp = value; RaisePropertyChanged(nameof(UnavailablePeriodsTimestamp)); } } }

        /// <summary>
        /// Sets every timestamp back to 0, so all collections count as never updated.
        /// </summary>
        public void ResetAll()
        {
            // Each assignment goes through the public setter rather than the field, so a nonzero
            // value raises PropertyChanged once and a value already at 0 raises nothing. For
            // example, if only PersonsTimestamp is 7 and the rest are 0, ResetAll produces exactly
            // one notification.
            AssignmentsOtherTimestamp = 0;
            AssignmentsPTTimestamp = 0;
            CLMAssignmentsTimestamp = 0;
            CLMSchedulesTimestamp = 0;
            COVisitActivitiesTimestamp = 0;
            CircuitsTimestamp = 0;
            CongregationAnnouncementsTimestamp = 0;
            CongregationDocumentsTimestamp = 0;
            CongregationEventsTimestamp = 0;
            CongregationFieldServiceReportsTimestamp = 0;
            CongregationTimestamp = 0;
            CustomTasksTimestamp = 0;
            DevicesTimestamp = 0;
            DutiesTimestamp = 0;
            EmailTemplatesTimestamp = 0;
            EmergencyContactsTimestamp = 0;
            FamiliesTimestamp = 0;
            FieldServiceGroupsTimestamp = 0;
            FieldServiceLocationsTimestamp = 0;
            FieldServiceMeetingsTimestamp = 0;
            FieldServiceTemplatesTimestamp = 0;
            LiteratureItemsTimestamp = 0;
            LiteratureRequestsTimestamp = 0;
            MaintenanceTaskCategoriesTimestamp = 0;
            MaintenanceTasksTimestamp = 0;
            MeetingAttendanceRecordsTimestamp = 0;
            OtherGroupsTimestamp = 0;
            PersonsTimestamp = 0;
            PublicSpeakerCongregationsTimestamp = 0;
            PublicSpeakerRequestsTimestamp = 0;
            PublicSpeakersTimestamp = 0;
            PublicWitnessingLocationsTimestamp = 0;
            PublicWitnessingReservationsTimestamp = 0;
            PublisherReportsTimestamp = 0;
            TerritoriesTimestamp = 0;
            TerritoryAreasTimestamp = 0;
            TerritoryAssignmentsTimestamp = 0;
            TerritoryTypesTimestamp = 0;
            // Once this line runs, all 39 values are 0, unless a handler triggered during the
            // reset wrote to a property whose line had already run. Nothing revisits earlier
            // lines, so such a write stays as the handler left it.
            UnavailablePeriodsTimestamp = 0;
        }

        #region Fields
        /// <summary>
        /// These are the backing stores for the properties. They start at 0 by default, so a new
        /// instance matches the state ResetAll leaves behind, and constructing one raises no
        /// notifications.
        /// </summary>
        private long _assignmentsOtherTimestamp;
        private long _assignmentsPTTimestamp;
        private long _cLMAssignmentsTimestamp;
        private long _cLMSchedulesTimestamp;
        private long _cOVisitActivitiesTimestamp;
        private long _circuitsTimestamp;
        private long _congregationAnnouncementsTimestamp;
        private long _congregationDocumentsTimestamp;
        private long _congregationEventsTimestamp;
        private long _congregationFieldServiceReportsTimestamp;
        private long _congregationTimestamp;
        private long _customTasksTimestamp;
        private long _devicesTimestamp;
        private long _dutiesTimestamp;
        private long _emailTemplatesTimestamp;
        private long _emergencyContactsTimestamp;
        private long _familiesTimestamp;
        private long _fieldServiceGroupsTimestamp;
        private long _fieldServiceLocationsTimestamp;
        private long _fieldServiceMeetingsTimestamp;
        private long _fieldServiceTemplatesTimestamp;
        private long _literatureItemsTimestamp;
        private long _literatureRequestsTimestamp;
        private long _maintenanceTaskCategoriesTimestamp;
        private long _maintenanceTasksTimestamp;
        private long _meetingAttendanceRecordsTimestamp;
        private long _otherGroupsTimestamp;
        private long _personsTimestamp;
        private long _publicSpeakerCongregationsTimestamp;
        private long _publicSpeakerRequestsTimestamp;
        private long _publicSpeakersTimestamp;
        private long _publicWitnessingLocationsTimestamp;
        private long _publicWitnessingReservationsTimestamp;
        private long _publisherReportsTimestamp;
        private long _territoriesTimestamp;
        private long _territoryAreasTimestamp;
        private long _territoryAssignmentsTimestamp;
        private long _territoryTypesTimestamp;
        /// <summary>
        /// Writing to a field directly skips both the change check and the notification, so code
        /// inside the class should go through the properties, as ResetAll does.
        /// </summary>
        private long _unavailablePeriodsTimestamp;
        #endregion
    }
}
