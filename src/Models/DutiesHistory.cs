/*
 * Plain record of one past duty entry: date, duty type and assigned name, with no change
 * notification.
 */
using System;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class DutiesHistory
    {
        public DateTime Date { get; set; }
        public DutyTypes Type { get; set; }
        public string Name { get; set; }
    }
}
