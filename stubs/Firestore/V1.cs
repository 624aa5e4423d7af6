// Replacement for the Google.Cloud.Firestore.V1 package (not served here): part of a small working
// document store on this machine. This file: the client and its builder. The builder takes the
// channel credentials (Grpc.Core's type) as the program gives them; the local store has no server,
// so the client only names the endpoint it stands for.
using Grpc.Core;

namespace Google.Cloud.Firestore.V1
{
    /// <summary>The low-level client a FirestoreDb works through.</summary>
    public class FirestoreClient
    {
        internal FirestoreClient(string endpoint, ChannelCredentials channelCredentials)
        {
            Endpoint = endpoint;
            ChannelCredentials = channelCredentials;
        }

        /// <summary>The default endpoint of the service.</summary>
        public static string DefaultEndpoint { get; } = "firestore.googleapis.com:443";

        public string Endpoint { get; }

        internal ChannelCredentials ChannelCredentials { get; }

        public static FirestoreClient Create() => new FirestoreClientBuilder().Build();
    }

    /// <summary>Makes a FirestoreClient with the given endpoint and credentials.</summary>
    public sealed class FirestoreClientBuilder
    {
        public string Endpoint { get; set; }

        public ChannelCredentials ChannelCredentials { get; set; }

        public FirestoreClient Build() => new FirestoreClient(Endpoint ?? FirestoreClient.DefaultEndpoint, ChannelCredentials);
    }

    /// <summary>An aggregation (count, sum, average) over a structured query.</summary>
    public sealed class StructuredAggregationQuery
    {
        /// <summary>The nested types of the message.</summary>
        public static class Types
        {
            /// <summary>One aggregation and the alias of its result.</summary>
            public sealed class Aggregation
            {
                public string Alias { get; set; }
            }
        }
    }
}
