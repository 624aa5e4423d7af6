/*
 * Log entry describing one change to shared data: which item and data type, the action, when it
 * happened and which shared person made it.
 */
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class SharedData
    {
        public string DataID { get; set; }
        public SharedDataTypes Type { get; set; }
        public SharedDataActions Action { get; set; }
        public DateTime LogTimestamp { get; set; }
        public int SharedPersonID { get; set; }
        /// <summary>
        /// These text fields start as empty strings rather than null.
        /// </summary>
        public string ProgramVersion { get; set; } = "";
        public string FieldsChanged { get; set; } = "";
        public string DeletedName { get; set; } = "";
        public string Description { get; set; } = "";
        public string DisplayName { get; set; } = "";

    }
}
