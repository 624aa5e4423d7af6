/*
 * Plain holder pairing a data string with a description, both starting as empty strings.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JW_Scheduler.Models
{
    public class CongregationSharingTransaction
    {
        public string Data { get; set; } = "";
        public string Description { get; set; } = "";
    }
}
