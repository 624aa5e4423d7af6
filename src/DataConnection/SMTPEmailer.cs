/*
 * Builds HTML email messages and sends them over an SSL-enabled SMTP connection, using the server,
 * port and credentials the caller passes in. Each method reports its outcome as an
 * SMTPEmailResult. SendEmail sends a general message to one recipient plus CC and BCC lists, and
 * it turns any exception into an Error result. The password reset and beta report senders use a
 * fixed sender address and catch only failures from the send itself. Attachments whose file paths
 * don't exist are skipped without notice, and the static class keeps no fields, so calls share no
 * state.
 */
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Mail;

namespace JW_Scheduler.DataConnection
{
    public static class SMTPEmailer
    {
        
        public static SMTPEmailResult SendEmail(string fromName, string fromEmail,
            string SMTPServer, int SMTPPort, string SMTPUsername, string SMTPPassword,
            string toEmail, List<string> ccEmails, List<string> bccEmails, string subjectText, 
            string messageText, List<EmailAttachment> attachments)
        {
            // mm is declared outside the try so the finally block can dispose it on every path.
            // That includes a constructor throwing before mm is assigned, which is why the call is
            // null-conditional.
            MailMessage mm = null;
            try
            {
                mm = new MailMessage
                {
                    IsBodyHtml = true,
                    From = new MailAddress(fromEmail.Trim(), fromName)
                };
                mm.ReplyToList.Add(new MailAddress(fromEmail.Trim(), fromName));
                mm.To.Add(new MailAddress(toEmail.Trim()));

                // A null CC or BCC list throws NullReferenceException, which the general outer
                // handler returns as an Error with that message. An empty list adds no recipients.
                foreach (var ccItem in ccEmails) { mm.CC.Add(new MailAddress(ccItem.Trim())); }
                foreach (var bccItem in bccEmails) { mm.Bcc.Add(new MailAddress(bccItem.Trim())); }

                mm.Subject = subjectText;
                // messageText is inserted without encoding, so any HTML it holds is rendered. The
                // sender's name and address in the footer are HTML-encoded.
                var fullMessage = "<p>" + messageText + "</p>" + "<BR><BR><i>" + 
                    "This email was sent by " + WebUtility.HtmlEncode(fromName) + 
                    " (" + WebUtility.HtmlEncode(fromEmail.Trim()) + ") using <a href='https://product-site.example'>PRILARIX Scheduler</a>.</i></p>";
                mm.Body = fullMessage;

                foreach (var attachment in attachments)
                {
                    // A missing file is skipped silently, and the message still goes out with the
                    // remaining attachments.
                    if (File.Exists(attachment.FilePath))
                    {
                        var contentType = new System.Net.Mime.ContentType()
                        {
                            MediaType = "application/octet-stream",
                            Name = Path.GetFileName(attachment.Name)
                        };

                        mm.Attachments.Add(new Attachment(attachment.FilePath, contentType));
                    }
                }

                using (var sClient = new SmtpClient(SMTPServer, SMTPPort))
                {
                    sClient.Credentials = new NetworkCredential(SMTPUsername, SMTPPassword);
                    sClient.EnableSsl = true;
                    // The timeout is in milliseconds: 200000 is 200 seconds, against 20000 (20
                    // seconds) in the other two senders.
                    sClient.Timeout = 200000;

                    // This catch turns any send failure, such as a refused connection, failed
                    // authentication or rejection, into an Error result. Because it returns, the
                    // outer handlers only see failures from building the message.
                    try
                    {
                        sClient.Send(mm);
                        return new SMTPEmailResult()
                        {
                            ResultType = EmailResultTypes.Sent,
                        };
                    }
                    catch (Exception ex)
                    {

                        return new SMTPEmailResult()
                        {
                            ResultType = EmailResultTypes.Error,
                            ErrorMessage = ex.Message,
                        };
                    }
                }
            }
            catch (FormatException)
            {
                return new SMTPEmailResult()
                {
                    ResultType = EmailResultTypes.Error,
                    ErrorMessage = "Email Address Not Valid.",
                };
            }
            catch (Exception ex)
            {
                return new SMTPEmailResult()
                {
                    ResultType = EmailResultTypes.Error,
                    ErrorMessage = ex.Message,
                };
            }
            finally
            {
                // Disposing the message also disposes its attachments, which releases the file
                // handles opened by the Attachment constructors.
                mm?.Dispose();
            }
        }

        /// <summary>
        /// Emails a generated password to toAddress from a fixed sender. The password is
        /// HTML-encoded, so characters like &lt; or &amp; appear literally. An invalid toAddress
        /// throws FormatException to the caller, because only Send is inside the try.
        /// </summary>
        public static SMTPEmailResult SendResetPasswordEmail(string SMTPServer, string SMTPUsername, string SMTPPassword, int SMTPPort, string toAddress, string newPassword)
        {
            var fromAddress = "mailer@mailer-app.example";
            var fromName = "PRILARIX Scheduler Password Recovery";
            var subject = "PRILARIX Scheduler Password Recovery";
            var msg = "<p>Your PRILARIX Scheduler password has been reset." +
                "<p>Your new password is: " + WebUtility.HtmlEncode(newPassword) + "</p>" +
                "<p>Please use this new password to open PRILARIX Scheduler, and then change your password.</p>" +
                "<p>To change your password: " +
                "<br>1) Open PRILARIX Scheduler" +
                "<br>2) Click <b>Settings</b>" +
                "<br>3) Un-tick and then re-tick <b>Password Protect PRILARIX Scheduler</b></p>" +
                "<p><u>Please do not reply to this email.</u></p>" +
                "<p><i>Kind Regards,</i><BR>PRILARIX Scheduler</p>";

            MailMessage mm = new MailMessage
            {
                IsBodyHtml = true,
                Subject = subject,
                Body = msg,
                From = new MailAddress(fromAddress, fromName)
            };

            mm.To.Add(new MailAddress(toAddress));

            using (var smtpClient = new SmtpClient(SMTPServer, SMTPPort))
            {
                smtpClient.Credentials = new NetworkCredential(SMTPUsername, SMTPPassword);
                smtpClient.EnableSsl = true;
                smtpClient.Timeout = 20000;

                try
                {
                    smtpClient.Send(mm);
                    return new SMTPEmailResult()
                    {
                        ResultType = EmailResultTypes.Sent,
                    };
                }
                catch (Exception ex)
                {
                    return new SMTPEmailResult()
                    {
                        ResultType = EmailResultTypes.Error,
                        ErrorMessage = "Error: " + ex.Message,
                    };
                }
            }
        }
        /// <summary>
        /// Sends beta feedback to a fixed support address. The From address is fixed, but its
        /// display name is fromName. All user-entered text is HTML-encoded. Address parsing and
        /// attachment setup sit outside the try, so their exceptions reach the caller.
        /// </summary>
        public static SMTPEmailResult SendBetaReportEmail(string SMTPServer, string SMTPUsername, string SMTPPassword, int SMTPPort, string fromName, string fromEmail, string betaProblemsFoundText, string betaCommentsText, List<EmailAttachment> attachments)
        {
            var fromAddress = "mailer@mailer-app.example";
            var subject = "Beta Testing Report - " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION;
            var msg = "<p><b>From:</b> " + WebUtility.HtmlEncode(fromName) + " " + WebUtility.HtmlEncode(fromEmail) + "</p>" +
                "<p><b>Problems or Bugs</b></p>" +
                "<p>" + WebUtility.HtmlEncode(betaProblemsFoundText) + "</p>" +
                "<p><b>Other Comments</b></p>" +
                "<p>" + WebUtility.HtmlEncode(betaCommentsText) + "</p>";

            MailMessage mm = new MailMessage
            {
                IsBodyHtml = true,
                From = new MailAddress(fromAddress, fromName),
                Subject = subject,
                Body = msg
            };
            // Replies go to the reporter's own address. Adding it as a string parses it and throws
            // FormatException if it is malformed.
            mm.ReplyToList.Add(fromEmail);
            mm.To.Add("support@product-site.example");

            foreach (var attachment in attachments)
            {
                if (File.Exists(attachment.FilePath))
                {
                    var contentType = new System.Net.Mime.ContentType()
                    {
                        MediaType = "application/octet-stream",
                        Name = Path.GetFileName(attachment.Name)
                    };

                    mm.Attachments.Add(new Attachment(attachment.FilePath, contentType));
                }
            }

            // using (mm) disposes the message and its attachment file handles after the send,
            // whether the send succeeds or fails.
            using (mm)
            using (var smtpClient = new SmtpClient(SMTPServer, SMTPPort))
            {
                smtpClient.Credentials = new NetworkCredential(SMTPUsername, SMTPPassword);
                smtpClient.EnableSsl = true;
                smtpClient.Timeout = 20000;

                try
                {
                    smtpClient.Send(mm);
                    return new SMTPEmailResult()
                    {
                        ResultType = EmailResultTypes.Sent,
                    };
                }
                catch (Exception ex)
                {
                    return new SMTPEmailResult()
                    {
                        ResultType = EmailResultTypes.Error,
                        ErrorMessage = "Error: " + ex.Message,
                    };
                }
            }
        }
    }

    /// <summary>
    /// Holds the outcome of one send. ResultType tells Sent from Error, and ErrorMessage is set
    /// only on Error, so it stays null when ResultType is Sent.
    /// </summary>
    public class SMTPEmailResult
    {
        public EmailResultTypes ResultType;
        public string ErrorMessage;
    }


}
