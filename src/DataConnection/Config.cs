/*
 * Holds the application's configuration as settable properties, each starting from a value fixed
 * at declaration, so a new instance always begins with those values until something assigns
 * others. AppConnector.InitializeFirestore creates an instance only to read
 * FIREBASE_JW_SCHEDULER_DESKTOP_NAME. SharingRegions groups per-language entries built from the
 * nested SharingRegion class.
 */
using System.Collections.Generic;
using JW_Scheduler.Models;

namespace JW_Scheduler.DataConnection
{
    public class Config
    {
        /// <summary>
        /// Every string property here starts from a literal containing its own name in braces;
        /// callers see exactly that text unless it is reassigned.
        /// </summary>
        public string programID { get; set; } = "{[PROGRAM_ID]}";

        public string PUBLIC_SPEAKERS_TRANSFER_KEY { get; set; } = "{[PUBLIC_SPEAKERS_TRANSFER_KEY]}";
        public string PERSONS_TRANSFER_KEY { get; set; } = "{[PERSONS_TRANSFER_KEY]}";
        public string DATA_KEY { get; set; } = "{[DATA_KEY]}";
        public string REGISTRATION_UNLOCK_KEY { get; set; } = "{[REGISTRATION_UNLOCK_KEY]}";
        public string CONG_OBJECT_KEY { get; set; } = "{[CONG_OBJECT_KEY]}";
        public string SHARING_AUTH_CODE { get; set; } = "{[SHARING_AUTH_CODE]}";
        public string SC_CODE { get; set; } = "{[SC_CODE]}";
        public string PSSC_CODE { get; set; } = "{[PSSC_CODE]}";
        public string PSSC1_CODE { get; set; } = "{[PSSC1_CODE]}";
        public string ZIP_KEY { get; set; } = "{[ZIP_KEY]}";
        public string SHARING_TOKEN_CODE { get; set; } = "{[SHARING_TOKEN_CODE]}";
        public string SMTP_USERNAME { get; set; } = "{[SMTP_USERNAME]}";
        public string SMTP_PASSWORD { get; set; } = "{[SMTP_PASSWORD]}";
        public string SMTP_HOST { get; set; } = "{[SMTP_HOST]}";
        /// <summary>
        /// The only numeric setting; 25 is the standard SMTP port.
        /// </summary>
        public int SMTP_PORT { get; set; } = 25;
        public string EMAIL_AUTH_CODE { get; set; } = "{[EMAIL_AUTH_CODE]}";
        public string GOOGLE_CLIENT_ID { get; set; } = "{[GOOGLE_CLIENT_ID]}";
        public string GOOGLE_CLIENT_SECRET { get; set; } = "{[GOOGLE_CLIENT_SECRET]}";
        /// <summary>
        /// Each Config instance builds its own three-entry list for en, es and fr, so changing one
        /// instance's list does not affect another. Only the en entry has NotifyUser true and a
        /// non-empty CongregationSpeakersLink.
        /// </summary>
        public List<SharingRegion> SharingRegions { get; set; } = new List<SharingRegion>()
        {
            new SharingRegion { KKIoTFxRw = "{[ENGLISH_KKIoTFxRw]}", NotifyUser = true, Language = "en", Description = "English", CongregationSpeakersLink = "{[ENGLISH_LINK]}" },
            new SharingRegion { KKIoTFxRw = null, NotifyUser = false, Language = "es", Description = "Spanish", CongregationSpeakersLink = "" },
            new SharingRegion { KKIoTFxRw = null, NotifyUser = false, Language = "fr", Description = "French", CongregationSpeakersLink = "" }
        };

        /// <summary>
        /// AppConnector.InitializeFirestore passes this value to FirestoreDb.Create as the
        /// Firestore project ID.
        /// </summary>
        public string FIREBASE_JW_SCHEDULER_DESKTOP_NAME { get; set; } = "{[FIREBASE_JW_SCHEDULER_DESKTOP_NAME]}";
        public string FIREBASE_JW_SCHEDULER_DESKTOP_WEB_API { get; set; } = "{[FIREBASE_JW_SCHEDULER_DESKTOP_WEB_API]}";
        public string FIREBASE_JW_SCHEDULER_DESKTOP_STORAGE { get; set; } = "{[FIREBASE_JW_SCHEDULER_DESKTOP_STORAGE]}";

        /// <summary>
        /// Settings from here on are grouped by name prefix, one group each for public talk
        /// sharing, the license server, diagnostics and the app.
        /// </summary>
        public string FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_FUNCTION { get; set; } = "{[FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_FUNCTION]}";
        public string FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_NAME { get; set; } = "{[FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_NAME]}";
        public string FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_WEB_API { get; set; } = "{[FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_WEB_API]}";
        public string FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_CONNECTION_KEY { get; set; } = "{[FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_CONNECTION_KEY]}";
        public string FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_KEY { get; set; } = "{[FIREBASE_JW_SCHEDULER_PUBLIC_TALK_SHARING_KEY]}";

        public string FIREBASE_JW_SCHEDULER_LICENSE_SERVER_NAME { get; set; } = "{[FIREBASE_JW_SCHEDULER_LICENSE_SERVER_NAME]}";
        public string FIREBASE_JW_SCHEDULER_LICENSE_SERVER_WEB_API { get; set; } = "{[FIREBASE_JW_SCHEDULER_LICENSE_SERVER_WEB_API]}";
        public string FIREBASE_JW_SCHEDULER_LICENSE_SERVER_AUTH_FUNCTION { get; set; } = "{[FIREBASE_JW_SCHEDULER_LICENSE_SERVER_AUTH_FUNCTION]}";
        public string FIREBASE_JW_SCHEDULER_LICENSE_SERVER_GET_KEY_FUNCTION { get; set; } = "{[FIREBASE_JW_SCHEDULER_LICENSE_SERVER_GET_KEY_FUNCTION]}";
        public string FIREBASE_JW_SCHEDULER_LICENSE_SERVER_CREATE_FREE_TRIAL_KEY_FUNCTION { get; set; } = "{[FIREBASE_JW_SCHEDULER_LICENSE_SERVER_CREATE_FREE_TRIAL_KEY_FUNCTION]}";
        public string FIREBASE_JW_SCHEDULER_LICENSE_SERVER_CONVERT_KEY_FUNCTION { get; set; } = "{[FIREBASE_JW_SCHEDULER_LICENSE_SERVER_CONVERT_KEY_FUNCTION]}";
        public string LICENSE_CODE { get; set; } = "{[LICENSE_CODE]}";

        public string FIREBASE_JWS_DIAGNOSTICS_NAME { get; set; } = "{[FIREBASE_JWS_DIAGNOSTICS_NAME]}";
        public string FIREBASE_JWS_DIAGNOSTICS_WEB_API { get; set; } = "{[FIREBASE_JWS_DIAGNOSTICS_WEB_API]}";
        public string FIREBASE_JWS_DIAGNOSTICS_AUTH_FUNCTION { get; set; } = "{[FIREBASE_JWS_DIAGNOSTICS_AUTH_FUNCTION]}";
        public string FIREBASE_JWS_CHECK_ID_FUNCTION { get; set; } = "{[FIREBASE_JWS_CHECK_ID_FUNCTION]}";
        public string DIAG_CODE { get; set; } = "{[DIAG_CODE]}";
        public string DIAG_TOKEN_CODE { get; set; } = "{[DIAG_TOKEN_CODE]}";

        public string FIREBASE_JW_SCHEDULER_APP_SEND_NOTIFICATIONS_FUNCTION { get; set; } = "{[FIREBASE_JW_SCHEDULER_APP_SEND_NOTIFICATIONS_FUNCTION]}";
        public string FIREBASE_JW_SCHEDULER_APP_NAME { get; set; } = "{[FIREBASE_JW_SCHEDULER_APP_NAME]}";
        public string FIREBASE_JW_SCHEDULER_APP_WEB_API { get; set; } = "{[FIREBASE_JW_SCHEDULER_APP_WEB_API]}";
        public string FIREBASE_JW_SCHEDULER_APP_STORAGE { get; set; } = "{[FIREBASE_JW_SCHEDULER_APP_STORAGE]}";
        public string SEND_NOTIFICATION_CODE { get; set; } = "{[SEND_NOTIFICATION_CODE]}";

        /// <summary>
        /// One language's entry in SharingRegions.
        /// </summary>
        public class SharingRegion
        {
            /// <summary>
            /// Null in the es and fr entries, so code reading it must allow null.
            /// </summary>
            public string KKIoTFxRw { get; set; }
            /// <summary>
            /// True only in the en entry of the default list.
            /// </summary>
            public bool NotifyUser { get; set; }
            public string Language { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Empty for es and fr, non-empty for en.
            /// </summary>
            public string CongregationSpeakersLink { get; set; }
        }

    }
}
