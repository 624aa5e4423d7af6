/*
 * Builds a dynamic ExpandoObject with short property names describing one congregation event,
 * adding each optional property only when it has content. Group names from JWSchedulerDataObject
 * prefix the title, dates become UTC values and a Firestore Timestamp, and CO visit events get a
 * nested object from CreateCOVisitActivitiesObject.
 */
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Models;
using Google.Cloud.Firestore;
using MicroMvvm;
using System;
using System.Dynamic;
using System.Globalization;
using System.Linq;


namespace JW_Scheduler.DataConnection
{
	public partial class AppConnector : ObservableObject
	{
        #region Data Objects
        #region Congregation Management
        private ExpandoObject CreateCongregationEventObject(CongregationEvent congregationEvent, OtherGroup languageGroup)
        {
            dynamic obj = new ExpandoObject();

            obj.ID = congregationEvent.ID.ToString();
            obj.type = congregationEvent.Type;

            // languageGroup is read only when LanguageGroupID is positive, so callers must pass a
            // non-null group in that case.
            if(congregationEvent.LanguageGroupID > 0)
                obj.lGN = languageGroup.Name;

            if (!string.IsNullOrWhiteSpace(congregationEvent.Description))
                obj.des = congregationEvent.Description;

            string title = congregationEvent.Name;

            // OtherGroupID wins over FieldServiceGroupID, so gID holds at most one group; if the
            // lookup finds nothing, gID is still set but the title keeps no prefix, e.g. "Meeting"
            // instead of "North: Meeting".
            if (congregationEvent.OtherGroupID > 0)
            {
                obj.gID = congregationEvent.OtherGroupID.ToString();

                OtherGroup otherGroup = JWSchedulerDataObject.OtherGroups.FirstOrDefault(x => x.ID == congregationEvent.OtherGroupID);
                if (otherGroup != null)
                    title = otherGroup.Name + ": " + title;
            }
            else if (congregationEvent.FieldServiceGroupID > 0)
            {
                obj.gID = congregationEvent.FieldServiceGroupID.ToString();

                FieldServiceGroup fieldServiceGroup = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == congregationEvent.FieldServiceGroupID);
                if (fieldServiceGroup != null)
                    title = fieldServiceGroup.Name + ": " + title;
            }

            if (!string.IsNullOrWhiteSpace(title))
                obj.ti = title;

            // Timestamp is expected as a 14-digit yyyyMMddHHmmss number; if parsing fails, t stays
            // the default DateTime and is still converted and stored.
            DateTime.TryParseExact(congregationEvent.Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t);
            obj.timestamp = t.ToUniversalTime();
            // The start is pinned to 09:00 in the congregation's time zone and then converted to
            // UTC; StartDate must have a value or .Value throws.
            DateTime sD = new(congregationEvent.StartDate.Value.Year, congregationEvent.StartDate.Value.Month, congregationEvent.StartDate.Value.Day, 9, 0, 0, DateTimeKind.Unspecified);
            obj.sD = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(sD, JWSchedulerDataObject.Congregation.TimeZone));
            obj.sDUTC = new DateTime(congregationEvent.StartDate.Value.Year, congregationEvent.StartDate.Value.Month, congregationEvent.StartDate.Value.Day, 0, 0, 0, DateTimeKind.Utc);

            // Without an end date, eDUTC equals sDUTC, making a one-day event.
            if (congregationEvent.EndDate != null)
                obj.eDUTC = new DateTime(congregationEvent.EndDate.Value.Year, congregationEvent.EndDate.Value.Month, congregationEvent.EndDate.Value.Day, 0, 0, 0, DateTimeKind.Utc);
            else
                obj.eDUTC = new DateTime(congregationEvent.StartDate.Value.Year, congregationEvent.StartDate.Value.Month, congregationEvent.StartDate.Value.Day, 0, 0, 0, DateTimeKind.Utc);

            string link = "";
            if (congregationEvent.Link.Length > 4)
            {
                if (congregationEvent.Link.Substring(0, 4) != "http")
                    link = "http://" + congregationEvent.Link;
                else
                    link = congregationEvent.Link;
            }
            else if (congregationEvent.Link.Length > 0) { link = "http://" + congregationEvent.Link; }

            if (!string.IsNullOrWhiteSpace(link))
                obj.link = link;

            // The CO property is added only for COVisits events that have at least one matching
            // activity.
            if (congregationEvent.Type == EventTypes.COVisits && JWSchedulerDataObject.COVisitActivities.Any(x => x.EventID == congregationEvent.ID))
                obj.CO = CreateCOVisitActivitiesObject(congregationEvent.ID);

            return obj;
        }
        #endregion

        #endregion
    }
}
