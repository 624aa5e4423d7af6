/*
 * Congregation summary with an ID, circuit and congregation names and a speaker count, all plain
 * properties. Only IsSelected raises a change notification, so a bound selection stays in sync
 * when code changes it.
 */
namespace JW_Scheduler.Models
{
    public class PublicSpeakerCongregationFromKHS : MicroMvvm.ObservableObject
    {
        #region Properties

        //Used to store a congregation from KHS sharer

        public string CongregationID { get; set; }
        public string CircuitName { get; set; }
        public string CongregationName { get; set; }
        public int PublicSpeakersCount { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }
        private bool _isSelected;

        #endregion
    }
}
