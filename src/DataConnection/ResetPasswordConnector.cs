/*
 * Declares an empty internal class, with no members, in the data connection namespace.
 */
namespace JW_Scheduler.DataConnection
{
    class ResetPasswordConnector
    {
    }
}
