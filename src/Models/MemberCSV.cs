/*
 * Holds one row of member data as flat properties, with every text field kept as a raw string and
 * only GroupID and FamilyID typed as integers. Each string starts as an empty string, so a fresh
 * instance never has null text, and the class carries no logic: any parsing of flags and dates is
 * left to its callers.
 */
using CsvHelper.Configuration.Attributes;

namespace JW_Scheduler.Models
{
    public class MemberCSV
    {
        /// <summary>
        /// These two are ints, unlike every other property here, so they default to 0 rather than
        /// to an empty string.
        /// </summary>
        public int GroupID { get; set; }
        public int FamilyID { get; set; }
        public string Name { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string MiddleName { get; set; } = "";
        public string LastName { get; set; } = "";
        /// <summary>
        /// Several values appear in more than one form, such as Phone beside PhoneHome, PhoneCell
        /// and PhoneWork, or Gender beside Male and Female. Each is an independent property, and
        /// nothing here keeps them in step.
        /// </summary>
        public string Phone { get; set; } = "";
        public string PhoneHome { get; set; } = "";
        public string PhoneCell { get; set; } = "";
        public string PhoneWork { get; set; } = "";
        public string Address { get; set; } = "";
        public string Email { get; set; } = "";
        public string Gender { get; set; } = "";
        public string Male { get; set; } = "";
        public string Female { get; set; } = "";

        public string GroupName { get; set; } = "";
        public string GroupResponsibility { get; set; } = "";

        public string FamilyHead { get; set; } = "";
        public string FamilyName { get; set; } = "";

        public string Privilege { get; set; } = "";
        public string Elder { get; set; } = "";
        public string MS { get; set; } = "";

        public string Publisher { get; set; } = "";
        public string UBP { get; set; } = "";
        public string RP { get; set; } = "";
        public string AP { get; set; } = "";
        public string SP { get; set; } = "";
        public string RegularPioneer { get; set; } = "";
        public string AuxiliaryPioneer { get; set; } = "";
        public string SpecialPioneer { get; set; } = "";
        public string Missionary { get; set; } = "";

        public string Anointed { get; set; } = "";
        public string Disfellowshipped { get; set; } = "";
        public string ElderlyInfirm { get; set; } = "";
        public string Child { get; set; } = "";
        public string DPACard { get; set; } = "";
        public string RPNumber { get; set; } = "";
        public string Notes { get; set; } = "";

        /// <summary>
        /// Dates stay as unparsed strings, and DOB and DateOfBirth are separate properties.
        /// </summary>
        public string DOB { get; set; } = "";
        public string DateOfBirth { get; set; } = "";
        public string DateOfBaptism { get; set; } = "";
        public string DateOfRP { get; set; } = "";
        public string DateOfDisfellowshipped { get; set; } = "";
        public string DateOfFirstMonth { get; set; } = "";
    }
}
