using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// This Class manages the data flow from/to the NoSQL Database (Firebase Firestore)
    /// </summary>
    public partial class AppConnector : ObservableObject
    {
        #region Private

        /// <summary>
        /// This method create a new anonymous object for the selected person
        /// </summary>
        /// <param name="person">The selected person</param>
        /// <returns>Object with the data of the person</returns>
        private ExpandoObject CreateDelegateObject(Person person)
        {
            try
            {
                dynamic d = new ExpandoObject();
                d.id = person.PersonID.ToString();
                d.gID = person.FieldServiceGroupID.ToString();
                // The name is the first name plus the initial of the last name, hidden with a hash
                // of the congregation ID. An empty last name yields the char '\0' as the initial
                // rather than failing.
                d.fN = (person.FirstName + " " + person.LastName.FirstOrDefault().ToString()).HideString(HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                // Any privilege other than No marks the person as a publisher.
                d.pub = (person.Privilege != Privilege.No);
                return d;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("Error AppConnector() - CreateDelegateObject: " + ex.ToString());
                // Callers receive null on any failure, not an empty object.
                return null;
            }
        }

        /// <summary>
        /// This method create a new anonymous object with the selected unavailable periods for the selected person
        /// </summary>
        /// <param name="personID">The selected person ID</param>
        /// <returns>Object with the data of the person</returns>
        private List<ExpandoObject> CreateAwayPeriodsObject(int personID)
        {
            try
            {
                List<ExpandoObject> listaway = new List<ExpandoObject>();

                // Only Away periods ending today or later are sent; the person key is the
                // congregation ID, a hyphen and the person ID, e.g. "12" and 5 give "12-5".
                foreach (UnavailablePeriod awayperiod in JWSchedulerDataObject.UnavailablePeriods.Where(x => x.PersonID == JWSchedulerDataObject.Congregation.ID + "-" + personID && x.Type == UnavailablePeriodTypes.Away && x.ToDate.Date >= DateTime.Now.Date))
                {
                    dynamic d = new ExpandoObject();
                    d.ID = awayperiod.ID;

                    //from date from congregation time zone to UTC
                    DateTime date = new DateTime(awayperiod.FromDate.Year, awayperiod.FromDate.Month, awayperiod.FromDate.Day, 0, 0, 0, DateTimeKind.Unspecified);
                    
                    // ConvertTimeToUtc requires a Kind of Unspecified (or Local matching the
                    // zone); a Utc-kind value would throw, so the date is rebuilt as Unspecified
                    // midnight. Timestamp.FromDateTime in turn only accepts Utc kind, which the
                    // conversion supplies.
                    d.fD = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(date, JWSchedulerDataObject.Congregation.TimeZone));

                    //to date from congregation time zone to UTC
                    date = new DateTime(awayperiod.ToDate.Year, awayperiod.ToDate.Month, awayperiod.ToDate.Day, 0, 0, 0, DateTimeKind.Unspecified);
                    // The end date is also stored as its midnight start in the congregation's
                    // zone, not the end of that day.
                    d.tD = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(date, JWSchedulerDataObject.Congregation.TimeZone));

                    listaway.Add(d);
                }
                return listaway;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("Error AppConnector() - CreateAwayPeriodsObject: " + ex.ToString());
                // Null on failure, whereas no matching periods give an empty list.
                return null;
            }
        }

        #endregion Private
    }
}
