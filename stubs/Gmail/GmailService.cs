// Replacement for the Google.Apis.Gmail.v1 package (not served here): a plain stand-in. The Gmail
// service cannot be reached from here, so every request fails with an exception saying so; nothing
// is reported as sent.
using System;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;

namespace Google.Apis.Gmail.v1
{
    /// <summary>The Gmail API service.</summary>
    public class GmailService : IDisposable
    {
        public GmailService() : this(new BaseClientService.Initializer()) { }

        public GmailService(BaseClientService.Initializer initializer)
        {
            Initializer = initializer ?? throw new ArgumentNullException(nameof(initializer));
            Users = new UsersResource(this);
        }

        public BaseClientService.Initializer Initializer { get; }

        public string ApplicationName => Initializer.ApplicationName;

        public virtual string Name => "gmail";

        public UsersResource Users { get; }

        public void Dispose() { }
    }

    /// <summary>The users resource.</summary>
    public class UsersResource
    {
        internal UsersResource(GmailService service)
        {
            Messages = new MessagesResource(service);
        }

        public MessagesResource Messages { get; }

        /// <summary>The messages of a user's mailbox.</summary>
        public class MessagesResource
        {
            private readonly GmailService _service;

            internal MessagesResource(GmailService service) { _service = service; }

            /// <summary>A request to send the message as the given user.</summary>
            public SendRequest Send(Message body, string userId) => new SendRequest(_service, body, userId);

            /// <summary>Sends one message.</summary>
            public class SendRequest
            {
                internal SendRequest(GmailService service, Message body, string userId)
                {
                    Service = service;
                    Body = body;
                    UserId = userId;
                }

                public GmailService Service { get; }
                public Message Body { get; }
                public string UserId { get; }

                public Message Execute()
                {
                    throw new InvalidOperationException("The Gmail service cannot be reached from this machine; the message was not sent.");
                }
            }
        }
    }
}

namespace Google.Apis.Gmail.v1.Data
{
    /// <summary>An e-mail message; Raw holds the whole RFC 822 message in base64url.</summary>
    public class Message
    {
        public string Id { get; set; }
        public string ThreadId { get; set; }
        public string Raw { get; set; }
        public string Snippet { get; set; }
        public System.Collections.Generic.IList<string> LabelIds { get; set; }
        public string ETag { get; set; }
    }
}
