namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    /// <summary>
    /// Model class representing geographic location data from OpenStreetMap
    /// </summary>
    public class OpenStreetMapsModel
    {
        /// <summary>
        /// Gets or sets the name of the location
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the longitude coordinate
        /// </summary>
        public string Longitude { get; set; }

        /// <summary>
        /// Gets or sets the latitude coordinate
        /// </summary>
        public string Latitude { get; set; }
    }
}
