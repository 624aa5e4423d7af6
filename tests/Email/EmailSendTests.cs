using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using System.Collections.Generic;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Email
{
    public class EmailSendTests
    {
        [Fact]
        public void SendEmail_InvalidRecipient_ReturnsErrorWithoutSending()
        {
            // The message is built before any server is contacted, so a bad address comes back
            // as the recipient's Error result.
            SMTPEmailResult result = SMTPEmailer.SendEmail("Sender", "sender@example.org", "localhost", 587, "user", "password",
                "not an address", new List<string>(), new List<string>(), "Subject", "Message", new List<EmailAttachment>());

            Assert.Equal(EmailResultTypes.Error, result.ResultType);
            Assert.Equal("Email Address Not Valid.", result.ErrorMessage);
        }
    }
}
