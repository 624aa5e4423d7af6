/*
 * Helpers that sort shared data and app data into permission and category groups, and that parse
 * or test calendar days. Before a shared record is pushed, CanPushSharedData maps each kind of
 * shared data to the one or two access fields that control it and allows the push only when that
 * field is set to Edit. The four Is…AppDataType methods each test membership in a fixed set of
 * AppDataTypes values. GetCongregationIDHash turns a congregation ID into a hyphenated hash, and
 * the day helpers check weekends and turn text into DayOfWeek. None of these methods keep any
 * shared state.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Microsoft.Win32;
using Newtonsoft.Json;
using RandomNameGeneratorLibrary;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using System.Management;
using System.Management.Instrumentation;
using System.Net.Http;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace JW_Scheduler.Helpers
{
    public static partial class HelperMethods
    {

        #region GENERAL METHODS

        /// <summary>
        /// Decides whether the user may push one kind of shared data. Each kind is checked against
        /// the access field that governs it, and the method returns true at the first rule that
        /// matches with Edit access. View or any other access level never passes.
        /// </summary>
        internal static bool CanPushSharedData(UserAccess userAccess, SharedDataTypes sharedDataType)
        {
            // A missing access record denies everything, and this check also keeps the field reads
            // below from dereferencing null.
            if (userAccess == null) return false;

            if (sharedDataType == SharedDataTypes.Congregation && userAccess.CongregationInformationAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.CongregationAnnouncement && userAccess.InformationBoardAccess == ViewAccessTypes.Edit) return true;

            // Announcements and documents are both governed by InformationBoardAccess, so one
            // setting controls both.
            if (sharedDataType == SharedDataTypes.CongregationDocument && userAccess.InformationBoardAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.CongregationEvent && userAccess.CongregationEventsAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.CongregationFieldServiceReport && userAccess.CongregationFieldServiceReportAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.MeetingAttendanceRecord && userAccess.CongregationMeetingAttendanceAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.TerritoryArea && userAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.Territory && userAccess.TerritoriesAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.TerritoryAssignment && userAccess.TerritoryAssignmentsAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.FieldServiceGroup && userAccess.CongregationGroupsAccess == ViewAccessTypes.Edit) return true;

            // Field service groups and other groups share the CongregationGroupsAccess setting.
            if (sharedDataType == SharedDataTypes.OtherGroup && userAccess.CongregationGroupsAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.Family && userAccess.PersonInformationAccess == ViewAccessTypes.Edit) return true;

            // Circuits, speaker congregations and speakers follow SchedulePublicTalksAccess, while
            // speaker requests use the separate PublicSpeakerSharingAccess.
            if (sharedDataType == SharedDataTypes.Circuit && userAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.PublicSpeakerCongregation && userAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.PublicSpeaker && userAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.PublicSpeakerRequest && userAccess.PublicSpeakerSharingAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.Person && userAccess.PersonInformationAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.UnavailablePeriod && userAccess.PersonInformationAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.EmergencyContact && userAccess.PersonInformationAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.PublisherReport && userAccess.PersonPublisherRecordsAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.CLMSchedule && userAccess.ScheduleLifeAndMinistryMeetingAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.CLMAssignment && userAccess.ScheduleLifeAndMinistryMeetingAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.AssignmentPT && userAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit) return true;

            // This is the only type that accepts either of two rights. For example, a user with
            // Edit on field service and only View on public talks still gets true.
            if (sharedDataType == SharedDataTypes.AssignmentOther && (userAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit || userAccess.ScheduleFieldServiceAccess == ViewAccessTypes.Edit)) return true;

            if (sharedDataType == SharedDataTypes.Duty && userAccess.ScheduleDutiesAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.FieldServiceLocation && userAccess.ScheduleFieldServiceAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.FieldServiceMeeting && userAccess.ScheduleFieldServiceAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.FieldServiceTemplate && userAccess.ScheduleFieldServiceAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.COVisitActivity && userAccess.ScheduleCircuitOverseerAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.CustomTask && userAccess.TasksAccess == ViewAccessTypes.Edit) return true;

            if (sharedDataType == SharedDataTypes.Device && userAccess.NWPublisherAppAccess == ViewAccessTypes.Edit) return true;

            // Email templates need no particular right, so any non-null userAccess may push them.
            if (sharedDataType == SharedDataTypes.EmailTemplate) return true;

            // Any shared data type not listed above is denied.
            return false;
        }

        /// <summary>
        /// Builds the hash through StringCipher.GetMD5Hash and then inserts a hyphen after the
        /// third character. For example, a hash beginning "a1b2c3" comes out as "a1b-2c3…".
        /// </summary>
        internal static string GetCongregationIDHash(string congregationID)
        {
            // IsNullOrWhiteSpace covers null as well as blank input, and such input returns an
            // empty string without hashing.
            if (string.IsNullOrWhiteSpace(congregationID))
                return "";
            else
                return StringCipher.GetMD5Hash(congregationID).Insert(3, "-");
        }

        /// <summary>
        /// Returns true for exactly nine types that belong to the congregation as a whole, such as
        /// meeting schedules, announcements and literature items.
        /// </summary>
        internal static bool IsCongregationObjectAppDataType(AppDataTypes appDataType)
        {
            return appDataType == AppDataTypes.AppFeatures || appDataType == AppDataTypes.CongregationEvent ||
                   appDataType == AppDataTypes.CongregationAnnouncement || appDataType == AppDataTypes.CongregationDocument ||
                   appDataType == AppDataTypes.InformationBoard || appDataType == AppDataTypes.CLMMeetingSchedule ||
                   appDataType == AppDataTypes.WeekendMeetingSchedule || appDataType == AppDataTypes.FieldServiceSchedule || appDataType == AppDataTypes.LiteratureItems;
        }

        /// <summary>
        /// Returns true for the four types tied to an individual person: the person record and
        /// their CLM assignments, assignments and duties.
        /// </summary>
        internal static bool IsPersonObjectAppDataType(AppDataTypes appDataType)
        {
            return appDataType == AppDataTypes.Person || appDataType == AppDataTypes.CLMAssignment || 
                   appDataType == AppDataTypes.Assignment || appDataType == AppDataTypes.Duty;
        }

        /// <summary>
        /// Only the two group kinds count here.
        /// </summary>
        internal static bool IsGroupObjectAppDataType(AppDataTypes appDataType)
        {
            return appDataType == AppDataTypes.FieldServiceGroup || appDataType == AppDataTypes.OtherGroup;
        }

        /// <summary>
        /// Matches both public witnessing schedules and reservations.
        /// </summary>
        internal static bool IsPublicWitnessingObjectAppDataType(AppDataTypes appDataType)
        {
            return appDataType == AppDataTypes.PublicWitnessingSchedule || appDataType == AppDataTypes.PublicWitnessingReservation;
        }

        /// <summary>
        /// Saturday and Sunday are the only weekend days.
        /// </summary>
        internal static bool IsWeekendDate(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
        }

        /// <summary>
        /// Matching ignores case and surrounding spaces, and accepts the full English name, a
        /// three-letter abbreviation or a digit. The text must not be null, because ToUpper is
        /// called on it directly. ToUpper uses the current culture.
        /// </summary>
        internal static DayOfWeek StringToDayOfWeek(string text)
        {
            // Both "0" and "7" give Sunday, so for example " 7 " returns DayOfWeek.Sunday.
            if (text.ToUpper().Trim() == "SUNDAY" || text.ToUpper().Trim() == "SUN" ||
                text.ToUpper().Trim() == "0"      || text.ToUpper().Trim() == "7") return DayOfWeek.Sunday;

            if (text.ToUpper().Trim() == "MONDAY" || text.ToUpper().Trim() == "MON" ||
                text.ToUpper().Trim() == "1") return DayOfWeek.Monday;

            if (text.ToUpper().Trim() == "TUESDAY" || text.ToUpper().Trim() == "TUE" ||
                text.ToUpper().Trim() == "2") return DayOfWeek.Tuesday;

            if (text.ToUpper().Trim() == "WEDNESDAY" || text.ToUpper().Trim() == "WED" ||
                text.ToUpper().Trim() == "3") return DayOfWeek.Wednesday;

            if (text.ToUpper().Trim() == "THURSDAY" || text.ToUpper().Trim() == "THU" ||
                text.ToUpper().Trim() == "4") return DayOfWeek.Thursday;

            if (text.ToUpper().Trim() == "FRIDAY" || text.ToUpper().Trim() == "FRI" ||
                text.ToUpper().Trim() == "5") return DayOfWeek.Friday;

            if (text.ToUpper().Trim() == "SATURDAY" || text.ToUpper().Trim() == "SAT" ||
                text.ToUpper().Trim() == "6") return DayOfWeek.Saturday;

            // Input that matches nothing, such as "Funday" or "", also returns Sunday, so a caller
            // can't tell it apart from a real Sunday.
            return DayOfWeek.Sunday;
        }

        #endregion
    }
}
