/*
 * Turns a publisher report into a dynamic object with the person ID as text, the report date and,
 * only on request, six count fields each passed through HideString. Exceptions are logged and
 * yield null, so callers must check for it.
 */
#pragma warning disable IDE0063 // Use simple 'using' statement
#pragma warning disable SYSLIB0014 // Typ oder Member ist veraltet

using System;
using System.Dynamic;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using MicroMvvm;

namespace JW_Scheduler.DataConnection {
    public partial class AppConnector : ObservableObject {

        #region PublisherReports
        private ExpandoObject CreatePublisherReportObject(Models.PublisherReport report, bool showFieldServiceHistory) {
            try {
                dynamic d = new ExpandoObject();
                d.pID = report.PersonID.ToString();
                // Keeps only the year, month and day, and labels them Utc without conversion: 5
                // March at 14:30 becomes 5 March 00:00 UTC.
                d.date = new DateTime(report.Date.Year, report.Date.Month, report.Date.Day, 0, 0, 0, DateTimeKind.Utc);
                // When false, the six count members are absent from the object, not empty.
                if (showFieldServiceHistory) {
                    // Every field recomputes the same key, the SHA-256 hash of the congregation
                    // ID.
                    d.p = Helpers.HelperMethods.HideString(report.Placements.ToString(), Helpers.HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    d.v = Helpers.HelperMethods.HideString(report.VideoShowings.ToString(), Helpers.HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    d.h = Helpers.HelperMethods.HideString(report.Hours.ToString(), Helpers.HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    d.rV = Helpers.HelperMethods.HideString(report.ReturnVisits.ToString(), Helpers.HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    d.bS = Helpers.HelperMethods.HideString(report.BibleStudies.ToString(), Helpers.HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    d.c = Helpers.HelperMethods.HideString(report.Credit.ToString(), Helpers.HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                }
                // Returned as ExpandoObject, so its members can only be read by name at runtime.
                return d;
            } catch (Exception e) {
                LogWriter.WriteLog("Error AppConnector() - CreatePublisherReportObject: " + e.ToString());
                return null;
            }
        }
        #endregion
    }
}
