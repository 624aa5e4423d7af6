/*
 * Keeps the data object given at construction in a read-only field.
 */
using JW_Scheduler.Models;

namespace JW_Scheduler.ReportPrinters.CircuitOverseer {
    internal partial class CircuitOverseerReportPrinter {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public CircuitOverseerReportPrinter(JWSchedulerDataObject jwSchedulerDataObject) {
            // The reference is stored as passed, with no null check.
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
    }
}
