/*
 * Backs the literature screen, which has two lists: requests and literature items. Each list is
 * filtered by a dropdown index and a case-insensitive search string, and is rebuilt from the
 * shared JWSchedulerDataObject every time it is read. Selecting a request refreshes the items of
 * its category and sets the free-text flag and item index through UpdateDisplay. Edits to that
 * flag, index or category are written back into the selected request. Commands create or delete
 * requests and items, gated by program status and the user's literature access, and each
 * successful change raises the matching filtered-list property so bound lists query again.
 */
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    public class LiteratureViewModel : MicroMvvm.ObservableObject
    {
        public LiteratureViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }


        //Free text option
        private bool _freeTextSelected;
        /// <summary>
        /// Free text and a catalogue item exclude each other on the selected request. Turning the
        /// flag on sets LiteratureItemID to 0, and turning it off blanks LiteratureItemFreeText.
        /// With no request selected, only the flag itself changes.
        /// </summary>
        public bool FreeTextSelected
        {
            get { return _freeTextSelected; }
            set
            {
                if (_freeTextSelected != value)
                {
                    _freeTextSelected = value;

                    if (value == true)
                    {
                        //Clear selected literature item if using free text
                        if (SelectedLiteratureRequest != null)
                            SelectedLiteratureRequest.LiteratureItemID = 0;
                    }
                    else
                    {
                        //Clear free text if not selected
                        if (SelectedLiteratureRequest != null)
                            SelectedLiteratureRequest.LiteratureItemFreeText = "";
                    }

                    RaisePropertyChanged(nameof(FreeTextSelected));
                }
            }
        }

        //Filters
        private int _selectedLiteratureRequestsFilterIndex = 0;
        /// <summary>
        /// Index 0 shows every request. Any other index n keeps only requests whose Status equals n
        /// - 1, so index 1 matches status 0 and index 2 matches status 1. Raising
        /// LiteratureRequestsFiltered makes the bound list run the query again.
        /// </summary>
        public int SelectedLiteratureRequestsFilterIndex
        {
            get { return _selectedLiteratureRequestsFilterIndex; }
            set
            {
                if (_selectedLiteratureRequestsFilterIndex != value)
                {
                    _selectedLiteratureRequestsFilterIndex = value;

                    RaisePropertyChanged(nameof(SelectedLiteratureRequestsFilterIndex));
                    RaisePropertyChanged(nameof(LiteratureRequestsFiltered));
                }
            }
        }

        private int _selectedLiteratureItemsFilterIndex = 0;
        /// <summary>
        /// Uses the same offset as the request filter: 0 means all categories, and index n keeps
        /// items whose Category is n - 1.
        /// </summary>
        public int SelectedLiteratureItemsFilterIndex
        {
            get { return _selectedLiteratureItemsFilterIndex; }
            set
            {
                if (_selectedLiteratureItemsFilterIndex != value)
                {
                    _selectedLiteratureItemsFilterIndex = value;

                    RaisePropertyChanged(nameof(SelectedLiteratureItemsFilterIndex));
                    RaisePropertyChanged(nameof(LiteratureItemsFiltered));
                }
            }
        }


        //Search
        private string _searchTextLiteratureRequests = "";
        /// <summary>
        /// An empty or whitespace value switches off search matching entirely in
        /// LiteratureRequestsFiltered rather than matching nothing.
        /// </summary>
        public string SearchTextLiteratureRequests
        {
            get { return _searchTextLiteratureRequests; }
            set
            {
                if (_searchTextLiteratureRequests != value)
                {
                    _searchTextLiteratureRequests = value;

                    RaisePropertyChanged(nameof(SearchTextLiteratureRequests));
                    RaisePropertyChanged(nameof(LiteratureRequestsFiltered));
                }
            }
        }

        private string _searchTextLiteratureItems = "";
        public string SearchTextLiteratureItems
        {
            get { return _searchTextLiteratureItems; }
            set
            {
                if (_searchTextLiteratureItems != value)
                {
                    _searchTextLiteratureItems = value;

                    RaisePropertyChanged(nameof(SearchTextLiteratureItems));
                    RaisePropertyChanged(nameof(LiteratureItemsFiltered));
                }
            }
        }

        
        //Literature items of the selected request's category
        private List<LiteratureItem> _literatureItemsInCategory = new List<LiteratureItem>();
        /// <summary>
        /// SelectedLiteratureRequestItemIndex is a position in this list, which is ordered by
        /// Title. Changing its contents or order changes which item ID a given index maps to.
        /// </summary>
        public List<LiteratureItem> LiteratureItemsInCategory
        {
            get { return _literatureItemsInCategory; }
            set
            {
                if (_literatureItemsInCategory != value)
                {
                    _literatureItemsInCategory = value;

                    RaisePropertyChanged(nameof(LiteratureItemsInCategory));
                }
            }
        }


        //Filtered lists
        public List<LiteratureRequest> LiteratureRequestsFiltered
        {
            // Each read builds a new list from the shared collection, newest Date first and then
            // by PersonID. A request is kept only if it passes the status filter (unless the index
            // is 0) and, when the search text is not blank, LiteratureRequestSearchMatch.
            get 
            {
                if (SelectedLiteratureRequestsFilterIndex == 0)
                    return JWSchedulerDataObject.LiteratureRequests.Where(x => string.IsNullOrWhiteSpace(SearchTextLiteratureRequests) || LiteratureRequestSearchMatch(x)).OrderByDescending(x => x.Date).ThenBy(x => x.PersonID).ToList();
                else
                    return JWSchedulerDataObject.LiteratureRequests.Where(x => x.Status == SelectedLiteratureRequestsFilterIndex - 1 && (string.IsNullOrWhiteSpace(SearchTextLiteratureRequests) || LiteratureRequestSearchMatch(x))).OrderByDescending(x => x.Date).ThenBy(x => x.PersonID).ToList();
            }            
        }

        public List<LiteratureItem> LiteratureItemsFiltered
        {
            // Sorted by Category and then ItemNumber, which is a different order from
            // LiteratureItemsInCategory's Title ordering.
            get 
            { 
                if(SelectedLiteratureItemsFilterIndex == 0)
                    return JWSchedulerDataObject.LiteratureItems.Where(x => string.IsNullOrWhiteSpace(SearchTextLiteratureItems) || LiteratureItemSearchMatch(x)).OrderBy(x => x.Category).ThenBy(x => x.ItemNumber).ToList();
                else
                    return JWSchedulerDataObject.LiteratureItems.Where(x => x.Category == SelectedLiteratureItemsFilterIndex - 1 && (string.IsNullOrWhiteSpace(SearchTextLiteratureItems) || LiteratureItemSearchMatch(x))).OrderBy(x => x.Category).ThenBy(x => x.ItemNumber).ToList();
            }
        }


        //Selected
        private LiteratureRequest _selectedLiteratureRequest;
        /// <summary>
        /// UpdateDisplay runs last and looks up the item index in LiteratureItemsInCategory. That
        /// list is rebuilt only when SelectedLiteratureRequestCategory's getter or setter runs.
        /// </summary>
        public LiteratureRequest SelectedLiteratureRequest
        {
            get { return _selectedLiteratureRequest; }
            set
            {
                if (_selectedLiteratureRequest != value)
                {
                    _selectedLiteratureRequest = value;

                    RaisePropertyChanged(nameof(SelectedLiteratureRequest));
                    RaisePropertyChanged(nameof(IsLiteratureRequestSelected));
                    RaisePropertyChanged(nameof(SelectedLiteratureRequestCategory));
                    UpdateDisplay();
                }
            }
        }

        private int _selectedLiteratureRequestItemIndex;
        /// <summary>
        /// A non-negative index writes the ID of the item at that position into the selected
        /// request, or 0 when the index is past the end of the list. Negative values, such as
        /// FindIndex's -1 for no match, leave the request's LiteratureItemID unchanged.
        /// </summary>
        public int SelectedLiteratureRequestItemIndex
        {
            get { return _selectedLiteratureRequestItemIndex; }
            set
            {
                if (_selectedLiteratureRequestItemIndex != value)
                {
                    _selectedLiteratureRequestItemIndex = value;

                    RaisePropertyChanged(nameof(SelectedLiteratureRequestItemIndex));

                    if (SelectedLiteratureRequest != null && value >= 0)
                        SelectedLiteratureRequest.LiteratureItemID = LiteratureItemsInCategory.ElementAtOrDefault(value)?.ID ?? 0;
                }
            }
        }

        public bool IsLiteratureRequestSelected { get { return SelectedLiteratureRequest != null; } }

        /// <summary>
        /// Every read calls UpdateLiteratureItemsInCategory, using category 0 when nothing is
        /// selected, so reading this property replaces LiteratureItemsInCategory as a side effect.
        /// Setting it stores the category on the selected request and rebuilds the list. Nothing
        /// happens when there is no selection or the value is unchanged.
        /// </summary>
        public int SelectedLiteratureRequestCategory
        {
            get
            {
                UpdateLiteratureItemsInCategory(SelectedLiteratureRequest == null ? 0 : SelectedLiteratureRequest.LiteratureItemCategory);
                return SelectedLiteratureRequest == null ? 0 : SelectedLiteratureRequest.LiteratureItemCategory;
            }
            set
            {
                if (SelectedLiteratureRequest != null && value != SelectedLiteratureRequest.LiteratureItemCategory)
                {
                    SelectedLiteratureRequest.LiteratureItemCategory = value;
                    UpdateLiteratureItemsInCategory(value);

                    RaisePropertyChanged(nameof(SelectedLiteratureRequestCategory));
                }
            }
        }


        /// <summary>
        /// ToList always yields a new instance, so the reference comparison in
        /// LiteratureItemsInCategory's setter always raises its change notification, even when the
        /// contents are the same.
        /// </summary>
        private void UpdateLiteratureItemsInCategory(int category)
        {
            LiteratureItemsInCategory = JWSchedulerDataObject.LiteratureItems.Where(x => x.Category == category).OrderBy(x => x.Title).ToList();
        }

        /// <summary>
        /// Syncs the editing controls to a newly selected request. The free-text flag is set first,
        /// and its setter clears whichever field is not in use when the flag changes. The item
        /// index is then located in the current category list.
        /// </summary>
        private void UpdateDisplay()
        {
            FreeTextSelected = !string.IsNullOrWhiteSpace(SelectedLiteratureRequest?.LiteratureItemFreeText);

            // FindIndex returns -1 when no request is selected or the request's item ID is not in
            // the current category list. In that case the index setter does not touch the request.
            SelectedLiteratureRequestItemIndex = LiteratureItemsInCategory.FindIndex(x => x.ID == SelectedLiteratureRequest?.LiteratureItemID);
            
        }


        //Selected
        private LiteratureItem _selectedLiteratureItem;
        public LiteratureItem SelectedLiteratureItem
        {
            get { return _selectedLiteratureItem; }
            set
            {
                if (_selectedLiteratureItem != value)
                {
                    _selectedLiteratureItem = value;

                    RaisePropertyChanged(nameof(SelectedLiteratureItem));
                    RaisePropertyChanged(nameof(CanEditLiteratureItem));
                }
            }
        }

        /// <summary>
        /// Inbuilt items are read-only here, and the same Inbuilt test also gates
        /// DeleteLiteratureItem.
        /// </summary>
        public bool CanEditLiteratureItem 
        { 
            get { return SelectedLiteratureItem != null && SelectedLiteratureItem.Inbuilt == false; } 
        }


        //Search Filters
        private bool LiteratureRequestSearchMatch(LiteratureRequest literatureRequest)
        {
            //Filter by matching string to display name, then literature symbol, number and title
            Person person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == literatureRequest.PersonID);

            //Linq FirstOrDefault method with null handling
            if (person != null && person.DisplayName.ToUpper().Contains(SearchTextLiteratureRequests.ToUpper()))
                return true;

            //Continue checking if person not yet found
            LiteratureItem literatureItem = JWSchedulerDataObject.LiteratureItems.FirstOrDefault(x => x.ID == literatureRequest.LiteratureItemID);

            // ItemNumber is tested through its ToString text as a substring, so a partial number
            // entered as search text can match longer numbers.
            if (literatureItem != null)
                if (literatureItem.Symbol.ToUpper().Contains(SearchTextLiteratureRequests.ToUpper()) ||
                    literatureItem.ItemNumber.ToString().Contains(SearchTextLiteratureRequests.ToUpper()) ||
                    literatureItem.Title.ToUpper().Contains(SearchTextLiteratureRequests.ToUpper()))
                    return true;

            return false;
        }

        /// <summary>
        /// Applies the same three-field test as the request search, without the person name check.
        /// </summary>
        private bool LiteratureItemSearchMatch(LiteratureItem literatureItem)
        {
            if (literatureItem.Symbol.ToUpper().Contains(SearchTextLiteratureItems.ToUpper()) ||
                    literatureItem.ItemNumber.ToString().Contains(SearchTextLiteratureItems.ToUpper()) ||
                    literatureItem.Title.ToUpper().Contains(SearchTextLiteratureItems.ToUpper()))
                return true;

            return false;
        }



        //CrUD
        public ICommand NewLiteratureRequest
        {
            // A new RelayCommand is created on every read. Its availability comes from
            // CanNewLiteratureRequestExecute.
            get { return new MicroMvvm.RelayCommand(NewLiteratureRequestExecute, CanNewLiteratureRequestExecute); }
        }

        /// <summary>
        /// Requires an activated program and Edit access for literature, and does not need a
        /// current selection.
        /// </summary>
        bool CanNewLiteratureRequestExecute()
        {
            return (JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && 
                    JWSchedulerDataObject.UserAccess.LiteratureAccess == ViewAccessTypes.Edit); 
        }

        void NewLiteratureRequestExecute()
        {
            // Only free-trial and congregation-premium statuses may add a request once one already
            // exists. Any other status is limited to a single request and gets an information
            // dialog instead.
            if(JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.FreeTrial && 
                JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.CongregationPremium && 
                JWSchedulerDataObject.LiteratureRequests.Count >= 1)
            {
                new CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.FeatureAvailableInCongregationPremium) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();

                return;
            }
            
            // A new request starts dated now with quantity 1. It is selected before being stored,
            // so UpdateDisplay runs against a request that has neither an item nor free text.
            LiteratureRequest literatureRequest = new LiteratureRequest() { ID = JWSchedulerDataObject.LiteratureRequestsNextID(), Date = DateTime.Now, Quantity = 1 };
            SelectedLiteratureRequest = literatureRequest;
            JWSchedulerDataObject.AddUpdateLiteratureRequest(literatureRequest, false);

            // The add call does not refresh the bound list here, so the filtered list property is
            // raised explicitly.
            RaisePropertyChanged(nameof(LiteratureRequestsFiltered));
        }


        public ICommand DeleteLiteratureRequest
        {
            get { return new MicroMvvm.RelayCommand(DeleteLiteratureRequestExecute, CanDeleteLiteratureRequestExecute); }
        }

        bool CanDeleteLiteratureRequestExecute()
        {
            // Also needs a selected request, because the execute method reads
            // SelectedLiteratureRequest.ID.
            return (JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && 
                    SelectedLiteratureRequest != null && 
                    JWSchedulerDataObject.UserAccess.LiteratureAccess == ViewAccessTypes.Edit); 
        }

        void DeleteLiteratureRequestExecute()
        {
            // Deletes only when the warning dialog returns true. Cancelling or closing the dialog
            // leaves the data untouched.
            if (new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                JWSchedulerDataObject.RemoveLiteratureRequest(SelectedLiteratureRequest.ID, false);
                // Clearing the selection afterwards raises IsLiteratureRequestSelected and
                // SelectedLiteratureRequestCategory, and resets the free-text flag.
                SelectedLiteratureRequest = null;

                RaisePropertyChanged(nameof(LiteratureRequestsFiltered));
            }
        }


        public ICommand NewLiteratureItem
        {
            get { return new MicroMvvm.RelayCommand(NewLiteratureItemExecute, CanNewLiteratureItemExecute); }
        }

        bool CanNewLiteratureItemExecute()
        {
            return (JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated &&
                    JWSchedulerDataObject.UserAccess.LiteratureAccess == ViewAccessTypes.Edit); 
        }

        /// <summary>
        /// A new item gets only an ID. Unlike new requests, it has no program-status limit beyond
        /// CanNewLiteratureItemExecute.
        /// </summary>
        void NewLiteratureItemExecute()
        {
            LiteratureItem literatureItem = new LiteratureItem() { ID = JWSchedulerDataObject.LiteratureItemsNextID() };
            // Selected before being stored, which enables the edit controls that depend on
            // CanEditLiteratureItem.
            SelectedLiteratureItem = literatureItem;
            JWSchedulerDataObject.AddUpdateLiteratureItem(literatureItem, false);

            RaisePropertyChanged(nameof(LiteratureItemsFiltered));
        }


        public ICommand DeleteLiteratureItem
        {
            get { return new MicroMvvm.RelayCommand(DeleteLiteratureItemExecute, CanDeleteLiteratureItemExecute); }
        }

        bool CanDeleteLiteratureItemExecute()
        {
            // Inbuilt items can never be deleted, whatever the user's access.
            return (SelectedLiteratureItem != null && 
                    SelectedLiteratureItem.Inbuilt == false && 
                    JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.ProgramNotActivated && 
                    JWSchedulerDataObject.UserAccess.LiteratureAccess == ViewAccessTypes.Edit); 
        }

        void DeleteLiteratureItemExecute()
        {
            // Uses the same confirmation flow as request deletion: removal happens only on a true
            // dialog result.
            if (new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog() == true)
            {
                JWSchedulerDataObject.RemoveLiteratureItem(SelectedLiteratureItem.ID, false);
                // Clearing the selection also raises CanEditLiteratureItem, which disables the
                // edit controls.
                SelectedLiteratureItem = null;

                RaisePropertyChanged(nameof(LiteratureItemsFiltered));
            }
        }      
    }
}
