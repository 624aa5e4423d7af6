/*
 * Sends mail through the Gmail API. AuthenticateGoogle runs the OAuth installed-app flow and
 * returns a UserCredential, which SendEmail uses to build a GmailService and send one HTML
 * message. Tokens are kept in a FileDataStore in the program folder, keyed by the email address
 * passed in, so a stored token is reused on later runs. SendEmail composes a System.Net.Mail
 * message, converts it with MimeKit and uploads it as a URL-safe Base64 raw message.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Views.OtherViews;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public static class GoogleAccessConnector
    {
        /// <summary>
        /// Only the gmail.send scope is requested. If no token is stored for emailAddress,
        /// AuthorizeAsync opens a browser sign-in and waits on a local loopback receiver for the
        /// code. An expired token is refreshed once; if that fails, a warning is shown on the UI
        /// thread and the credential is still returned.
        /// </summary>
        public static async Task<UserCredential> AuthenticateGoogle(string emailAddress)
        {
            ClientSecrets clientSecrets = new ClientSecrets
            {
                ClientId = "YOUR_CLIENT_ID.apps.googleusercontent.com",
                ClientSecret = "YOUR_CLIENT_SECRET"
            };

            // The second argument marks the folder as a full path rather than a name under the
            // user's application data folder.
            FileDataStore _fileDataStore = new FileDataStore(ProgramConstants.JW_SCHEDULER_FOLDER, true);

            GoogleAuthorizationCodeFlow.Initializer initializer = new GoogleAuthorizationCodeFlow.Initializer();
            initializer.DataStore = _fileDataStore;
            initializer.Scopes = new[] { "https://www.googleapis.com/auth/gmail.send" };
            initializer.ClientSecrets = clientSecrets;

            GoogleAuthorizationCodeFlow flow = new GoogleAuthorizationCodeFlow(initializer);

            LocalServerCodeReceiver _localServerCodeReceiver = new LocalServerCodeReceiver();

            var credential = await new AuthorizationCodeInstalledApp(flow, _localServerCodeReceiver).AuthorizeAsync(emailAddress, CancellationToken.None);
            if (credential.Token.IsExpired(Google.Apis.Util.SystemClock.Default))
            {
                try
                {
                    await credential.RefreshTokenAsync(CancellationToken.None);
                }
                catch (Exception)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(delegate {
                        CustomWarningView customWarningView = new CustomWarningView("Could not refresh credentials. Please close and re-open PRILARIX Scheduler and try again.", "");
                        customWarningView.Owner = System.Windows.Application.Current.MainWindow;
                        customWarningView.ShowDialog();
                    });                    
                }
            }

            return credential;
        }
    }

    class GoogleEmailer
    {
        /// <summary>
        /// Returns Sent when the message is accepted and Error with the exception's message for any
        /// failure, such as a malformed address or an API error. Nothing is thrown to the caller.
        /// fromEmail serves as the From and Reply-To address and as the Gmail user id for the send
        /// call.
        /// </summary>
        public static SMTPEmailResult SendEmail(UserCredential userCredential, string fromEmail, string fromName, string toEmail, List<string> ccEmails, List<string> bccEmails, 
            string subjectText, string messageText, List<EmailAttachment> attachments)
        {
            System.Net.Mail.MailMessage mailMessage = null;
            try
            {
                var gmailService = new GmailService(new BaseClientService.Initializer
                {
                    HttpClientInitializer = userCredential,
                    ApplicationName = "PRILARIX Scheduler"
                });

                mailMessage = new System.Net.Mail.MailMessage();
                mailMessage.From = new System.Net.Mail.MailAddress(fromEmail, fromName);
                mailMessage.To.Add(toEmail);
                mailMessage.ReplyToList.Add(new System.Net.Mail.MailAddress(fromEmail, fromName));
                foreach (string ccEmail in ccEmails)
                {
                    mailMessage.CC.Add(ccEmail);
                }
                foreach (string bccEmail in bccEmails)
                {
                    mailMessage.Bcc.Add(bccEmail);
                }
                mailMessage.Subject = subjectText;
                // messageText is inserted into the HTML body unchanged inside a paragraph,
                // followed by a footer naming the sender.
                mailMessage.Body = @"<p>" + messageText + @"</p>" + @"<BR><BR><i>This email was sent by " + fromName + " (" + fromEmail.Trim() + @") using <a href='https://meetingplanner.example'>PRILARIX Scheduler</a>.</i></p>";
                mailMessage.IsBodyHtml = true;
                foreach (EmailAttachment attachment in attachments)
                {
                    // An attachment whose file is missing is skipped without an error. Each one is
                    // sent as application/octet-stream under the file-name part of
                    // attachment.Name.
                    if (File.Exists(attachment.FilePath))
                    {
                        System.Net.Mime.ContentType contentType = new System.Net.Mime.ContentType();
                        contentType.MediaType = System.Net.Mime.MediaTypeNames.Application.Octet;
                        contentType.Name = System.IO.Path.GetFileName(attachment.Name);
                        mailMessage.Attachments.Add(new System.Net.Mail.Attachment(attachment.FilePath, contentType));
                    }
                }
                var mimeMessage = MimeMessage.CreateFromMailMessage(mailMessage);
                var message = new Message
                {
                    Raw = Encode(mimeMessage)
                };

                // Execute sends synchronously and throws on an API error, which the catch below
                // turns into an Error result.
                gmailService.Users.Messages.Send(message, fromEmail).Execute();

                return new SMTPEmailResult()
                {
                    ResultType = Enums.EmailResultTypes.Sent
                };
            }
            catch (Exception ex)
            {
                return new SMTPEmailResult()
                {
                    ResultType = Enums.EmailResultTypes.Error,
                    ErrorMessage = ex.Message
                };
            }
            finally
            {
                // Disposing the MailMessage also disposes its attachments and releases the files
                // they opened, whether the send succeeded or failed.
                if (mailMessage != null)
                {
                    mailMessage.Dispose();
                }
            }
        }

        /// <summary>
        /// Serialises the MIME message and converts standard Base64 to its URL-safe form, the form
        /// the Gmail API raw field takes. '+' becomes '-', '/' becomes '_', and trailing '='
        /// padding is dropped.
        /// </summary>
        private static string Encode(MimeMessage mimeMessage)
        {
            using (var ms = new MemoryStream())
            {
                mimeMessage.WriteTo(ms);
                return Convert.ToBase64String(ms.ToArray())
                    .TrimEnd('=')
                    .Replace('+', '-')
                    .Replace('/', '_');
            }
        }
    }
}
