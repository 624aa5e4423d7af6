/*
 * Declares only enumeration types, nested in a static class so they are named as Enums.ImportTypes
 * and so on; there are no methods, fields or state. A member without an initializer takes the
 * previous member's number plus one, starting at 0, so the first listed member is also the default
 * value of any unassigned field of that type. Many enums end with alias members set equal to an
 * earlier member. An alias shares that member's number and adds a name but no new value. Roles is
 * the only enum here whose every number is written out.
 */
using JW_Scheduler.UI_Objects;

namespace JW_Scheduler.UI_Objects
{
    /// <summary>
    /// A static class cannot be instantiated and only scopes the nested enums. Different nested
    /// enums may reuse a member name, such as Unselected in SharedDataTypes and
    /// SharedDataCategories, because each member is qualified by its own type.
    /// </summary>
    public static class Enums
    {
        #region "Enumerations"
        /// <summary>
        /// The values are sequential, 0 to 4, with no [Flags] attribute, so OR-ing two of them does
        /// not express both: MembersAndFieldService (1) | PublicTalks (2) gives 3, which is CLM.
        /// All is 0 and so is the default.
        /// </summary>
        public enum ImportTypes
        {
            All,
            MembersAndFieldService,
            PublicTalks,
            CLM,
            MembersAndCLM
        }

        public enum ShowPublisherContactInformationTypes
        {
            Elders,
            AppointedBrothers
        }

        public enum MainViews
        {
            CongregationView,
            PersonsView,
            ScheduleView,
            PrintingView,
            AppView,
            MeView,
            HelpView
        }

        public enum InitialViewTypes
        {
            MeView,
            ScheduleView,
            CongregationView
        }

        public enum CongregationSharingViews
        {
            EnableSharingView,
            ConnectingView,
            ConnectView,
            IdentifyView,
            VerifyView,
            OldVersionView,
            SetCongregationPasswordView,
            MainView,
            ErrorView,
            InternetConnectionErrorView
        }

        /// <summary>
        /// NotSet is an alias of NotConnected, so an unset value, NotSet and NotConnected are all
        /// 0. Connected is 14, the last positional member.
        /// </summary>
        public enum SharingStatusTypes
        {
            NotConnected,
            Connecting,
            OldVersion,
            CongregationNotExist,
            CongregationDeleted,
            CongregationKeyIncorrect,
            PersonNotIdentified,
            PersonNotExist,
            PersonRemotelyDeleteData,
            ComputerNotVerified,
            VerificationCodeIncorrect,
            ConnectionError,
            ServerError,
            InternetError,
            Connected,
            NotSet = NotConnected
        }

        public enum LiteratureViews
        {
            LiteratureRequests,
            LiteratureItems
        }

        public enum PublicTalkIncomingRoles
        {
            PublicSpeaker,
            Chairman,
            WatchtowerConductor,
            Hospitality
        }

        public enum PublicTalkOutgoingTypes
        {
            Neighbor,
            Other
        }

        public enum PublicTalkOutlineTypes
        {
            Outline,
            Special
        }

        /// <summary>
        /// Both is an alias of All, so both names are 0 and cannot be told apart at runtime.
        /// MainOnly is 1 and AuxOnly is 2. Which name ToString returns for a shared number is not
        /// defined, so it is not a dependable display or storage key.
        /// </summary>
        public enum HallTypes
        {
            All,
            MainOnly,
            AuxOnly,
            Both = All
        }

        public enum PublicSpeakerTypes
        {
            PublicSpeaker,
            OtherSpeaker
        }

        /// <summary>
        /// Member is an alias of Away (0), while ExistingTalk is 1 and Event is 2.
        /// </summary>
        public enum UnavailablePeriodTypes
        {
            Away,
            ExistingTalk,
            Event,
            Member = Away
        }

        /// <summary>
        /// The numbers run from CircuitOverseer 0 to ChristmasWeek 11, so None is 6, not 0, and a
        /// value that was never set reads as CircuitOverseer. CircuitOverseerVisit and COVisits are
        /// aliases for 0, and MidweekNoMeeting and ProgramCancelled are aliases for 3.
        /// </summary>
        public enum EventTypes
        {
            CircuitOverseer,
            Assembly,
            Memorial,
            NoMeeting,
            Other,
            Convention,
            None,
            MeetingDayChange,
            SpecialTalk,
            Abbreviated,
            MusicAndSong,
            ChristmasWeek,
            /// <summary>
            /// A new member added below these aliases without an initializer would take the last
            /// alias value plus one, here 3 + 1 = 4, and so would equal Other. New positional
            /// members therefore go above the first alias.
            /// </summary>
            CircuitOverseerVisit = CircuitOverseer,
            COVisits = CircuitOverseer,
            MidweekNoMeeting = NoMeeting,
            ProgramCancelled = NoMeeting
        }

        /// <summary>
        /// NotEnabled is 0 and the default, and Error is 3.
        /// </summary>
        public enum PublicSpeakerSharingStatus
        {
            NotEnabled,
            Connecting,
            Connected,
            Error
        }
        public enum PublicSpeakerViews
        {
            Congregations,
            RequestsSent,
            RequestsReceived
        }

        /// <summary>
        /// NotRequested is 0 and has three more names: None, Free and Active. Pending is another
        /// name for Requested (1), and Unavailable is 5. A test for any of the 0 names matches all
        /// four, since they are one value.
        /// </summary>
        public enum PublicSpeakerRequestStatus
        {
            NotRequested,
            Requested,
            Cancelled,
            Approved,
            Denied,
            Unavailable,
            None = NotRequested,
            Free = NotRequested,
            Active = NotRequested,
            Pending = Requested
        }

        /// <summary>
        /// Requested through Denied have the same numbers, 1 to 4, as in
        /// PublicSpeakerRequestStatus. Here 0 is All rather than NotRequested, and Unavailable (5)
        /// has no counterpart. A numeric cast between the two types therefore changes the meaning
        /// of 0 and leaves 5 unnamed.
        /// </summary>
        public enum PublicSpeakerRequestStatusFilter
        {
            All,
            Requested,
            Cancelled,
            Approved,
            Denied
        }

        /// <summary>
        /// The positional values are PUB 0, MS 1, Elder 2, UBP 3 and No 4. E maps to Elder. P, Pub,
        /// Publisher and BP all map to PUB. Servant maps to MS and None maps to No. Enum.Parse of
        /// any alias name therefore yields its target's number. An unset value reads as PUB, not
        /// No.
        /// </summary>
        public enum Privilege
        {
            PUB,
            MS,
            Elder,
            UBP,
            No,
            E = Elder,
            P = PUB,
            Pub = PUB,
            Publisher = PUB,
            BP = PUB,
            Servant = MS,
            None = No
        }

        /// <summary>
        /// NoKey is 0 and also answers to None and Undefined. The Congregation... members are
        /// numbered 4 to 9, but Congregation itself is 12, after FreeTrial (10) and Error (11). As
        /// a result, numeric order does not keep related key types together.
        /// </summary>
        public enum RegistrationKeyTypes
        {
            NoKey,
            Individual,
            IndividualLFM,
            IndividualFree,
            CongregationStandard,
            CongregationStandardLFM,
            CongregationStandardFree,
            CongregationPremium,
            CongregationPremiumLFM,
            CongregationPremiumFree,
            FreeTrial,
            Error,
            Congregation,
            None = NoKey,
            Undefined = NoKey
        }

        /// <summary>
        /// UserCreated is 0 and the default, and the nine fixed kinds that follow are numbered 1 to
        /// 9 in listed order.
        /// </summary>
        public enum CustomTaskTypes
        {
            UserCreated,
            COBEArrangeAudit,
            COBEOneYearAfterBaptism,
            SecretaryOneYearAfterBaptism,
            SecretaryDPANewlyBaptised,
            SecretaryServiceOverseerReviewRPActivity,
            ServiceOverseerVisitFSGroup,
            ServiceCommitteeReviewRPActivity,
            ServiceCommitteeReviewDisasterPreparationsPlan,
            GroupOverseerReviewGroupActivity
        }

        /// <summary>
        /// RegistrationStatus shares some member names with ProgramStatusTypes but not their
        /// numbers. FreeTrial is 0 here and 1 there, so a numeric cast between the two does not
        /// keep the name.
        /// </summary>
        public enum RegistrationStatus
        {
            FreeTrial,
            FreeVersion,
            COVersion,
            Individual,
            IndividualLFM,
            IndividualFree,
            Congregation,
            CongregationLFM,
            CongregationFree,
            Error
        }
        public enum Pricing
        {
            Standard,
            LFM
        }
        /// <summary>
        /// None is 0. Every priced member then comes as an AUD and USD pair, with AUD on an odd
        /// number and USD on the next even one. For example, IndividualAUD is 1 and IndividualUSD
        /// is 2, up to CongregationPremiumLFMUSD at 32. Inserting one member mid-list would shift
        /// every later number by one and swap that parity.
        /// </summary>
        public enum PaymentTypes
        {
            None,
            IndividualAUD,
            IndividualUSD,
            IndividualLFMAUD,
            IndividualLFMUSD,
            /// <summary>
            /// Each upgrade path has three periods, and each period is again an AUD/USD pair. The
            /// Individual-to-CongregationStandard periods occupy 5 to 10, and the
            /// Individual-to-CongregationPremium periods occupy 11 to 16.
            /// </summary>
            IndividualToCongregationStandardPeriod1AUD,
            IndividualToCongregationStandardPeriod1USD,
            IndividualToCongregationStandardPeriod2AUD,
            IndividualToCongregationStandardPeriod2USD,
            IndividualToCongregationStandardPeriod3AUD,
            IndividualToCongregationStandardPeriod3USD,
            IndividualToCongregationPremiumPeriod1AUD,
            IndividualToCongregationPremiumPeriod1USD,
            IndividualToCongregationPremiumPeriod2AUD,
            IndividualToCongregationPremiumPeriod2USD,
            IndividualToCongregationPremiumPeriod3AUD,
            IndividualToCongregationPremiumPeriod3USD,
            /// <summary>
            /// CongregationStandard is 17–18 and CongregationStandardLFM is 19–20. The
            /// Standard-to-Premium periods follow at 21–26. After them come CongregationPremium
            /// (27–28), CongregationPremium2Years (29–30) and CongregationPremiumLFM (31–32).
            /// </summary>
            CongregationStandardAUD,
            CongregationStandardUSD,
            CongregationStandardLFMAUD,
            CongregationStandardLFMUSD,
            CongregationStandardToPremiumPeriod1AUD,
            CongregationStandardToPremiumPeriod1USD,
            CongregationStandardToPremiumPeriod2AUD,
            CongregationStandardToPremiumPeriod2USD,
            CongregationStandardToPremiumPeriod3AUD,
            CongregationStandardToPremiumPeriod3USD,
            CongregationPremiumAUD,
            CongregationPremiumUSD,
            CongregationPremium2YearsAUD,
            CongregationPremium2YearsUSD,
            CongregationPremiumLFMAUD,
            CongregationPremiumLFMUSD
        }

        /// <summary>
        /// AUD is 0 and USD is 1 here, which is a different scheme from PaymentTypes, where the AUD
        /// members are odd and the USD members even.
        /// </summary>
        public enum Currency
        {
            AUD,
            USD
        }

        /// <summary>
        /// NotLoggedIn (0) is the default and LoggedIn (12) is the last member. Each outcome in
        /// between, such as CreateSuccess at 11, is a separate value.
        /// </summary>
        public enum LoginStatusTypes
        {
            NotLoggedIn,
            Connecting,
            AccountNotExist,
            AccountAlreadyExists,
            PasswordIncorrect,
            TooManyAttemptsTryLater,
            PasswordResetEmailSent,
            EmailNotVerified,
            VerificationEmailTooSoonTryLater,
            VerificationEmailSent,
            OtherError,
            CreateSuccess,
            LoggedIn
        }

        /// <summary>
        /// None (0) is the value before any result is assigned, and Error is 5.
        /// </summary>
        public enum GetRegistrationKeyResultTypes
        {
            None,
            KeyNotFound,
            KeyFound,
            KeySame,
            KeyUpdated,
            Error
        }

        /// <summary>
        /// Expired is 0 and has four aliases: Demo, FreeVersion, ProgramNotActivated and Undefined.
        /// All five names, and an unset value, compare equal. Loading (6) and Offline (7) follow
        /// the product states.
        /// </summary>
        public enum ProgramStatusTypes
        {
            Expired,
            FreeTrial,
            COVersion,
            Individual,
            CongregationStandard,
            CongregationPremium,
            Loading,
            Offline,
            Demo = Expired,
            FreeVersion = Expired,
            ProgramNotActivated = Expired,
            Undefined = Expired
        }

        /// <summary>
        /// NonSchool is 0, with None and Blank as aliases, and the part kinds run from BR at 1 to
        /// Discussion at 12.
        /// </summary>
        public enum SchoolPartTypes
        {
            NonSchool,
            BR,
            IC,
            RV1,
            RV2,
            RV3,
            BS,
            StudentTalk,
            ApplyTalk,
            Video,
            Assistant,
            AuxiliaryCounselor,
            Discussion,
            None = NonSchool,
            Blank = NonSchool
        }

        public enum CongregationResponsibilitiesCategories
        {
            COBE,
            Secretary,
            ServiceOverseer,
            Meetings,
            KingdomHall,
            Custom
        }
        /// <summary>
        /// Unselected is 0 and NotApplicable is its alias. The data kinds are numbered 1 to 42 in
        /// listed order, for example Person is 17 and MaintenanceTaskCategory is 42.
        /// </summary>
        public enum SharedDataTypes
        {
            Unselected,
            Congregation,
            CongregationEvent,
            CongregationAnnouncement,
            CongregationDocument,
            CongregationFieldServiceReport,
            FieldServiceGroup,
            OtherGroup,
            Family,
            MeetingAttendanceRecord,
            TerritoryArea,
            Territory,
            TerritoryAssignment,
            Circuit,
            PublicSpeakerCongregation,
            PublicSpeaker,
            PublicSpeakerRequest,
            Person,
            UnavailablePeriod,
            EmergencyContact,
            PublisherReport,
            SharedPerson,
            CLMSchedule,
            CLMAssignment,
            AssignmentPT,
            AssignmentOther,
            Duty,
            FieldServiceLocation,
            FieldServiceMeeting,
            FieldServiceTemplate,
            COVisitActivity,
            EmailTemplate,
            Device,
            CustomTask,
            SendDataError,
            ReceiveDataError,
            LiteratureRequest,
            LiteratureItem,
            PublicWitnessingLocation,
            PublicWitnessingReservation,
            TerritoryType,
            MaintenanceTask,
            MaintenanceTaskCategory,
            NotApplicable = Unselected
        }

        /// <summary>
        /// The three actions are 0 to 2. The comma after the last member is allowed in C# and
        /// changes nothing.
        /// </summary>
        public enum SharedDataActions
        {
            Changed,
            Deleted,
            RemotelyDeleteData,
        }

        /// <summary>
        /// These categories are a separate type from SharedDataTypes even where names match.
        /// Congregation is 1 in both, but Person is 4 here and 17 there.
        /// </summary>
        public enum SharedDataCategories
        {
            Unselected,
            Congregation,
            Groups,
            PublicSpeakers,
            Person,
            Schedule,
            Other,
            SharingErrors
        }

        /// <summary>
        /// Every number is written out, so moving a line changes no role's value. SelectRole (0) is
        /// also the default, and the roles themselves run from 1 to 12.
        /// </summary>
        public enum Roles
        {
            SelectRole = 0,
            COBE = 1,
            Secretary = 2,
            ServiceOverseer = 3,
            CLMO = 4,
            PTC = 5,
            GO = 6,
            AttendantsServant = 7,
            TerritoryServant = 8,
            KHServant = 9,
            AVServant = 10,
            OtherElder = 11,
            OtherMS = 12
        }

        /// <summary>
        /// NotConnected (0) is the default and Expired is 2.
        /// </summary>
        public enum SharedPersonStatus
        {
            NotConnected,
            Connected,
            Expired
        }

        /// <summary>
        /// There are twenty access areas numbered 0 to 19, from CongregationInformation to Tasks,
        /// with no aliases. CongregationInformation is therefore also the default.
        /// </summary>
        public enum UserAccessTypes
        {
            CongregationInformation,
            CongregationSharing,
            CongregationEventsAnnouncements,
            CongregationFieldServiceReport,
            FieldServiceGroups,
            MeetingAttendance,
            CongregationResponsibilities,
            TerritoryAssignmentRecords,
            PersonInformation,
            PersonAssignments,
            PublisherRecords,
            LifeAndMinistryMeeting,
            PublicTalks,
            PublicSpeakerSharing,
            FieldService,
            Duties,
            Cleaning,
            CircuitOverseerVisit,
            NWPublisherApp,
            Tasks
        }

        /// <summary>
        /// The values are None 0, View 1, Edit 2 and COVersion 3. Because COVersion comes after
        /// Edit, an ordering comparison on the numbers places it above Edit.
        /// </summary>
        public enum ViewAccessTypes
        {
            None,
            View,
            Edit,
            COVersion
        }

        public enum UpdateSharedPersonTypes
        {
            Created,
            Updated,
            UserAccess,
            ReShared,
            AllowedMoreDevices,
            ClearDevices,
            ResetPIN,
            Deleted
        }

        /// <summary>
        /// Unset is an alias of NotConnected (0), and ServerError is an alias of Error (5).
        /// Connected is 6 and Success is 7, so the two aliases add names but no states.
        /// </summary>
        public enum AppStatus
        {
            NotConnected,
            Connecting,
            WaitingPIN,
            CodeMissing,
            CodeIncorrect,
            Error,
            Connected,
            Success,
            Unset = NotConnected,
            ServerError = Error
        }

        /// <summary>
        /// CodeMissing and CodeIncorrect have the same numbers, 3 and 4, as in AppStatus. The other
        /// positions differ: 2 is MainView here and WaitingPIN there.
        /// </summary>
        public enum AppViews
        {
            EnableAppView,
            ConnectingView,
            MainView,
            CodeMissing,
            CodeIncorrect,
            ErrorView,
            InternetConnectionErrorView
        }

        public enum AppPages
        {
            Congregation,
            Schedules,
            Assignments,
            Duties
        }

        /// <summary>
        /// Member is an alias of Person (10), so both names are one data kind. PersonImport (11) is
        /// a separate value, and the list ends at TerritoryCheckIn (22).
        /// </summary>
        public enum AppDataTypes
        {
            Congregation,
            AppFeatures,
            CongregationEvent,
            CongregationAnnouncement,
            CongregationDocument,
            InformationBoard,
            CLMMeetingSchedule,
            WeekendMeetingSchedule,
            FieldServiceSchedule,
            LiteratureItems,
            Person,
            PersonImport,
            CLMAssignment,
            Assignment,
            Duty,
            FieldServiceGroup,
            OtherGroup,
            PublicWitnessingSchedule,
            PublicWitnessingReservation,
            AwayPeriod,
            ContactInformation,
            PublisherReport,
            TerritoryCheckIn,
            Member = Person
        }

        /// <summary>
        /// The four Member... aliases equal PersonRefresh through PersonRequestCI (3 to 6), so each
        /// pair is one action value. New (10), Change (11), Remove (12), ChangeOrder (13) and
        /// Import (14) come after the person and group actions.
        /// </summary>
        public enum AppDataActions
        {
            SetPIN,
            EnableDisableFSR,
            ShowConductFSGroups,
            PersonRefresh,
            PersonDelegateChanged,
            PersonResetDevices,
            PersonRequestCI,
            GroupEvent,
            GroupDuty,
            TerritoriesUpdated,
            New,
            Change,
            Remove,
            ChangeOrder,
            Import,
            MemberRefresh = PersonRefresh,
            MemberDelegateChanged = PersonDelegateChanged,
            MemberResetDevices = PersonResetDevices,
            MemberRequestCI = PersonRequestCI
        }

        public enum AppPersonsFilter
        {
            Everyone,
            DataWaiting,
            NotConnected,
            OldAppVersion,
            Delegated,
            WaitingForResponse
        }

        /// <summary>
        /// Error is 0, so an UpdateStatus that was never assigned reads as Error rather than
        /// NoUpdates (1).
        /// </summary>
        public enum UpdateStatus
        {
            Error,
            NoUpdates,
            Updated
        }

        public enum CongregationFieldServiceReportViews
        {
            Congregation,
            JWorg,
            Publishers
        }

        public enum CongregationFieldServiceTotalsGroups
        {
            Everyone,
            Publishers,
            AuxiliaryPioneers,
            RegularPioneers,
            SpecialPioneers
        }

        /// <summary>
        /// The values run from Placements 0 to Credit 5, with no aliases.
        /// </summary>
        public enum PublishersFieldServiceDetailedTypes
        {
            Placements,
            VideoShowings,
            Hours,
            ReturnVisits,
            BibleStudies,
            Credit
        }

        /// <summary>
        /// TwelveHourTime is 0 and therefore the default.
        /// </summary>
        public enum TimeFormats
        {
            TwelveHourTime,
            TwentyFourHourTime
        }

        /// <summary>
        /// FieldService is 0 and the default. None is 5 and Travel is 6, so None is not the zero
        /// value.
        /// </summary>
        public enum COVisitActivities
        {
            FieldService,
            Shepherding,
            Meeting,
            Meal,
            Other,
            None,
            Travel
        }

        /// <summary>
        /// MidweekMeeting is an alias of LifeAndMinistryMeeting (0), and EldersAndServants is 3.
        /// </summary>
        public enum COVisitMeetingTypes
        {
            LifeAndMinistryMeeting,
            WeekendMeeting,
            Pioneer,
            EldersAndServants,
            MidweekMeeting = LifeAndMinistryMeeting
        }

        /// <summary>
        /// The values are listed from Morning (0) to Evening (4).
        /// </summary>
        public enum COVisitTimeCategories
        {
            Morning,
            Lunch,
            Afternoon,
            EveningMeal,
            Evening
        }

        /// <summary>
        /// OwnSMTPServer is 0 and therefore the default.
        /// </summary>
        public enum EmailServerTypes
        {
            OwnSMTPServer,
            JWSchedulerServer
        }

        /// <summary>
        /// All is 7, the last member, unlike ImportTypes and several filters in this class where
        /// All is 0.
        /// </summary>
        public enum EmailAssignmentDutiesTypes
        {
            CLMAll,
            CLMSchool,
            CLMNonSchool,
            Weekend,
            FieldService,
            LocalPublicTalk,
            Duties,
            All
        }

        public enum EmailAttachmentTypes
        {
            Document,
            PDF
        }

        /// <summary>
        /// Unsent is 0, so a new result reads as Unsent until set, and Error is 3.
        /// </summary>
        public enum EmailResultTypes
        {
            Unsent,
            Sending,
            Sent,
            Error
        }

        public enum EmailSendTypes
        {
            To,
            CC,
            BCC
        }

        /// <summary>
        /// There are eighteen distinct values, from Everyone 0 to
        /// AllPersonsWithWatchtowerStudyConductors 17. The seven longer names after them are
        /// aliases, not new filters.
        /// </summary>
        public enum EmailSpecialFilterTypes
        {
            Everyone,
            EveryoneInReport,
            EveryoneWithCLMAssignmentsAll,
            EveryoneWithCLMAssignmentsSchool,
            EveryoneWithCLMAssignmentsNonSchool,
            EveryoneWithWeekendAssignments,
            EveryoneWithFieldServiceAssignments,
            EveryoneWithDuties,
            EveryoneWithAnyAssignmentsDuties,
            PublicSpeaker,
            PublicTalkCoordinators,
            PublicTalkCoordinatorsInReport,
            FieldServiceReportNotReceived,
            SharedPersonsNotConnected,
            AppPersonsNotConnected,
            AllPersonsWithChairmanOrAuxiliaryCounselorAssignments,
            AllPersonsWithCBSConductors,
            AllPersonsWithWatchtowerStudyConductors,
            /// <summary>
            /// Each alias takes its target's number. In listed order these are 5, 6, 7, 9, 12, 13
            /// and 14, so for example AllPersonsWithPublicTalkAssignments is 9, the same as
            /// PublicSpeaker.
            /// </summary>
            AllPersonsWithWeekendMeetingAssignments = EveryoneWithWeekendAssignments,
            AllPersonsWithFieldServiceMeetingAssignments = EveryoneWithFieldServiceAssignments,
            AllPersonsWithCongregationDuties = EveryoneWithDuties,
            AllPersonsWithPublicTalkAssignments = PublicSpeaker,
            AllPersonsWithFieldServiceReportNotReceivedSevenOrMoreMonths = FieldServiceReportNotReceived,
            AllSharedPersonsWhosShareAccountHasBeenCreatedButNotConnectedToTheCongregation = SharedPersonsNotConnected,
            AllAppPersonsWhosAppAccountHasBeenCreatedButNotConnectedToTheCongregation = AppPersonsNotConnected
        }

        /// <summary>
        /// Everyone is 0 and MissingReport is 1, and the person groups follow at 2 to 8. These
        /// numbers do not match PersonsViewFilterTypes, where Elders is 8 rather than 2.
        /// </summary>
        public enum PublisherReportsFilters
        {
            Everyone,
            MissingReport,
            Elders,
            MinisterialServants,
            Publishers,
            UnbaptisedPublishers,
            AuxiliaryPioneers,
            RegularPioneers,
            SpecialPioneers
        }

        public enum QuickStepCLMReminderTypes
        {
            All,
            SchoolParts,
            NonSchoolParts
        }

        public enum QuickStepPublicTalkEmailTypes
        {
            Reminder,
            Confirmation,
            Invitation
        }

        /// <summary>
        /// The options are numbered 0 to 12, from Weeks to FieldServiceReportCollection.
        /// </summary>
        public enum QuickStepOptions
        {
            Weeks,
            Month,
            Months,
            Period,
            CLMReminders,
            AssignmentSlips,
            PublicSpeakerReminder,
            PublicSpeakerReminderSpecificDate,
            PublicTalkReminderConfirmationOrInvitation,
            DutiesSchedule,
            CleaningGardenCareSchedule,
            EmergencyContactListCondensed,
            FieldServiceReportCollection
        }

        public enum ReportCategories
        {
            Congregation,
            Secretary,
            Persons,
            CLM,
            PublicTalks,
            FieldService,
            Duties,
            Maintenance,
            CO
        }

        /// <summary>
        /// NotSelected is 0, so an unset report type means none chosen. The seventy members run
        /// from WeeklyOverview at 1 to COListScheduledFieldMinistry at 69, and inserting one shifts
        /// every later report's number.
        /// </summary>
        public enum ReportTypes
        {
            NotSelected,
            WeeklyOverview,
            CongregationResponsibilities,
            CongregationSummary,
            MissingReports,
            MissingAndZeroHourReportsHistory,
            S88MeetingAttendanceRecord,
            S10CongregationAnalysisReport,
            Pioneers,
            RegularPioneerHours,
            Baptised1Year,
            TerritoryAssignmentRecords,
            TerritoriesAssigned,
            TerritoryCoverage,
            TerritoryCards,
            LiteratureRequests,
            S21PublisherCards,
            S21PublisherCardsForCO,
            PersonsNoReport,
            CongregationFieldServiceSummary,
            CongregationFieldServiceTotals,
            PublishersFieldServiceSummary,
            PublishersFieldServiceDetailed,
            JWOrgSummary,
            GroupFieldServiceReportsCollection,
            PersonList,
            PersonContactInformation,
            PersonDetailedInformation,
            PersonInformationCheck,
            PersonsSpiritualSummary,
            EmergencyContactList,
            EmergencyContactListCondensed,
            PersonAwayPeriods,
            CongregationResponsibilitiesByPerson,
            AssignmentsByPerson,
            AppPersons,
            LifeAndMinistrySchedule,
            ChairmanOutline,
            AssignmentSlips,
            SchoolWorksheets,
            CLMAssignmentsByPerson,
            SchoolUsageHistory,
            NonSchoolUsageHistory,
            PublicTalkSchedule,
            PublicTalkAssignments,
            AwayPublicTalksList,
            PublicSpeakersList,
            UpcomingPublicSpeakers,
            VisitingSpeakerInvitations,
            PublicTalkHistory,
            PublicSpeakersExchangeSummary,
            PublicSpeakersExchangeHistory,
            WeekendAssignmentsPersonList,
            FieldServiceSchedule,
            FieldServiceGroups,
            OtherGroups,
            PublicWitnessingSchedule,
            FieldServiceAssignmentsPersonList,
            MaintenanceCalendar,
            MaintenanceScheduleYearly,
            MaintenanceScheduleMonthly,
            MaintenanceDutiesByPerson,
            DutiesSchedule,
            CleaningSchedule,
            GardenCareSchedule,
            DutiesPersonList,
            CircuitOverseerReport,
            CircuitOverseerVisitSchedule,
            CODetailsHostShepherdingMeals,
            COListScheduledFieldMinistry
        }

        public enum ReportFileFormats
        {
            Word,
            PDF,
            Image,
            XPS
        }

        /// <summary>
        /// Letter is 0 and therefore the default.
        /// </summary>
        public enum PaperSizes
        {
            Letter,
            A4
        }

        /// <summary>
        /// Main is 0, so the numbers of Auxiliary1 and Auxiliary2 equal their suffixes, 1 and 2.
        /// </summary>
        public enum CLMSchools
        {
            Main,
            Auxiliary1,
            Auxiliary2
        }

        /// <summary>
        /// Any is 0 and the default, and the filters run to GardenCare2 at 41.
        /// </summary>
        public enum PersonsAssignFilterTypes
        {
            Any,
            Chairman,
            AuxiliaryCounselor,
            Prayer,
            TreasuresFromGodsWord,
            DiggingForSpiritualGems,
            BibleReading,
            CLMStudents,
            InitialCall,
            ReturnVisit,
            BibleStudy,
            Talk,
            Assistant,
            LivingParts,
            CongregationBibleStudy,
            Reader,
            LocalPublicSpeaker,
            AwayPublicSpeaker,
            WeekendChairman,
            WatchtowerReader,
            WeekendCustom1,
            WeekendCustom2,
            Hospitality,
            PublicWitnessing,
            ConductFieldServiceMeetings,
            CustomFieldService,
            FieldServicePrayers,
            /// <summary>
            /// Duty1 to Duty8 are 27 to 34, so DutyN is 26 + N; for example, Duty3 is 29. These
            /// numbers do not line up with DutyTypes, where Duty3P1 is 32.
            /// </summary>
            Duty1,
            Duty2,
            Duty3,
            Duty4,
            Duty5,
            Duty6,
            Duty7,
            Duty8,
            /// <summary>
            /// Maintenance is 35, Cleaning1–4 are 36–39, and GardenCare1–2 are 40–41.
            /// </summary>
            Maintenance,
            Cleaning1,
            Cleaning2,
            Cleaning3,
            Cleaning4,
            GardenCare1,
            GardenCare2
        }

        /// <summary>
        /// Everyone is 0 and the default of the 38 filters, which are numbered 0 to 37.
        /// </summary>
        public enum PersonsViewFilterTypes
        {
            Everyone,
            Families,
            ActivePublishers,
            IrregularPublishers,
            InactivePublishers,
            Publishers,
            UnbaptisedPublishers,
            NonPublishers,
            Elders,
            MinisterialServants,
            AppointedBrothers,
            ActiveBrothers,
            Brothers,
            Sisters,
            AllPioneers,
            SpecialPioneers,
            RegularPioneers,
            AuxiliaryPioneers,
            GroupOverseers,
            GroupAssistants,
            FamilyHead,
            Elderly,
            Child,
            Blind,
            Deaf,
            CustomInformation,
            Anointed,
            LDCVolunteer,
            KingdomHallKey,
            /// <summary>
            /// CustomSpiritual1 to CustomSpiritual6 are 29 to 34. DoesNotReportHere,
            /// Disfellowshipped and Moved follow at 35 to 37.
            /// </summary>
            CustomSpiritual1,
            CustomSpiritual2,
            CustomSpiritual3,
            CustomSpiritual4,
            CustomSpiritual5,
            CustomSpiritual6,
            DoesNotReportHere,
            Disfellowshipped,
            Moved
        }

        public enum PublicWitnessingLocationsFilterTypes
        {
            All,
            Cart,
            Location
        }

        public enum PublicWitnessingViews
        {
            Schedule,
            Carts
        }

        public enum PersonsViews
        {
            Information,
            Spiritual,
            Assign,
            PublisherRecord
        }

        public enum GardenCareAssignByPeriods
        {
            Week,
            Month
        }

        /// <summary>
        /// Chairman is 0 and ChairmanCLM is its alias, so an unset PartTypes reads as Chairman, not
        /// None. None is an alias of Unknown at 19.
        /// </summary>
        public enum PartTypes
        {
            Chairman,
            OpeningPrayer,
            ClosingPrayer,
            TreasuresTalk,
            Gems,
            AuxiliaryCounselor,
            BibleReading,
            /// <summary>
            /// Apply1–Apply4 are 7–10 and their assistants are 11–14, so each assistant is its
            /// Apply number plus 4; for example, Apply2 is 8 and Apply2Assistant is 12.
            /// </summary>
            Apply1,
            Apply2,
            Apply3,
            Apply4,
            Apply1Assistant,
            Apply2Assistant,
            Apply3Assistant,
            Apply4Assistant,
            /// <summary>
            /// Living1 is 15 and Living2 is 16, followed by CBS (17) and CBSReader (18).
            /// </summary>
            Living1,
            Living2,
            CBS,
            CBSReader,
            Unknown,

            ChairmanCLM = Chairman,

            None = Unknown

        }

        /// <summary>
        /// There are fifty-six positional members, 0 to 55, plus StageMic, which is an alias of
        /// Hospitality at 18.
        /// </summary>
        public enum DutyTypes
        {
            Attendant1,
            Attendant2,
            Security1,
            Security2,
            Sound,
            Video,
            Microphone1,
            Microphone2,
            Microphone3,
            Microphone4,
            Platform,
            CustomDuty1,
            CustomDuty2,
            /// <summary>
            /// The cleaning slots are not contiguous. CleaningType1 and CleaningType2 take 13 to
            /// 16, and CleaningType3 and CleaningType4 take 24 to 27, with Garden, Hospitality and
            /// the custom duties between them. One numeric range therefore cannot span all cleaning
            /// types.
            /// </summary>
            CleaningType1U1,
            CleaningType1U2,
            CleaningType2U1,
            CleaningType2U2,
            Garden,
            Hospitality,
            CustomDutyType1,
            CustomDutyType2,
            CustomDutyType3,
            CustomDutyType4M1,
            CustomDutyType4M2,
            CleaningType3U1,
            CleaningType3U2,
            CleaningType4U1,
            CleaningType4U2,
            /// <summary>
            /// The Duty1 to Duty8 slots start at 28. Most have two positions, but Duty4 and Duty8
            /// have four. Duty4 therefore spans 34 to 37, Duty5P1 begins at 38, and Duty8 spans 44
            /// to 47.
            /// </summary>
            Duty1P1,
            Duty1P2,
            Duty2P1,
            Duty2P2,
            Duty3P1,
            Duty3P2,
            Duty4P1,
            Duty4P2,
            Duty4P3,
            Duty4P4,
            Duty5P1,
            Duty5P2,
            Duty6P1,
            Duty6P2,
            Duty7P1,
            Duty7P2,
            Duty8P1,
            Duty8P2,
            Duty8P3,
            Duty8P4,
            /// <summary>
            /// MaintenanceTaskU1 to MaintenanceTaskU4 are 48 to 51. GardenCareType1U1 to
            /// GardenCareType2U2 are 52 to 55, the last positional values.
            /// </summary>
            MaintenanceTaskU1,
            MaintenanceTaskU2,
            MaintenanceTaskU3,
            MaintenanceTaskU4,
            GardenCareType1U1,
            GardenCareType1U2,
            GardenCareType2U1,
            GardenCareType2U2,
            StageMic = Hospitality
        }

        /// <summary>
        /// How Congregation.CleaningAssignBy assigns cleaning: 0 by week (fixed days), 1 by meeting.
        /// </summary>
        public enum CleaningAssignByTypes
        {
            FixedDaysOfWeek,
            WeekendOrMidweekMeeting
        }

        /// <summary>
        /// Week is 0 and Meeting is 1, the same numbers as the two CleaningAssignByTypes members.
        /// </summary>
        public enum DutyAssignByPeriods
        {
            Week,
            Meeting
        }

        /// <summary>
        /// Individual is an alias of Person (0). NeighborCongregation is 3 and FamilyMembers is 4.
        /// </summary>
        public enum DutyAssignedToTypes
        {
            Person,
            FieldServiceGroup,
            OtherGroup,
            NeighborCongregation,
            FamilyMembers,
            Individual = Person
        }

        /// <summary>
        /// All is 3, the last member, so an unset value reads as StudentOnly (0).
        /// </summary>
        public enum SlipOptions
        {
            StudentOnly,
            StudentAndAssistant,
            NonStudent,
            All
        }

        /// <summary>
        /// No is 0 and the default here, and NoMeeting is 4. In EventTypes, NoMeeting is 3 and 0 is
        /// CircuitOverseer, so values do not carry across by number.
        /// </summary>
        public enum SpecialWeekTypes
        {
            No,
            CO,
            CA,
            Memorial,
            NoMeeting
        }

        /// <summary>
        /// None and NonPioneer are aliases of No (0), and SpecialPioneer is 3.
        /// </summary>
        public enum PioneerStatusTypes
        {
            No,
            AuxiliaryPioneer,
            RegularPioneer,
            SpecialPioneer,
            None = No,
            NonPioneer = No
        }

        /// <summary>
        /// The values are PublisherRequested 0, JWorgRequested 1, Received 2, Delivered 3 and
        /// Cancelled 4.
        /// </summary>
        public enum LiteratureRequestStatus
        {
            PublisherRequested,
            JWorgRequested,
            Received,
            Delivered,
            Cancelled
        }

        /// <summary>
        /// Searchable is an alias of Other (6), so the two names are one category.
        /// </summary>
        public enum LiteratureCategories
        {
            AnnualItems,
            Bibles,
            Books,
            BrochuresAndBooklets,
            Tracts,
            VideosDVDs,
            Other,
            Searchable = Other
        }

        /// <summary>
        /// Received, Delivered and Cancelled have the same numbers (2 to 4) as in
        /// LiteratureRequestStatus. Here 0 is All and 1 is Requested, which share numbers with
        /// PublisherRequested and JWorgRequested there.
        /// </summary>
        public enum LiteratureRequestFilters
        {
            All,
            Requested,
            Received,
            Delivered,
            Cancelled
        }

        /// <summary>
        /// All takes 0, so each category is one higher than in LiteratureCategories. For example,
        /// AnnualItems is 0 there and 1 here, and Other is 6 there and 7 here.
        /// </summary>
        public enum LiteratureItemsCategoryFilters
        {
            All,
            AnnualItems,
            Bibles,
            Books,
            BrochuresAndBooklets,
            Tracts,
            VideosDVDs,
            Other
        }

        public enum TerritoriesViews
        {
            TerritoryInformation,
            TerritoryAssignmentRecords,
            TerritoryMap
        }

        public enum TerritoryAssignmentTypes
        {
            Unassigned,
            Assigned,
            Overdue
        }

        /// <summary>
        /// All is 0 and the default, and NoCampaign is 7.
        /// </summary>
        public enum TerritoryFilterTypes
        {
            All,
            SelectedType,
            SelectedArea,
            SelectedPerson,
            TerritoriesOverdue,
            NotWorkedLast6Months,
            NotWorkedLast12Months,
            NoCampaign
        }

        public enum AwayFrequencyTypes
        {
            Weeks,
            CalendarMonths
        }

        public enum GraphCategories
        {
            MeetingAttendance,
            Publishers,
            AuxiliaryPioneers,
            RegularPioneers
        }
        /// <summary>
        /// The twelve themes are numbered 0 to 11, and Original (0) is the default.
        /// </summary>
        public enum ThemeColors
        {
            Original,
            Royal,
            Nature,
            Marine,
            Steel,
            Radiant,
            Blue,
            Purple,
            Green,
            Turquoise,
            Charcoal,
            Orange
        }

        /// <summary>
        /// LocalPublicTalk is 0 and AwayPublicTalk is 1. Custom1 (6) and Custom2 (8) are separated
        /// by FieldServiceConductor (7), and CustomFieldService is 9.
        /// </summary>
        public enum AssignmentTypes
        {
            LocalPublicTalk,
            AwayPublicTalk,
            Chairman,
            WatchtowerReader,
            Hospitality,
            CLM,
            Custom1,
            FieldServiceConductor,
            Custom2,
            CustomFieldService,
            /// <summary>
            /// PublicTalk, PUBLIC_TALK, ServicePublicTalk and Talk all equal LocalPublicTalk (0),
            /// and PublicWeekendTalk equals AwayPublicTalk (1).
            /// </summary>
            PublicTalk = LocalPublicTalk,
            PUBLIC_TALK = LocalPublicTalk,
            ServicePublicTalk = LocalPublicTalk,
            Talk = LocalPublicTalk,
            PublicWeekendTalk = AwayPublicTalk
        }

        public enum CircuitsLocationsAreasTypes
        {
            Circuits,
            Locations,
            Areas
        }

        /// <summary>
        /// Male is 0, so an unassigned Gender field reads as Male.
        /// </summary>
        public enum Gender
        {
            Male,
            Female
        }

        /// <summary>
        /// FirstLastName and Normal are aliases of FirstMiddleLastName (0), and DisplayName is 2.
        /// </summary>
        public enum NameFormats
        {
            FirstMiddleLastName,
            LastFirstMiddleName,
            DisplayName,
            FirstLastName = FirstMiddleLastName,
            Normal = FirstMiddleLastName
        }

        public enum TimeCategories
        {
            AM,
            PM
        }

        /// <summary>
        /// NotRequested is 0 and the default, and Create is 5.
        /// </summary>
        public enum CircuitStatus
        {
            NotRequested,
            Requested,
            Guest,
            Approved,
            Denied,
            Create
        }

        public enum GroupTypes
        {
            FieldServiceGroups,
            OtherGroups,
            Families
        }

        /// <summary>
        /// None is an alias of NA (0), and Assistant is 3.
        /// </summary>
        public enum GroupResponsibilities
        {
            NA,
            Overseer,
            Servant,
            Assistant,
            None = NA
        }

        public enum AnointedOrOtherSheep
        {
            Anointed,
            OtherSheep
        }

        public enum InformationBoardTypes
        {
            Announcement,
            Letter,
            Document
        }

        /// <summary>
        /// Everyone is 3, the last member, unlike most filters in this class where Everyone is 0.
        /// </summary>
        public enum ReportsViewEmailPersonsFilterTypes
        {
            Elders,
            MinisterialServants,
            EveryoneWithParts,
            Everyone
        }

        /// <summary>
        /// Unselected is 0, so an unset value names no help topic, and Additional is 15.
        /// </summary>
        public enum HelpTypes
        {
            Unselected,
            GettingStarted,
            InstallingUpdating,
            ImportExport,
            Roles,
            Congregation,
            CongregationSharing,
            PublicSpeakerSharing,
            Persons,
            Schedule,
            JWSPublisherApp,
            PrintingEmailing,
            SchedulesReports,
            Settings,
            TranslationLanguages,
            Additional
        }

        /// <summary>
        /// File is 0 and therefore the default.
        /// </summary>
        public enum RestoreBackupSources
        {
            File,
            AutomaticBackup
        }
        #endregion
    }
}
