/*
 * Builds a flattened, JSON-ready copy of the public witnessing setup. Locations, their shifts and
 * recent reservations are read from a JWSchedulerDataObject and rewritten into the three lists
 * serialized as "pWL", "pWS" and "pWR". CreateSchedule drives the whole process and calls
 * GetLocationAddress and GetLocationLink to resolve each location's field service address and
 * link. The forApp flag strips DateTime values so the app sees only preformatted strings. It also
 * leaves all three lists empty when the congregation hides public witnessing from the app.
 */
using JW_Scheduler.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace JW_Scheduler.Models
{
    public class PublicWitnessingSchedule
    {
        [JsonProperty(PropertyName = "pWL")]
        public List<PublicWitnessingLocationApp> PublicWitnessingLocations { get; set; }

        [JsonProperty(PropertyName = "pWS")]
        public List<PublicWitnessingShift> PublicWitnessingShifts { get; set; }

        [JsonProperty(PropertyName = "pWR")]
        public List<PublicWitnessingReservation> PublicWitnessingReservations { get; set; }

        /// <summary>
        /// Replaces all three lists on every call, discarding earlier results. Reservations are
        /// kept only when their shift was exported by the location loop, so that loop must run
        /// before the reservation loop.
        /// </summary>
        public void CreateSchedule(JWSchedulerDataObject JWSchedulerDataObject, bool forApp)
        {
            // The lists are created before the early return below, so a hidden schedule still
            // serializes as empty lists rather than null.
            PublicWitnessingLocations = new List<PublicWitnessingLocationApp>();
            PublicWitnessingShifts = new List<PublicWitnessingShift>();
            PublicWitnessingReservations = new List<PublicWitnessingReservation>();

            // Only app exports honor the congregation's AppShowPublicWitnessing setting; a call
            // with forApp false never returns here.
            if (forApp && !JWSchedulerDataObject.Congregation.AppShowPublicWitnessing)
            {
                return;
            }

            //for each active location, insert to table
            foreach (PublicWitnessingLocation location in JWSchedulerDataObject.PublicWitnessingLocations
                .Where(x => x.PublicWitnessingShifts.Count > 0).OrderBy(x => JWSchedulerDataObject.GetLocationName(x.LocationID, false)))
            {
                // get name (+ cart number)
                string name = JWSchedulerDataObject.GetLocationName(location.LocationID, false);
                // A non-blank cart number is appended in parentheses. For example, name "Station"
                // with cart "2" becomes "Station (2)".
                if (!string.IsNullOrWhiteSpace(location.CartNumber))
                    name +=  " (" + location.CartNumber + ")";

                // create disabled dates List
                List<string> disabledDates = new List<string>();
                foreach(DateTime disabledDate in location.DisabledDates)
                {
                    // Dates are written as dd-MM-yyyy strings, the same format used for
                    // reservation DateString values.
                    disabledDates.Add(disabledDate.ToString("dd-MM-yyyy"));
                }

                // add to list
                PublicWitnessingLocations.Add(
                    new PublicWitnessingLocationApp()
                    {
                        ID = location.ID,
                        Name = name,
                        Location = GetLocationAddress(JWSchedulerDataObject, location.LocationID),
                        LocationLink = GetLocationLink(JWSchedulerDataObject, location.LocationID),
                        Notes = location.Notes,
                        DisabledDates = disabledDates,
                    });

                // Shifts missing a start or end time, or with MaxPersons of 0 or less, are
                // dropped, and the rest are added in start-time order. A location whose shifts are
                // all dropped stays in the location list with no shifts.
                foreach (PublicWitnessingShift shift in location.PublicWitnessingShifts.Where(x => x.StartTime != null && x.EndTime != null && x.MaxPersons > 0).OrderBy(x => x.StartTime))
                {
                    // change day of week from [0=Sunday ... 6=Saturday] to [1=Monday ... 7=Sunday]
                    int day = shift.DayOfWeek;
                    // For example, Sunday 0 becomes 7, while Monday 1 through Saturday 6 keep
                    // their numbers.
                    if (shift.DayOfWeek == 0)
                    {
                        day = 7;
                    }

                    // StartTimeString and EndTimeString use the configured time format. The .Value
                    // calls are reached only for shifts that passed the non-null filter above.
                    PublicWitnessingShifts.Add(
                        new PublicWitnessingShift()
                        {
                            ID = shift.ID,
                            DayOfWeek = day,
                            StartTime = forApp ? null : shift.StartTime, // null if it's for app
                            EndTime = forApp ? null : shift.EndTime, // null if it's for app
                            StartTimeString = shift.StartTime.Value.ToString(JWSchedulerDataObject.Settings.TimeFormat),
                            EndTimeString = shift.EndTime.Value.ToString(JWSchedulerDataObject.Settings.TimeFormat),
                            MaxPersons = shift.MaxPersons,
                            PublicWitnessingLocationID = location.ID
                        });
                }
            }

            //add reservations
            foreach (PublicWitnessingReservation reservation in JWSchedulerDataObject.PublicWitnessingReservations
                .Where(x => x.Date > DateTime.Now.AddMonths(-1) && x.Date < DateTime.Now.AddDays(42)).ToList())
            {
                // Only reservations dated after one month ago and before 42 days from now reach
                // this point. Those whose person ID matches no Person are skipped.
                Person person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == reservation.PersonID);
                if (person != null)
                {
                    // Uses the first name, a space and the first character of the last name; a
                    // last name starting with "K" gives the first name followed by " K". The
                    // result is passed to HideString together with the SHA-256 hash of the
                    // congregation ID.
                    string name = person?.FirstName + " " + person?.LastName.FirstOrDefault();

                    // Checks against the shifts exported above, so a reservation for a
                    // filtered-out shift or location is left out.
                    if (PublicWitnessingShifts.Any(x => x.ID == reservation.ShiftID))
                    {
                        PublicWitnessingReservations.Add(
                            new PublicWitnessingReservation
                            {
                                Date = forApp ? default : reservation.Date,
                                DateString = reservation.Date.ToString("dd-MM-yyyy"),
                                ShiftID = reservation.ShiftID,
                                PersonID = reservation.PersonID,
                                PersonName = HelperMethods.HideString(name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID))
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the address of the field service location with this ID, or an empty string when
        /// that location is missing or its address is blank.
        /// </summary>
        private string GetLocationAddress(JWSchedulerDataObject JWSchedulerDataObject, int locationID)
        {
            FieldServiceLocation location = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == locationID);
            if (location != null && !String.IsNullOrWhiteSpace(location.Address))
            {
                return location.Address;
            }
            return "";
        }

        private string GetLocationLink(JWSchedulerDataObject JWSchedulerDataObject, int locationID)
        {
            FieldServiceLocation location = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == locationID);
            if (location != null && !String.IsNullOrWhiteSpace(location.Link))
            {
                if(location.Link.Length >= 4)
                {
                    if(location.Link.Substring(0, 4) != "http")
                    {//add prefix
                        return "http://" + location.Link;
                    }
                    return location.Link;
                }else if(location.Link.Length > 0)
                {//add prefix
                    return "http://" + location.Link;
                }
            }
            return "";
        }
    }
}
