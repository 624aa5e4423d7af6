/*
 * Declares an empty ObservableObject subclass with no members of its own.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    public class AppDataToSend : ObservableObject
    {
    }
}
