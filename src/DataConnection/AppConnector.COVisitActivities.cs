/*
 * Builds a list of dynamic objects, one per circuit overseer visit activity of a given event, with
 * short property keys. Activities are ordered by date, then time. Location and person names are
 * passed through HelperMethods.HideString, keyed by a hash of the congregation ID.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
	public partial class AppConnector : ObservableObject
	{
		/// <summary>
		/// Returns an empty list when no activity has the given event ID.
		/// </summary>
		private List<ExpandoObject> CreateCOVisitActivitiesObject(int congregationEventID)
		{
			List<ExpandoObject> returnData = new List<ExpandoObject>();

			// Hashed once before the loop and reused as the key for every HideString call.
			string hashedCongregationID = HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID);

			foreach (COVisitActivity cOVisitActivity in JWSchedulerDataObject.COVisitActivities.Where(x => x.EventID == congregationEventID).OrderBy(x => x.Date).ThenBy(x => x.Time))
			{
				dynamic expandoObject = new ExpandoObject();

				// Takes year, month and day from Date and hour and minute from Time, with seconds
				// set to zero. The result is labelled Utc without any conversion, so a Time of
				// 14:35:50 becomes 14:35:00.
				expandoObject.dT = new DateTime(cOVisitActivity.Date.Year, cOVisitActivity.Date.Month, cOVisitActivity.Date.Day, cOVisitActivity.Time.Hour, cOVisitActivity.Time.Minute, 0, DateTimeKind.Utc);
				expandoObject.t = cOVisitActivity.Type;
				expandoObject.tC = cOVisitActivity.TimeCategory;
				expandoObject.nA = cOVisitActivity.NoArrangements;
				// Shepherding entries leave these keys out entirely rather than setting them to
				// empty values.
				if (cOVisitActivity.Type != COVisitActivities.Shepherding)
				{
					expandoObject.n = cOVisitActivity.Notes;
					expandoObject.l = HelperMethods.HideString(JWSchedulerDataObject.GetLocationName(cOVisitActivity.LocationID, true), hashedCongregationID);
					// Becomes an empty string when no field service location has this ID or its
					// Link is null.
					expandoObject.lL = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == cOVisitActivity.LocationID)?.Link ?? "";
					expandoObject.pN = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cOVisitActivity.PublisherID, false), hashedCongregationID);
					expandoObject.pID = cOVisitActivity.PublisherID.ToString();
				}
				// Partner names and IDs are written for every activity type, Shepherding included.
				expandoObject.cOP1N = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cOVisitActivity.COPartner1ID, false), hashedCongregationID);
				expandoObject.cOP1ID = cOVisitActivity.COPartner1ID.ToString();
				expandoObject.cOP2N = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cOVisitActivity.COPartner2ID, false), hashedCongregationID);
				expandoObject.cOP2ID = cOVisitActivity.COPartner2ID.ToString();
				expandoObject.cOWP1N = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cOVisitActivity.COWifePartner1ID, false), hashedCongregationID);
				expandoObject.cOWP1ID = cOVisitActivity.COWifePartner1ID.ToString();
				expandoObject.cOWP2N = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cOVisitActivity.COWifePartner2ID, false), hashedCongregationID);
				expandoObject.cOWP2ID = cOVisitActivity.COWifePartner2ID.ToString();
				expandoObject.mT = cOVisitActivity.MeetingType;

				returnData.Add(expandoObject as ExpandoObject);
			}

			return returnData;
		}
	}
}
