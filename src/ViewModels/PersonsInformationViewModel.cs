/*
 * Placeholder view model; its parameterless constructor does nothing at all.
 */
namespace JW_Scheduler.ViewModels
{
	class PersonsInformationViewModel
	{
		public PersonsInformationViewModel ()
		{
			
		}
	}
}
