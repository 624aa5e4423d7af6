/*
 * Holds one literature entry. Its fields are written by Newtonsoft.Json under short keys, and its
 * setters raise change notifications only when a value actually changes. ItemNumber, Symbol and
 * Title each also announce FullTitle, which is built from all three. CategoryName is kept only in
 * memory; UpdateCategory turns it into the int Category, and Category is the value that gets
 * stored.
 */
using Newtonsoft.Json;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class LiteratureItem : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft writes it under its own name, ID, rather
        /// than a short key.
        /// </summary>
        public int ID
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged(nameof(ID));
                }
            }
        }
        private int _id;

        /// <summary>
        /// Timestamp and Inbuilt are plain auto-properties: changing them raises no notification,
        /// so bindings to them do not refresh on their own.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "p")]
        public bool Inbuilt { get; set; }

        /// <summary>
        /// Set this before calling UpdateCategory, because only the int Category survives a save
        /// and load.
        /// </summary>
        [JsonIgnore] 
        public string CategoryName { get; set; } = "";

        [JsonProperty(PropertyName = "a")]
        public int Category
        {
            get => _category;
            set
            {
                if (_category != value)
                {
                    _category = value;
                    RaisePropertyChanged(nameof(Category));
                }
            }
        }
        private int _category;

        [JsonProperty(PropertyName = "b")]
        public string ItemNumber
        {
            get => _itemNumber;
            set
            {
                if (_itemNumber != value)
                {
                    _itemNumber = value;
                    RaisePropertyChanged(nameof(ItemNumber));
                    // FullTitle has no setter, so each of its inputs must raise its name, as
                    // Symbol and Title also do, or bound displays keep stale text.
                    RaisePropertyChanged(nameof(FullTitle));
                }
            }
        }
        /// <summary>
        /// Has no initializer, so ItemNumber, and Symbol below, start as null until assigned,
        /// unlike Title, which starts empty.
        /// </summary>
        private string _itemNumber;

        [JsonProperty(PropertyName = "c")]
        public string Symbol
        {
            get => _symbol;
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    RaisePropertyChanged(nameof(Symbol));
                    RaisePropertyChanged(nameof(FullTitle));
                }
            }
        }
        private string _symbol;

        [JsonProperty(PropertyName = "d")]
        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged(nameof(Title));
                    RaisePropertyChanged(nameof(FullTitle));
                }
            }
        }
        private string _title = "";

        [JsonIgnore]
        public string FullTitle => ItemNumber + " " + Title + " (" + Symbol + ")";


        #region Methods

        /// <summary>
        /// Maps CategoryName by exact, case-sensitive match to a LiteratureCategories member name; any other
        /// text, including empty, falls back to Searchable.
        /// </summary>
        public void UpdateCategory()
        {
            // Comparisons use nameof, so the accepted text follows the enum member names; renaming
            // a member changes which CategoryName strings match.
            if (CategoryName == nameof(LiteratureCategories.AnnualItems))
            {
                Category = (int)LiteratureCategories.AnnualItems;
            }
            else if (CategoryName == nameof(LiteratureCategories.Bibles))
            {
                Category = (int)LiteratureCategories.Bibles;
            }
            else if (CategoryName == nameof(LiteratureCategories.Books))
            {
                Category = (int)LiteratureCategories.Books;
            }
            else if (CategoryName == nameof(LiteratureCategories.BrochuresAndBooklets))
            {
                Category = (int)LiteratureCategories.BrochuresAndBooklets;
            }
            else if (CategoryName == nameof(LiteratureCategories.Tracts))
            {
                Category = (int)LiteratureCategories.Tracts;
            }
            else if (CategoryName == nameof(LiteratureCategories.VideosDVDs))
            {
                Category = (int)LiteratureCategories.VideosDVDs;
            }
            else
            {
                Category = (int)LiteratureCategories.Searchable;
            }
        }
        #endregion
    }
}
