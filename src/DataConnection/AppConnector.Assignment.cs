/*
 * Turns one Assignment into a dynamic ExpandoObject with short field names, filling it from
 * lookups in JWSchedulerDataObject: the person, the congregation and language group, public talk
 * outlines, away congregations, field service meetings, locations and territories. Names,
 * addresses, contact details and notes are passed through HideString, keyed by ComputeSha256Hash
 * of the congregation ID. The meeting date comes from the field service meeting for field service
 * types, and from the weekend meeting otherwise. That date is read in the congregation's time zone
 * and stored as a UTC Firestore Timestamp.
 */
using Flurl.Http;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Microsoft.Win32;
using System;
using System.ComponentModel.Design;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security;
using System.Timers;
using System.Windows;
using System.Windows.Media.Animation;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        /// <summary>
        /// Only members that get assigned exist on the returned object, so optional keys such as
        /// lGN, aC or tN are missing rather than empty when they don't apply. Any exception is
        /// logged and null is returned, so callers must handle a null result.
        /// </summary>
        private ExpandoObject CreateAssignmentObject(Assignment assignment)
        {
            try
            {
                dynamic assignmentObject = new ExpandoObject();
                assignmentObject.ID = assignment.ID.ToString();
                assignmentObject.t = assignment.Type;
                assignmentObject.pID = assignment.PersonID;
                // The person's display name is looked up by PersonID and masked with the same
                // congregation-derived key as every other masked field here.
                assignmentObject.pN = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID, false), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked person name
                // A LanguageGroupID of zero or less means no group, and lGN is then left off.
                if (assignment.LanguageGroupID > 0)
                {
                    assignmentObject.lGN = JWSchedulerDataObject.GetOtherGroupName(assignment.LanguageGroupID);//language group name
                }
                assignmentObject.des = JWSchedulerDataObject.GetAssignmentNameCongregationLanguage(assignment.Type);

                DateTime dt;
                // Timestamp is turned into a string and parsed as fourteen digits, year through
                // second. If parsing fails, dt keeps its default DateTime.MinValue and is still
                // stored.
                DateTime.TryParseExact(assignment.Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                // The parsed value has Unspecified kind, so ToUniversalTime treats it as
                // machine-local time when shifting it to UTC.
                assignmentObject.timestamp = dt.ToUniversalTime();

                // cong stays null unless this is an away public talk whose congregation is found.
                // It is also passed to the weekend-date helper further down.
                PublicSpeakerCongregation cong = null;
                if (assignment.Type == AssignmentTypes.AwayPublicTalk)
                {
                    string Notes = "";
                    cong = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == assignment.OutgoingTalkCongregationID);
                    if (cong != null)
                    {
                        assignmentObject.aC = HelperMethods.HideString(cong.Name, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked away congregation name
                        // An away congregation can have a separate meeting time for its NextYear.
                        // That time is used when the assignment's year matches, and the current
                        // time otherwise.
                        if (assignment.Date.Year == cong.NextYear)
                        {
                            assignmentObject.aCMT = cong.WeekendMeetingTimeNextYear.ToString(JWSchedulerDataObject.Settings.TimeFormat);
                        }
                        else
                        {
                            assignmentObject.aCMT = cong.WeekendMeetingTime.ToString(JWSchedulerDataObject.Settings.TimeFormat);
                        }
                        assignmentObject.aCMA = HelperMethods.HideString(cong.KingdomHallAddress, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked away congregation address
                        assignmentObject.aCCN = HelperMethods.HideString(cong.PTCName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked away congregation contact person name
                        assignmentObject.aCCP = HelperMethods.HideString(cong.PTCPhone, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked away congregation contact person phone
                        assignmentObject.aCCE = HelperMethods.HideString(cong.PTCEmail, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked away congregation contact person email
                        // Notes start with the away congregation's notes, and the assignment's own
                        // notes are appended below.
                        Notes += cong.Notes;
                    }
                    else
                    {
                        // With no matching away congregation record, only the free-text visiting
                        // congregation name is stored, with no time, address or contact.
                        assignmentObject.aC = HelperMethods.HideString(assignment.VisitingCongregationName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked away congregation name
                    }
                    if (!string.IsNullOrWhiteSpace(assignment.Notes))
                    {
                        // A newline separator is added only when congregation notes already exist,
                        // so that a lone assignment note has no leading blank line.
                        if (string.IsNullOrWhiteSpace(Notes))
                        {
                            Notes += assignment.Notes;
                        }
                        else
                        {
                            Notes += Environment.NewLine + assignment.Notes;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(Notes))
                    {
                        assignmentObject.pTN = HelperMethods.HideString(Notes, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked public talk notes
                    }
                }

                // The outline is stored only if its number exists in the congregation-language
                // outline list. For example, number 15 becomes "15 - " followed by that outline's
                // title.
                if (JWSchedulerDataObject.CongregationLanguageOutlines.FirstOrDefault(x => x.Number == assignment.OutlineNumber) != null)
                {
                    assignmentObject.ou = assignment.OutlineNumber + " - " + JWSchedulerDataObject.CongregationLanguageOutlines.FirstOrDefault(x => x.Number == assignment.OutlineNumber).Title;//outline number and title
                }

                if (assignment.Type == AssignmentTypes.FieldServiceConductor || assignment.Type == AssignmentTypes.CustomFieldService)
                {
                    FieldServiceMeeting mtg = JWSchedulerDataObject.FieldServiceMeetings.FirstOrDefault(x => x.ID == assignment.FieldServiceMeetingID);
                    if (mtg != null)
                    {
                        // Without a meeting time, the meeting date keeps whatever time component
                        // it already has. With a time, it is rebuilt to hour and minute, dropping
                        // seconds.
                        DateTime startDate = DateTime.SpecifyKind(mtg.Date, DateTimeKind.Unspecified);
                        if (mtg.Time.HasValue) startDate = new DateTime(mtg.Date.Year, mtg.Date.Month, mtg.Date.Day, mtg.Time.Value.Hour, mtg.Time.Value.Minute, 0, DateTimeKind.Unspecified);
                        // Kind is forced to Unspecified because ConvertTimeToUtc with a source
                        // zone rejects a Local or Utc kind that doesn't match that zone.
                        Timestamp localStart = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(startDate, JWSchedulerDataObject.Congregation.TimeZone));
                        assignmentObject.date = localStart;//field service date

                        assignmentObject.oth = HelperMethods.HideString(mtg.Notes, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked field service outreach notes
                        string locationString = "";
                        FieldServiceLocation location = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == mtg.LocationID);
                        // The location text is the name alone, or the name and address on two
                        // lines when the address is not empty.
                        if (location != null) locationString = location.Address != "" ? location.Name + Environment.NewLine + location.Address : location.Name;
                        assignmentObject.loc = HelperMethods.HideString(locationString, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));//masked field service location
                        string territoryNumber = "";
                        Territory territory = JWSchedulerDataObject.Territories.FirstOrDefault(x => x.ID == mtg.TerritoryID);
                        if (territory != null)
                        {
                            TerritoryType tType = JWSchedulerDataObject.TerritoryTypes.FirstOrDefault(x => x.ID == territory.TypeID);
                            if (tType != null && !string.IsNullOrWhiteSpace(tType.Code))
                            {
                                // A territory type code is used as a prefix, so code "R" with
                                // number 12 gives "R-12". Without a code, the number stands alone.
                                territoryNumber = tType.Code + "-" + territory.Number.ToString();
                            }
                            else
                            {
                                territoryNumber = territory.Number.ToString();
                            }
                            assignmentObject.tN = territoryNumber;//territory number
                            // The map URL and file name are sent only as a pair, and only when a
                            // download URL is present.
                            if (!string.IsNullOrWhiteSpace(territory.MapDownloadURL))
                            {
                                assignmentObject.mDURL = territory.MapDownloadURL; //map download URL
                                assignmentObject.mFN = territory.MapFileName;//map file name
                            }
                            string link = "";
                            if (territory.Link.Length > 4)
                            {
                                link = territory.Link.Substring(0, 4) == "http" ? territory.Link : "http://" + territory.Link;
                            }
                            else if (territory.Link.Length > 0)
                            {
                                link = "http://" + territory.Link;
                            }
                            assignmentObject.tL = link;//territory link
                        }

                    }
                }
                else
                {
                    // Assignment.Date is taken as the week's Saturday and converted to the
                    // congregation's weekend meeting date and time. cong lets an away talk use the
                    // away congregation's schedule.
                    DateTime date = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation, cong);
                    if (assignment.Type == AssignmentTypes.PublicTalk)
                    {
                        if (assignment.LanguageGroupID > 0)
                        {
                            OtherGroup grp = JWSchedulerDataObject.OtherGroups.FirstOrDefault(x => x.ID == assignment.LanguageGroupID);
                            if (grp != null)
                            {
                                // A public talk for a language group uses that group's weekend
                                // meeting time instead, provided the group is found.
                                date = HelperMethods.SaturdayDateToGroupWeekendMeetingDateTime(assignment.Date, grp);
                            }
                        }
                    }
                    // The date is rebuilt as Unspecified with seconds cleared, so that it can be
                    // read as wall-clock time in the congregation's time zone before conversion to
                    // UTC.
                    Timestamp localStart = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, DateTimeKind.Unspecified), JWSchedulerDataObject.Congregation.TimeZone));
                    assignmentObject.date = localStart;//meeting date
                }

                return assignmentObject;
            }
            catch (Exception e)
            {
                LogWriter.WriteLog("Error AppConnector() - CreateAssignmentObject: " + e.ToString());
                return null;
            }
        }
    }
}
