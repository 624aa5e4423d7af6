/*
 * Builds the dynamic object that describes one person to the app, using the scheduler's in-memory
 * data. It fills short keys with the person's name, a hashed PIN, delegates, group IDs and duties.
 * Reports, away periods, territories and contact details are added through the other Create
 * helpers. Congregation switches decide which of these sections are filled and which are set to
 * null. Any exception is logged and turns the whole result into null.
 */
using Firebase.Auth;
using Google.Cloud.Firestore.V1;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Microsoft.Win32;
using MicroMvvm;
using Newtonsoft.Json;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        #region Create Person Object
        /// <summary>
        /// Looks the person up in PersonsListApp, but finds delegates in PersonsListHere.
        /// </summary>
        private ExpandoObject CreatePersonObject(int personID)
        {
            try
            {
                dynamic personObject = new ExpandoObject();
                // If no person has this ID, the object is returned with no fields rather than as
                // null.
                var person = JWSchedulerDataObject.PersonsListApp.FirstOrDefault(p => p.PersonID == personID);
                if (person != null)
                {
                    personObject.ID = person.PersonID.ToString();
                    // A null FirstName throws here, and the catch below then returns null for the
                    // whole object.
                    personObject.fN = person.FirstName.Trim().ToUpper();
                    // Takes the first name and the first character of the last name, so "Anna" and
                    // "Smith" give "Anna S".
                    personObject.n = person.FirstName.Trim() + " " + person.LastName.FirstOrDefault();
                    personObject.pr = person.Privilege;
                    personObject.pW = person.UseForPublicWitnessing;
                    // The congregation ID is hashed first, then joined to the PIN and hashed
                    // again. The same PIN therefore yields different values in different
                    // congregations.
                    personObject.pin = HelperMethods.ComputeSha256Hash(HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID) + person.PIN);

                    List<ExpandoObject> personObjectsAddedDelegates = new List<ExpandoObject>();
                    // Delegates are the persons whose DelegateID names this person.
                    List<Person> delegatesTotal = JWSchedulerDataObject.PersonsListHere.Where(dg => dg.DelegateID == person.PersonID).ToList();
                    foreach (Person delegatePerson in delegatesTotal)
                    {
                        personObjectsAddedDelegates.Add(CreateDelegateObject(delegatePerson));
                    }
                    // With no delegates, del is sent as null rather than as an empty list.
                    if (personObjectsAddedDelegates.Count > 0)
                    {
                        personObject.del = personObjectsAddedDelegates;
                    }
                    else
                    {
                        personObject.del = null;
                    }

                    List<string> groupIDs = new List<string>();
                    // Only a positive field service group ID is added; zero or below means no
                    // group is listed.
                    if (person.FieldServiceGroupID > 0)
                    {
                        groupIDs.Add(person.FieldServiceGroupID.ToString());
                    }
                    // Membership in other groups is tested with the person's ID property, not
                    // PersonID. The check below stops a group ID from being listed twice.
                    foreach (OtherGroup otherGroup in JWSchedulerDataObject.OtherGroups)
                    {
                        if (otherGroup.PersonsInGroup.Contains(person.ID))
                        {
                            if (!groupIDs.Contains(otherGroup.ID.ToString()))
                            {
                                groupIDs.Add(otherGroup.ID.ToString());
                            }
                        }
                    }
                    personObject.gIDs = groupIDs;
                    // Duties assigned to the person himself; group duties go with the group object.
                    personObject.dut = JWSchedulerDataObject.Duties.Where(d => d.AssignTo == DutyAssignedToTypes.Person && d.UserID == person.PersonID).Select(CreateDutyObject).ToList();

                    // Reports are sent only when the congregation lets the app submit reports;
                    // otherwise pR is null.
                    if (JWSchedulerDataObject.Congregation.AllowAppSubmitReport)
                    {
                        List<ExpandoObject> publisherReportObjects = new List<ExpandoObject>();
                        // Only persons whose DelegateID names this person count here. The
                        // member's own reports are not gathered unless the member matches that
                        // filter.
                        IEnumerable<Person> delegatedUserPersons = JWSchedulerDataObject.PersonsListHere.Where(dg => dg.DelegateID == person.PersonID);
                        foreach (Person delegatedPerson in delegatedUserPersons)
                        {
                            // Finds the newest report of this delegated person by date, as the
                            // anchor for counting back.
                            PublisherReport recentReport = JWSchedulerDataObject.PublisherReports.OrderByDescending(d => d.Date).FirstOrDefault(
                                                                x => (x.PersonID == delegatedPerson.PersonID));
                            if (recentReport != null)
                            {
                                // Counts the months from the newest report back to September.
                                // November (11) gives 2, so i runs 0 to 2 for Nov, Oct and Sep.
                                // February (2) gives 5, covering Feb back to the previous Sep.
                                int numOfReportsToAdd = (recentReport.Date.Month >= 9) ? recentReport.Date.Month - 9 : recentReport.Date.Month + 3;
                                for (int i = 0; i <= numOfReportsToAdd; i++)
                                {
                                    // Each step back matches both month and year, so a month
                                    // crossing into the prior year is found. A month with no
                                    // report is skipped without ending the loop.
                                    PublisherReport report = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => (x.PersonID == delegatedPerson.PersonID
                                                                    && x.Date.Month == recentReport.Date.AddMonths(-i).Month
                                                                    && x.Date.Year == recentReport.Date.AddMonths(-i).Year));
                                    if (report != null)
                                    {
                                        publisherReportObjects.Add(CreatePublisherReportObject(report, JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory));
                                    }

                                    // With history off, the loop ends after its first pass, so
                                    // only the newest report is sent.
                                    if (!JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        personObject.pR = publisherReportObjects;
                    }
                    else
                    {
                        personObject.pR = null;
                    }

                    if (JWSchedulerDataObject.Congregation.AppShowFieldServiceHistory)
                    {
                        // The year summary depends only on the history switch, not on whether
                        // reports may be submitted.
                        personObject.pRYS = CreatePublisherReportYearSummaryObject(person.PersonID);
                    }
                    else
                    {
                        personObject.pRYS = null;
                    }

                    if (JWSchedulerDataObject.Congregation.AppAllowAwayPeriods)
                    {
                        // Away periods are built only when the congregation allows them in the
                        // app.
                        personObject.aP = CreateAwayPeriodsObject(person.PersonID);
                    }
                    else
                    {
                        personObject.aP = null;
                    }

                    if (JWSchedulerDataObject.Congregation.AppAllowTerritoryAssignments)
                    {
                        // Territory assignments are likewise sent only when that switch is on;
                        // otherwise ter is null.
                        personObject.ter = CreateTerritoriesObject(person.PersonID);
                    }
                    else
                    {
                        personObject.ter = null;
                    }

                    // While a contact details check is waiting, mYCI carries the person's own
                    // details for the app to show; otherwise it is cleared.
                    if (person.CheckCIWaiting == false)
                    {
                        personObject.mYCI = null;
                    }
                    else
                    {
                        // The true argument is passed through to the contact information helper
                        // unchanged.
                        personObject.mYCI = CreateContactInformationObject(person, true);
                    }
                }
                return personObject;
            }
            catch (Exception ex)
            {
                // Errors from any helper above end up here, so one failing section drops the whole
                // person object.
                LogWriter.WriteLog("Error AppConnector() - CreatePersonObject: " + ex.ToString());
                return null;
            }
        }
        #endregion
    }
}
