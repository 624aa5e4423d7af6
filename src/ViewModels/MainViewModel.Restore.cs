/*
 * Restores a congregation backup by extracting a password-protected zip archive into the updates
 * folder and copying the selected parts of its data into JWSchedulerDataObject. Congregation
 * sharing is stopped before anything is touched, and is reconnected at the end if the resulting
 * congregation still has it enabled. The archive is checked entry by entry before anything is
 * extracted, and any failure while opening or extracting shows two error dialogs and stops the
 * restore. Each Restore… flag chooses a section. For most sections the matching collections are
 * emptied, given a fresh UTC timestamp in LastUpdatedRecord, and refilled from the files in the
 * updates folder.
 */
using Ionic.Zip;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Application = System.Windows.Application;

namespace JW_Scheduler.ViewModels
{
    internal partial class MainViewModel : ObservableObject
    {
        #region Private Methods

        /// <summary>
        /// Needs JWSchedulerDataObject and its Config to be set, because both are dereferenced
        /// without null checks from the zip step on. The Restore… flags and the publisher-report
        /// year and month selectors must be set before the call, since they are only read here.
        /// Work is sequential: extract, then congregation, then the other sections in a fixed
        /// order, then reconnect and clean up.
        /// </summary>
        private void ProcessRestoreData(string filePath)
        {
            // The null-conditional chain means a missing data object or congregation is treated as
            // sharing disabled, so nothing is stopped.
            if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true)
            {
                // Sharing is stopped before restored data replaces the in-memory collections, and
                // the status is reset so it reads as disconnected. Connection is only
                // re-established at the end of this method.
                CongregationSharingViewModel.StopSharing();

                JWSchedulerDataObject.SharingConnector.SharingStatus = SharingStatusTypes.NotConnected;
            }

            // Raised for the whole restore and lowered on both exits: the early return after an
            // extraction error and the final lines of this method.
            IsProcessingOpenCongregation = true;

            // Empties the extraction target first, so files left by an earlier restore cannot be
            // read by the loaders below as if they came from this archive.
            FileWriter.ClearUpdatesFolder();

            try
            {
                // Only opening, checking and extracting the archive are inside the try. Errors
                // thrown later by the loaders or AddUpdate calls are not caught by this handler.
                using (ZipFile zip1 = ZipFile.Read(filePath))
                {
                    // The archive password is the SHA-256 hash string of the configured key, not
                    // the key itself. The same string is used again for each entry at extraction.
                    string password = HelperMethods.GetStringSha256Hash(JWSchedulerDataObject.Config.ZIP_KEY);
                    zip1.Password = password;

                    // The target folder is resolved to an absolute path so it can be compared with
                    // the resolved path of each entry below.
                    string baseFolder = Path.GetFullPath(ProgramConstants.UPDATES_FOLDER);

                    // A trailing separator is forced onto the prefix, so a sibling folder whose
                    // name only starts with the target name fails the StartsWith test. For
                    // example, "…\Updates2\x" does not start with "…\Updates\".
                    string basePrefix = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString())
                        ? baseFolder
                        : baseFolder + Path.DirectorySeparatorChar;

                    // The first pass only validates entries. Because it runs to completion before
                    // the extraction loop, one bad entry stops the restore before any file is
                    // written.
                    foreach (ZipEntry entry in zip1)
                    {
                        // Path.GetFullPath collapses ".." segments. An entry such as "..\x.json"
                        // therefore resolves to the parent of the base folder and fails the prefix
                        // check.
                        string targetPath = Path.GetFullPath(Path.Combine(baseFolder, entry.FileName));

                        // The comparison ignores case, matching how Windows paths are compared.
                        if (!targetPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new InvalidDataException("Archive entry '" + entry.FileName + "' is outside the extraction folder.");
                        }
                    }

                    // The second pass extracts each entry into the updates folder with the hashed
                    // password.
                    foreach (ZipEntry entry in zip1)
                    {
                        entry.ExtractWithPassword(ProgramConstants.UPDATES_FOLDER, password);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Dispatcher.Invoke runs the dialogs on the UI thread and blocks until both have
                // closed. The generic message is shown first, then a second window with the full
                // exception text, each modal and owned by the main window.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    var res = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileNotValidCongregation)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    res.ShowDialog();

                    var res2 = new CustomErrorLargeView("Error ProcessRestoreData() - " + e.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    res2.ShowDialog();
                }));

                // The flag is lowered here because the early return skips the reset at the end. In
                // this path the extracted files are left in the updates folder until the next
                // restore clears them.
                IsProcessingOpenCongregation = false;

                return;
            }

            // Congregation data is restored first. The later person and speaker sections read
            // JWSchedulerDataObject.Congregation.ID, so they see the restored congregation's ID
            // when this flag is set.
            if (RestoreCongregationData)
            {
                // The timestamp is the current UTC time written as yyyyMMddHHmmss and parsed to a
                // 14-digit number. Because the fields run from year down to second, larger numbers
                // are always later times. Each section computes its own value, so sections
                // restored in the same run can differ by a second.
                JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                Congregation? congregation = FileReader.LoadCongregation(ProgramConstants.UPDATES_FOLDER);

                // The loaded congregation gets the new timestamp before UpdateCongregation
                // replaces the current one.
                congregation.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationTimestamp;

                JWSchedulerDataObject.UpdateCongregation(congregation, false);
            }

            if (RestoreAnnouncements)
            {
                // This pattern repeats in most sections below. The collection is emptied, a fresh
                // timestamp is recorded for that data type in LastUpdatedRecord, and every item
                // read from the updates folder is stamped with it and added back with
                // AddUpdate…(item, false). After the section, the collection holds only the
                // backup's items.
                JWSchedulerDataObject.CongregationAnnouncements.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (CongregationAnnouncement announcement in FileReader.LoadCongregationAnnouncements(ProgramConstants.UPDATES_FOLDER))
                {
                    announcement.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationAnnouncementsTimestamp;

                    JWSchedulerDataObject.AddUpdateCongregationAnnouncement(announcement, false);
                }
            }

            // Documents follow the same clear, stamp and reload pattern as announcements.
            if (RestoreDocuments)
            {
                JWSchedulerDataObject.CongregationDocuments.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (CongregationDocument document in FileReader.LoadCongregationDocuments(ProgramConstants.UPDATES_FOLDER))
                {
                    document.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationDocumentsTimestamp;

                    JWSchedulerDataObject.AddUpdateCongregationDocument(document, false);
                }
            }

            // Events are replaced the same way, using their own timestamp field.
            if (RestoreEvents)
            {
                JWSchedulerDataObject.CongregationEvents.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (CongregationEvent anEvent in FileReader.LoadCongregationEvents(ProgramConstants.UPDATES_FOLDER))
                {
                    anEvent.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp;

                    JWSchedulerDataObject.AddUpdateCongregationEvent(anEvent, false);
                }
            }

            // Field service reports are cleared and reloaded from the backup, each item stamped
            // with the value recorded just before the loop.
            if (RestoreFSR)
            {
                JWSchedulerDataObject.CongregationFieldServiceReports.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (CongregationFieldServiceReport fsr in FileReader.LoadCongregationFieldServiceReports(ProgramConstants.UPDATES_FOLDER))
                {
                    fsr.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationEventsTimestamp;

                    JWSchedulerDataObject.AddUpdateCongregationFieldServiceReport(fsr, false);
                }
            }

            // Field service groups and other groups are separate collections with separate
            // timestamps, so each has its own flag and block.
            if (RestoreFieldServiceGroups)
            {
                JWSchedulerDataObject.FieldServiceGroups.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (FieldServiceGroup grp in FileReader.LoadFieldServiceGroups(ProgramConstants.UPDATES_FOLDER))
                {
                    grp.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp;

                    JWSchedulerDataObject.AddUpdateFieldServiceGroup(grp, false);
                }
            }

            if (RestoreOtherGroups)
            {
                JWSchedulerDataObject.OtherGroups.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (OtherGroup grp in FileReader.LoadOtherGroups(ProgramConstants.UPDATES_FOLDER))
                {
                    grp.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp;

                    JWSchedulerDataObject.AddUpdateOtherGroup(grp, false);
                }
            }

            // Circuits are replaced wholesale, like the sections above.
            if (RestoreCircuits)
            {
                JWSchedulerDataObject.Circuits.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (Circuit circuit in FileReader.LoadCircuits(ProgramConstants.UPDATES_FOLDER))
                {
                    circuit.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CircuitsTimestamp;

                    JWSchedulerDataObject.AddUpdateCircuit(circuit, false);
                }
            }

            // Field service locations are reloaded here. The field service schedules section
            // further down reloads them again when its flag is set.
            if (RestoreLocations)
            {
                JWSchedulerDataObject.FieldServiceLocations.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (FieldServiceLocation fsl in FileReader.LoadFieldServiceLocations(ProgramConstants.UPDATES_FOLDER))
                {
                    fsl.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp;

                    JWSchedulerDataObject.AddUpdateFieldServiceLocation(fsl, false);
                }
            }

            // Speakers and their congregations are restored together under one flag, each with its
            // own timestamp field.
            if (RestoreNeighborCongregationsAndSpeakers)
            {
                JWSchedulerDataObject.PublicSpeakers.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // Speakers with a blank CongregationID, or one equal to the current congregation's
                // ID, are skipped. Only speakers tied to some other congregation are added to
                // PublicSpeakers.
                foreach (Person speaker in FileReader.LoadPublicSpeakers(ProgramConstants.UPDATES_FOLDER)
                            .Where(x => !string.IsNullOrWhiteSpace(x.CongregationID) &&
                                                          x.CongregationID != JWSchedulerDataObject?.Congregation?.ID))
                {
                    speaker.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakersTimestamp;

                    JWSchedulerDataObject.AddUpdatePublicSpeaker(speaker, false);
                }

                // Speaker congregations are reloaded without filtering, after the speakers.
                JWSchedulerDataObject.PublicSpeakerCongregations.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (PublicSpeakerCongregation pscngr in FileReader.LoadPublicSpeakerCongregations(ProgramConstants.UPDATES_FOLDER))
                {
                    pscngr.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerCongregationsTimestamp;

                    JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(pscngr, false);
                }
            }

            // Speaker requests and attendance records each use the standard clear, stamp and
            // reload pattern.
            if (RestorePublicSpeakerRequests)
            {
                JWSchedulerDataObject.PublicSpeakerRequests.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (PublicSpeakerRequest request in FileReader.LoadPublicSpeakerRequests(ProgramConstants.UPDATES_FOLDER))
                {
                    request.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicSpeakerRequestsTimestamp;

                    JWSchedulerDataObject.AddUpdatePublicSpeakerRequest(request, false);
                }
            }

            if (RestoreMeetingAttendanceRecords)
            {
                JWSchedulerDataObject.MeetingAttendanceRecords.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (MeetingAttendanceRecord record in FileReader.LoadMeetingAttendanceRecords(ProgramConstants.UPDATES_FOLDER))
                {
                    record.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp;

                    JWSchedulerDataObject.AddUpdateMeetingAttendanceRecord(record, false);
                }
            }

            // Territory types load first, then areas, then territories. Each collection is cleared
            // and stamped with its own timestamp just before its loop.
            if (RestoreTerritories)
            {
                JWSchedulerDataObject.TerritoryTypes.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (TerritoryType tt in FileReader.LoadTerritoryTypes(ProgramConstants.UPDATES_FOLDER))
                {
                    tt.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp;

                    JWSchedulerDataObject.AddUpdateTerritoryType(tt, false);
                }

                JWSchedulerDataObject.TerritoryAreas.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (TerritoryArea ta in FileReader.LoadTerritoryAreas(ProgramConstants.UPDATES_FOLDER))
                {
                    ta.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp;

                    JWSchedulerDataObject.AddUpdateTerritoryArea(ta, false);
                }

                JWSchedulerDataObject.Territories.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (Territory t in FileReader.LoadTerritories(ProgramConstants.UPDATES_FOLDER))
                {
                    t.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp;

                    JWSchedulerDataObject.AddUpdateTerritory(t, false);
                }
            }

            // Literature items start from the built-in list for the program language. Items from
            // the backup are then merged in through AddUpdateLiteratureItem rather than replacing
            // the built-in set.
            if (RestoreLiterature)
            {
                JWSchedulerDataObject.LiteratureItems.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // The collection is reassigned to a new ObservableCollection of built-in items.
                // The items stay unstamped, unlike the backup items added after them.
                JWSchedulerDataObject.LiteratureItems = FileReader.LoadInbuiltLiteratureItems(JWSchedulerDataObject.Settings.ProgramLanguageCode).ToObservableCollection();

                foreach (LiteratureItem literatureItem in FileReader.LoadLiteratureItems(ProgramConstants.UPDATES_FOLDER))
                {
                    literatureItem.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.LiteratureItemsTimestamp;

                    JWSchedulerDataObject.AddUpdateLiteratureItem(literatureItem, false);
                }

                // Literature requests are then cleared and reloaded on their own timestamp.
                JWSchedulerDataObject.LiteratureRequests.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (LiteratureRequest literatureRequest in FileReader.LoadLiteratureRequests(ProgramConstants.UPDATES_FOLDER))
                {
                    literatureRequest.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.LiteratureRequestsTimestamp;

                    JWSchedulerDataObject.AddUpdateLiteratureRequest(literatureRequest, false);
                }
            }

            // Territory assignment records follow the standard pattern.
            if (RestoreTerritoryAssignmentRecords)
            {
                JWSchedulerDataObject.TerritoryAssignments.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (TerritoryAssignment assignment in FileReader.LoadTerritoryAssignments(ProgramConstants.UPDATES_FOLDER))
                {
                    assignment.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp;

                    JWSchedulerDataObject.AddUpdateTerritoryAssignment(assignment, false);
                }
            }

            // Persons, their unavailable periods and their emergency contacts are restored
            // together, in that order.
            if (RestorePersons)
            {
                JWSchedulerDataObject.Persons.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (Person person in FileReader.LoadPersons(ProgramConstants.UPDATES_FOLDER))
                {
                    // Every restored person is tied to the current congregation's ID, whatever ID
                    // the backup held. This is the restored ID if congregation data was restored
                    // earlier in this run.
                    person.CongregationID = JWSchedulerDataObject.Congregation.ID;

                    person.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp;

                    JWSchedulerDataObject.AddUpdatePerson(person, false);
                }

                // Unavailable periods are added with two false flags, where the other sections
                // pass only one.
                JWSchedulerDataObject.UnavailablePeriods.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (UnavailablePeriod up in FileReader.LoadUnavailablePeriods(ProgramConstants.UPDATES_FOLDER))
                {
                    up.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp;

                    JWSchedulerDataObject.AddUpdateUnavailablePeriod(up, false, false);
                }

                // Emergency contacts are the last part of the persons group.
                JWSchedulerDataObject.EmergencyContacts.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (EmergencyContact contact in FileReader.LoadEmergencyContacts(ProgramConstants.UPDATES_FOLDER))
                {
                    contact.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp;

                    JWSchedulerDataObject.AddUpdateEmergencyContact(contact, false);
                }
            }

            // Publisher reports can be restored in part. The year and month selectors pick one of
            // four cases, and only the "everything" case clears the whole collection.
            if (RestorePublisherReports)
            {
                // The backup's reports are loaded once and filtered separately in each case below.
                List<PublisherReport>? reports = FileReader.LoadPublisherReports(ProgramConstants.UPDATES_FOLDER);

                JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // With both selectors at 0, every current report is dropped and every report in
                // the backup is added.
                if (RestorePublisherReportsYear == 0 && RestorePublisherReportsMonth == 0)
                {
                    JWSchedulerDataObject.PublisherReports.Clear();

                    foreach (PublisherReport report in reports)
                    {
                        report.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp;

                        JWSchedulerDataObject.AddUpdatePublisherReport(report, false);
                    }
                }
                else if (RestorePublisherReportsYear == 0)
                {
                    // With only a month chosen, current reports in that month of any year are
                    // removed first. ToList takes a snapshot, so removing items does not change
                    // the collection being enumerated.
                    foreach (PublisherReport pr in JWSchedulerDataObject.PublisherReports.Where(x => x.Date.Month == RestorePublisherReportsMonth).ToList())
                    {
                        JWSchedulerDataObject.RemovePublisherReport(pr.ID, false);
                    }

                    // The backup's reports for that month, in any year, are then added with the
                    // new timestamp.
                    foreach (PublisherReport report in reports.Where(x => x.Date.Month == RestorePublisherReportsMonth))
                    {
                        report.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp;

                        JWSchedulerDataObject.AddUpdatePublisherReport(report, false);
                    }
                }
                else if (RestorePublisherReportsMonth == 0)
                {
                    // RestorePublisherReportsYear is an index into RestorePublisherReportsYears,
                    // not a year. The string at that index is parsed to the year number.
                    int year = Int32.Parse(RestorePublisherReportsYears[RestorePublisherReportsYear]);

                    int reportYear = year;

                    if (RestorePublisherReportsMonth >= 9)
                    {
                        reportYear = reportYear - 1;
                    }

                    // With only a year chosen, current reports are removed where DateToServiceYear
                    // of their date equals the selected year, and the backup's reports for that
                    // year are then added.
                    foreach (PublisherReport pr in JWSchedulerDataObject.PublisherReports.Where(x => x.Date.DateToServiceYear() == reportYear).ToList())
                    {
                        JWSchedulerDataObject.RemovePublisherReport(pr.ID, false);
                    }

                    foreach (PublisherReport report in reports.Where(x => x.Date.DateToServiceYear() == reportYear))
                    {
                        report.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp;

                        JWSchedulerDataObject.AddUpdatePublisherReport(report, false);
                    }
                }
                else
                {
                    // With both chosen, the selected entry again gives the year used as the base.
                    int year = Int32.Parse(RestorePublisherReportsYears[RestorePublisherReportsYear]);

                    int reportYear = year;

                    // Months 9 to 12 are matched in the calendar year before the selected one. For
                    // a selected year Y and month 10, reports dated October of Y-1 are replaced.
                    // For month 3, March of Y is used.
                    if (RestorePublisherReportsMonth >= 9)
                    {
                        reportYear = reportYear - 1;
                    }

                    // Only current reports with exactly that calendar year and month are removed.
                    // The ToList snapshot keeps the removal loop stable.
                    foreach (PublisherReport pr in JWSchedulerDataObject.PublisherReports.Where(x => x.Date.Year == reportYear &&
                                                                                                     x.Date.Month == RestorePublisherReportsMonth).ToList())
                    {
                        JWSchedulerDataObject.RemovePublisherReport(pr.ID, false);
                    }

                    // The backup's reports for the same year and month are added with the new
                    // timestamp.
                    foreach (PublisherReport report in reports.Where(x => x.Date.Year == reportYear &&
                                                                         x.Date.Month == RestorePublisherReportsMonth))
                    {
                        report.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp;

                        JWSchedulerDataObject.AddUpdatePublisherReport(report, false);
                    }
                }

            }

            // Families follow the standard clear, stamp and reload pattern.
            if (RestoreFamilies)
            {
                JWSchedulerDataObject.Families.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (Family f in FileReader.LoadFamilies(ProgramConstants.UPDATES_FOLDER))
                {
                    f.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp;

                    JWSchedulerDataObject.AddUpdateFamily(f, false);
                }
            }

            // CLM schedules are restored before CLM assignments, each cleared and stamped
            // separately.
            if (RestoreCLMAssignments)
            {
                JWSchedulerDataObject.CLMSchedules.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (CLMSchedule clmSchedule in FileReader.LoadCLMSchedules(ProgramConstants.UPDATES_FOLDER))
                {
                    clmSchedule.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp;

                    JWSchedulerDataObject.AddUpdateCLMSchedule(clmSchedule, false);
                }

                JWSchedulerDataObject.CLMAssignments.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (CLMAssignment clmAssignment in FileReader.LoadCLMAssignments(ProgramConstants.UPDATES_FOLDER))
                {
                    clmAssignment.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp;

                    JWSchedulerDataObject.AddUpdateCLMAssignment(clmAssignment, false);
                }
            }

            // Assignments are divided by type between two flags. This block replaces only
            // PublicTalk and AwayPublicTalk assignments and leaves all other types as they are.
            if (RestorePublicTalks)
            {
                // ASSIGNMENTS

                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.PublicTalk ||
                                                                                               x.Type == AssignmentTypes.AwayPublicTalk).ToList())
                {
                    // Removal passes true while the re-add below passes false. The ToList snapshot
                    // keeps the enumeration valid while items are removed.
                    JWSchedulerDataObject.RemoveAssignment(assignment.ID, true);
                }

                // The public talk share of assignments has its own timestamp field, separate from
                // the other assignments.
                JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // The backup's assignments are filtered by the same two types, so only public
                // talks are added back here.
                foreach (Assignment assignment in FileReader.LoadAssignments(ProgramConstants.UPDATES_FOLDER).Where(x =>
                                                                                    x.Type == AssignmentTypes.PublicTalk ||
                                                                                    x.Type == AssignmentTypes.AwayPublicTalk))
                {
                    assignment.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp;

                    JWSchedulerDataObject.AddUpdateAssignment(assignment, false);
                }
            }

            // This is the complement of the block above. Every assignment that is not PublicTalk
            // or AwayPublicTalk is removed and reloaded, stamped with AssignmentsOtherTimestamp.
            if (RestoreOtherAssignments)
            {
                // ASSIGNMENTS

                foreach (Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Type != AssignmentTypes.PublicTalk &&
                                                                                               x.Type != AssignmentTypes.AwayPublicTalk).ToList())
                {
                    JWSchedulerDataObject.RemoveAssignment(assignment.ID, true);
                }

                JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (Assignment assignment in FileReader.LoadAssignments(ProgramConstants.UPDATES_FOLDER).Where(x =>
                                                                    x.Type != AssignmentTypes.PublicTalk &&
                                                                    x.Type != AssignmentTypes.AwayPublicTalk))
                {
                    assignment.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp;

                    JWSchedulerDataObject.AddUpdateAssignment(assignment, false);
                }
            }

            // Duties are divided by HelperMethods.IsMaintenanceDuty. This block handles the
            // non-maintenance ones, and the maintenance block below handles the rest.
            if (RestoreDuties)
            {
                // DUTIES

                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => !HelperMethods.IsMaintenanceDuty(x.Type)).ToList())
                {
                    // Only non-maintenance duties are removed, iterating over a ToList snapshot.
                    JWSchedulerDataObject.RemoveDuty(duty.ID, true);
                }

                JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // Non-maintenance duties from the backup are stamped and added.
                foreach (Duty duty in FileReader.LoadDuties(ProgramConstants.UPDATES_FOLDER).Where(x => !HelperMethods.IsMaintenanceDuty(x.Type)))
                {
                    duty.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp;

                    JWSchedulerDataObject.AddUpdateDuty(duty, false);
                }
            }

            // Maintenance duties share DutiesTimestamp with other duties, so restoring either kind
            // moves that shared value forward.
            if (RestoreMaintenance)
            {
                // MAINTENANCE DUTIES

                foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => HelperMethods.IsMaintenanceDuty(x.Type)).ToList())
                {
                    // Only maintenance duties are removed, so any non-maintenance duties already
                    // present stay.
                    JWSchedulerDataObject.RemoveDuty(duty.ID, true);
                }

                JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // Tasks and categories are cleared and stamped up front. They are reloaded in the
                // order tasks, then categories, then maintenance duties.
                JWSchedulerDataObject.MaintenanceTasks.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                JWSchedulerDataObject.MaintenanceTaskCategories.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (MaintenanceTask mt in FileReader.LoadMaintenanceTasks(ProgramConstants.UPDATES_FOLDER))
                {
                    mt.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTasksTimestamp;

                    JWSchedulerDataObject.AddUpdateMaintenanceTask(mt, false);
                }

                foreach (MaintenanceTaskCategory mtc in FileReader.LoadMaintenanceTaskCategories(ProgramConstants.UPDATES_FOLDER))
                {
                    mtc.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp;

                    JWSchedulerDataObject.AddUpdateMaintenanceTaskCategory(mtc, false);
                }

                // The backup's duties are filtered back down to maintenance types before being
                // added.
                foreach (Duty duty in FileReader.LoadDuties(ProgramConstants.UPDATES_FOLDER).Where(x => HelperMethods.IsMaintenanceDuty(x.Type)))
                {
                    duty.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp;

                    JWSchedulerDataObject.AddUpdateDuty(duty, false);
                }
            }

            // Field service schedules cover locations, meetings and templates, each cleared and
            // reloaded on its own timestamp.
            if (RestoreFieldServiceSchedules)
            {
                JWSchedulerDataObject.FieldServiceLocations.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (FieldServiceLocation fsl in FileReader.LoadFieldServiceLocations(ProgramConstants.UPDATES_FOLDER))
                {
                    fsl.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp;

                    JWSchedulerDataObject.AddUpdateFieldServiceLocation(fsl, false);
                }

                // Field service meetings are replaced after locations.
                JWSchedulerDataObject.FieldServiceMeetings.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (FieldServiceMeeting fsm in FileReader.LoadFieldServiceMeetings(ProgramConstants.UPDATES_FOLDER))
                {
                    fsm.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp;

                    JWSchedulerDataObject.AddUpdateFieldServiceMeeting(fsm, false);
                }

                // Templates are the last part of the schedules section.
                JWSchedulerDataObject.FieldServiceTemplates.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (FieldServiceTemplate fst in FileReader.LoadFieldServiceTemplates(ProgramConstants.UPDATES_FOLDER))
                {
                    fst.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp;

                    JWSchedulerDataObject.AddUpdateFieldServiceTemplate(fst, false);
                }

            }

            // Public witnessing locations are restored before their reservations.
            if (RestorePublicWitnessing)
            {
                JWSchedulerDataObject.PublicWitnessingLocations.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (PublicWitnessingLocation pwl in FileReader.LoadPublicWitnessingLocations(ProgramConstants.UPDATES_FOLDER))
                {
                    pwl.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingLocationsTimestamp;

                    JWSchedulerDataObject.AddUpdatePublicWitnessingLocation(pwl, false);
                }

                // Reservations are added with two false flags, like unavailable periods.
                JWSchedulerDataObject.PublicWitnessingReservations.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (PublicWitnessingReservation pwr in FileReader.LoadPublicWitnessingReservations(ProgramConstants.UPDATES_FOLDER))
                {
                    pwr.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublicWitnessingReservationsTimestamp;

                    JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(pwr, false, false);
                }
            }

            // CO visit activities follow the standard pattern.
            if (RestoreCOVisitSchedules)
            {
                JWSchedulerDataObject.COVisitActivities.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                foreach (COVisitActivity anEvent in FileReader.LoadCOVisitActivities(ProgramConstants.UPDATES_FOLDER))
                {
                    anEvent.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.COVisitActivitiesTimestamp;

                    JWSchedulerDataObject.AddUpdateCOVisitActivity(anEvent, false);
                }
            }

            // Email templates are rebuilt in two steps: the default templates for the
            // congregation's language, then the custom templates from the backup.
            if (RestoreEmailTemplates)
            {
                JWSchedulerDataObject.EmailTemplates.Clear();

                JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // The default templates are added without setting a timestamp. Only the custom
                // templates below are stamped.
                foreach (EmailTemplate et in FileReader.LoadDefaultEmailTemplates(JWSchedulerDataObject.Congregation.LanguageCode))
                {
                    JWSchedulerDataObject.AddUpdateEmailTemplate(et, false);
                }

                // Custom templates are added after the defaults, so AddUpdateEmailTemplate sees
                // them second.
                foreach (EmailTemplate et in FileReader.LoadCustomEmailTemplates(ProgramConstants.UPDATES_FOLDER))
                {
                    et.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.EmailTemplatesTimestamp;

                    JWSchedulerDataObject.AddUpdateEmailTemplate(et, false);
                }
            }

            // CHECK IF STILL ENABLED
            if (JWSchedulerDataObject?.Congregation?.CongregationSharingEnabled == true)
            {
                // Reconnection is only attempted when the congregation is not marked as exported
                // for CO and its ID passes IsCongregationIDValid. The congregation here may be the
                // restored one, so its flags can differ from those checked at the start.
                if (JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
                {
                    if (HelperMethods.IsCongregationIDValid(JWSchedulerDataObject?.Congregation?.ID))
                    {
                        // Sharing is reconnected using the current congregation's ID.
                        CongregationSharingViewModel.ProcessConnect(JWSchedulerDataObject?.Congregation?.ID);
                    }
                }
            }

            // CHECK IF STILL ENABLED
            if (JWSchedulerDataObject?.Congregation?.AppEnabled == true)
            {
                // When the app flag is on and the congregation is not exported for CO, app data is
                // cleared after the restore.
                if (JWSchedulerDataObject?.Congregation?.ExportedForCO == false)
                {
                    JWSchedulerDataObject.ClearAppData();
                }
            }

            // The processing flag is lowered only after all sections and the sharing and app
            // checks have finished.
            IsProcessingOpenCongregation = false;

            // The extracted files are removed once every loader has read them, so nothing from
            // this archive is left in the updates folder.
            FileWriter.ClearUpdatesFolder();
        }

        #endregion
    }
}
