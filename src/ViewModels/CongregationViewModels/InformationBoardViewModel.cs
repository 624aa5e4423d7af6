/*
 * Backs an information board editor for three kinds of item: announcements
 * (CongregationAnnouncement), and letters and documents (both CongregationDocument, told apart by
 * Type). SelectedTypeIndex picks the kind, and changing it clears every selection. The Selected*
 * properties read and write whichever item is selected, checking announcement, then letter, then
 * document. Because plain field writes on the models raise nothing here, RefreshView re-announces
 * every derived property after selection, type or attachment changes. Commands create, delete,
 * attach files to and reorder items through the shared JWSchedulerDataObject, and each is enabled
 * only when the program is not offline and the user has edit access to the information board.
 */
using MicroMvvm;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System.Linq;
using System;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Windows;


namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    internal class InformationBoardViewModel : ObservableObject
    {
        /// <summary>
        /// The data object is the single store this view model reads from and writes to; nothing is
        /// copied out of it.
        /// </summary>
        public InformationBoardViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #region Properties..
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Holds an InformationBoardTypes value cast to int; it starts at 0 until the view sets it.
        /// </summary>
        private int _selectedTypeIndex;


        /// <summary>
        /// ClearSelected runs before anything else because the Selected* facades check the
        /// announcement first whatever the type. A leftover announcement would otherwise shadow a
        /// newly chosen letter or document.
        /// </summary>
        public int SelectedTypeIndex
        {
            get { return _selectedTypeIndex; }
            set
            {
                if (_selectedTypeIndex != value)
                {
                    _selectedTypeIndex = value;
                    RaisePropertyChanged();

                    ClearSelected();
                    SetLinkSelected();

                    RefreshView();
                }
            }
        }

        /// <summary>
        /// These flags only compare the index, so they are true for the chosen kind even when
        /// nothing is selected.
        /// </summary>
        public bool IsAnnouncementTypeSelected { get { return SelectedTypeIndex == (int)InformationBoardTypes.Announcement; } }
        public bool IsLetterTypeSelected { get { return SelectedTypeIndex == (int)InformationBoardTypes.Letter; } }
        public bool IsDocumentTypeSelected { get { return SelectedTypeIndex == (int)InformationBoardTypes.Document; } }

        /// <summary>
        /// Computed from the clock on every read: 90 days ahead for announcements and 365 days for
        /// any other index. RefreshView re-raises it so a type change moves the picker's upper
        /// bound.
        /// </summary>
        public DateTime MaximumExpiryDate 
        { 
            get 
            { 
                if (IsAnnouncementTypeSelected)
                {
                    return DateTime.Now.AddDays(90);
                }
                else
                {
                    return DateTime.Now.AddDays(365);
                }
            } 
        }

        /// <summary>
        /// Each assignment goes through its setter, so every selection that was non-null raises its
        /// own notifications and RefreshView. A selection that was already null changes nothing.
        /// </summary>
        private void ClearSelected()
        {
            SelectedCongregationAnnouncement = null;
            SelectedCongregationLetter = null;
            SelectedCongregationDocument = null;
        }


        private CongregationAnnouncement _selectedCongregationAnnouncement;
        /// <summary>
        /// Unlike the letter and document setters, this one skips SetLinkSelected, since the
        /// link-or-attachment toggle only covers letters and documents.
        /// </summary>
        public CongregationAnnouncement SelectedCongregationAnnouncement
        {
            get { return _selectedCongregationAnnouncement; }
            set
            {
                if (_selectedCongregationAnnouncement != value)
                {
                    _selectedCongregationAnnouncement = value;
                    RaisePropertyChanged();

                    RefreshView();
                }
            }
        }

        private CongregationDocument _selectedCongregationLetter;
        /// <summary>
        /// SetLinkSelected runs before RefreshView so the toggle reflects the new letter's Link
        /// before the bound fields re-read. It only takes effect while the type index is Letter,
        /// because it relies on IsLetterSelected.
        /// </summary>
        public CongregationDocument SelectedCongregationLetter
        {
            get { return _selectedCongregationLetter; }
            set
            {
                if (_selectedCongregationLetter != value)
                {
                    _selectedCongregationLetter = value;
                    RaisePropertyChanged();

                    SetLinkSelected();
                    RefreshView();
                }
            }
        }

        private CongregationDocument _selectedCongregationDocument;
        /// <summary>
        /// Same sequence as the letter setter, but it only has effect while the type index is
        /// Document.
        /// </summary>
        public CongregationDocument SelectedCongregationDocument
        {
            get { return _selectedCongregationDocument; }
            set
            {
                if (_selectedCongregationDocument != value)
                {
                    _selectedCongregationDocument = value;
                    RaisePropertyChanged();

                    SetLinkSelected();
                    RefreshView();
                }
            }
        }

        private bool _linkSelected;

        /// <summary>
        /// Switches a letter or document between link mode and attachment mode, so an item keeps
        /// only one of the two. Turning it on wipes the attachment path and download URL, and
        /// turning it off wipes the Link. For example, selecting a letter that has a Link while the
        /// flag is false sets the flag true and clears that letter's attachment fields.
        /// </summary>
        public bool LinkSelected
        {
            get { return _linkSelected; }
            set
            {
                if (_linkSelected != value)
                {
                    _linkSelected = value;

                    if (value == true)
                    {
                        if (IsLetterSelected == true)
                        {
                            SelectedCongregationLetter.AttachmentLocalPath = SelectedCongregationLetter.AttachmentDownloadURL = "";
                        }

                        if (IsDocumentSelected == true)
                        {
                            SelectedCongregationDocument.AttachmentLocalPath = SelectedCongregationDocument.AttachmentDownloadURL = "";
                        }

                        // The attachment fields were just blanked, so the displayed attachment
                        // name must be re-read.
                        RaisePropertyChanged("SelectedAttachmentName");

                    }
                    else
                    {
                        if (IsLetterSelected == true)
                        {
                            SelectedCongregationLetter.Link = "";
                        }

                        if (IsDocumentSelected == true)
                        {
                            SelectedCongregationDocument.Link = "";
                        }

                        RaisePropertyChanged("SelectedLink");
                    }

                    // Raised last so listeners see the flag only after the item's fields have
                    // already been cleared.
                    RaisePropertyChanged();
                }
            }
        }

        public bool IsAnnouncementSelected
        {
            // Requires both the matching type and a non-null item; the Can* methods rely on this
            // before dereferencing the selection.
            get { return SelectedTypeIndex == (int)InformationBoardTypes.Announcement && SelectedCongregationAnnouncement != null; }
        }

        public bool IsLetterSelected
        {
            get { return SelectedTypeIndex == (int)InformationBoardTypes.Letter && SelectedCongregationLetter != null; }
        }

        public bool IsDocumentSelected
        {
            get { return SelectedTypeIndex == (int)InformationBoardTypes.Document && SelectedCongregationDocument != null; }
        }

        public bool IsObjectSelected { get { return IsAnnouncementSelected || IsLetterSelected || IsDocumentSelected; } }

        /// <summary>
        /// Takes the first non-null selection in announcement, letter, document order and returns 0
        /// when none is selected. It relies on type changes clearing the other kinds.
        /// </summary>
        public int SelectedID
        {
            get
            {
                if (SelectedCongregationAnnouncement != null)
                {
                    return SelectedCongregationAnnouncement.ID;
                }
                else if (SelectedCongregationLetter != null)
                {
                    return SelectedCongregationLetter.ID;
                }
                else if (SelectedCongregationDocument != null)
                {
                    return SelectedCongregationDocument.ID;
                }
                else
                {
                    return 0;
                }

            }
        }

        public string SelectedTitle
        {
            get
            {
                if (SelectedCongregationAnnouncement != null)
                {
                    return SelectedCongregationAnnouncement.Title;
                }
                else if (SelectedCongregationLetter != null)
                {
                    return SelectedCongregationLetter.Title;
                }
                else if (SelectedCongregationDocument != null)
                {
                    return SelectedCongregationDocument.Title;
                }
                else
                {
                    return "";
                }
            }

            // Writes to the first selected item whose Title differs from the value. It raises no
            // notification itself.
            set
            {
                if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.Title != value)
                {
                    SelectedCongregationAnnouncement.Title = value;
                }
                else if (SelectedCongregationLetter != null && SelectedCongregationLetter.Title != value)
                {
                    SelectedCongregationLetter.Title = value;
                }
                else if (SelectedCongregationDocument != null && SelectedCongregationDocument.Title != value)
                {
                    SelectedCongregationDocument.Title = value;
                }
            }

        }

        /// <summary>
        /// With nothing selected it returns default(DateTime), the minimum date, not today.
        /// </summary>
        public DateTime SelectedDisplayAfterDate
        {
            get
            {
                if (SelectedCongregationAnnouncement != null)
                {
                    return SelectedCongregationAnnouncement.DisplayAfterDate;
                }
                else if (SelectedCongregationLetter != null)
                {
                    return SelectedCongregationLetter.DisplayAfterDate;
                }
                else if (SelectedCongregationDocument != null)
                {
                    return SelectedCongregationDocument.DisplayAfterDate;
                }
                else
                {
                    return new DateTime();
                }
            }

            // Unlike the title and link setters, this raises its change notification even when no
            // item was written.
            set
            {
                if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.DisplayAfterDate != value)
                {
                    SelectedCongregationAnnouncement.DisplayAfterDate = value;
                }
                else if (SelectedCongregationLetter != null && SelectedCongregationLetter.DisplayAfterDate != value)
                {
                    SelectedCongregationLetter.DisplayAfterDate = value;
                }
                else if (SelectedCongregationDocument != null && SelectedCongregationDocument.DisplayAfterDate != value)
                {
                    SelectedCongregationDocument.DisplayAfterDate = value;
                }

                RaisePropertyChanged();
            }
        }


        public DateTime SelectedExpiryDate
        {
            get
            {
                if (SelectedCongregationAnnouncement != null)
                {
                    return SelectedCongregationAnnouncement.ExpiryDate;
                }
                else if (SelectedCongregationLetter != null)
                {
                    return SelectedCongregationLetter.ExpiryDate;
                }
                else if (SelectedCongregationDocument != null)
                {
                    return SelectedCongregationDocument.ExpiryDate;
                }
                else
                {
                    // Mirrors SelectedDisplayAfterDate: returns the minimum DateTime when nothing
                    // is selected.
                    return new DateTime();
                }
            }


            set
            {
                if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.ExpiryDate != value)
                {
                    SelectedCongregationAnnouncement.ExpiryDate = value;
                }
                else if (SelectedCongregationLetter != null && SelectedCongregationLetter.ExpiryDate != value)
                {
                    SelectedCongregationLetter.ExpiryDate = value;
                }
                else if (SelectedCongregationDocument != null && SelectedCongregationDocument.ExpiryDate != value)
                {
                    SelectedCongregationDocument.ExpiryDate = value;
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other facades, a selected item with a blank LocalFileName falls through to
        /// the next kind. If no name is found, it returns the localized None text from ProgramUI,
        /// never an empty string.
        /// </summary>
        public string SelectedAttachmentName
        {
            get
            {
                if (SelectedCongregationAnnouncement != null)
                {
                    if (string.IsNullOrWhiteSpace(SelectedCongregationAnnouncement.LocalFileName) == false)
                    {
                        return SelectedCongregationAnnouncement.LocalFileName;
                    }
                }

                if (SelectedCongregationLetter != null)
                {
                    if (string.IsNullOrWhiteSpace(SelectedCongregationLetter.LocalFileName) == false)
                    {
                        return SelectedCongregationLetter.LocalFileName;
                    }
                }

                if (SelectedCongregationDocument != null)
                {
                    if (string.IsNullOrWhiteSpace(SelectedCongregationDocument.LocalFileName) == false)
                    {
                        return SelectedCongregationDocument.LocalFileName;
                    }
                }

                return JWSchedulerDataObject.ProgramUI.None;
            }
        }

        /// <summary>
        /// Returns "" when nothing is selected, so bindings never receive null from this branch.
        /// </summary>
        public string SelectedLink
        {
            get
            {
                if (SelectedCongregationAnnouncement != null)
                {
                    return SelectedCongregationAnnouncement.Link;
                }
                else if (SelectedCongregationLetter != null)
                {
                    return SelectedCongregationLetter.Link;
                }
                else if (SelectedCongregationDocument != null)
                {
                    return SelectedCongregationDocument.Link;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.Link != value)
                {
                    SelectedCongregationAnnouncement.Link = value;
                }
                else if (SelectedCongregationLetter != null && SelectedCongregationLetter.Link != value)
                {
                    SelectedCongregationLetter.Link = value;
                }
                else if (SelectedCongregationDocument != null && SelectedCongregationDocument.Link != value)
                {
                    SelectedCongregationDocument.Link = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Derives the toggle from whether the current letter or document has a non-blank Link; a
        /// Link of only spaces counts as no link. It leaves the flag untouched when an announcement
        /// or nothing is selected. Assigning LinkSelected can clear fields on the item, as its
        /// setter describes.
        /// </summary>
        private void SetLinkSelected()
        {
            if (IsLetterSelected == true)
            {
                LinkSelected = string.IsNullOrWhiteSpace(SelectedCongregationLetter.Link) == false;
            }
            else if (IsDocumentSelected == true)
            {
                LinkSelected = string.IsNullOrWhiteSpace(SelectedCongregationDocument.Link) == false;
            }
        }


        /// <summary>
        /// The Is* flags, the Selected* facades and MaximumExpiryDate are all computed and raise
        /// nothing on their own. This method is therefore the only way the view learns they changed
        /// after a selection, type or attachment update.
        /// </summary>
        private void RefreshView()
        {
            RaisePropertyChanged(nameof(IsAnnouncementTypeSelected));
            RaisePropertyChanged(nameof(IsLetterTypeSelected));
            RaisePropertyChanged(nameof(IsDocumentTypeSelected));

            RaisePropertyChanged(nameof(IsAnnouncementSelected));
            RaisePropertyChanged(nameof(IsLetterSelected));
            RaisePropertyChanged(nameof(IsDocumentSelected));
            RaisePropertyChanged(nameof(IsObjectSelected));

            RaisePropertyChanged(nameof(SelectedID));
            RaisePropertyChanged(nameof(SelectedTitle));
            RaisePropertyChanged(nameof(SelectedDisplayAfterDate));
            RaisePropertyChanged(nameof(SelectedExpiryDate));
            RaisePropertyChanged(nameof(SelectedAttachmentName));
            RaisePropertyChanged(nameof(SelectedLink));

            RaisePropertyChanged(nameof(MaximumExpiryDate));
        }

        #region Commands

        public ICommand NewObject
        {
            // A new RelayCommand is built on every read of the property.
            get { return new RelayCommand(NewObjectExecute, CanNewObjectExecute); }
        }

        /// <summary>
        /// Needs no selection, only a connection, a congregation with a non-empty ID, and edit
        /// access.
        /// </summary>
        private bool CanNewObjectExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline &&
                JWSchedulerDataObject.Congregation.ID != "" &&
                JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// Builds an item of the current kind with the next ID and an angle-bracketed localized
        /// placeholder title. It is shown from 21:30 the previous evening and expires 30 days from
        /// now. For example, at 10:00 one day, DisplayAfterDate is 21:30 the evening before. The
        /// item is selected through its setter, so the view refreshes, and is then stored.
        /// </summary>
        public void NewObjectExecute()
        {
            if (IsAnnouncementTypeSelected)
            {
                CongregationAnnouncement congregationAnnouncement = new()
                {
                    ID = JWSchedulerDataObject.CongregationAnnouncementsNextID(),
                    Title = "<" + JWSchedulerDataObject.CongregationLanguageUI.Announcement + ">"
                };

                congregationAnnouncement.DisplayAfterDate = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day, 21, 30, 0);
                congregationAnnouncement.ExpiryDate = DateTime.Now.AddDays(30);
                // Order is the announcement count plus one; with 3 announcements the new one gets
                // 4, the top value under the Order arithmetic in OrderUpExecute.
                congregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncements.Count() + 1;

                SelectedCongregationAnnouncement = congregationAnnouncement;
                JWSchedulerDataObject.AddUpdateCongregationAnnouncement(SelectedCongregationAnnouncement);
            }
            else if (IsLetterTypeSelected)
            {
                CongregationDocument congregationLetter = new()
                {
                    ID = JWSchedulerDataObject.CongregationDocumentsNextID(),
                    Type = InformationBoardTypes.Letter,

                    Title = "<" + JWSchedulerDataObject.CongregationLanguageUI.Letter + ">"
                };

                congregationLetter.DisplayAfterDate = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day, 21, 30, 0);
                congregationLetter.ExpiryDate = DateTime.Now.AddDays(30);
                // Letters and documents share one collection, so only Letter-typed entries are
                // counted; with 2 letters and 5 documents the new letter gets Order 3.
                congregationLetter.Order = JWSchedulerDataObject.CongregationDocuments.Count(x => x.Type == InformationBoardTypes.Letter) + 1;

                SelectedCongregationLetter = congregationLetter;
                JWSchedulerDataObject.AddUpdateCongregationDocument(SelectedCongregationLetter);
            }
            else if (IsDocumentTypeSelected)
            {
                CongregationDocument congregationDocument = new()
                {
                    ID = JWSchedulerDataObject.CongregationDocumentsNextID(),
                    Type = InformationBoardTypes.Document,
                    Title = "<" + JWSchedulerDataObject.CongregationLanguageUI.Document + ">"
                };

                congregationDocument.DisplayAfterDate = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day, 21, 30, 0);
                congregationDocument.ExpiryDate = DateTime.Now.AddDays(30);
                // Counts only Document-typed entries, for the same reason as letters.
                congregationDocument.Order = JWSchedulerDataObject.CongregationDocuments.Count(x => x.Type == InformationBoardTypes.Document) + 1;

                SelectedCongregationDocument = congregationDocument;
                JWSchedulerDataObject.AddUpdateCongregationDocument(SelectedCongregationDocument);
            }
        }

        public ICommand DeleteObject
        {
            get { return new RelayCommand(DeleteObjectExecute, CanDeleteObjectExecute); }
        }

        private bool CanDeleteObjectExecute()
        {
            // Delete is only offered when an item of the current kind is selected, because the
            // execute step dereferences it.
            return IsObjectSelected &&
                JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline &&
                JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// The removal happens only if the modal confirmation, owned by the main window, returns
        /// true; closing or cancelling it leaves the data untouched. Letters and documents are both
        /// removed through RemoveCongregationDocument because they share storage.
        /// </summary>
        private void DeleteObjectExecute()
        {
            CustomWarningView customWarningView = new(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            bool? dialogResult = customWarningView.ShowDialog();

            if (dialogResult == true)
            {
                if (SelectedTypeIndex == (int)InformationBoardTypes.Announcement)
                {
                    JWSchedulerDataObject.RemoveCongregationAnnouncement(SelectedCongregationAnnouncement.ID);
                }
                else if (SelectedTypeIndex == (int)InformationBoardTypes.Letter)
                {
                    JWSchedulerDataObject.RemoveCongregationDocument(SelectedCongregationLetter.ID);
                }
                else if (SelectedTypeIndex == (int)InformationBoardTypes.Document)
                {
                    JWSchedulerDataObject.RemoveCongregationDocument(SelectedCongregationDocument.ID);
                }
            }
        }

        public ICommand AddAttachment
        {
            get { return new RelayCommand(AddAttachmentExecute, CanAddAttachmentExecute); }
        }

        /// <summary>
        /// Each `Is…Selected == false ||` clause short-circuits, so an unselected kind's null item
        /// is never read. The clauses together allow adding only when the selected item has no
        /// attachment path yet, which keeps one attachment per item.
        /// </summary>
        private bool CanAddAttachmentExecute()
        {
            return IsObjectSelected &&
                JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline &&
                JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit &&
                (IsAnnouncementSelected == false || string.IsNullOrWhiteSpace(SelectedCongregationAnnouncement.AttachmentLocalPath)) &&
                (IsLetterSelected == false || string.IsNullOrWhiteSpace(SelectedCongregationLetter.AttachmentLocalPath)) &&
                (IsDocumentSelected == false || string.IsNullOrWhiteSpace(SelectedCongregationDocument.AttachmentLocalPath));
        }

        private void AddAttachmentExecute()
        {
            // The sharing check comes first, so when sharing is disabled no file picker appears.
            // The notice is shown through the UI dispatcher.
            if (JWSchedulerDataObject.Congregation.CongregationSharingEnabled == false)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomMessageInformationSmallView customMessageInformationSmallView = new(JWSchedulerDataObject.ProgramUI.CongregationSharingNotEnabled)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    customMessageInformationSmallView.ShowDialog();
                });

                return;
            }

            // The dialog only offers .pdf, .jpg and .png files.
            OpenFileDialog fileDialog = new()
            {
                Filter = "Supported Types (.pdf, .jpg, .png)|*.pdf;*.jpg;*.png"
            };

            bool? pickedFile = fileDialog.ShowDialog();

            if (pickedFile == true)
            {
                //Cannot add attachments larger than 2MB.
                FileInfo fileInfo = new(fileDialog.FileName);

                // 2097152 bytes is 2 × 1024 × 1024. A file of exactly 2097152 bytes passes, and
                // one of 2097153 bytes shows the error and attaches nothing.
                if (fileInfo.Length > 2097152)
                {
                    CustomErrorView customErrorView = new(JWSchedulerDataObject.ProgramUI.AttachmentTooLarge)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };

                    customErrorView.ShowDialog();

                    return;
                }

                if (SelectedTypeIndex == (int)InformationBoardTypes.Announcement)
                {
                    // Each branch stores a random AttachmentID from the shared generator together
                    // with the chosen local path. Only the path is checked by the Can* methods.
                    SelectedCongregationAnnouncement.AttachmentID = JWSchedulerDataObject.Random.Next(100, 999);
                    SelectedCongregationAnnouncement.AttachmentLocalPath = fileDialog.FileName;
                }
                else if (SelectedTypeIndex == (int)InformationBoardTypes.Letter)
                {
                    SelectedCongregationLetter.AttachmentID = JWSchedulerDataObject.Random.Next(100, 999);
                    SelectedCongregationLetter.AttachmentLocalPath = fileDialog.FileName;
                }
                else if (SelectedTypeIndex == (int)InformationBoardTypes.Document)
                {
                    SelectedCongregationDocument.AttachmentID = JWSchedulerDataObject.Random.Next(100, 999);
                    SelectedCongregationDocument.AttachmentLocalPath = fileDialog.FileName;
                }

                // The model fields were written directly, so the attachment name and the add and
                // remove availability must be re-announced.
                RefreshView();
            }
        }

        public ICommand RemoveAttachment
        {
            get { return new RelayCommand(RemoveAttachmentExecute, CanRemoveAttachmentExecute); }
        }

        /// <summary>
        /// No separate IsObjectSelected check is needed, because each alternative already requires
        /// a selection of the current kind with a non-blank attachment path.
        /// </summary>
        private bool CanRemoveAttachmentExecute()
        {
            return JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline &&
                JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit &&
                ((IsAnnouncementSelected && string.IsNullOrWhiteSpace(SelectedCongregationAnnouncement.AttachmentLocalPath) == false) ||
                (IsLetterSelected && string.IsNullOrWhiteSpace(SelectedCongregationLetter.AttachmentLocalPath) == false) ||
                (IsDocumentSelected && string.IsNullOrWhiteSpace(SelectedCongregationDocument.AttachmentLocalPath) == false));
        }

        /// <summary>
        /// Resets the path and download URL to "" and the ID to 0, which is the state
        /// CanAddAttachmentExecute treats as having no attachment.
        /// </summary>
        private void RemoveAttachmentExecute()
        {
            if (SelectedTypeIndex == (int)InformationBoardTypes.Announcement)
            {
                SelectedCongregationAnnouncement.AttachmentLocalPath = SelectedCongregationAnnouncement.AttachmentDownloadURL = "";
                SelectedCongregationAnnouncement.AttachmentID = 0;
            }
            else if (SelectedTypeIndex == (int)InformationBoardTypes.Letter)
            {
                SelectedCongregationLetter.AttachmentLocalPath = SelectedCongregationLetter.AttachmentDownloadURL = "";
                SelectedCongregationLetter.AttachmentID = 0;
            }
            else if (SelectedTypeIndex == (int)InformationBoardTypes.Document)
            {
                SelectedCongregationDocument.AttachmentLocalPath = SelectedCongregationDocument.AttachmentDownloadURL = "";
                SelectedCongregationDocument.AttachmentID = 0;
            }

            RefreshView();
        }

        public ICommand OrderUp
        {
            get { return new RelayCommand(OrderUpExecute, CanOrderUpExecute); }
        }

        private bool CanOrderUpExecute()
        {
            return IsObjectSelected &&
                JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline &&
                JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// The arithmetic assumes position i in the ordered list holds Order Count − i, so moving
        /// up swaps Order with the previous entry. With 4 items at Orders 4,3,2,1, selecting index
        /// 2 (Order 2) gives the neighbour at index 1 Order 2 and the selection Order 3. The Order
        /// &lt; Count guard and the indexOf check both keep the top item from moving.
        /// </summary>
        private void OrderUpExecute()
        {
            // Announcements use their own ordered list, and the Count guard is read from that
            // list.
            if (SelectedTypeIndex == (int)InformationBoardTypes.Announcement && SelectedCongregationAnnouncement.Order < JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count)
            {
                int indexOf = JWSchedulerDataObject.CongregationAnnouncementsOrdered.IndexOf(SelectedCongregationAnnouncement);

                if (indexOf != 0)
                {
                    CongregationAnnouncement neighbourAnnouncement = JWSchedulerDataObject.CongregationAnnouncementsOrdered[indexOf - 1];

                    if (neighbourAnnouncement != null)
                    {
                        neighbourAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - indexOf;
                    }

                    SelectedCongregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - indexOf + 1;
                }
            }
            else if (SelectedTypeIndex == (int)InformationBoardTypes.Letter && SelectedCongregationLetter.Order < JWSchedulerDataObject.CongregationLettersOrdered.Count)
            {
                int indexOf = JWSchedulerDataObject.CongregationLettersOrdered.IndexOf(SelectedCongregationLetter);

                if (indexOf != 0)
                {
                    CongregationDocument neighbourLetter = JWSchedulerDataObject.CongregationLettersOrdered[indexOf - 1];

                    if (neighbourLetter != null)
                    {
                        neighbourLetter.Order = JWSchedulerDataObject.CongregationLettersOrdered.Count - indexOf;
                    }

                    SelectedCongregationLetter.Order = JWSchedulerDataObject.CongregationLettersOrdered.Count - indexOf + 1;
                }

            }
            else if (SelectedTypeIndex == (int)InformationBoardTypes.Document && SelectedCongregationDocument.Order < JWSchedulerDataObject.CongregationDocumentsOrdered.Count)
            {
                int indexOf = JWSchedulerDataObject.CongregationDocumentsOrdered.IndexOf(SelectedCongregationDocument);

                if (indexOf != 0)
                {
                    CongregationDocument neighbourDocument = JWSchedulerDataObject.CongregationDocumentsOrdered[indexOf - 1];

                    if (neighbourDocument != null)
                    {
                        neighbourDocument.Order = JWSchedulerDataObject.CongregationDocumentsOrdered.Count - indexOf;
                    }

                    SelectedCongregationDocument.Order = JWSchedulerDataObject.CongregationDocumentsOrdered.Count - indexOf + 1;
                }
            }
        }

        public ICommand OrderDown
        {
            get { return new RelayCommand(OrderDownExecute, CanOrderDownExecute); }
        }

        private bool CanOrderDownExecute()
        {
            return IsObjectSelected &&
                JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.Offline &&
                JWSchedulerDataObject.UserAccess.InformationBoardAccess == ViewAccessTypes.Edit;
        }

        /// <summary>
        /// This is the mirror of OrderUpExecute: the next entry takes the selection's old Order
        /// (Count − i), and the selection drops by one. With 4 items, selecting index 1 (Order 3)
        /// gives index 2 Order 3 and the selection Order 2. The Order &gt; 1 guard and the
        /// last-index check keep the bottom item in place.
        /// </summary>
        private void OrderDownExecute()
        {
            if (SelectedTypeIndex == (int)InformationBoardTypes.Announcement && SelectedCongregationAnnouncement.Order > 1)
            {
                int indexOf = JWSchedulerDataObject.CongregationAnnouncementsOrdered.IndexOf(SelectedCongregationAnnouncement);

                if (indexOf < JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - 1)
                {
                    CongregationAnnouncement neighbourAnnouncement = JWSchedulerDataObject.CongregationAnnouncementsOrdered[indexOf + 1];

                    if (neighbourAnnouncement != null)
                    {
                        neighbourAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - indexOf;
                    }

                    SelectedCongregationAnnouncement.Order = JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - indexOf - 1;
                }
            }
            else if (SelectedTypeIndex == (int)InformationBoardTypes.Letter && SelectedCongregationLetter.Order > 1)
            {
                int indexOf = JWSchedulerDataObject.CongregationLettersOrdered.IndexOf(SelectedCongregationLetter);

                if (indexOf < JWSchedulerDataObject.CongregationLettersOrdered.Count - 1)
                {
                    CongregationDocument neighbourLetter = JWSchedulerDataObject.CongregationLettersOrdered[indexOf + 1];

                    if (neighbourLetter != null)
                    {
                        neighbourLetter.Order = JWSchedulerDataObject.CongregationLettersOrdered.Count - indexOf;
                    }

                    SelectedCongregationLetter.Order = JWSchedulerDataObject.CongregationLettersOrdered.Count - indexOf - 1;
                }

            }
            else if (SelectedTypeIndex == (int)InformationBoardTypes.Document && SelectedCongregationDocument.Order > 1)
            {
                int indexOf = JWSchedulerDataObject.CongregationDocumentsOrdered.IndexOf(SelectedCongregationDocument);

                if (indexOf < JWSchedulerDataObject.CongregationDocumentsOrdered.Count - 1)
                {
                    CongregationDocument neighbourDocument = JWSchedulerDataObject.CongregationDocumentsOrdered[indexOf + 1];

                    if (neighbourDocument != null)
                    {
                        neighbourDocument.Order = JWSchedulerDataObject.CongregationDocumentsOrdered.Count - indexOf;
                    }

                    SelectedCongregationDocument.Order = JWSchedulerDataObject.CongregationDocumentsOrdered.Count - indexOf - 1;
                }
            }
        }

        #endregion

    }
}
