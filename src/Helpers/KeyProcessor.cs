namespace JW_Scheduler.Helpers
{
    /// <summary>
    /// Reads the payload of a registration key (RegistrationKey). The key algorithm is not part of
    /// this source, so no key can be read: every key yields an empty payload, RegistrationKey then
    /// reports Error, and the licence check stays in force.
    /// </summary>
    public static class KeyProcessor
    {
        /// <summary>
        /// Returns the decoded payload "yyyyMMdd|TYPE|..." of a key. Always empty here.
        /// </summary>
        public static string DecryptKey(string encrypted, string registrationUnlockCode, bool encrypt)
        {
            return "";
        }
    }
}
