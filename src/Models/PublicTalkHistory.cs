/*
 * Declares a class with no members.
 */
namespace JW_Scheduler.Models
{
    public class PublicTalkHistory
    {
    }
}
