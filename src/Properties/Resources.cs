namespace JW_Scheduler.Properties
{
    /// <summary>
    /// The program's resource strings that the code reads as Properties.Resources.Name. Like the
    /// values in DataConnection/Config.cs, each keeps its {[NAME]} token text until something
    /// replaces it, so none of them points at a reachable service.
    /// </summary>
    internal static class Resources
    {
        internal static string FirebaseApiKey => "{[FIREBASE_API_KEY]}";
        internal static string FirebaseProjectId => "{[FIREBASE_PROJECT_ID]}";
        internal static string AuthenticateUserUrl => "{[AUTHENTICATE_USER_URL]}";
    }
}
