/*
 * Holds a flat person record in public fields rather than properties. None of its members raise
 * change events or carry JSON attributes. It has one integer ID, string fields for names, phones,
 * email and address, and boolean flags.
 */
using System;

namespace JW_Scheduler.Models {
    public class TimothyObject {
        /// <summary>
        /// An integer ID, unlike the string PersonID used by UnavailablePeriod.
        /// </summary>
        public int uniqueId;
        public string nameFirst;
        public string nameMiddle;
        public string nameLast;
        public string phoneHome;
        public string phoneMobile;
        public string emailMain;
        public string gender;
        public Boolean privilegePioneer;
        public Boolean privilegePioneerSpecial;
        public Boolean privilegeFieldMissionary;
        public Boolean moved;
        public Boolean elderlyInfirm;
        public string pioneerNumber;
        /// <summary>
        /// Dates such as this one, dateBirth and dateBaptism are kept as raw strings and are not
        /// parsed here.
        /// </summary>
        public string pioneerStartDate;
        public Boolean inactive;
        public string dateBirth;
        public string hope;
        public string dateBaptism;
        public Boolean isBaptized;
        public Boolean privilegeElder;
        public Boolean privilegeMS;
        public Boolean elderCBOE;
        public Boolean elderSec;
        public Boolean elderSO;
        public Boolean elderWTSC;
        public Boolean elderCLMO;
        public Boolean elderAuxCounselor;
        public Boolean servantAccounts;
        public Boolean servantTerritory;
        public Boolean talkCoordinator;
        public string addressHomeFull;
    }
}
