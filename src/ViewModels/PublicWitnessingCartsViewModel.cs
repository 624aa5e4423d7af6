namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The carts pane of the public witnessing screen; it holds no state, the pane shows the PublicWitnessingViewModel's locations.
    /// </summary>
    public class PublicWitnessingCartsViewModel
    {
        public PublicWitnessingCartsViewModel()
        {
        }
    }
}
