/*
 * Builds the field maps that describe a congregation announcement or document, using short keys
 * and Firestore Timestamp or UTC DateTime values, and returns them as ExpandoObjects. Both
 * builders follow the same path: they copy the basic fields, convert the display-after date from
 * the congregation's time zone to UTC, normalise the link, and then resolve the attachment. An
 * attachment that already has a download URL is reused, while one with only an existing local file
 * is uploaded first through SharingConnector. A failed upload shows a modal error dialog and
 * leaves both attachment fields empty, and any exception makes the builder return null.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Media3D;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        #region methods

        #region private methods
        /// <summary>
        /// Returns null instead of throwing when any step fails, so callers must check the result
        /// before using it.
        /// </summary>
        private async Task<ExpandoObject> CreateAnnouncementObject(CongregationAnnouncement congregationAnnouncement)
        {
            try
            {
                dynamic announcementObject = new ExpandoObject();
                announcementObject.ID = congregationAnnouncement.ID.ToString();
                announcementObject.ti = congregationAnnouncement.Title;
                announcementObject.des = congregationAnnouncement.Announcement;
                // Seconds are dropped and the kind is set to Unspecified so ConvertTimeToUtc reads
                // the value as congregation-local time; for example 19:30:45 in a zone at UTC+2
                // becomes 17:30:00 UTC.
                DateTime displayAfterDate = new DateTime(congregationAnnouncement.DisplayAfterDate.Year, congregationAnnouncement.DisplayAfterDate.Month, congregationAnnouncement.DisplayAfterDate.Day, congregationAnnouncement.DisplayAfterDate.Hour, congregationAnnouncement.DisplayAfterDate.Minute, 0, DateTimeKind.Unspecified);
                announcementObject.dAD = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(displayAfterDate, JWSchedulerDataObject.Congregation.TimeZone));
                // Unlike the display-after date, the expiry date is converted with
                // ToUniversalTime, which treats an Unspecified kind as the machine's local time
                // rather than the congregation's zone.
                announcementObject.eD = congregationAnnouncement.ExpiryDate.ToUniversalTime();
                announcementObject.o = congregationAnnouncement.Order;
                // The parse result is ignored, so a Timestamp whose text is not exactly fourteen
                // digits in yyyyMMddHHmmss form leaves timestamp at DateTime.MinValue.
                DateTime.TryParseExact(congregationAnnouncement.Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var timestamp);
                announcementObject.timestamp = timestamp.ToUniversalTime();
                string link = "";
                if (congregationAnnouncement.Link.Length >= 4)
                {
                    link = (congregationAnnouncement.Link.Substring(0, 4) != "http") ? "http://" + congregationAnnouncement.Link : congregationAnnouncement.Link;
                }
                else if (congregationAnnouncement.Link.Length > 0)
                {
                    link = "http://" + congregationAnnouncement.Link;
                }
                announcementObject.link = link;

                string attachmentFileName = "";
                string attachmentDownloadURL = "";
                // Attachment fields stay empty unless a local path is set.
                if (!string.IsNullOrWhiteSpace(congregationAnnouncement.AttachmentLocalPath))
                {
                    // A download URL already on the model means the file was uploaded before, so
                    // the stored server name and URL are reused without uploading again.
                    if (!string.IsNullOrWhiteSpace(congregationAnnouncement.AttachmentDownloadURL))
                    {
                        attachmentFileName = congregationAnnouncement.ServerFileName;
                        attachmentDownloadURL = congregationAnnouncement.AttachmentDownloadURL;
                    }
                    else if (File.Exists(congregationAnnouncement.AttachmentLocalPath))
                    {
                        string log = "";
                        // After a successful upload, the server file name and download URL are
                        // read back from the model passed to the upload call.
                        var (success, feedback) = await JWSchedulerDataObject.SharingConnector.UploadAnnouncementAttachment(congregationAnnouncement);
                        log = feedback;
                        if (success)
                        {
                            attachmentFileName = congregationAnnouncement.ServerFileName;
                            attachmentDownloadURL = congregationAnnouncement.AttachmentDownloadURL;
                        }
                        else
                        {
                            // Dispatcher.Invoke runs the dialog on the UI thread and blocks until
                            // it is closed; the object is still returned afterwards with empty
                            // attachment fields.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                _ = new CustomErrorView(JWSchedulerDataObject.ProgramUI.Error + " " + JWSchedulerDataObject.ProgramUI.Upload + " " + JWSchedulerDataObject.ProgramUI.Attachment + Environment.NewLine + log)
                                {
                                    Owner = Application.Current.MainWindow,
                                    DataContext = this
                                }.ShowDialog();
                            });
                        }
                    }
                }

                announcementObject.aFN = attachmentFileName;
                announcementObject.aDURL = attachmentDownloadURL;

                return announcementObject;
            }
            catch (Exception)
            {
                // Any exception, including a null Link or a time zone conversion error, ends up
                // here.
                return null;
            }
        }

        /// <summary>
        /// Mirrors CreateAnnouncementObject field for field, except that it writes the document
        /// type and has no description field.
        /// </summary>
        private async Task<ExpandoObject> CreateDocumentObject(CongregationDocument congregationDocument)
        {
            try
            {
                dynamic documentObject = new ExpandoObject();
                documentObject.ID = congregationDocument.ID.ToString();
                documentObject.type = congregationDocument.Type;
                documentObject.ti = congregationDocument.Title;
                DateTime displayAfterDate = new DateTime(congregationDocument.DisplayAfterDate.Year, congregationDocument.DisplayAfterDate.Month, congregationDocument.DisplayAfterDate.Day, congregationDocument.DisplayAfterDate.Hour, congregationDocument.DisplayAfterDate.Minute, 0, DateTimeKind.Unspecified);
                // The display-after date is converted from the congregation's time zone, with
                // seconds dropped, exactly as for announcements.
                documentObject.dAD = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(displayAfterDate, JWSchedulerDataObject.Congregation.TimeZone));
                documentObject.eD = congregationDocument.ExpiryDate.ToUniversalTime();
                documentObject.o = congregationDocument.Order;
                // As for announcements, a Timestamp that fails to parse yields DateTime.MinValue
                // converted to UTC.
                DateTime.TryParseExact(congregationDocument.Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var timestamp);
                documentObject.timestamp = timestamp.ToUniversalTime();
                string link = "";
                if (congregationDocument.Link.Length >= 4)
                {
                    link = (congregationDocument.Link.Substring(0, 4) != "http") ? "http://" + congregationDocument.Link : congregationDocument.Link;
                }
                else if (congregationDocument.Link.Length > 0)
                {
                    link = "http://" + congregationDocument.Link;
                }
                documentObject.link = link;

                string attachmentFileName = "";
                string attachmentDownloadURL = "";
                // A non-empty download URL skips the upload; otherwise the local file must exist
                // before UploadDocumentAttachment is called.
                if (!string.IsNullOrWhiteSpace(congregationDocument.AttachmentLocalPath))
                {
                    if (!string.IsNullOrWhiteSpace(congregationDocument.AttachmentDownloadURL))
                    {
                        attachmentFileName = congregationDocument.ServerFileName;
                        attachmentDownloadURL = congregationDocument.AttachmentDownloadURL;
                    }
                    else if (File.Exists(congregationDocument.AttachmentLocalPath))
                    {
                        string log = "";
                        var (success, feedback) = await JWSchedulerDataObject.SharingConnector.UploadDocumentAttachment(congregationDocument);
                        log = feedback;
                        if (success)
                        {
                            attachmentFileName = congregationDocument.ServerFileName;
                            attachmentDownloadURL = congregationDocument.AttachmentDownloadURL;
                        }
                        else
                        {
                            // On a failed upload, the feedback text from UploadDocumentAttachment
                            // is shown on the line after the error heading, and the document is
                            // returned without attachment data.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                _ = new CustomErrorView(JWSchedulerDataObject.ProgramUI.Error + " " + JWSchedulerDataObject.ProgramUI.Upload + " " + JWSchedulerDataObject.ProgramUI.Attachment + Environment.NewLine + log)
                                {
                                    Owner = Application.Current.MainWindow,
                                    DataContext = this
                                }.ShowDialog();
                            });
                        }
                    }
                }

                documentObject.aFN = attachmentFileName;
                documentObject.aDURL = attachmentDownloadURL;

                return documentObject;
            }
            catch (Exception)
            {
                // Returning null lets a caller skip a document that could not be built.
                return null;
            }
        }
        #endregion
        #endregion
    }
}
