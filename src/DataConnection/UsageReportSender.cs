/*
 * Declares a public class with no fields, properties or methods.
 */
namespace JW_Scheduler.DataConnection
{
    public class UsageReportSender
    {
    }
}
