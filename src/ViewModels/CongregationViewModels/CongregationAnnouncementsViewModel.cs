/*
 * Drives a view for managing congregation announcements over the shared JWSchedulerDataObject,
 * which holds the announcement list, the user's access rights and UI text. Each command is a
 * RelayCommand whose can-execute check requires edit access. Every command except New also
 * requires a selected announcement, while New requires a non-empty congregation ID. New creates
 * and stores an announcement with default dates and order, and Delete removes the selection after
 * a confirmation dialog. The attachment commands set or clear the selected item's attachment
 * fields, and the order commands swap Order values between the selection and its neighbour in
 * CongregationAnnouncementsOrdered.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using MicroMvvm;
using System.Windows;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    class CongregationAnnouncementsViewModel : ObservableObject
    {
        #region Constructor
        public CongregationAnnouncementsViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        #endregion
        public JWSchedulerDataObject JWSchedulerDataObject { get; }
        #region Selected CongregationAnnouncement
        private CongregationAnnouncement _selectedCongregationAnnouncement;

        /// <summary>
        /// Raises two extra notifications because IsCongregationAnnouncementSelected and
        /// SelectedAnnouncementAttachmentName are computed from the selection and have no setters
        /// to announce their own changes.
        /// </summary>
        public CongregationAnnouncement SelectedCongregationAnnouncement
        {
            get { return _selectedCongregationAnnouncement; }
            set
            {
                if (_selectedCongregationAnnouncement != value)
                {
                    _selectedCongregationAnnouncement = value;
                    RaisePropertyChanged("SelectedCongregationAnnouncement");
                    RaisePropertyChanged("IsCongregationAnnouncementSelected");
                    RaisePropertyChanged("SelectedAnnouncementAttachmentName");
                }
            }
        }
        #endregion
        #region SelectedAttachmentName
        public string SelectedAnnouncementAttachmentName
        {
            get
            {
                // Falls back to the localized ProgramUI.None text when nothing is selected or the
                // name is "". A null AttachmentName is not equal to "", so it is returned as is.
                return SelectedCongregationAnnouncement == null || SelectedCongregationAnnouncement.AttachmentName == "" ? JWSchedulerDataObject.ProgramUI.None : SelectedCongregationAnnouncement.AttachmentName;
            }
        }
        #endregion
        #region Expiry Date
        public DateTime CongregationAnnouncementMaximumExpiryDate
        {
            get
            {
                // Recomputed on every read, so the limit moves with the clock and keeps the
                // current time of day. Read at 09:15, it is 180 days later at 09:15.
                return DateTime.Now.AddDays(180);
            }
        }
        #endregion
        #region Is CongregationAnnouncement Selected
        public bool IsCongregationAnnouncementSelected
        {
            get { return SelectedCongregationAnnouncement != null; }
        }
        #endregion
        #region New CongregationAnnouncement
        public ICommand NewCongregationAnnouncement
        {
            // A new RelayCommand is built on every read of this property, and the same holds for
            // each command property below.
            get { return new RelayCommand(NewCongregationAnnouncementExecute, CanNewCongregationAnnouncementExecute); }
        }

        private bool CanNewCongregationAnnouncementExecute()
        {
            // An empty congregation ID disables creation even for users with edit access.
            return JWSchedulerDataObject.Congregation.ID != "" && JWSchedulerDataObject.UserAccess.CongregationAnnouncementsAccess == ViewAccessTypes.Edit;
        }

        public void NewCongregationAnnouncementExecute()
        {
            // DisplayAfterDate is yesterday at 21:30, so run on the 15th at 10:00 it becomes the
            // 14th at 21:30. ExpiryDate is 30 days from now and keeps the current time. Order is
            // the current count plus one, so with three announcements the new one gets 4.
            CongregationAnnouncement announcement = new CongregationAnnouncement
            {
                ID = JWSchedulerDataObject.CongregationAnnouncementsNextID(),
                Announcement = "<" + JWSchedulerDataObject.CongregationLanguageUI.Announcement + ">",
                DisplayAfterDate = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day, 21, 30, 0),
                ExpiryDate = DateTime.Now.AddDays(30),
                Order = JWSchedulerDataObject.CongregationAnnouncements.Count() + 1,
            };

            // The selection is set first, so the object passed to
            // AddUpdateCongregationAnnouncement is the new announcement and the view shows it at
            // once.
            SelectedCongregationAnnouncement = announcement;
            JWSchedulerDataObject.AddUpdateCongregationAnnouncement(SelectedCongregationAnnouncement);
        }


        #endregion
        #region Delete CongregationAnnouncement
        public ICommand DeleteCongregationAnnouncement
        {
            get { return new RelayCommand(DeleteCongregationAnnouncementExecute, CanDeleteCongregationAnnouncementExecute); }
        }

        private bool CanDeleteCongregationAnnouncementExecute()
        {
            return SelectedCongregationAnnouncement != null && JWSchedulerDataObject.UserAccess.CongregationAnnouncementsAccess == ViewAccessTypes.Edit;
        }

        private void DeleteCongregationAnnouncementExecute()
        {
            CustomWarningView customWarningView = new CustomWarningView(JWSchedulerDataObject.ProgramUI.WarningPermanentlyDeleteData, JWSchedulerDataObject.ProgramUI.AreYouAbsolutelySure)
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };
            // Any result other than true leaves the announcement in place. After a removal the
            // selection is not reset here.
            bool? customDialogResult = customWarningView.ShowDialog();

            if (customDialogResult == true)
            {
                JWSchedulerDataObject.RemoveCongregationAnnouncement(SelectedCongregationAnnouncement.ID);
            }
        }
        #endregion Delete CongregationAnnouncement
        #region Add Attachment 
        public ICommand AddAttachment
        {
            get { return new RelayCommand(AddAttachmentExecute, CanAddAttachmentExecute); }
        }

        private bool CanAddAttachmentExecute()
        {
            // Adding is offered only while AttachmentLocalPath is "", so an announcement holds at
            // most one attachment at a time.
            return SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.AttachmentLocalPath == "" && JWSchedulerDataObject.UserAccess.CongregationAnnouncementsAccess == ViewAccessTypes.Edit;
        }

        private void AddAttachmentExecute()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Supported Types (.pdf, .jpg, .png)|*.pdf;*.jpg;*.png"
            };

            bool? dialogResult = openFileDialog.ShowDialog();

            if (dialogResult == true)
            {
                // 5242880 is 5 × 1024 × 1024 bytes. A file of exactly that size is accepted, while
                // one byte more shows the error and changes nothing.
                if (new FileInfo(openFileDialog.FileName).Length > 5242880)
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.AttachmentTooLarge)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                }
                else
                {
                    // Only the local path and the display name are set here; the storage folder
                    // and storage name fields keep their current values.
                    SelectedCongregationAnnouncement.AttachmentLocalPath = openFileDialog.FileName;
                    SelectedCongregationAnnouncement.AttachmentName = Path.GetFileName(SelectedCongregationAnnouncement.AttachmentLocalPath);
                    // The selected object itself is unchanged, so its setter does not fire and the
                    // new name must be announced here.
                    RaisePropertyChanged("SelectedAnnouncementAttachmentName");
                }
            }
        }
        #endregion Add Attachment 
        #region Remove Attachment 
        public ICommand RemoveAttachment
        {
            get { return new RelayCommand(RemoveAttachmentExecute, CanRemoveAttachmentExecute); }
        }

        private bool CanRemoveAttachmentExecute()
        {
            return SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.AttachmentLocalPath != "" && JWSchedulerDataObject.UserAccess.CongregationAnnouncementsAccess == ViewAccessTypes.Edit;
        }

        private void RemoveAttachmentExecute()
        {
            // The chained assignment sets all four attachment fields to "", which also re-enables
            // AddAttachment through its "" check.
            SelectedCongregationAnnouncement.AttachmentLocalPath = SelectedCongregationAnnouncement.AttachmentStorageFolder = SelectedCongregationAnnouncement.AttachmentStorageName = SelectedCongregationAnnouncement.AttachmentName = "";
            RaisePropertyChanged("SelectedAnnouncementAttachmentName");
        }
        #endregion Remove Attachment 
        #region Order Up/Down
        public ICommand CongregationAnnouncementOrderUp
        {
            get { return new RelayCommand(CongregationAnnouncementOrderUpExecute, CanCongregationAnnouncementOrderUpExecute); }
        }

        private bool CanCongregationAnnouncementOrderUpExecute()
        {
            // Up is offered while Order is below the announcement count, so the item whose Order
            // equals Count is treated as the top.
            return SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.Order < JWSchedulerDataObject.CongregationAnnouncements.Count && JWSchedulerDataObject.UserAccess.CongregationAnnouncementsAccess == ViewAccessTypes.Edit;
        }

        private void CongregationAnnouncementOrderUpExecute()
        {
            // The arithmetic below relies on CongregationAnnouncementsOrdered holding Order values
            // Count, Count−1 … 1 by index, so the item at index i has Order Count − i.
            int selectedCongregationAnnouncementOrder = JWSchedulerDataObject.CongregationAnnouncementsOrdered.IndexOf(SelectedCongregationAnnouncement);

            if (selectedCongregationAnnouncementOrder != 0)
            {
                CongregationAnnouncement congregationAnnouncement = JWSchedulerDataObject.CongregationAnnouncementsOrdered[selectedCongregationAnnouncementOrder - 1];

                if (congregationAnnouncement != null)
                {
                    // Example with 4 announcements and the selection at index 2, which has Order
                    // 2. The neighbour at index 1 drops from 3 to 2 and the selection rises to 3,
                    // swapping their places.
                    congregationAnnouncement.Order = (JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - selectedCongregationAnnouncementOrder);
                }
                SelectedCongregationAnnouncement.Order = (JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - selectedCongregationAnnouncementOrder) + 1;
            }
        }
        public ICommand CongregationAnnouncementOrderDown
        {
            get { return new RelayCommand(CongregationAnnouncementOrderDownExecute, CanCongregationAnnouncementOrderDownExecute); }
        }

        private bool CanCongregationAnnouncementOrderDownExecute()
        {
            return SelectedCongregationAnnouncement != null && SelectedCongregationAnnouncement.Order > 1 && JWSchedulerDataObject.UserAccess.CongregationAnnouncementsAccess == ViewAccessTypes.Edit;
        }

        private void CongregationAnnouncementOrderDownExecute()
        {
            // Index 0 holds the highest Order, so moving down means exchanging places with the
            // item at the next index.
            int selectedCongregationAnnouncementOrder = JWSchedulerDataObject.CongregationAnnouncementsOrdered.IndexOf(SelectedCongregationAnnouncement);

            if (selectedCongregationAnnouncementOrder < (JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - 1))
            {
                CongregationAnnouncement congregationAnnouncement = JWSchedulerDataObject.CongregationAnnouncementsOrdered[selectedCongregationAnnouncementOrder + 1];

                if (congregationAnnouncement != null)
                {
                    // Example with 4 announcements and the selection at index 1, which has Order
                    // 3. The neighbour at index 2 rises from 2 to 3 and the selection drops to 2.
                    congregationAnnouncement.Order = (JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - selectedCongregationAnnouncementOrder);
                }
                SelectedCongregationAnnouncement.Order = (JWSchedulerDataObject.CongregationAnnouncementsOrdered.Count - selectedCongregationAnnouncementOrder) - 1;
            }
        }
        #endregion
    }
}
