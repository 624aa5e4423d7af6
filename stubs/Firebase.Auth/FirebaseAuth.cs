// Replacement for the Firebase.Auth package (not served here): a plain stand-in for the sign-in
// service. The sign-in server cannot be reached from here, so every sign-in is refused with a
// FirebaseAuthException; no token is ever issued.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    /// <summary>The web API key of a project.</summary>
    public class FirebaseConfig
    {
        public FirebaseConfig(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; set; }
    }

    /// <summary>Why a sign-in failed.</summary>
    public enum AuthErrorReason
    {
        Undefined,
        SystemError,
        InvalidApiKey,
        InvalidCustomToken,
        UserDisabled,
        UserNotFound,
        WrongPassword
    }

    /// <summary>A refused or failed sign-in.</summary>
    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(string requestUrl, string requestData, string responseData, Exception innerException, AuthErrorReason reason = AuthErrorReason.Undefined)
            : base("Sign-in failed: " + reason + ". " + (responseData ?? ""), innerException)
        {
            RequestUrl = requestUrl;
            RequestData = requestData;
            ResponseData = responseData;
            Reason = reason;
        }

        public string RequestUrl { get; }
        public string RequestData { get; }
        public string ResponseData { get; }
        public AuthErrorReason Reason { get; }
    }

    /// <summary>The signed-in account.</summary>
    public class User
    {
        public string LocalId { get; set; }
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public bool IsEmailVerified { get; set; }
    }

    /// <summary>A sign-in and its tokens.</summary>
    public class FirebaseAuth
    {
        public string FirebaseToken { get; set; }
        public string RefreshToken { get; set; }
        public int ExpiresIn { get; set; }
        public DateTime Created { get; set; }
        public User User { get; set; }

        /// <summary>True once the token's lifetime has passed.</summary>
        public bool IsExpired() => DateTime.Now > Created.AddSeconds(ExpiresIn - 10);
    }

    /// <summary>A sign-in bound to the provider that made it, able to renew itself.</summary>
    public class FirebaseAuthLink : FirebaseAuth
    {
        internal FirebaseAuthLink(FirebaseAuthProvider provider)
        {
            Provider = provider;
        }

        internal FirebaseAuthProvider Provider { get; }

        /// <summary>Renews the tokens through the provider.</summary>
        public Task<FirebaseAuthLink> GetFreshAuthAsync()
        {
            return Provider.RefreshAuthAsync(this);
        }
    }

    /// <summary>Signs in against the project's sign-in service.</summary>
    public class FirebaseAuthProvider : IDisposable
    {
        private const string Unreachable = "The sign-in service cannot be reached from this machine.";

        public FirebaseAuthProvider(FirebaseConfig authConfig)
        {
            AuthConfig = authConfig;
        }

        public FirebaseConfig AuthConfig { get; }

        public Task<FirebaseAuthLink> SignInWithCustomTokenAsync(string customToken) => Refuse(nameof(SignInWithCustomTokenAsync), AuthErrorReason.SystemError);

        public Task<FirebaseAuthLink> RefreshAuthAsync(FirebaseAuth auth) => Refuse(nameof(RefreshAuthAsync), AuthErrorReason.SystemError);

        private Task<FirebaseAuthLink> Refuse(string request, AuthErrorReason reason)
        {
            var tcs = new TaskCompletionSource<FirebaseAuthLink>();
            tcs.SetException(new FirebaseAuthException(request, null, Unreachable, null, reason));
            return tcs.Task;
        }

        public void Dispose() { }
    }
}
