/*
 * Empty view model class holding only a constructor without any body.
 */
namespace JW_Scheduler.ViewModels
{
	class PersonsPublisherRecordViewModel
	{
		public PersonsPublisherRecordViewModel()
		{
			
		}
	}
}
