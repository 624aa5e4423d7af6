/*
 * Builds a year summary of one person's activity reports as a dynamic object. It picks a
 * September-to-August window and totals each optional report field over that person's reports in
 * that window. It then averages each total per report. Every total and average is stored as the
 * result of HideString, applied to its string form together with the ComputeSha256Hash value of
 * the congregation ID. All data is read from JWSchedulerDataObject, and any failure is logged and
 * returns null.
 */
using System;
using System.Dynamic;
using System.Linq;
using MicroMvvm;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;

#pragma warning disable MVVMTK0045
namespace JW_Scheduler.DataConnection {
    public partial class AppConnector : ObservableObject {
        /// <summary>
        /// Returns an empty ExpandoObject when no person has the given ID, the filled object
        /// otherwise, and null if anything throws.
        /// </summary>
        private ExpandoObject CreatePublisherReportYearSummaryObject(int personID) {
            try {
                dynamic myDocument = new ExpandoObject();
                var person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == personID);
                if (person != null) {
                    DateTime startDate;
                    // This check looks at the reports of every person, not just this one. If any
                    // report dated August 1 of the current year has hours, the window ending this
                    // August is used, otherwise the one ending the August before. For example, in
                    // March 2025 with no such report, the start is 2023-09-01.
                    if (JWSchedulerDataObject.PublisherReports.Any(x => x.Date == new DateTime(DateTime.Now.Year, 8, 1) && x.Hours.HasValue)) {
                        startDate = new DateTime(DateTime.Now.Year - 1, month: 9, day: 1);
                    }
                    else {
                        startDate = new DateTime(DateTime.Now.Year - 2, month: 9, day: 1);
                    }
                    int placements = 0;
                    int videoShowings = 0;
                    double hours = 0;
                    int returnVisits = 0;
                    int bibleStudies = 0;
                    int credit = 0;
                    // The window runs from the start (inclusive) to one year later (exclusive), so
                    // a start of 2023-09-01 covers September 2023 through August 2024. The query
                    // is deferred and runs again on each enumeration and each Count() call.
                    var activityReports = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == personID && x.Date >= startDate && x.Date < startDate.AddYears(1));
                    // A null field adds nothing to its total, but the report still counts toward
                    // the divisor used for the averages.
                    foreach (var activityReport in activityReports) {
                        if (activityReport.Placements.HasValue) {
                            placements = placements + activityReport.Placements.Value;
                        }
                        if (activityReport.VideoShowings.HasValue) {
                            videoShowings = videoShowings + activityReport.VideoShowings.Value;
                        }
                        if (activityReport.Hours.HasValue) {
                            hours = hours + activityReport.Hours.Value;
                        }
                        if (activityReport.ReturnVisits.HasValue) {
                            returnVisits = returnVisits + activityReport.ReturnVisits.Value;
                        }
                        if (activityReport.BibleStudies.HasValue) {
                            bibleStudies = bibleStudies + activityReport.BibleStudies.Value;
                        }
                        if (activityReport.Credit.HasValue) {
                            credit = credit + activityReport.Credit.Value;
                        }
                    }
                    int placementsAverage = 0;
                    int videoShowingsAverage = 0;
                    int hoursAverage = 0;
                    int returnVisitsAverage = 0;
                    int bibleStudiesAverage = 0;
                    int creditAverage = 0;
                    // Guards the divisions when the window holds no reports, leaving every average
                    // at zero.
                    if (activityReports.Count() > 0) {
                        // Math.Round without a mode rounds halves to even, so 25 placements over 2
                        // reports gives 12.5 and stores 12, while 7 over 2 gives 3.5 and stores 4.
                        placementsAverage = (int)Math.Round((double)placements / activityReports.Count(), 0);
                        videoShowingsAverage = (int)Math.Round((double)videoShowings / activityReports.Count(), 0);
                        hoursAverage = (int)Math.Round(hours / activityReports.Count(), 0);
                        returnVisitsAverage = (int)Math.Round((double)returnVisits / activityReports.Count(), 0);
                        bibleStudiesAverage = (int)Math.Round((double)bibleStudies / activityReports.Count(), 0);
                        creditAverage = (int)Math.Round((double)credit / activityReports.Count(), 0);
                    }
                    // Stores the year the window ends in, e.g. 2024 for a start of 2023-09-01.
                    myDocument.y = startDate.Year + 1;
                    // Each total is converted to a string and passed with the hash of the
                    // congregation ID, which is recomputed for every field.
                    myDocument.pT = HelperMethods.HideString(placements.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.vT = HelperMethods.HideString(videoShowings.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.hT = HelperMethods.HideString(hours.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.rVT = HelperMethods.HideString(returnVisits.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.bST = HelperMethods.HideString(bibleStudies.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.cT = HelperMethods.HideString(credit.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    //averages
                    myDocument.pA = HelperMethods.HideString(placementsAverage.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.vA = HelperMethods.HideString(videoShowingsAverage.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.hA = HelperMethods.HideString(hoursAverage.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.rVA = HelperMethods.HideString(returnVisitsAverage.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.bSA = HelperMethods.HideString(bibleStudiesAverage.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    myDocument.cA = HelperMethods.HideString(creditAverage.ToString(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                }
                return myDocument;
            }
            catch (Exception ex) {
                // The full exception text goes to the log, and callers receive null instead of the
                // exception.
                LogWriter.WriteLog("Error AppConnector() - CreatePublisherReportYearSummaryObject: " + ex.ToString());
                return null;
            }
        }
    }
}
#pragma warning restore MVVMTK0045
