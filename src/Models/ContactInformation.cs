/*
 * Carries one person's contact details plus three emergency-contact blocks of identical shape,
 * prefixed EC1, EC2 and EC3. It derives from ObservableObject, but every member is a plain
 * auto-property, so reassigning any value raises no change notification and bound views will not
 * refresh on their own.
 */
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
    public class ContactInformation : ObservableObject
    {
        public int PersonID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string PhoneHome { get; set; }
        public string PhoneMobile { get; set; }
        public string PhoneWork { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an unset date holds default(DateTime), which equals
        /// DateTime.MinValue, rather than null.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public DateTime DateOfBaptism { get; set; }

        /// <summary>
        /// Each block pairs a flag and a person ID with free-text name, contact and relationship
        /// fields.
        /// </summary>
        public bool EC1CongregationPerson { get; set; }
        public int EC1PersonID { get; set; }
        public int EC1Order { get; set; }
        public string EC1Name { get; set; }
        public string EC1Address { get; set; }
        public string EC1Phone { get; set; }
        public string EC1Mobile { get; set; }
        public string EC1Email { get; set; }
        public string EC1Relationship { get; set; }
        public string EC1Notes { get; set; }

        /// <summary>
        /// The second and third blocks repeat the first block's ten members under their own
        /// prefixes.
        /// </summary>
        public bool EC2CongregationPerson { get; set; }
        public int EC2PersonID { get; set; }
        public int EC2Order { get; set; }
        public string EC2Name { get; set; }
        public string EC2Address { get; set; }
        public string EC2Phone { get; set; }
        public string EC2Mobile { get; set; }
        public string EC2Email { get; set; }
        public string EC2Relationship { get; set; }
        public string EC2Notes { get; set; }

        public bool EC3CongregationPerson { get; set; }
        public int EC3PersonID { get; set; }
        public int EC3Order { get; set; }
        public string EC3Name { get; set; }
        public string EC3Address { get; set; }
        public string EC3Phone { get; set; }
        public string EC3Mobile { get; set; }
        public string EC3Email { get; set; }
        public string EC3Relationship { get; set; }
        public string EC3Notes { get; set; }
    }
}
