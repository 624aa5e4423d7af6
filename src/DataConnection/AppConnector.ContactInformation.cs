/*
 * Builds a dynamic contact record for one congregation member from the shared
 * JWSchedulerDataObject, for whatever part of AppConnector serialises or displays it. Each text
 * value is trimmed and passed through HelperMethods.HideString, keyed by the SHA-256 hash of the
 * congregation ID, so every hidden value depends on which congregation is loaded. Names and
 * general flags are always added. Dates, address, phones, email and up to three emergency contacts
 * are added only when the caller asks for contact details. Properties whose source is empty are
 * left off the object entirely, so readers must expect keys to be missing rather than present with
 * empty values.
 */
using System;
using System.Linq;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using System.Net.Http;
using Google.Apis.Gmail.v1;
using Google.Apis.Services;
using CsvHelper;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : MicroMvvm.ObservableObject
    {
	    /// <summary>
	    /// Returns an ExpandoObject whose keys are the short names assigned below, and never
	    /// throws: a null person yields only an error marker in fN, and any exception is logged and
	    /// the partly filled object is returned. The flag decides whether the personal and
	    /// emergency-contact block is included at all.
	    /// </summary>
	    private ExpandoObject CreateContactInformationObject(Person person, bool showPublishersContactInformation)
        {
            // Declared outside the try block so the catch can still return whatever was added
            // before the failure.
            dynamic ci = new ExpandoObject();
            try
            {
                // A null person skips all lookups; the else branch below puts a readable marker in
                // the name slot.
                if (person != null)
                {
                    // add general information
                    ci.pChecked = false;
                    // These four values are copied as they are, without HideString, so they stay
                    // readable to whoever receives the object.
                    ci.pID = person.PersonID;
                    ci.gR = person.GroupResponsibility;
                    ci.act = person.Active;

                    // Add basic name information
                    if (!string.IsNullOrEmpty(person.FirstName)) ci.fN = HelperMethods.HideString(person.FirstName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID)); // Use HideString to obscure name information
                    // Names are checked with IsNullOrEmpty, so a whitespace-only name passes, is
                    // trimmed to "" and is still hidden and added, whereas the phone and email
                    // checks further down use IsNullOrWhiteSpace and omit such values.
                    if (!string.IsNullOrEmpty(person.LastName)) ci.lN = HelperMethods.HideString(person.LastName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    if (!string.IsNullOrEmpty(person.DisplayName)) ci.dN = HelperMethods.HideString(person.DisplayName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    ci.fH = person.FamilyHead;
                    if (!string.IsNullOrEmpty(person.FamilyName)) ci.faN = HelperMethods.HideString(person.FamilyName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

                    // Add address information and phone/email contact information if enabled
                    if (showPublishersContactInformation)
                    {
                        // add basic information
                        ci.dOB = person.DOB.HasValue ? person.DOB.Value.ToString("yyyyMMdd") : "";
                        // Both dates use the compact yyyyMMdd form, so 7 March 1985 becomes
                        // "19850307"; a missing date becomes "" rather than being left out.
                        ci.dOBa = person.DateOfBaptism.HasValue ? person.DateOfBaptism.Value.ToString("yyyyMMdd") : "";

                        // Add address
                        var address = "";
                        // A member whose address is linked to the family and who is not the head
                        // takes the head's address. If no head is found, or the head has no
                        // address, the result stays "" and the member's own address is not used as
                        // a fallback. A family head with the link flag set falls through to its
                        // own address.
                        if (person.LinkAddressToFamily && !person.FamilyHead)
                        {
                            // Get Family Head Info
                            var head = JWSchedulerDataObject.GetFamilyHead(person);
                            // GetFamilyHead may return null, so both the head and its address are
                            // checked before reading.
                            if (head != null && !string.IsNullOrEmpty(head.Address))
                            {
                                address = head.Address.Trim();
                            }
                        }
                        else if (!string.IsNullOrEmpty(person.Address))
                        {
                            address = person.Address.Trim();
                        }
                        // Unlike the other fields, ad is always set when contact details are
                        // shown, even when the address is "", so the empty string is hidden too.
                        ci.ad = HelperMethods.HideString(address, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

                        // Add Phone Information
                        if (!string.IsNullOrWhiteSpace(person.PhoneHome)) ci.pH = HelperMethods.HideString(person.PhoneHome.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                        // Each phone slot and the email are added independently, so a member with
                        // only a mobile number gets pM and no pH or pW.
                        if (!string.IsNullOrWhiteSpace(person.PhoneCell)) ci.pM = HelperMethods.HideString(person.PhoneCell.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                        if (!string.IsNullOrWhiteSpace(person.PhoneWork)) ci.pW = HelperMethods.HideString(person.PhoneWork.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                        if (!string.IsNullOrWhiteSpace(person.Email)) ci.em = HelperMethods.HideString(person.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

                        // Add Emergency Contact
                        var ec = JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID);

                        // Add Emergency Contact #1
                        var ec1 = ec.ElementAtOrDefault(0);
                        // Emergency contacts are filtered by this member's PersonID and taken by
                        // position 0, 1 and 2. Any beyond the third are ignored, and
                        // ElementAtOrDefault returns null for positions that do not exist. The
                        // Where is lazy, so each ElementAtOrDefault call enumerates the filtered
                        // contacts again.
                        if (ec1 != null)
                        {
                            // The ordinal records which of the three slots this contact fills.
                            // Relationship and notes always come from the emergency-contact record
                            // itself.
                            ci.ec1O = 1; // Ordinal
                            if (!string.IsNullOrWhiteSpace(ec1.Relationship)) ci.ec1R = HelperMethods.HideString(ec1.Relationship.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            if (!string.IsNullOrWhiteSpace(ec1.Notes)) ci.ec1No = HelperMethods.HideString(ec1.Notes.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

                            // When the contact points to someone in the congregation list, that
                            // person's current details are used instead of the copy stored on the
                            // contact, and their PersonID is added as ec1ID.
                            var p = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == ec1.CongregationPersonID);
                            if (p != null)
                            {
                                // The home phone fills ec1P and the cell phone fills ec1M,
                                // matching the Phone and Mobile fields used when no linked person
                                // is found.
                                ci.ec1ID = p.PersonID;
                                if (!string.IsNullOrWhiteSpace(p.DisplayName)) ci.ec1N = HelperMethods.HideString(p.DisplayName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.Address)) ci.ec1A = HelperMethods.HideString(p.Address.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.PhoneHome)) ci.ec1P = HelperMethods.HideString(p.PhoneHome.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.PhoneCell)) ci.ec1M = HelperMethods.HideString(p.PhoneCell.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.Email)) ci.ec1E = HelperMethods.HideString(p.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            }
                            else
                            {
                                // No matching congregation member, or no link at all, so the
                                // details typed into the contact record are used and no ec1ID is
                                // set.
                                if (!string.IsNullOrWhiteSpace(ec1.Name)) ci.ec1N = HelperMethods.HideString(ec1.Name.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec1.Address)) ci.ec1A = HelperMethods.HideString(ec1.Address.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec1.Phone)) ci.ec1P = HelperMethods.HideString(ec1.Phone.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec1.Mobile)) ci.ec1M = HelperMethods.HideString(ec1.Mobile.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec1.Email)) ci.ec1E = HelperMethods.HideString(ec1.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            }
                        }

                        // Add Emergency Contact #2
                        var ec2 = ec.ElementAtOrDefault(1);
                        // The second slot repeats the first slot's rules, writing ec2 keys with
                        // ordinal 2; it is filled only when at least two contacts exist for this
                        // member.
                        if (ec2 != null)
                        {
                            ci.ec2O = 2; // Ordinal
                            if (!string.IsNullOrWhiteSpace(ec2.Relationship)) ci.ec2R = HelperMethods.HideString(ec2.Relationship.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            if (!string.IsNullOrWhiteSpace(ec2.Notes)) ci.ec2No = HelperMethods.HideString(ec2.Notes.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

                            // Same lookup as for the first contact: a linked congregation member
                            // overrides the stored name, address, phones and email, and adds
                            // ec2ID.
                            var p = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == ec2.CongregationPersonID);
                            if (p != null)
                            {
                                ci.ec2ID = p.PersonID;
                                if (!string.IsNullOrWhiteSpace(p.DisplayName)) ci.ec2N = HelperMethods.HideString(p.DisplayName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.Address)) ci.ec2A = HelperMethods.HideString(p.Address.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.PhoneHome)) ci.ec2P = HelperMethods.HideString(p.PhoneHome.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.PhoneCell)) ci.ec2M = HelperMethods.HideString(p.PhoneCell.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.Email)) ci.ec2E = HelperMethods.HideString(p.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(ec2.Name)) ci.ec2N = HelperMethods.HideString(ec2.Name.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec2.Address)) ci.ec2A = HelperMethods.HideString(ec2.Address.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec2.Phone)) ci.ec2P = HelperMethods.HideString(ec2.Phone.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec2.Mobile)) ci.ec2M = HelperMethods.HideString(ec2.Mobile.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec2.Email)) ci.ec2E = HelperMethods.HideString(ec2.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            }
                        }

                        // Add Emergency Contact #3
                        var ec3 = ec.ElementAtOrDefault(2);
                        // The third and last slot follows the same pattern with ec3 keys and
                        // ordinal 3.
                        if (ec3 != null)
                        {
                            ci.ec3O = 3; // Ordinal
                            if (!string.IsNullOrWhiteSpace(ec3.Relationship)) ci.ec3R = HelperMethods.HideString(ec3.Relationship.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            if (!string.IsNullOrWhiteSpace(ec3.Notes)) ci.ec3No = HelperMethods.HideString(ec3.Notes.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));

                            // A linked member again supplies the details and ec3ID; otherwise the
                            // contact record's own Name, Address, Phone, Mobile and Email are
                            // used.
                            var p = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == ec3.CongregationPersonID);
                            if (p != null)
                            {
                                ci.ec3ID = p.PersonID;
                                if (!string.IsNullOrWhiteSpace(p.DisplayName)) ci.ec3N = HelperMethods.HideString(p.DisplayName.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.Address)) ci.ec3A = HelperMethods.HideString(p.Address.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.PhoneHome)) ci.ec3P = HelperMethods.HideString(p.PhoneHome.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.PhoneCell)) ci.ec3M = HelperMethods.HideString(p.PhoneCell.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(p.Email)) ci.ec3E = HelperMethods.HideString(p.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(ec3.Name)) ci.ec3N = HelperMethods.HideString(ec3.Name.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec3.Address)) ci.ec3A = HelperMethods.HideString(ec3.Address.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec3.Phone)) ci.ec3P = HelperMethods.HideString(ec3.Phone.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec3.Mobile)) ci.ec3M = HelperMethods.HideString(ec3.Mobile.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                                if (!string.IsNullOrWhiteSpace(ec3.Email)) ci.ec3E = HelperMethods.HideString(ec3.Email.Trim(), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                            }
                        }
                    }
                }
                else
                {
                    // This marker is stored as a plain string, not passed through HideString, and
                    // it is the only key set for a null person.
                    ci.fN = "Error - Person Null";
                }
                // Returned for both a real person and a null person.
                return ci;
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log, and the caller gets the partly built
                // object instead of an exception, so a failure partway through shows up as missing
                // keys.
                LogWriter.WriteLog("Error AppConnector() - CreateContactInformationObject: " + ex.ToString());
                return ci;
            }
        }
	}
}
