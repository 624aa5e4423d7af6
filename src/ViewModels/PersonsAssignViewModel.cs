/*
 * Placeholder view model whose only member is an empty constructor.
 */
namespace JW_Scheduler.ViewModels
{
	class PersonsAssignViewModel
	{
		public PersonsAssignViewModel()
		{
			
		}
	}
}
