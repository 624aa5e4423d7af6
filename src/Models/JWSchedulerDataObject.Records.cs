/*
 * Holds the in-memory record lists and sends local edits through one common path: update the list,
 * stamp the category in LastUpdatedRecord and the item's Timestamp with the UTC time as a
 * yyyyMMddHHmmss number, queue a SharedData record when congregation sharing is on, raise the
 * category's save flag and call StartResetSaveTimer. Load and AddUpdate methods attach the
 * category's handler field to each item, so later property edits go to a Changed method such as
 * CongregationAnnouncementChanged, which follows the same path; Remove methods detach that handler
 * first. Calls marked fromSharing apply incoming changes and save, but queue nothing back out.
 * Duties also feed an app queue.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : MicroMvvm.ObservableObject
    {
        #region CongregationAnnouncements

        /// <summary>
        /// The setter compares references, because ObservableCollection has no value equality, so
        /// assigning the instance already held raises nothing. It attaches no item handlers, so
        /// items in a newly assigned collection are tracked only after they pass through a Load or
        /// AddUpdate method.
        /// </summary>
        public ObservableCollection<CongregationAnnouncement> CongregationAnnouncements
        {
            get { return _congregationAnnouncements; }
            set
            {
                if (_congregationAnnouncements != value)
                {
                    _congregationAnnouncements = value;
                    RaisePropertyChanged(nameof(CongregationAnnouncements));
                }
            }
        }

        /// <summary>
        /// Expects to run once, against an empty collection: nothing is cleared first, so a repeat
        /// call appends whatever the reader returns beside the items already there. Success returns
        /// (true, ""). Any exception returns (false, message), and items added before the failure
        /// stay in the list.
        /// </summary>
        public (bool, string) LoadCongregationAnnouncements()
        {
            try
            {
                foreach (CongregationAnnouncement item in FileReader.LoadCongregationAnnouncements(ProgramConstants.MY_DATA_FOLDER))
                {
                    // The same handler field is used here and in the -= of
                    // RemoveCongregationAnnouncement, so the two calls match. Without this line,
                    // edits to loaded items would be neither stamped, shared nor saved.
                    item.PropertyChanged += _congregationAnnouncementChangedEventHandler;
                    CongregationAnnouncements.Add(item);
                }
                // Each Add already raises CollectionChanged. This one extra notification on the
                // property lets bindings to the whole list refresh once after the batch.
                RaisePropertyChanged(nameof(CongregationAnnouncements));
                return (true, "");
            }
            catch (Exception ex)
            {
                // Joining a string and the exception calls the exception's ToString, so the
                // message holds the method-name prefix followed by the exception type, its text
                // and the stack trace.
                return (false, "LoadCongregationAnnouncements Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateCongregationAnnouncement(CongregationAnnouncement item, bool fromSharing = false)
        {
            // The handler is attached before the lookup, in both the add branch and the replace
            // branch, so every object passed in is tracked afterwards. The object being replaced,
            // if there is one, is only taken out of the list.
            item.PropertyChanged += _congregationAnnouncementChangedEventHandler;
            // Matching uses the ID alone. When several items share an ID, the first one found is
            // the one replaced.
            CongregationAnnouncement matched = CongregationAnnouncements.FirstOrDefault(x => x.ID == item.ID);
            // FirstOrDefault gives null when no ID matches. IndexOf(null) then returns -1 as long
            // as the list holds no null entries, which sends control to Add.
            int index = CongregationAnnouncements.IndexOf(matched);
            if (index != -1)
            {
                // Writing through the indexer keeps the old position, so a replaced announcement
                // stays where it was. The collection reports one replace instead of a remove
                // followed by an add.
                CongregationAnnouncements[index] = item;
            }
            else
            {
                CongregationAnnouncements.Add(item);
            }
            // An item received from sharing keeps the Timestamp it arrived with and does not move
            // the category stamp, so only local calls produce new stamps.
            if (!fromSharing)
            {
                // UtcNow is written as yyyyMMddHHmmss and parsed into a 14-digit long. Each field
                // is zero-padded and ordered from year down to second, so comparing the numbers
                // compares the moments; a time of 14:07:09 ends the number in 140709. Two edits
                // within the same second get the same value.
                LastUpdatedRecord.CongregationAnnouncementsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                // The item takes the very value just written to the category, so after a local
                // change the two stamps are equal.
                item.Timestamp = LastUpdatedRecord.CongregationAnnouncementsTimestamp;
                // Sharing is checked only after stamping. With sharing off, the item and the
                // category are still stamped and saved; they are just not queued.
                if (Congregation.CongregationSharingEnabled)
                {
                    // The record uses the Changed action with the upper-cased Created text,
                    // whether the item was added or replaced, and keys the item by its ID as a
                    // string. LogTimestamp holds local time, while the stamps above are UTC;
                    // ProgramVersion joins the version, " #" and the build number.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.CongregationAnnouncement,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The save flag is set on every call, shared or local, and before StartResetSaveTimer.
            // The flag is therefore already up when the timer starts, and data that arrived from
            // sharing is still saved.
            _savingCongregationAnnouncements = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(CongregationAnnouncements));
            // The ordered property gets its own notification, because raising
            // CongregationAnnouncements does not by itself notify listeners of
            // CongregationAnnouncementsOrdered.
            RaisePropertyChanged(nameof(CongregationAnnouncementsOrdered));
        }

        /// <summary>
        /// Runs for each PropertyChanged raised by a tracked announcement. It restamps the category
        /// and the sender, queues a Changed record naming just that property when sharing is on,
        /// and flags a save. It has no fromSharing path, so any property set on a tracked item is
        /// stamped and queued as a local edit.
        /// </summary>
        private void CongregationAnnouncementChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only announcements receive this handler in the Load and
            // AddUpdate methods. A sender of any other type would throw InvalidCastException.
            CongregationAnnouncement item = (CongregationAnnouncement)sender;
            LastUpdatedRecord.CongregationAnnouncementsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.CongregationAnnouncementsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    // Each edited property produces its own record. Setting three properties in a
                    // row queues three records with the same DataID and three different
                    // FieldsChanged values.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.CongregationAnnouncement,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // A save is requested for every property change, including changes that leave the
            // ordered view alone.
            _savingCongregationAnnouncements = true;
            StartResetSaveTimer();
            // Only a change to Order re-raises the ordered view. Edits to any other property leave
            // it without a notification.
            if (e.PropertyName == nameof(CongregationAnnouncement.Order))
            {
                RaisePropertyChanged(nameof(CongregationAnnouncementsOrdered));
            }
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveCongregationAnnouncement(int id, bool fromSharing = false)
        {
            // The lookup is by ID. When nothing matches, the method returns without touching the
            // list, the stamps, the save flag or the queue.
            CongregationAnnouncement item = CongregationAnnouncements.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detaching first means later edits on the dropped object no longer reach
                // CongregationAnnouncementChanged. They cannot restamp the category or queue
                // records for an item that is gone.
                item.PropertyChanged -= _congregationAnnouncementChangedEventHandler;
                CongregationAnnouncements.Remove(item);
                // The category stamp and the Deleted record come only from a local removal while
                // sharing is on. A local removal with sharing off is still saved, but
                // LastUpdatedRecord stays as it was.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.CongregationAnnouncementsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // DataID carries only the numeric ID, so the Title travels with the record
                        // twice: after the upper-cased Deleted text in FieldsChanged, and on its
                        // own in DeletedName.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.CongregationAnnouncement,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Title,
                            DeletedName = item.Title,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // The flag and the timer run for shared and local removals alike, so a removal
                // received from sharing is saved as well.
                _savingCongregationAnnouncements = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(CongregationAnnouncements));
                RaisePropertyChanged(nameof(CongregationAnnouncementsOrdered));
            }
        }

        /// <summary>
        /// Gives the category and every item one common stamp. By itself it sets no save flag,
        /// starts no timer and queues nothing.
        /// </summary>
        public void UpdateAllCongregationAnnouncementsTimestamp()
        {
            LastUpdatedRecord.CongregationAnnouncementsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // ToList walks a copy of the current members, so a change to the collection during the
            // loop cannot invalidate the enumerator.
            foreach (CongregationAnnouncement item in CongregationAnnouncements.ToList())
            {
                item.Timestamp = LastUpdatedRecord.CongregationAnnouncementsTimestamp;
            }
        }

        /// <summary>
        /// Empties the list, sets the category stamp to 0 (lower than any yyyyMMddHHmmss value) and
        /// flags a save. Nothing is queued for sharing, the removed objects keep their handler, and
        /// the property is not re-raised, so listeners get only the collection's own reset notice.
        /// </summary>
        public void ClearAllCongregationAnnouncements()
        {
            CongregationAnnouncements.Clear();
            LastUpdatedRecord.CongregationAnnouncementsTimestamp = 0;
            _savingCongregationAnnouncements = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int CongregationAnnouncementsNextID()
        {
            // Each draw is checked against the whole list, so one call costs at most 10000 linear
            // scans. The bounds keep every draw at six digits.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!CongregationAnnouncements.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Reached only when all 10000 draws were already taken. This final draw is returned
            // without being checked against the list.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region CongregationDocuments

        /// <summary>
        /// The setter compares references, as the announcement list does. Reassigning the same
        /// instance is silent, and a new collection brings no handler attachments with it.
        /// </summary>
        public ObservableCollection<CongregationDocument> CongregationDocuments
        {
            get { return _congregationDocuments; }
            set
            {
                if (_congregationDocuments != value)
                {
                    _congregationDocuments = value;
                    RaisePropertyChanged(nameof(CongregationDocuments));
                }
            }
        }

        /// <summary>
        /// Appends documents read from the data folder. The collection should be empty before the
        /// call, because nothing here clears it. A failure comes back in the returned tuple instead
        /// of being thrown, and any partial load stays in place.
        /// </summary>
        public (bool, string) LoadCongregationDocuments()
        {
            try
            {
                foreach (CongregationDocument item in FileReader.LoadCongregationDocuments(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Uses _congregationDocumentChangedEventHandler, the same field that
                    // RemoveCongregationDocument detaches, so the subscription made here can be
                    // undone there.
                    item.PropertyChanged += _congregationDocumentChangedEventHandler;
                    CongregationDocuments.Add(item);
                }
                // One property notification after the batch, on top of the per-item
                // CollectionChanged events.
                RaisePropertyChanged(nameof(CongregationDocuments));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The message is the prefix followed by the full ToString text of the exception.
                return (false, "LoadCongregationDocuments Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateCongregationDocument(CongregationDocument item, bool fromSharing = false)
        {
            // Every document passed in is tracked, whether it ends up added or replacing another
            // one. The lookup below compares int IDs, and the first match wins.
            item.PropertyChanged += _congregationDocumentChangedEventHandler;
            CongregationDocument matched = CongregationDocuments.FirstOrDefault(x => x.ID == item.ID);
            // When there is no match, IndexOf(null) gives -1, provided the list holds no null
            // entry.
            int index = CongregationDocuments.IndexOf(matched);
            if (index != -1)
            {
                // Replacing at the same index keeps the document's slot. The old instance is only
                // dropped from the list.
                CongregationDocuments[index] = item;
            }
            else
            {
                CongregationDocuments.Add(item);
            }
            // Shared input keeps its incoming Timestamp and leaves the category stamp alone.
            if (!fromSharing)
            {
                // The category stamp comes from the current UTC second. For example, 09:05:03
                // gives the last six digits 090503, because zero padding keeps every field at a
                // fixed width.
                LastUpdatedRecord.CongregationDocumentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.CongregationDocumentsTimestamp;
                // With sharing off, the stamps above still apply; only the queued record is
                // skipped.
                if (Congregation.CongregationSharingEnabled)
                {
                    // The queued record carries the upper-cased Created text for adds and
                    // replacements alike, and the document's ID as text in DataID.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.CongregationDocument,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The flag is set before the timer call, for shared and local calls alike.
            _savingCongregationDocuments = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(CongregationDocuments));
            RaisePropertyChanged(nameof(CongregationDocumentsOrdered));
            // Both ordered properties are re-raised, the documents one and the letters one,
            // because the collection change notifies neither.
            RaisePropertyChanged(nameof(CongregationLettersOrdered));
        }

        /// <summary>
        /// Handles edits on tracked documents: it stamps the category and the sender, queues the
        /// single property name when sharing is on, and flags a save. There is no fromSharing test,
        /// so every property set on a tracked document counts as local.
        /// </summary>
        private void CongregationDocumentChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast assumes the handler was attached to a CongregationDocument, as the Load and
            // AddUpdate methods do.
            CongregationDocument item = (CongregationDocument)sender;
            LastUpdatedRecord.CongregationDocumentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.CongregationDocumentsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    // One record per changed property, keyed by the document's ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.CongregationDocument,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            _savingCongregationDocuments = true;
            StartResetSaveTimer();
            // Order is the only property that re-raises the ordered views. The documents view and
            // the letters view are refreshed together.
            if (e.PropertyName == nameof(CongregationDocument.Order))
            {
                RaisePropertyChanged(nameof(CongregationDocumentsOrdered));
                RaisePropertyChanged(nameof(CongregationLettersOrdered));
            }
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveCongregationDocument(int id, bool fromSharing = false)
        {
            // An unknown ID makes this call a no-op: nothing is removed, stamped, queued or saved.
            CongregationDocument item = CongregationDocuments.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Unsubscribes through the same field used when attaching, and does so before the
                // removal. A reference still held to the removed document no longer triggers
                // stamping or sharing.
                item.PropertyChanged -= _congregationDocumentChangedEventHandler;
                CongregationDocuments.Remove(item);
                // The stamp and the Deleted record come together, and only for a local removal
                // while sharing is on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.CongregationDocumentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // DeletedName and FieldsChanged both carry the document's Title;
                        // FieldsChanged puts it after the upper-cased Deleted text.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.CongregationDocument,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Title,
                            DeletedName = item.Title,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // A removal from sharing also flags a save, so it is written out like a local one.
                _savingCongregationDocuments = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(CongregationDocuments));
                RaisePropertyChanged(nameof(CongregationDocumentsOrdered));
                // Both ordered views are re-raised because the list's membership changed.
                RaisePropertyChanged(nameof(CongregationLettersOrdered));
            }
        }

        /// <summary>
        /// Gives the category and each document a common stamp that stays in memory only: no save
        /// flag, timer or shared record follows from this call.
        /// </summary>
        public void UpdateAllCongregationDocumentsTimestamp()
        {
            LastUpdatedRecord.CongregationDocumentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Iterates a ToList copy, so the collection can change during the loop without
            // breaking the enumeration.
            foreach (CongregationDocument item in CongregationDocuments.ToList())
            {
                item.Timestamp = LastUpdatedRecord.CongregationDocumentsTimestamp;
            }
        }

        /// <summary>
        /// Clears the list, resets the category stamp to 0 and flags a save. No record is queued
        /// for sharing, and neither ordered view is notified by this method.
        /// </summary>
        public void ClearAllCongregationDocuments()
        {
            CongregationDocuments.Clear();
            LastUpdatedRecord.CongregationDocumentsTimestamp = 0;
            _savingCongregationDocuments = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int CongregationDocumentsNextID()
        {
            // Up to 10000 tries at a six-digit value, each one checked against every document.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!CongregationDocuments.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Falls back to one more draw, which is not checked against the list.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region CongregationFieldServiceReports

        /// <summary>
        /// The setter uses reference comparison, and the items in a new collection gain no handlers
        /// here.
        /// </summary>
        public ObservableCollection<CongregationFieldServiceReport> CongregationFieldServiceReports
        {
            get { return _congregationFieldServiceReports; }
            set
            {
                if (_congregationFieldServiceReports != value)
                {
                    _congregationFieldServiceReports = value;
                    RaisePropertyChanged(nameof(CongregationFieldServiceReports));
                }
            }
        }

        /// <summary>
        /// Appends reports from the data folder to whatever the list already holds. Any exception
        /// becomes (false, message), and reports added before it remain.
        /// </summary>
        public (bool, string) LoadCongregationFieldServiceReports()
        {
            try
            {
                foreach (CongregationFieldServiceReport item in FileReader.LoadCongregationFieldServiceReports(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Attaches the report handler, so later edits are stamped, shared and saved
                    // through CongregationFieldServiceReportChanged.
                    item.PropertyChanged += _congregationFieldServiceReportChangedEventHandler;
                    CongregationFieldServiceReports.Add(item);
                }
                RaisePropertyChanged(nameof(CongregationFieldServiceReports));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The message is the prefix followed by the exception's ToString output.
                return (false, "LoadCongregationFieldServiceReports Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateCongregationFieldServiceReport(CongregationFieldServiceReport item, bool fromSharing = false)
        {
            // Reports are keyed by day rather than by an ID. The handler is attached, then the
            // list is searched for a report on the same calendar day.
            item.PropertyChanged += _congregationFieldServiceReportChangedEventHandler;
            // Comparing Date.Date drops the time of day. A report dated 10:30 replaces one dated
            // 00:00 on the same day, while reports on different days never match.
            CongregationFieldServiceReport matched = CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == item.Date.Date);
            // The result is -1 when no report shares the day, which leads to Add.
            int index = CongregationFieldServiceReports.IndexOf(matched);
            if (index != -1)
            {
                // The report for that day is swapped in place and keeps its position.
                CongregationFieldServiceReports[index] = item;
            }
            else
            {
                CongregationFieldServiceReports.Add(item);
            }
            // Reports received from sharing keep their Timestamp and leave the category stamp
            // alone.
            if (!fromSharing)
            {
                // The UTC time as yyyyMMddHHmmss, read as a long, so a larger number always means
                // a later second.
                LastUpdatedRecord.CongregationFieldServiceReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.CongregationFieldServiceReportsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The shared key is the report's day formatted as yyyyMMdd: eight digits, year
                    // then month then day, with no time part. The same Created label is used for
                    // adds and replacements.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.Date.ToString("yyyyMMdd"),
                        Type = SharedDataTypes.CongregationFieldServiceReport,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The flag and the timer run for every call, shared or local.
            _savingCongregationFieldServiceReports = true;
            StartResetSaveTimer();
            // Only the collection property is re-raised; no ordered view is notified for reports.
            RaisePropertyChanged(nameof(CongregationFieldServiceReports));
        }

        /// <summary>
        /// Follows the same stamp, queue and save path as the other Changed handlers, but uses the
        /// report's day as yyyyMMdd as the shared key instead of an ID.
        /// </summary>
        private void CongregationFieldServiceReportChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast is valid because this handler is attached only to reports.
            CongregationFieldServiceReport item = (CongregationFieldServiceReport)sender;
            LastUpdatedRecord.CongregationFieldServiceReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.CongregationFieldServiceReportsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    // One record per changed property, keyed by the day in the same yyyyMMdd form
                    // that AddUpdateCongregationFieldServiceReport uses.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.Date.ToString("yyyyMMdd"),
                        Type = SharedDataTypes.CongregationFieldServiceReport,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every report edit requests a save.
            _savingCongregationFieldServiceReports = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Restamps the category and every report with one value. This method itself saves nothing,
        /// starts no timer and queues nothing.
        /// </summary>
        public void UpdateAllCongregationFieldServiceReportsTimestamp()
        {
            LastUpdatedRecord.CongregationFieldServiceReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Loops over a ToList snapshot, so changes to the collection during the loop cannot
            // disturb the enumerator.
            foreach (CongregationFieldServiceReport item in CongregationFieldServiceReports.ToList())
            {
                item.Timestamp = LastUpdatedRecord.CongregationFieldServiceReportsTimestamp;
            }
        }

        /// <summary>
        /// Clears the reports, drops the category stamp to 0 (below any real stamp) and flags a
        /// save. No shared record is queued.
        /// </summary>
        public void ClearAllCongregationFieldServiceReports()
        {
            CongregationFieldServiceReports.Clear();
            LastUpdatedRecord.CongregationFieldServiceReportsTimestamp = 0;
            _savingCongregationFieldServiceReports = true;
            StartResetSaveTimer();
        }

        #endregion

        #region FieldServiceGroups

        /// <summary>
        /// The setter notifies only when a different collection instance is assigned, and it
        /// subscribes no item handlers.
        /// </summary>
        public ObservableCollection<FieldServiceGroup> FieldServiceGroups
        {
            get { return _fieldServiceGroups; }
            set
            {
                if (_fieldServiceGroups != value)
                {
                    _fieldServiceGroups = value;
                    RaisePropertyChanged(nameof(FieldServiceGroups));
                }
            }
        }

        /// <summary>
        /// Loads groups from the data folder and appends them. Call it on an empty list, because
        /// nothing is cleared. A failure comes back in the tuple, and items added earlier stay in
        /// place.
        /// </summary>
        public (bool, string) LoadFieldServiceGroups()
        {
            try
            {
                foreach (FieldServiceGroup item in FileReader.LoadFieldServiceGroups(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded group through the field that RemoveFieldServiceGroup
                    // later detaches.
                    item.PropertyChanged += _fieldServiceGroupChangedEventHandler;
                    FieldServiceGroups.Add(item);
                }
                RaisePropertyChanged(nameof(FieldServiceGroups));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The message is the prefix followed by the exception's ToString.
                return (false, "LoadFieldServiceGroups Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateFieldServiceGroup(FieldServiceGroup item, bool fromSharing = false)
        {
            // The group is tracked before it is placed. Matching is by int ID, and the first match
            // wins.
            item.PropertyChanged += _fieldServiceGroupChangedEventHandler;
            FieldServiceGroup matched = FieldServiceGroups.FirstOrDefault(x => x.ID == item.ID);
            // A null match gives -1, unless a null entry sits in the list.
            int index = FieldServiceGroups.IndexOf(matched);
            if (index != -1)
            {
                // Swaps the group in place, keeping its position.
                FieldServiceGroups[index] = item;
            }
            else
            {
                FieldServiceGroups.Add(item);
            }
            // Groups received from sharing keep their incoming Timestamp.
            if (!fromSharing)
            {
                // A 14-digit UTC stamp; zero padding makes numeric order equal time order.
                LastUpdatedRecord.FieldServiceGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.FieldServiceGroupsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // Queued with the Created label for both adds and replacements, with the
                    // group's ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.FieldServiceGroup,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The flag is set, then the timer is started, for shared and local calls alike.
            _savingFieldServiceGroups = true;
            StartResetSaveTimer();
            // Only the collection property is re-raised for groups.
            RaisePropertyChanged(nameof(FieldServiceGroups));
        }

        /// <summary>
        /// Stamps and queues each property change on a tracked group, naming the property in
        /// FieldsChanged, then requests a save.
        /// </summary>
        private void FieldServiceGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast is valid as long as only groups receive this handler.
            FieldServiceGroup item = (FieldServiceGroup)sender;
            LastUpdatedRecord.FieldServiceGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.FieldServiceGroupsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.FieldServiceGroup,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // A save is requested for every edit, so a burst of edits calls StartResetSaveTimer
            // once per edit.
            _savingFieldServiceGroups = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveFieldServiceGroup(int id, bool fromSharing = false)
        {
            // If no group has the ID, nothing happens.
            FieldServiceGroup item = FieldServiceGroups.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detaching before the removal means later edits on a removed group are no longer
                // tracked.
                item.PropertyChanged -= _fieldServiceGroupChangedEventHandler;
                FieldServiceGroups.Remove(item);
                // A local removal with sharing on restamps the category and queues a Deleted
                // record. Any other removal skips both.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.FieldServiceGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The group's Name gives the record its readable label, in FieldsChanged
                        // and in DeletedName.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.FieldServiceGroup,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // The save flag is set for removals from sharing as well.
                _savingFieldServiceGroups = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(FieldServiceGroups));
            }
        }

        /// <summary>
        /// Gives the category and all groups a common stamp. No save, timer or queue follows from
        /// this call.
        /// </summary>
        public void UpdateAllFieldServiceGroupsTimestamp()
        {
            LastUpdatedRecord.FieldServiceGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // The ToList copy protects the loop from collection changes.
            foreach (FieldServiceGroup item in FieldServiceGroups.ToList())
            {
                item.Timestamp = LastUpdatedRecord.FieldServiceGroupsTimestamp;
            }
        }

        /// <summary>
        /// Empties the list, stamps 0 and flags a save. Handlers stay on the removed groups, and
        /// nothing is sent to sharing.
        /// </summary>
        public void ClearAllFieldServiceGroups()
        {
            FieldServiceGroups.Clear();
            LastUpdatedRecord.FieldServiceGroupsTimestamp = 0;
            _savingFieldServiceGroups = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int FieldServiceGroupsNextID()
        {
            // Each six-digit draw is checked against every group.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!FieldServiceGroups.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // After 10000 draws that were all taken, an unchecked draw is returned.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region OtherGroups

        /// <summary>
        /// The setter raises only for a new instance, and items inside it are not subscribed here.
        /// </summary>
        public ObservableCollection<OtherGroup> OtherGroups
        {
            get { return _otherGroups; }
            set
            {
                if (_otherGroups != value)
                {
                    _otherGroups = value;
                    RaisePropertyChanged(nameof(OtherGroups));
                }
            }
        }

        /// <summary>
        /// Appends loaded groups without clearing first. The tuple reports success or the error
        /// text, and groups added before an error stay.
        /// </summary>
        public (bool, string) LoadOtherGroups()
        {
            try
            {
                foreach (OtherGroup item in FileReader.LoadOtherGroups(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Attaches the handler held in the field that RemoveOtherGroup detaches.
                    item.PropertyChanged += _otherGroupChangedEventHandler;
                    OtherGroups.Add(item);
                }
                RaisePropertyChanged(nameof(OtherGroups));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The error text is the prefix followed by the exception's ToString.
                return (false, "LoadOtherGroups Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateOtherGroup(OtherGroup item, bool fromSharing = false)
        {
            // Tracks the group passed in, then looks for one with the same int ID to replace.
            item.PropertyChanged += _otherGroupChangedEventHandler;
            OtherGroup matched = OtherGroups.FirstOrDefault(x => x.ID == item.ID);
            // IndexOf receives null when no ID matched and returns -1.
            int index = OtherGroups.IndexOf(matched);
            if (index != -1)
            {
                // Replaces at the same index, so the list order is kept.
                OtherGroups[index] = item;
            }
            else
            {
                OtherGroups.Add(item);
            }
            // Groups received from sharing are not stamped here.
            if (!fromSharing)
            {
                // The category stamp; for example, a time of 23:59:59 ends the number in 235959.
                LastUpdatedRecord.OtherGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.OtherGroupsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // Uses the Created label for both cases, with the ID as text in DataID.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.OtherGroup,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag first, then the timer.
            _savingOtherGroups = true;
            StartResetSaveTimer();
            // Re-raises the collection property.
            RaisePropertyChanged(nameof(OtherGroups));
        }

        /// <summary>
        /// Change handler for tracked other groups: stamp, queue the property name when sharing is
        /// on, then save.
        /// </summary>
        private void OtherGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast assumes the sender is an OtherGroup, which holds because only OtherGroup
            // objects receive this handler.
            OtherGroup item = (OtherGroup)sender;
            LastUpdatedRecord.OtherGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.OtherGroupsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.OtherGroup,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingOtherGroups = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveOtherGroup(int id, bool fromSharing = false)
        {
            // An ID with no match leaves all state unchanged.
            OtherGroup item = OtherGroups.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Unsubscribe first, then remove.
                item.PropertyChanged -= _otherGroupChangedEventHandler;
                OtherGroups.Remove(item);
                // The stamp and the Deleted record happen only for a local removal with sharing
                // on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.OtherGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The group's Name labels the deletion in both text fields.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.OtherGroup,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Saved for shared and local removals alike.
                _savingOtherGroups = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(OtherGroups));
            }
        }

        /// <summary>
        /// One stamp for the category and all other groups, kept in memory only.
        /// </summary>
        public void UpdateAllOtherGroupsTimestamp()
        {
            LastUpdatedRecord.OtherGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // The loop runs over a snapshot of the list.
            foreach (OtherGroup item in OtherGroups.ToList())
            {
                item.Timestamp = LastUpdatedRecord.OtherGroupsTimestamp;
            }
        }

        /// <summary>
        /// Clears the list, resets the stamp to 0 and flags a save, without queueing anything.
        /// </summary>
        public void ClearAllOtherGroups()
        {
            OtherGroups.Clear();
            LastUpdatedRecord.OtherGroupsTimestamp = 0;
            _savingOtherGroups = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int OtherGroupsNextID()
        {
            // Draw loop: six-digit values, each checked against every group.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!OtherGroups.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // The final draw is returned unchecked.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region Families

        /// <summary>
        /// Reference-compared setter; it does not attach handlers to the families in a new
        /// collection.
        /// </summary>
        public ObservableCollection<Family> Families
        {
            get { return _families; }
            set
            {
                if (_families != value)
                {
                    _families = value;
                    RaisePropertyChanged(nameof(Families));
                }
            }
        }

        /// <summary>
        /// Appends families read from the data folder to the current list. Errors are returned as
        /// (false, message), not thrown, and earlier additions remain.
        /// </summary>
        public (bool, string) LoadFamilies()
        {
            try
            {
                foreach (Family item in FileReader.LoadFamilies(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracking each loaded family lets later edits reach FamilyChanged.
                    // RemoveFamily detaches the same field.
                    item.PropertyChanged += _familyChangedEventHandler;
                    Families.Add(item);
                }
                RaisePropertyChanged(nameof(Families));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString, including the stack trace.
                return (false, "LoadFamilies Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateFamily(Family item, bool fromSharing = false)
        {
            // Attaches the handler, then finds the first family with the same int ID.
            item.PropertyChanged += _familyChangedEventHandler;
            Family matched = Families.FirstOrDefault(x => x.ID == item.ID);
            // -1 means no family with that ID exists, so the family is added.
            int index = Families.IndexOf(matched);
            if (index != -1)
            {
                // Replaces in place at the found index.
                Families[index] = item;
            }
            else
            {
                Families.Add(item);
            }
            // Families received from sharing keep their own Timestamp and leave the category stamp
            // as it was.
            if (!fromSharing)
            {
                // Stamp from the current UTC second in yyyyMMddHHmmss form.
                LastUpdatedRecord.FamiliesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.FamiliesTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label covers both adding and replacing, and DataID is the ID as
                    // text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.Family,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The save is flagged whether or not the call came from sharing.
            _savingFamilies = true;
            StartResetSaveTimer();
            // Notifies listeners of the Families property.
            RaisePropertyChanged(nameof(Families));
        }

        /// <summary>
        /// Runs on every property change of a tracked family: restamps the category and the family,
        /// queues the property name when sharing is on, and flags a save.
        /// </summary>
        private void FamilyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is always a Family, because only families receive this handler.
            Family item = (Family)sender;
            LastUpdatedRecord.FamiliesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.FamiliesTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.Family,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Each edit flags a save and calls the timer.
            _savingFamilies = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveFamily(int id, bool fromSharing = false)
        {
            // A missing ID means the method does nothing.
            Family item = Families.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal, so the removed family stops feeding stamps and shared
                // records.
                item.PropertyChanged -= _familyChangedEventHandler;
                Families.Remove(item);
                // Only a local removal with sharing on restamps the category and queues the
                // deletion.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.FamiliesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The family's Name becomes the readable label of the Deleted record.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.Family,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // The save runs for shared removals too.
                _savingFamilies = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(Families));
            }
        }

        /// <summary>
        /// A common stamp for the category and every family; this call sets no save flag.
        /// </summary>
        public void UpdateAllFamiliesTimestamp()
        {
            LastUpdatedRecord.FamiliesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Iterates a copy, so the enumerator stays valid.
            foreach (Family item in Families.ToList())
            {
                item.Timestamp = LastUpdatedRecord.FamiliesTimestamp;
            }
        }

        /// <summary>
        /// Clears the families, stamps 0 and flags a save; no record is queued for sharing.
        /// </summary>
        public void ClearAllFamilies()
        {
            Families.Clear();
            LastUpdatedRecord.FamiliesTimestamp = 0;
            _savingFamilies = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int FamiliesNextID()
        {
            // Six-digit draws, each checked against all families.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!Families.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked draw after 10000 collisions.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region Circuits

        /// <summary>
        /// Circuit IDs are strings. The setter compares collection references, as the other lists
        /// do.
        /// </summary>
        public ObservableCollection<Circuit> Circuits
        {
            get { return _circuits; }
            set
            {
                if (_circuits != value)
                {
                    _circuits = value;
                    RaisePropertyChanged(nameof(Circuits));
                }
            }
        }

        /// <summary>
        /// Appends loaded circuits without clearing. Returns (true, "") or (false, message), and
        /// partial results stay.
        /// </summary>
        public (bool, string) LoadCircuits()
        {
            try
            {
                foreach (Circuit item in FileReader.LoadCircuits(ProgramConstants.MY_DATA_FOLDER))
                {
                    // The handler field attached here is the one RemoveCircuit detaches.
                    item.PropertyChanged += _circuitChangedEventHandler;
                    Circuits.Add(item);
                }
                RaisePropertyChanged(nameof(Circuits));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix followed by the exception's ToString.
                return (false, "LoadCircuits Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateCircuit(Circuit item, bool fromSharing = false)
        {
            // Tracks the circuit, then matches on the string ID with ==, which compares string
            // values ordinally, so "123456" matches only "123456".
            item.PropertyChanged += _circuitChangedEventHandler;
            Circuit matched = Circuits.FirstOrDefault(x => x.ID == item.ID);
            // IndexOf(null) gives -1 when no circuit has the ID.
            int index = Circuits.IndexOf(matched);
            if (index != -1)
            {
                // Replaces in place at the same index.
                Circuits[index] = item;
            }
            else
            {
                Circuits.Add(item);
            }
            // Shared circuits keep their incoming Timestamp.
            if (!fromSharing)
            {
                // 14-digit UTC stamp for the category.
                LastUpdatedRecord.CircuitsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.CircuitsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // DataID takes the string ID as it is, with no conversion. The Created label
                    // is used for adds and replacements.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID,
                        Type = SharedDataTypes.Circuit,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The flag is set, then the timer is started, on every call.
            _savingCircuits = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(Circuits));
            // CircuitsList gets its own notification, because the collection change does not
            // notify that property.
            RaisePropertyChanged(nameof(CircuitsList));
        }

        /// <summary>
        /// Change handler for tracked circuits: stamp, queue the property name with the string ID
        /// when sharing is on, then save.
        /// </summary>
        private void CircuitChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only circuits receive this handler.
            Circuit item = (Circuit)sender;
            LastUpdatedRecord.CircuitsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.CircuitsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID,
                        Type = SharedDataTypes.Circuit,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Each property edit requests a save.
            _savingCircuits = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveCircuit(string id, bool fromSharing = false)
        {
            // The string ID is compared by value. A missing ID makes the call a no-op.
            Circuit item = Circuits.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detach before removal, so a removed circuit no longer reaches CircuitChanged.
                item.PropertyChanged -= _circuitChangedEventHandler;
                Circuits.Remove(item);
                // The stamp and the Deleted record happen only for a local removal while sharing
                // is on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.CircuitsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The circuit's Name is used as the readable label, and DataID is the
                        // string ID unchanged.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID,
                            Type = SharedDataTypes.Circuit,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Saved for shared and local removals alike.
                _savingCircuits = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(Circuits));
                // CircuitsList is re-raised because the membership changed.
                RaisePropertyChanged(nameof(CircuitsList));
            }
        }

        /// <summary>
        /// Gives the category and all circuits one stamp, in memory only.
        /// </summary>
        public void UpdateAllCircuitsTimestamp()
        {
            LastUpdatedRecord.CircuitsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Loops over a ToList copy.
            foreach (Circuit item in Circuits.ToList())
            {
                item.Timestamp = LastUpdatedRecord.CircuitsTimestamp;
            }
        }

        /// <summary>
        /// Clears the circuits, resets the stamp to 0 and flags a save; CircuitsList is not
        /// re-raised here.
        /// </summary>
        public void ClearAllCircuits()
        {
            Circuits.Clear();
            LastUpdatedRecord.CircuitsTimestamp = 0;
            _savingCircuits = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public string CircuitNextID()
        {
            // Each draw is converted to text before the check, because circuit IDs are strings.
            // Six-digit values have no leading zeros, so text and number map one to one.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999).ToString();
                if (!Circuits.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked final draw, returned as text.
            return Random.Next(100000, 999999).ToString();
        }

        #endregion

        #region PublicSpeakerCongregations

        /// <summary>
        /// String-keyed list. The setter raises only when a different instance is assigned.
        /// </summary>
        public ObservableCollection<PublicSpeakerCongregation> PublicSpeakerCongregations
        {
            get { return _publicSpeakerCongregations; }
            set
            {
                if (_publicSpeakerCongregations != value)
                {
                    _publicSpeakerCongregations = value;
                    RaisePropertyChanged(nameof(PublicSpeakerCongregations));
                }
            }
        }

        /// <summary>
        /// Appends loaded entries to the current list. Errors come back in the tuple, and entries
        /// added before them stay.
        /// </summary>
        public (bool, string) LoadPublicSpeakerCongregations()
        {
            try
            {
                foreach (PublicSpeakerCongregation item in FileReader.LoadPublicSpeakerCongregations(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Attaches the field-held handler that RemovePublicSpeakerCongregation
                    // removes.
                    item.PropertyChanged += _publicSpeakerCongregationChangedEventHandler;
                    PublicSpeakerCongregations.Add(item);
                }
                RaisePropertyChanged(nameof(PublicSpeakerCongregations));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix followed by the exception's ToString.
                return (false, "LoadPublicSpeakerCongregations Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdatePublicSpeakerCongregation(PublicSpeakerCongregation item, bool fromSharing = false)
        {
            // Tracks the entry, then finds the first one whose string ID equals the incoming ID.
            item.PropertyChanged += _publicSpeakerCongregationChangedEventHandler;
            PublicSpeakerCongregation matched = PublicSpeakerCongregations.FirstOrDefault(x => x.ID == item.ID);
            // No match gives -1, which leads to Add.
            int index = PublicSpeakerCongregations.IndexOf(matched);
            if (index != -1)
            {
                // In-place replacement keeps the position.
                PublicSpeakerCongregations[index] = item;
            }
            else
            {
                PublicSpeakerCongregations.Add(item);
            }
            // Entries received from sharing are not restamped.
            if (!fromSharing)
            {
                // UTC yyyyMMddHHmmss stamp as a long.
                LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.PublicSpeakerCongregationsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // DataID is the string ID as it is. Adds and replacements share the Created
                    // label.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID,
                        Type = SharedDataTypes.PublicSpeakerCongregation,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag, then timer, for every call.
            _savingPublicSpeakerCongregations = true;
            StartResetSaveTimer();
            // Only the collection property is re-raised.
            RaisePropertyChanged(nameof(PublicSpeakerCongregations));
        }

        /// <summary>
        /// Handles property edits on tracked entries: stamp, queue when sharing is on, save.
        /// </summary>
        private void PublicSpeakerCongregationChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because this handler is attached only to these entries.
            PublicSpeakerCongregation item = (PublicSpeakerCongregation)sender;
            LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.PublicSpeakerCongregationsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID,
                        Type = SharedDataTypes.PublicSpeakerCongregation,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingPublicSpeakerCongregations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemovePublicSpeakerCongregation(string id, bool fromSharing = false)
        {
            // By-value string lookup; a missing ID changes nothing.
            PublicSpeakerCongregation item = PublicSpeakerCongregations.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached first, so later edits on the removed entry are ignored.
                item.PropertyChanged -= _publicSpeakerCongregationChangedEventHandler;
                PublicSpeakerCongregations.Remove(item);
                // The category stamp and the Deleted record come only from a local removal with
                // sharing on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The entry's Name labels the deletion.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID,
                            Type = SharedDataTypes.PublicSpeakerCongregation,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // The save flag is set for shared removals as well.
                _savingPublicSpeakerCongregations = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(PublicSpeakerCongregations));
            }
        }

        /// <summary>
        /// Common stamp for the category and all entries, with no save or queue following.
        /// </summary>
        public void UpdateAllPublicSpeakerCongregationsTimestamp()
        {
            LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Snapshot loop.
            foreach (PublicSpeakerCongregation item in PublicSpeakerCongregations.ToList())
            {
                item.Timestamp = LastUpdatedRecord.PublicSpeakerCongregationsTimestamp;
            }
        }

        /// <summary>
        /// Clears the entries, stamps 0 and flags a save.
        /// </summary>
        public void ClearAllPublicSpeakerCongregations()
        {
            PublicSpeakerCongregations.Clear();
            LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = 0;
            _savingPublicSpeakerCongregations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public string PublicSpeakerCongregationNextID()
        {
            // String form of each six-digit draw, checked against every entry.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999).ToString();
                if (!PublicSpeakerCongregations.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Final unchecked draw, as text.
            return Random.Next(100000, 999999).ToString();
        }

        #endregion

        #region TerritoryAreas

        /// <summary>
        /// Reference-compared setter; items in a new collection are not subscribed.
        /// </summary>
        public ObservableCollection<TerritoryArea> TerritoryAreas
        {
            get { return _territoryAreas; }
            set
            {
                if (_territoryAreas != value)
                {
                    _territoryAreas = value;
                    RaisePropertyChanged(nameof(TerritoryAreas));
                }
            }
        }

        /// <summary>
        /// Appends areas from the data folder; the list is not cleared first. Failures come back in
        /// the tuple.
        /// </summary>
        public (bool, string) LoadTerritoryAreas()
        {
            try
            {
                foreach (TerritoryArea item in FileReader.LoadTerritoryAreas(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each area through the field that RemoveTerritoryArea detaches.
                    item.PropertyChanged += _territoryAreaChangedEventHandler;
                    TerritoryAreas.Add(item);
                }
                RaisePropertyChanged(nameof(TerritoryAreas));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadTerritoryAreas Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateTerritoryArea(TerritoryArea item, bool fromSharing = false)
        {
            // Tracks the area, then finds the first one with the same int ID.
            item.PropertyChanged += _territoryAreaChangedEventHandler;
            TerritoryArea matched = TerritoryAreas.FirstOrDefault(x => x.ID == item.ID);
            // -1 when no area matches.
            int index = TerritoryAreas.IndexOf(matched);
            if (index != -1)
            {
                // Replaced at the same index.
                TerritoryAreas[index] = item;
            }
            else
            {
                TerritoryAreas.Add(item);
            }
            // Areas from sharing keep their Timestamp.
            if (!fromSharing)
            {
                // Category stamp from the UTC second.
                LastUpdatedRecord.TerritoryAreasTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.TerritoryAreasTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label is used for both cases; DataID is the ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.TerritoryArea,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag before timer.
            _savingTerritoryAreas = true;
            StartResetSaveTimer();
            // Re-raises the collection property.
            RaisePropertyChanged(nameof(TerritoryAreas));
        }

        /// <summary>
        /// Property edits on tracked areas restamp the category and the area, queue the property
        /// name when sharing is on, and request a save.
        /// </summary>
        private void TerritoryAreaChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only areas receive this handler, so the cast holds.
            TerritoryArea item = (TerritoryArea)sender;
            LastUpdatedRecord.TerritoryAreasTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.TerritoryAreasTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.TerritoryArea,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Save requested after each edit.
            _savingTerritoryAreas = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveTerritoryArea(int id, bool fromSharing = false)
        {
            // No area with the ID means nothing happens.
            TerritoryArea item = TerritoryAreas.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Unsubscribe, then remove.
                item.PropertyChanged -= _territoryAreaChangedEventHandler;
                TerritoryAreas.Remove(item);
                // Only a local removal with sharing on stamps the category and queues the
                // deletion.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.TerritoryAreasTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The area's Name labels the Deleted record.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.TerritoryArea,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Saved for both shared and local removals.
                _savingTerritoryAreas = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(TerritoryAreas));
            }
        }

        /// <summary>
        /// One stamp for the category and all areas; nothing is saved or queued by this call.
        /// </summary>
        public void UpdateAllTerritoryAreasTimestamp()
        {
            LastUpdatedRecord.TerritoryAreasTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Iterates a copy of the list.
            foreach (TerritoryArea item in TerritoryAreas.ToList())
            {
                item.Timestamp = LastUpdatedRecord.TerritoryAreasTimestamp;
            }
        }

        /// <summary>
        /// Clears the areas, stamps 0 and flags a save.
        /// </summary>
        public void ClearAllTerritoryAreas()
        {
            TerritoryAreas.Clear();
            LastUpdatedRecord.TerritoryAreasTimestamp = 0;
            _savingTerritoryAreas = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int TerritoryAreasNextID()
        {
            // Six-digit draws checked against all areas.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!TerritoryAreas.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked fallback draw.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region TerritoryTypes

        /// <summary>
        /// The setter raises only for a new instance and subscribes nothing.
        /// </summary>
        public ObservableCollection<TerritoryType> TerritoryTypes
        {
            get { return _territoryTypes; }
            set
            {
                if (_territoryTypes != value)
                {
                    _territoryTypes = value;
                    RaisePropertyChanged(nameof(TerritoryTypes));
                }
            }
        }

        /// <summary>
        /// Appends types loaded from the data folder. Errors are returned, not thrown, and earlier
        /// items stay.
        /// </summary>
        public (bool, string) LoadTerritoryTypes()
        {
            try
            {
                foreach (TerritoryType item in FileReader.LoadTerritoryTypes(ProgramConstants.MY_DATA_FOLDER))
                {
                    // The handler field attached here is detached again in RemoveTerritoryType.
                    item.PropertyChanged += _territoryTypeChangedEventHandler;
                    TerritoryTypes.Add(item);
                }
                RaisePropertyChanged(nameof(TerritoryTypes));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix followed by the exception's ToString.
                return (false, "LoadTerritoryTypes Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateTerritoryType(TerritoryType item, bool fromSharing = false)
        {
            // Tracks the type, then matches the first one with the same int ID.
            item.PropertyChanged += _territoryTypeChangedEventHandler;
            TerritoryType matched = TerritoryTypes.FirstOrDefault(x => x.ID == item.ID);
            // No match leads to -1 and to Add.
            int index = TerritoryTypes.IndexOf(matched);
            if (index != -1)
            {
                // Swapped in place.
                TerritoryTypes[index] = item;
            }
            else
            {
                TerritoryTypes.Add(item);
            }
            // Shared types keep their incoming Timestamp.
            if (!fromSharing)
            {
                // 14-digit UTC stamp.
                LastUpdatedRecord.TerritoryTypesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.TerritoryTypesTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // Created label for adds and replacements; ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.TerritoryType,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag, then timer.
            _savingTerritoryTypes = true;
            StartResetSaveTimer();
            // Collection property re-raised.
            RaisePropertyChanged(nameof(TerritoryTypes));
        }

        /// <summary>
        /// Edits on tracked types are stamped, queued when sharing is on, and saved.
        /// </summary>
        private void TerritoryTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is a TerritoryType, because only those objects receive this handler.
            TerritoryType item = (TerritoryType)sender;
            LastUpdatedRecord.TerritoryTypesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.TerritoryTypesTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.TerritoryType,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingTerritoryTypes = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveTerritoryType(int id, bool fromSharing = false)
        {
            // A missing ID is ignored.
            TerritoryType item = TerritoryTypes.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal.
                item.PropertyChanged -= _territoryTypeChangedEventHandler;
                TerritoryTypes.Remove(item);
                // The stamp and the deletion record happen only for a local removal with sharing
                // on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.TerritoryTypesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The type's Name labels the deletion.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.TerritoryType,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Shared removals are saved too.
                _savingTerritoryTypes = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(TerritoryTypes));
            }
        }

        /// <summary>
        /// Common stamp for the category and all types, in memory only.
        /// </summary>
        public void UpdateAllTerritoryTypesTimestamp()
        {
            LastUpdatedRecord.TerritoryTypesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Loops over a snapshot.
            foreach (TerritoryType item in TerritoryTypes.ToList())
            {
                item.Timestamp = LastUpdatedRecord.TerritoryTypesTimestamp;
            }
        }

        /// <summary>
        /// Clears the list, stamps 0 and flags a save.
        /// </summary>
        public void ClearAllTerritoryTypes()
        {
            TerritoryTypes.Clear();
            LastUpdatedRecord.TerritoryTypesTimestamp = 0;
            _savingTerritoryTypes = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int TerritoryTypesNextID()
        {
            // Each six-digit draw is checked against all types.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!TerritoryTypes.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked final draw.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region Territories

        /// <summary>
        /// Reference-compared setter with no handler attachment.
        /// </summary>
        public ObservableCollection<Territory> Territories
        {
            get { return _territories; }
            set
            {
                if (_territories != value)
                {
                    _territories = value;
                    RaisePropertyChanged(nameof(Territories));
                }
            }
        }

        /// <summary>
        /// Appends territories loaded from the data folder to the current list. Failures come back
        /// as (false, message), and partial loads remain.
        /// </summary>
        public (bool, string) LoadTerritories()
        {
            try
            {
                foreach (Territory item in FileReader.LoadTerritories(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded territory through the field that RemoveTerritory
                    // detaches.
                    item.PropertyChanged += _territoryChangedEventHandler;
                    Territories.Add(item);
                }
                RaisePropertyChanged(nameof(Territories));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadTerritories Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateTerritory(Territory item, bool fromSharing = false)
        {
            // Tracks the territory, then finds the first one with the same int ID.
            item.PropertyChanged += _territoryChangedEventHandler;
            Territory matched = Territories.FirstOrDefault(x => x.ID == item.ID);
            // -1 when there is no match, so the territory is added.
            int index = Territories.IndexOf(matched);
            if (index != -1)
            {
                // Replaced in place at the same index.
                Territories[index] = item;
            }
            else
            {
                Territories.Add(item);
            }
            // Territories from sharing keep their Timestamp.
            if (!fromSharing)
            {
                // UTC stamp in yyyyMMddHHmmss form.
                LastUpdatedRecord.TerritoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.TerritoriesTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label covers both cases; DataID is the ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.Territory,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The flag is set before the timer starts.
            _savingTerritories = true;
            StartResetSaveTimer();
            // Only the collection property is re-raised.
            RaisePropertyChanged(nameof(Territories));
        }

        /// <summary>
        /// Every property edit on a tracked territory restamps the category and the territory,
        /// queues the property name when sharing is on, and flags a save.
        /// </summary>
        private void TerritoryChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only territories receive this handler.
            Territory item = (Territory)sender;
            LastUpdatedRecord.TerritoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.TerritoriesTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.Territory,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Each edit requests a save.
            _savingTerritories = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveTerritory(int id, bool fromSharing = false)
        {
            // A missing ID makes this call a no-op.
            Territory item = Territories.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal, so the territory stops triggering stamps and records.
                item.PropertyChanged -= _territoryChangedEventHandler;
                Territories.Remove(item);
                // Only a local removal with sharing on restamps the category and queues a
                // deletion.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.TerritoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The deletion is labelled with the territory's Number as text, not with a
                        // name.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.Territory,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Number.ToString(),
                            DeletedName = item.Number.ToString(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Shared removals are saved as well.
                _savingTerritories = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(Territories));
            }
        }

        /// <summary>
        /// One stamp for the category and every territory, without a save request.
        /// </summary>
        public void UpdateAllTerritoriesTimestamp()
        {
            LastUpdatedRecord.TerritoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Snapshot loop.
            foreach (Territory item in Territories.ToList())
            {
                item.Timestamp = LastUpdatedRecord.TerritoriesTimestamp;
            }
        }

        /// <summary>
        /// Clears the territories, stamps 0 and flags a save; nothing goes to sharing.
        /// </summary>
        public void ClearAllTerritories()
        {
            Territories.Clear();
            LastUpdatedRecord.TerritoriesTimestamp = 0;
            _savingTerritories = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int TerritoriesNextID()
        {
            // Six-digit draws, each checked against all territories.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!Territories.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked draw after 10000 tries.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region TerritoryAssignments

        /// <summary>
        /// Reference-compared setter; a new collection's items are not subscribed.
        /// </summary>
        public ObservableCollection<TerritoryAssignment> TerritoryAssignments
        {
            get { return _territoryAssignments; }
            set
            {
                if (_territoryAssignments != value)
                {
                    _territoryAssignments = value;
                    RaisePropertyChanged(nameof(TerritoryAssignments));
                }
            }
        }

        /// <summary>
        /// Appends assignments from the data folder. Errors come back in the tuple, and earlier
        /// items stay.
        /// </summary>
        public (bool, string) LoadTerritoryAssignments()
        {
            try
            {
                foreach (TerritoryAssignment item in FileReader.LoadTerritoryAssignments(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded assignment through the field that
                    // RemoveTerritoryAssignment detaches.
                    item.PropertyChanged += _territoryAssignmentChangedEventHandler;
                    TerritoryAssignments.Add(item);
                }
                RaisePropertyChanged(nameof(TerritoryAssignments));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadTerritoryAssignments Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateTerritoryAssignment(TerritoryAssignment item, bool fromSharing = false)
        {
            // Tracks the assignment, then matches the first one with the same int ID.
            item.PropertyChanged += _territoryAssignmentChangedEventHandler;
            TerritoryAssignment matched = TerritoryAssignments.FirstOrDefault(x => x.ID == item.ID);
            // IndexOf(null) gives -1 when no assignment has the ID.
            int index = TerritoryAssignments.IndexOf(matched);
            if (index != -1)
            {
                // In-place replacement at the found index.
                TerritoryAssignments[index] = item;
            }
            else
            {
                TerritoryAssignments.Add(item);
            }
            // Assignments from sharing keep their Timestamp.
            if (!fromSharing)
            {
                // 14-digit UTC category stamp.
                LastUpdatedRecord.TerritoryAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.TerritoryAssignmentsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label for both cases, with the ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.TerritoryAssignment,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag first, then timer.
            _savingTerritoryAssignments = true;
            StartResetSaveTimer();
            // Re-raises the collection property.
            RaisePropertyChanged(nameof(TerritoryAssignments));
        }

        /// <summary>
        /// Stamps, queues and saves on every property change of a tracked assignment.
        /// </summary>
        private void TerritoryAssignmentChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only assignments receive this handler.
            TerritoryAssignment item = (TerritoryAssignment)sender;
            LastUpdatedRecord.TerritoryAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.TerritoryAssignmentsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.TerritoryAssignment,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Each edit requests a save.
            _savingTerritoryAssignments = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveTerritoryAssignment(int id, bool fromSharing = false)
        {
            // A missing ID changes nothing.
            TerritoryAssignment item = TerritoryAssignments.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal.
                item.PropertyChanged -= _territoryAssignmentChangedEventHandler;
                TerritoryAssignments.Remove(item);
                // The stamp and the deletion record happen only for a local removal with sharing
                // on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.TerritoryAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The assignment's own ID, as text, is used both as the key and as the
                        // readable label.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.TerritoryAssignment,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.ID.ToString(),
                            DeletedName = item.ID.ToString(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Shared removals are saved too.
                _savingTerritoryAssignments = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(TerritoryAssignments));
            }
        }

        /// <summary>
        /// A common stamp for the category and all assignments, in memory only.
        /// </summary>
        public void UpdateAllTerritoryAssignmentsTimestamp()
        {
            LastUpdatedRecord.TerritoryAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Iterates a copy of the list.
            foreach (TerritoryAssignment item in TerritoryAssignments.ToList())
            {
                item.Timestamp = LastUpdatedRecord.TerritoryAssignmentsTimestamp;
            }
        }

        /// <summary>
        /// Clears the assignments, stamps 0 and flags a save.
        /// </summary>
        public void ClearAllTerritoryAssignments()
        {
            TerritoryAssignments.Clear();
            LastUpdatedRecord.TerritoryAssignmentsTimestamp = 0;
            _savingTerritoryAssignments = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int TerritoryAssignmentsNextID()
        {
            // Each six-digit draw is checked against every assignment.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!TerritoryAssignments.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // The final draw is returned unchecked.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region LiteratureItems

        /// <summary>
        /// Reference-compared setter; it subscribes no items.
        /// </summary>
        public ObservableCollection<LiteratureItem> LiteratureItems
        {
            get { return _literatureItems; }
            set
            {
                if (_literatureItems != value)
                {
                    _literatureItems = value;
                    RaisePropertyChanged(nameof(LiteratureItems));
                }
            }
        }

        /// <summary>
        /// Appends items read from the data folder beside the items already in the list, which may
        /// include built-in ones. Errors are returned in the tuple.
        /// </summary>
        public (bool, string) LoadLiteratureItems()
        {
            try
            {
                foreach (LiteratureItem item in FileReader.LoadLiteratureItems(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded item through the field that RemoveLiteratureItem
                    // detaches.
                    item.PropertyChanged += _literatureItemChangedEventHandler;
                    LiteratureItems.Add(item);
                }
                RaisePropertyChanged(nameof(LiteratureItems));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadLiteratureItems Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateLiteratureItem(LiteratureItem item, bool fromSharing = false)
        {
            // Tracks the item, then looks for the first one with the same int ID, built-in or not.
            item.PropertyChanged += _literatureItemChangedEventHandler;
            LiteratureItem matched = LiteratureItems.FirstOrDefault(x => x.ID == item.ID);
            // -1 when no item has the ID, which leads to Add.
            int index = LiteratureItems.IndexOf(matched);
            if (index != -1)
            {
                // Replaced in place.
                LiteratureItems[index] = item;
            }
            else
            {
                LiteratureItems.Add(item);
            }
            // Items received from sharing keep their Timestamp.
            if (!fromSharing)
            {
                // UTC yyyyMMddHHmmss stamp.
                LastUpdatedRecord.LiteratureItemsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.LiteratureItemsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label for adds and replacements alike.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.LiteratureItem,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag before timer.
            _savingLiteratureItems = true;
            StartResetSaveTimer();
            // Collection property re-raised.
            RaisePropertyChanged(nameof(LiteratureItems));
        }

        /// <summary>
        /// Property edits on tracked items are stamped, queued when sharing is on, and saved.
        /// </summary>
        private void LiteratureItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only literature items receive this handler.
            LiteratureItem item = (LiteratureItem)sender;
            LastUpdatedRecord.LiteratureItemsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.LiteratureItemsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.LiteratureItem,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingLiteratureItems = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveLiteratureItem(int id, bool fromSharing = false)
        {
            // A missing ID is ignored. The lookup does not check whether the item is built-in.
            LiteratureItem item = LiteratureItems.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal.
                item.PropertyChanged -= _literatureItemChangedEventHandler;
                LiteratureItems.Remove(item);
                // The stamp and the deletion record happen only for a local removal with sharing
                // on.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.LiteratureItemsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The item's Title labels the Deleted record.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.LiteratureItem,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Title,
                            DeletedName = item.Title,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Saved for shared and local removals.
                _savingLiteratureItems = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(LiteratureItems));
            }
        }

        /// <summary>
        /// One stamp for the category and all items, built-in ones included, with no save request.
        /// </summary>
        public void UpdateAllLiteratureItemsTimestamp()
        {
            LastUpdatedRecord.LiteratureItemsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Loops over a snapshot.
            foreach (LiteratureItem item in LiteratureItems.ToList())
            {
                item.Timestamp = LastUpdatedRecord.LiteratureItemsTimestamp;
            }
        }

        /// <summary>
        /// Clears the congregation's own items; the built-in list stays, since the data files
        /// hold only the congregation's own.
        /// </summary>
        public void ClearAllLiteratureItems()
        {
            // The Where(...).ToList() builds the removal list first, because removing items from
            // an ObservableCollection while enumerating it throws InvalidOperationException. For
            // example, a list of three built-in items and two others ends with the three built-in
            // ones.
            foreach (LiteratureItem item in LiteratureItems.Where(x => !x.Inbuilt).ToList())
            {
                LiteratureItems.Remove(item);
            }
            // The category stamp goes to 0 even though built-in items remain in the list.
            LastUpdatedRecord.LiteratureItemsTimestamp = 0;
            _savingLiteratureItems = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int LiteratureItemsNextID()
        {
            // Six-digit draws checked against every item, built-in items included.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!LiteratureItems.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked fallback draw.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region LiteratureRequests

        /// <summary>
        /// Reference-compared setter with no item subscription.
        /// </summary>
        public ObservableCollection<LiteratureRequest> LiteratureRequests
        {
            get { return _literatureRequests; }
            set
            {
                if (_literatureRequests != value)
                {
                    _literatureRequests = value;
                    RaisePropertyChanged(nameof(LiteratureRequests));
                }
            }
        }

        /// <summary>
        /// Appends requests from the data folder. Errors are returned in the tuple, and partial
        /// loads stay.
        /// </summary>
        public (bool, string) LoadLiteratureRequests()
        {
            try
            {
                foreach (LiteratureRequest item in FileReader.LoadLiteratureRequests(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded request through the field that RemoveLiteratureRequest
                    // detaches.
                    item.PropertyChanged += _literatureRequestChangedEventHandler;
                    LiteratureRequests.Add(item);
                }
                RaisePropertyChanged(nameof(LiteratureRequests));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadLiteratureRequests Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateLiteratureRequest(LiteratureRequest item, bool fromSharing = false)
        {
            // Tracks the request, then finds the first one with the same int ID.
            item.PropertyChanged += _literatureRequestChangedEventHandler;
            LiteratureRequest matched = LiteratureRequests.FirstOrDefault(x => x.ID == item.ID);
            // -1 when no request matches, so it is added.
            int index = LiteratureRequests.IndexOf(matched);
            if (index != -1)
            {
                // Replaced at the same index.
                LiteratureRequests[index] = item;
            }
            else
            {
                LiteratureRequests.Add(item);
            }
            // Requests from sharing keep their Timestamp.
            if (!fromSharing)
            {
                // 14-digit UTC stamp.
                LastUpdatedRecord.LiteratureRequestsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.LiteratureRequestsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label for both cases, with the ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.LiteratureRequest,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // The flag is set, then the timer is started.
            _savingLiteratureRequests = true;
            StartResetSaveTimer();
            // Re-raises the collection property.
            RaisePropertyChanged(nameof(LiteratureRequests));
        }

        /// <summary>
        /// Each property edit on a tracked request is stamped, queued when sharing is on, and
        /// saved.
        /// </summary>
        private void LiteratureRequestChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only requests receive this handler.
            LiteratureRequest item = (LiteratureRequest)sender;
            LastUpdatedRecord.LiteratureRequestsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.LiteratureRequestsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.LiteratureRequest,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingLiteratureRequests = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveLiteratureRequest(int id, bool fromSharing = false)
        {
            // A missing ID leaves everything unchanged.
            LiteratureRequest item = LiteratureRequests.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal.
                item.PropertyChanged -= _literatureRequestChangedEventHandler;
                LiteratureRequests.Remove(item);
                // Only a local removal with sharing on stamps the category and queues the
                // deletion.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.LiteratureRequestsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The label is the request's date as yyyy-MM-dd, ten characters with
                        // hyphens, independent of the user's date settings.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.LiteratureRequest,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Date.ToString("yyyy-MM-dd"),
                            DeletedName = item.Date.ToString("yyyy-MM-dd"),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Shared removals are saved as well.
                _savingLiteratureRequests = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(LiteratureRequests));
            }
        }

        /// <summary>
        /// One stamp for the category and all requests; nothing is saved by this call.
        /// </summary>
        public void UpdateAllLiteratureRequestsTimestamp()
        {
            LastUpdatedRecord.LiteratureRequestsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Iterates a copy.
            foreach (LiteratureRequest item in LiteratureRequests.ToList())
            {
                item.Timestamp = LastUpdatedRecord.LiteratureRequestsTimestamp;
            }
        }

        /// <summary>
        /// Clears the requests, stamps 0 and flags a save.
        /// </summary>
        public void ClearAllLiteratureRequests()
        {
            LiteratureRequests.Clear();
            LastUpdatedRecord.LiteratureRequestsTimestamp = 0;
            _savingLiteratureRequests = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int LiteratureRequestsNextID()
        {
            // Each six-digit draw is checked against all requests.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!LiteratureRequests.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked final draw.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region Duties

        /// <summary>
        /// Reference-compared setter; the duties in a new collection are not subscribed.
        /// </summary>
        public ObservableCollection<Duty> Duties
        {
            get { return _duties; }
            set
            {
                if (_duties != value)
                {
                    _duties = value;
                    RaisePropertyChanged(nameof(Duties));
                }
            }
        }

        /// <summary>
        /// Appends duties read from the data folder. Errors are returned as (false, message), and
        /// earlier items stay.
        /// </summary>
        public (bool, string) LoadDuties()
        {
            try
            {
                foreach (Duty item in FileReader.LoadDuties(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded duty through _dutiesChangedEventHandler, the field
                    // RemoveDuty detaches.
                    item.PropertyChanged += _dutiesChangedEventHandler;
                    Duties.Add(item);
                }
                RaisePropertyChanged(nameof(Duties));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadDuties Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateDuty(Duty item, bool fromSharing = false)
        {
            // Tracks the duty, then finds the first one with the same int ID. The duty's ID is
            // used for matching, although its shared key below is a date.
            item.PropertyChanged += _dutiesChangedEventHandler;
            Duty matched = Duties.FirstOrDefault(x => x.ID == item.ID);
            // -1 when no duty matches, which leads to Add.
            int index = Duties.IndexOf(matched);
            if (index != -1)
            {
                // Replaced in place at the same index.
                Duties[index] = item;
            }
            else
            {
                Duties.Add(item);
            }
            // Duties from sharing keep their Timestamp and queue neither a shared record nor app
            // data.
            if (!fromSharing)
            {
                // UTC yyyyMMddHHmmss category stamp.
                LastUpdatedRecord.DutiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.DutiesTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // DataID is not the duty's ID. It is the date that GetNextWeekday returns for
                    // the duty's date and Monday, formatted yyyyMMdd, so duties whose dates lead
                    // to the same Monday carry the same DataID.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = HelperMethods.GetNextWeekday(item.Date, DayOfWeek.Monday).ToString("yyyyMMdd"),
                        Type = SharedDataTypes.Duty,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
                // App data is queued for every local add or replace, whether or not sharing is on;
                // AddDutyAppData itself checks AppEnabled.
                AddDutyAppData(item, false);
            }
            // Flag before timer, for shared and local calls alike.
            _savingDuties = true;
            StartResetSaveTimer();
            // Only the collection property is re-raised.
            RaisePropertyChanged(nameof(Duties));
        }

        /// <summary>
        /// Stamps, queues and saves on each property edit of a tracked duty, using the same
        /// Monday-based date key as AddUpdateDuty. It queues no app data; only AddUpdateDuty and
        /// RemoveDuty do.
        /// </summary>
        private void DutyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because only duties receive this handler.
            Duty item = (Duty)sender;
            LastUpdatedRecord.DutiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.DutiesTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    // The key is derived from item.Date when the edit happens, so an edit that
                    // changes Date is queued under the key for the new date.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = HelperMethods.GetNextWeekday(item.Date, DayOfWeek.Monday).ToString("yyyyMMdd"),
                        Type = SharedDataTypes.Duty,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingDuties = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveDuty(int id, bool fromSharing = false)
        {
            // A missing ID makes the call a no-op.
            Duty item = Duties.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal.
                item.PropertyChanged -= _dutiesChangedEventHandler;
                Duties.Remove(item);
                // Only a local removal with sharing on restamps the category and queues a Deleted
                // record.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.DutiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The label joins GetDutyName(item.Type) with the duty's date as
                        // yyyy-MM-dd, so it reads as the duty name, a space and a ten-character
                        // date. The key is the same Monday-based date used for changes.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = HelperMethods.GetNextWeekday(item.Date, DayOfWeek.Monday).ToString("yyyyMMdd"),
                            Type = SharedDataTypes.Duty,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + GetDutyName(item.Type) + " " + item.Date.ToString("yyyy-MM-dd"),
                            DeletedName = GetDutyName(item.Type) + " " + item.Date.ToString("yyyy-MM-dd"),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // The app removal is queued for any local removal, independent of sharing.
                // Removals from sharing queue none.
                if (!fromSharing)
                {
                    AddDutyAppData(item, true);
                }
                // Shared removals are saved too.
                _savingDuties = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(Duties));
            }
        }

        /// <summary>
        /// Queues a duty for the app: a person's under PersonID, a field service or other group's
        /// under GroupID. Duties of any other kind are not sent.
        /// </summary>
        private void AddDutyAppData(Duty item, bool removed)
        {
            // Nothing is queued unless the congregation has the app enabled.
            if (Congregation.AppEnabled)
            {
                // The description joins the duty name in the congregation's language, " - ", and
                // the date in the user's short date format. Sharing records instead use
                // GetDutyName and yyyy-MM-dd.
                string description = GetDutyNameCongregationLanguage(item.Type) + " - " + item.Date.ToString(Settings.ShortDateFormat);
                // A person's duty maps a removal to the Remove action and anything else to Change,
                // with UserID as the PersonID.
                if (item.AssignTo == DutyAssignedToTypes.Person)
                {
                    AddAppData(new AppData()
                    {
                        Type = AppDataTypes.Duty,
                        Action = removed ? AppDataActions.Remove : AppDataActions.Change,
                        DataID = item.ID,
                        PersonID = item.UserID,
                        Description = description
                    });
                }
                else if (item.AssignTo == DutyAssignedToTypes.FieldServiceGroup || item.AssignTo == DutyAssignedToTypes.OtherGroup)
                {
                    // Both kinds of group use the GroupDuty action for adds and removals, so a
                    // removal shows only through the Removed prefix in the description. UserID is
                    // used as the GroupID, and the AppData type tells which kind of group it is.
                    AddAppData(new AppData()
                    {
                        Type = item.AssignTo == DutyAssignedToTypes.FieldServiceGroup ? AppDataTypes.FieldServiceGroup : AppDataTypes.OtherGroup,
                        Action = AppDataActions.GroupDuty,
                        DataID = item.ID,
                        GroupID = item.UserID,
                        Description = (removed ? CongregationLanguageUI.Removed + ": " : "") + description
                    });
                }
            }
        }

        /// <summary>
        /// One stamp for the category and every duty, with no save, shared record or app data.
        /// </summary>
        public void UpdateAllDutiesTimestamp()
        {
            LastUpdatedRecord.DutiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Loops over a snapshot.
            foreach (Duty item in Duties.ToList())
            {
                item.Timestamp = LastUpdatedRecord.DutiesTimestamp;
            }
        }

        /// <summary>
        /// Clears the duties, stamps 0 and flags a save. No shared record or app data is queued.
        /// </summary>
        public void ClearAllDuties()
        {
            Duties.Clear();
            LastUpdatedRecord.DutiesTimestamp = 0;
            _savingDuties = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int DutyNextID()
        {
            // Six-digit draws, each checked against all duties.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!Duties.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked final draw.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region FieldServiceLocations

        /// <summary>
        /// Reference-compared setter with no item subscription.
        /// </summary>
        public ObservableCollection<FieldServiceLocation> FieldServiceLocations
        {
            get { return _fieldServiceLocations; }
            set
            {
                if (_fieldServiceLocations != value)
                {
                    _fieldServiceLocations = value;
                    RaisePropertyChanged(nameof(FieldServiceLocations));
                }
            }
        }

        /// <summary>
        /// Appends locations from the data folder. Failures come back in the tuple, and partial
        /// loads remain.
        /// </summary>
        public (bool, string) LoadFieldServiceLocations()
        {
            try
            {
                foreach (FieldServiceLocation item in FileReader.LoadFieldServiceLocations(ProgramConstants.MY_DATA_FOLDER))
                {
                    // Tracks each loaded location through the handler field.
                    item.PropertyChanged += _fieldServiceLocationChangedEventHandler;
                    FieldServiceLocations.Add(item);
                }
                RaisePropertyChanged(nameof(FieldServiceLocations));
                return (true, "");
            }
            catch (Exception ex)
            {
                // The prefix plus the exception's ToString.
                return (false, "LoadFieldServiceLocations Error: " + ex);
            }
        }

        /// <summary>
        /// Replaces the item with the same key, or adds it. Changes that come from sharing are
        /// neither stamped nor sent out again.
        /// </summary>
        public void AddUpdateFieldServiceLocation(FieldServiceLocation item, bool fromSharing = false)
        {
            // Tracks the location, then finds the first one with the same int ID.
            item.PropertyChanged += _fieldServiceLocationChangedEventHandler;
            FieldServiceLocation matched = FieldServiceLocations.FirstOrDefault(x => x.ID == item.ID);
            // -1 when there is no match, so the location is added.
            int index = FieldServiceLocations.IndexOf(matched);
            if (index != -1)
            {
                // Replaced in place.
                FieldServiceLocations[index] = item;
            }
            else
            {
                FieldServiceLocations.Add(item);
            }
            // Locations received from sharing keep their Timestamp.
            if (!fromSharing)
            {
                // 14-digit UTC stamp.
                LastUpdatedRecord.FieldServiceLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                item.Timestamp = LastUpdatedRecord.FieldServiceLocationsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // The Created label for adds and replacements, with the ID as text.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.FieldServiceLocation,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }
            // Flag, then timer.
            _savingFieldServiceLocations = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(FieldServiceLocations));
            // FieldServiceLocationsList is re-raised as well, because the collection change does
            // not notify that property.
            RaisePropertyChanged(nameof(FieldServiceLocationsList));
        }

        #endregion

        #region CongregationEvents

        /// <summary>
        /// Handles property edits on tracked events: stamps the category and the event, queues the
        /// property name when sharing is on, and flags a save.
        /// </summary>
        private void CongregationEventChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds as long as only CongregationEvent objects receive this handler.
            CongregationEvent item = (CongregationEvent)sender;
            LastUpdatedRecord.CongregationEventsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            item.Timestamp = LastUpdatedRecord.CongregationEventsTimestamp;
            if (Congregation.CongregationSharingEnabled)
            {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = item.ID.ToString(),
                        Type = SharedDataTypes.CongregationEvent,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = e.PropertyName,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
            }
            // Every edit requests a save.
            _savingCongregationEvents = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveCongregationEvent(int id, bool fromSharing = false)
        {
            // A missing ID leaves all state unchanged.
            CongregationEvent item = CongregationEvents.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal, so the removed event stops reaching
                // CongregationEventChanged.
                item.PropertyChanged -= _congregationEventChangedEventHandler;
                CongregationEvents.Remove(item);
                // Only a local removal with sharing on restamps the category and queues the
                // deletion.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.CongregationEventsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // The event's Name labels the Deleted record.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID.ToString(),
                            Type = SharedDataTypes.CongregationEvent,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Name,
                            DeletedName = item.Name,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Shared removals are saved as well.
                _savingCongregationEvents = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(CongregationEvents));
            }
        }

        /// <summary>
        /// Common stamp for the category and every event, without a save request.
        /// </summary>
        public void UpdateAllCongregationEventsTimestamp()
        {
            LastUpdatedRecord.CongregationEventsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Iterates a ToList copy.
            foreach (CongregationEvent item in CongregationEvents.ToList())
            {
                item.Timestamp = LastUpdatedRecord.CongregationEventsTimestamp;
            }
        }

        /// <summary>
        /// Clears the events, stamps 0 and flags a save; nothing goes to sharing.
        /// </summary>
        public void ClearAllCongregationEvents()
        {
            CongregationEvents.Clear();
            LastUpdatedRecord.CongregationEventsTimestamp = 0;
            _savingCongregationEvents = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A random six-digit ID that no item holds yet (after 10000 tries the last draw is used).
        /// </summary>
        public int CongregationEventsNextID()
        {
            // Six-digit draws, each checked against all events.
            for (int i = 0; i < 10000; i++)
            {
                var id = Random.Next(100000, 999999);
                if (!CongregationEvents.Any(x => x.ID == id))
                {
                    return id;
                }
            }
            // Unchecked fallback draw.
            return Random.Next(100000, 999999);
        }

        #endregion

        #region MeetingAttendanceRecords

        /// <summary>
        /// Does nothing when no item has this key. A removal that came from sharing is not sent back out.
        /// </summary>
        public void RemoveMeetingAttendanceRecord(string id, bool fromSharing = false)
        {
            // Records are keyed by a string ID compared by value. A missing ID makes the call a
            // no-op.
            MeetingAttendanceRecord item = MeetingAttendanceRecords.FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                // Detached before removal, so later edits on the removed record are not tracked.
                item.PropertyChanged -= _meetingAttendanceRecordChangedEventHandler;
                MeetingAttendanceRecords.Remove(item);
                // Only a local removal with sharing on restamps the category and queues the
                // deletion.
                if (!fromSharing && Congregation.CongregationSharingEnabled)
                {
                LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // DataID is the string ID unchanged, and the label is the record's date as
                        // yyyy-MM-dd.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = item.ID,
                            Type = SharedDataTypes.MeetingAttendanceRecord,
                            Action = SharedDataActions.Deleted,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + item.Date.ToString("yyyy-MM-dd"),
                            DeletedName = item.Date.ToString("yyyy-MM-dd"),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                }
                // Shared removals are saved too.
                _savingMeetingAttendanceRecords = true;
                StartResetSaveTimer();
                RaisePropertyChanged(nameof(MeetingAttendanceRecords));
            }
        }

        /// <summary>
        /// One stamp for the category and all attendance records; this call saves nothing.
        /// </summary>
        public void UpdateAllMeetingAttendanceRecordsTimestamp()
        {
            LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            // Loops over a snapshot of the list.
            foreach (MeetingAttendanceRecord item in MeetingAttendanceRecords.ToList())
            {
                item.Timestamp = LastUpdatedRecord.MeetingAttendanceRecordsTimestamp;
            }
        }

        /// <summary>
        /// Clears the records, stamps 0 and flags a save, without queueing anything for sharing.
        /// </summary>
        public void ClearAllMeetingAttendanceRecords()
        {
            MeetingAttendanceRecords.Clear();
            LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = 0;
            _savingMeetingAttendanceRecords = true;
            StartResetSaveTimer();
        }

        #endregion
    }
}
