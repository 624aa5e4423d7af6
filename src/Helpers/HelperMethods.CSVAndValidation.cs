/*
 * Helpers shared across the app for importing and checking data. They read a CSV file into dynamic
 * rows and turn an imported date string into a DateTime plus a log message, trying the chosen
 * layout first and then the other two. They also protect strings with the Windows data protection
 * API, hash text to hex, check passwords, email addresses and congregation IDs, build a blank
 * bitmap, and sort assignment and duty enum values into groups. GetKHSDate drives the three
 * ParseDate helpers; each walks a fixed list of patterns and returns DateTime.MinValue when none
 * fit. Protect and Unprotect work only as a pair, under the same user and assembly.
 */
using CsvHelper;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace JW_Scheduler.Helpers
{
    public static partial class HelperMethods
    {
        #region CSV
        /// <summary>
        /// Returns a List of objects from the specified file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="useSemicolon">CSV requires semi-colon instead on comma</param>
        /// <returns></returns>
        public static List<dynamic> GetCSVRecords(string fileName, bool useSemicolon = false)
        {
            // CsvHelper takes its default delimiter from the given culture's list separator, so
            // with CurrentCulture the default can differ between machines. Headers are normalized
            // before matching by dropping spaces and '#' and lowercasing, so 'Start Date #' is
            // matched as 'startdate'. Setting the three callbacks to null turns off header
            // validation, missing-field errors and bad-data errors, so irregular rows are read
            // instead of throwing.
            CsvHelper.Configuration.CsvConfiguration config = new CsvHelper.Configuration.CsvConfiguration(CultureInfo.CurrentCulture)
            {
                PrepareHeaderForMatch = args => args.Header.Replace(" ", "").Replace("#", "").ToLower(), // for some reason my CSV converts weird http character to...this
                TrimOptions = CsvHelper.Configuration.TrimOptions.Trim,
                HeaderValidated = null,
                MissingFieldFound = null,
                BadDataFound = null // Ignore bad data found
            };

            // Overrides whatever delimiter the culture supplied; without the flag a semicolon file
            // on a comma-list-separator machine would come back as single-column rows.
            if (useSemicolon) { config.Delimiter = ";"; }

            // GetRecords is lazy, so ToList has to run inside both using blocks; returning the
            // bare enumerable would leave it reading from a disposed reader. The file is read as
            // UTF-8 and each row becomes a dynamic object.
            using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8))
            using (CsvReader csvReader = new CsvReader(reader, config)) { return csvReader.GetRecords<dynamic>().ToList(); }
        }
        #endregion

        /// <summary>
        /// Coverts Kingdom Hall Scheduler Weekend Meeting date from one date format to desired date format
        /// </summary>
        /// <param name="dateString"></param>
        /// <param name="dateFormat"></param>
        /// <returns></returns>
        public static (DateTime date, string msg) GetKHSDate(string dateString, string dateFormat)
        {
            // Stays empty when the first exact parse succeeds, so callers only receive a message
            // when fallback parsing ran.
            string msg = "";
            // The return value is ignored; on a mismatch TryParseExact leaves date at
            // DateTime.MinValue, which equals default, and that sentinel is what the following
            // checks test.
            DateTime.TryParseExact(dateString, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date); // this is our internal format

            // Only the three format strings below have fallbacks; any other dateFormat skips them
            // all and returns MinValue with just the opening message.
            if (date == default)
            {
                msg = "Getting Date from string: " + dateString + ", using date format: " + dateFormat;

                if (dateFormat == "MM/dd/yyyy")
                {
                    // Month-first branch: tries month-first, then day-first, then year-first, and
                    // returns as soon as one helper gives a non-MinValue date.
                    date = ParseDateMMddyyyyDate(dateString);
                    if (date == DateTime.MinValue)
                    {
                        msg += " Failed. Did you choose the wrong Date Format? Trying 'dd/MM/yyyy'...";
                        date = ParseDateddMMyyyyDate(dateString);
                    }
                    else
                    {
                        // The success text shows the date in the caller's dateFormat, not in the
                        // pattern that matched, and '/' in that format is replaced by the current
                        // culture's date separator.
                        msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine;
                        // Century correction: a date more than three years after now is moved back
                        // 100 years, so a two-digit year that the parser placed in the future
                        // lands in the past instead; a result 60 years ahead becomes one 40 years
                        // ago.
                        if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); }
                        return (date, msg);
                    }
                    
                    if (date == DateTime.MinValue)
                    {
                        msg += " Failed. Trying 'yyyy/MM/dd'...";
                        date = ParseDateyyyyMMddDate(dateString);
                    }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }

                    // When all three helpers fail, msg ends with ' Failed.' and control falls
                    // through to the final return with date still MinValue.
                    if (date == DateTime.MinValue) { msg += " Failed." + Environment.NewLine; }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }
                }

                else if (dateFormat == "dd/MM/yyyy")
                {
                    // Day-first branch: tries day-first, then month-first, then year-first, with
                    // the same early return and century correction as the month-first branch.
                    date = ParseDateddMMyyyyDate(dateString);
                    if (date == DateTime.MinValue)
                    {
                        msg += "   - Could not parse dateString: " + dateString + " using Date Format: 'dd/MM/yyyy'. Did you choose the wrong Date Format? Trying 'MM/dd/yyyy'...";
                        date = ParseDateMMddyyyyDate(dateString);
                    }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }

                    if (date == DateTime.MinValue)
                    {
                        msg += " Failed. Trying 'yyyy/MM/dd'...";
                        date = ParseDateyyyyMMddDate(dateString);
                    }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }

                    if (date == DateTime.MinValue) { msg += " Failed." + Environment.NewLine; }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }
                }

                else if (dateFormat == "yyyy/MM/dd")
                {
                    // Year-first branch: tries year-first, then month-first, then day-first.
                    date = ParseDateyyyyMMddDate(dateString);
                    if (date == DateTime.MinValue)
                    {
                        msg += "   - Could not parse dateString: " + dateString + " using Date Format: 'yyyy/MM/dd/'. Did you choose the wrong Date Format? Trying 'MM/dd/yyyy'...";
                        date = ParseDateMMddyyyyDate(dateString);
                    }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }

                    if (date == DateTime.MinValue)
                    {
                        msg += " Failed. Trying 'dd/MM/yyyy'...";
                        date = ParseDateddMMyyyyDate(dateString);
                    }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }

                    if (date == DateTime.MinValue) { msg += " Failed." + Environment.NewLine; }
                    else { msg += " Success! Found " + date.ToString(dateFormat) + Environment.NewLine; if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); } return (date, msg); }
                }
            }

            // Reached either after a direct exact match (msg empty) or after every fallback
            // failed; MinValue is never shifted here because it is never more than three years
            // ahead.
            if (date > DateTime.Now.AddYears(3)) { date = date.AddYears(-100); }
            return (date, msg);
        }

        /// <summary>
        /// Tries ten month-first patterns in order and keeps the first match. Each failed
        /// TryParseExact resets date to MinValue, which is what lets every later check test it.
        /// Returns MinValue when nothing matches, and GetKHSDate relies on that value as its
        /// failure signal. For compact digits an eight-character string is tried as MMddyyyy before
        /// MMddyy, and a six-character string only fits MMddyy.
        /// </summary>
        internal static DateTime ParseDateMMddyyyyDate(string dateString)
        {
            DateTime date = DateTime.MinValue;
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "M/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM.dd.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM/dd/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM.dd.yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MM-dd-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MMddyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "MMddyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }

            return date;
        }

        /// <summary>
        /// Day-first counterpart of ParseDateMMddyyyyDate, with the same ten-step first-match rule
        /// and MinValue on failure. A string whose first two numbers are both 12 or less fits both
        /// helpers, so the helper GetKHSDate calls first decides how it is read.
        /// </summary>
        internal static DateTime ParseDateddMMyyyyDate(string dateString)
        {
            DateTime date = DateTime.MinValue;
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd.MM.yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "d/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "dd-MM-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            return date;
        }

        /// <summary>
        /// Year-first counterpart with the same first-match rule and MinValue on failure. Here the
        /// dotted two-digit-year form is tried before the slashed one, and two-digit years take
        /// their century from the invariant calendar.
        /// </summary>
        internal static DateTime ParseDateyyyyMMddDate(string dateString)
        {
            DateTime date = DateTime.MinValue;
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyyy/M/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyyy.MM.dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yy.MM.dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyyy/MM/d", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            if (date == DateTime.MinValue) { DateTime.TryParseExact(dateString, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
            return date;
        }

        /// <summary>
        /// Encrypts str for the current Windows user and returns it as Base64. The executing
        /// assembly's full name (name, version, culture and public key token) serves as extra
        /// entropy. Unprotect must use the same entropy, so a value protected under one assembly
        /// version or by another user cannot be read back. Encoding.ASCII turns non-ASCII
        /// characters into '?', so only ASCII text round-trips unchanged.
        /// </summary>
        internal static string Protect(string str)
        {
            byte[] data = Encoding.ASCII.GetBytes(System.Reflection.Assembly.GetExecutingAssembly().FullName);
            return Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(Encoding.ASCII.GetBytes(str), data, System.Security.Cryptography.DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Reverses Protect: decodes the Base64, decrypts with the same assembly-name entropy and
        /// current-user scope, and reads the bytes as ASCII. Text that is not valid Base64 makes
        /// FromBase64String throw. Data from another user or assembly version makes
        /// ProtectedData.Unprotect throw a CryptographicException.
        /// </summary>
        internal static string Unprotect(string str)
        {
            byte[] data = Convert.FromBase64String(str);
            byte[] optionalEntropy = Encoding.ASCII.GetBytes(System.Reflection.Assembly.GetExecutingAssembly().FullName);
            return Encoding.ASCII.GetString(System.Security.Cryptography.ProtectedData.Unprotect(data, optionalEntropy, System.Security.Cryptography.DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Converts the provided string into a SHA-256 hash
        /// </summary>
        /// <param name="text">string to derive hash value from</param>
        /// <returns>SHA-256</returns>
        internal static string GetStringSha256Hash(string text)
        {
            // Null or empty input yields an empty string rather than the hash of empty text.
            if (string.IsNullOrEmpty(text)) { return string.Empty; }
            using (var sha = new System.Security.Cryptography.SHA256CryptoServiceProvider())
            {
                // UTF-8 here means non-ASCII text keeps its characters, unlike the ASCII
                // conversion in Protect.
                byte[] textData = System.Text.Encoding.UTF8.GetBytes(text);
                byte[] hash = sha.ComputeHash(textData);
                // BitConverter gives uppercase byte pairs joined by '-', such as 'AB-0F-…'.
                // Removing the dashes leaves 64 hex characters for the 32-byte SHA-256 digest.
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Converts the provided string into a SHA-384 hash
        /// </summary>
        /// <param name="text">string to derive hash value from</param>
        /// <returns>SHA-384</returns>
        internal static string GetStringSha384Hash(string text)
        {
            // Same empty-input rule as GetStringSha256Hash.
            if (string.IsNullOrEmpty(text)) { return string.Empty; }
            using (var sha = new System.Security.Cryptography.SHA384CryptoServiceProvider())
            {
                byte[] textData = System.Text.Encoding.UTF8.GetBytes(text);
                byte[] hash = sha.ComputeHash(textData);
                // Same hex layout as GetStringSha256Hash; the 48-byte SHA-384 digest becomes 96
                // characters.
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Requires at least 10 characters, an uppercase and a lowercase letter, and a digit or a
        /// symbol. char.IsSymbol covers math, currency and modifier symbols but not punctuation, so
        /// 'Abcdefghij!' fails while 'Abcdefghij1' and 'Abcdefghij+' pass.
        /// </summary>
        internal static bool PasswordValid(string password)
        {
            return !string.IsNullOrWhiteSpace(password) && password.Length >= 10
                && password.Any(char.IsUpper)
                && password.Any(char.IsLower)
                && (password.Any(char.IsSymbol) || password.Any(char.IsNumber));
        }

        /// <summary>
        /// Needs a non-blank address that EmailAddressAttribute accepts. Any address containing
        /// 'jwpub' anywhere is rejected; the test is case-sensitive.
        /// </summary>
        internal static bool EmailAddressValid(string emailAddress)
        {
            return !string.IsNullOrWhiteSpace(emailAddress)
                    && new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(emailAddress)
                    && !emailAddress.Contains("jwpub");
        }

        /// <summary>
        /// Make sure someone didn't mistype their email address at account creation. This isn't perfect but likely to reduce errors
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <returns>true if email address looks wrong</returns>
        internal static bool EmailAddressLooksWrong(string emailAddress)
        {
            // Returns false (not suspect) only when three things hold: the address contains one of
            // these domain endings, it contains none of the misspelled or malformed domain
            // fragments in the next test, and it contains the fragment checked in the return. All
            // checks are case-sensitive substring tests, so '.co' is also satisfied by any '.com'
            // address.
            if (emailAddress.Contains(".com") || emailAddress.Contains(".co") || emailAddress.Contains(".fr") || emailAddress.Contains(".de") || emailAddress.Contains(".it") || emailAddress.Contains(".pl"))
            {
                // Fragments ending in '.com.' flag addresses with text after the domain, such as a
                // doubled or trailing suffix.
                if (!emailAddress.Contains("gmal.com") && !emailAddress.Contains("gmil.com") && !emailAddress.Contains("gmial.com") && !emailAddress.Contains("mgail.com")
                    && !emailAddress.Contains("gmali.com") && !emailAddress.Contains("gamil.com") && !emailAddress.Contains("gmail.com.") && !emailAddress.Contains("gamail.com.") && !emailAddress.Contains("gimail.com.")
                    && !emailAddress.Contains("hotamil.com") && !emailAddress.Contains("hotmial.com") && !emailAddress.Contains("@otmail.com")
                    && !emailAddress.Contains("yhaoo.com") && !emailAddress.Contains("yaho.com") && !emailAddress.Contains("jahoo.com")
                    && !emailAddress.Contains("outlook.com.") && !emailAddress.Contains("email.com")
                    && !emailAddress.Contains("wpub") && !emailAddress.Contains("jwpup") && !emailAddress.Contains("jwpup"))
                { return emailAddress.Contains("jw.pub"); }
            }
            // Reached when none of the listed domain endings appears, or when one of the
            // misspelled fragments was found.
            return true;
        }

        /// <summary>
        /// Determines if a congregation identifier is valid, using our regex pattern for it
        /// </summary>
        /// <param name="congregationID"></param>
        /// <returns></returns>
        internal static bool IsCongregationIDValid(this string congregationID)
        {
            // Extension on string; null or blank input returns false before the regex in
            // ProgramConstants runs.
            return !string.IsNullOrWhiteSpace(congregationID) && ProgramConstants.CONGREGATION_ID_REGEX.IsMatch(congregationID);
        }

        internal static System.Windows.Media.Imaging.BitmapSource CreateEmptyBitmap()
        {
            // Each row of two 1-bit indexed pixels fits in one byte, hence stride 1. The all-zero
            // pixel bytes select palette entry 0, the single transparent colour, so the 2x2 image
            // at 96 DPI draws nothing.
            return System.Windows.Media.Imaging.BitmapSource.Create(2, 2, 96, 96, System.Windows.Media.PixelFormats.Indexed1,
                new System.Windows.Media.Imaging.BitmapPalette(new List<System.Windows.Media.Color> { System.Windows.Media.Colors.Transparent }), new byte[] { 0, 0, 0, 0 }, 1);
        }

        internal static bool IsFieldServiceAssignment(this AssignmentTypes assignmentType)
        {
            // True for exactly two AssignmentTypes members; any other member returns false.
            return assignmentType == AssignmentTypes.FieldServiceConductor || assignmentType == AssignmentTypes.CustomFieldService;
        }

        /// <summary>
        /// A new ObservableCollection holding the items in their order.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            // The constructor copies the items when called, so later changes to source are not
            // reflected; a null source throws ArgumentNullException.
            return new System.Collections.ObjectModel.ObservableCollection<T>(source);
        }

        internal static bool IsStandardDuty(DutyTypes dutyType)
        {
            // Lists 20 members: two parts for duties 1–3 and 5–7, and four parts for duties 4 and
            // 8. Any other DutyTypes value returns false, including the cleaning, garden care and
            // maintenance ones. Unlike the checks above, this is a plain static method, not an
            // extension.
            return dutyType == DutyTypes.Duty1P1 || dutyType == DutyTypes.Duty1P2
                || dutyType == DutyTypes.Duty2P1 || dutyType == DutyTypes.Duty2P2
                || dutyType == DutyTypes.Duty3P1 || dutyType == DutyTypes.Duty3P2
                || dutyType == DutyTypes.Duty4P1 || dutyType == DutyTypes.Duty4P2
                || dutyType == DutyTypes.Duty4P3 || dutyType == DutyTypes.Duty4P4
                || dutyType == DutyTypes.Duty5P1 || dutyType == DutyTypes.Duty5P2
                || dutyType == DutyTypes.Duty6P1 || dutyType == DutyTypes.Duty6P2
                || dutyType == DutyTypes.Duty7P1 || dutyType == DutyTypes.Duty7P2
                || dutyType == DutyTypes.Duty8P1 || dutyType == DutyTypes.Duty8P2
                || dutyType == DutyTypes.Duty8P3 || dutyType == DutyTypes.Duty8P4;
        }

        internal static bool IsCleaningDuty(DutyTypes dutyType)
        {
            // Eight members: U1 and U2 for each of four cleaning types.
            return dutyType == DutyTypes.CleaningType1U1 || dutyType == DutyTypes.CleaningType1U2
                || dutyType == DutyTypes.CleaningType2U1 || dutyType == DutyTypes.CleaningType2U2
                || dutyType == DutyTypes.CleaningType3U1 || dutyType == DutyTypes.CleaningType3U2
                || dutyType == DutyTypes.CleaningType4U1 || dutyType == DutyTypes.CleaningType4U2;
        }

        internal static bool IsGardenCareDuty(DutyTypes dutyType)
        {
            // Four members: U1 and U2 for each of two garden care types.
            return dutyType == DutyTypes.GardenCareType1U1 || dutyType == DutyTypes.GardenCareType1U2
                || dutyType == DutyTypes.GardenCareType2U1 || dutyType == DutyTypes.GardenCareType2U2;
        }

        internal static bool IsMaintenanceDuty(DutyTypes dutyType)
        {
            // Four members, U1 through U4; other values return false.
            return dutyType == DutyTypes.MaintenanceTaskU1 || dutyType == DutyTypes.MaintenanceTaskU2
                || dutyType == DutyTypes.MaintenanceTaskU3 || dutyType == DutyTypes.MaintenanceTaskU4;
        }
    }
}
