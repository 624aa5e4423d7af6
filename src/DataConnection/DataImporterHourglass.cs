/*
 * Reads an Hourglass JSON export and merges its publishers, emergency contacts, field service
 * groups, monthly reports and meeting attendance into the given JWSchedulerDataObject, then
 * returns a text log of what happened. The work runs in two phases. First the whole file is parsed
 * into five local lists, and then each list is merged into the data object in a fixed order.
 * Persons must be merged first, because that step fills a map from Hourglass publisher IDs to the
 * IDs of matching persons already in the data, and emergency contacts and reports use it to find
 * their owner. A parse error stops parsing but not the merge, so whatever was read before the
 * error is still imported.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Static holder for the Hourglass import; it keeps no state between calls.
    /// </summary>
    public static class DataImporterHourglass
    {
        /// <summary>
        /// Parses the JSON file at dataFile and merges its contents into jWSchedulerDataObject,
        /// changing that object's collections in place; the returned string is the import log.
        /// Errors while reading or parsing are written into the log instead of thrown, but an
        /// exception raised during the merge phase reaches the caller.
        /// </summary>
        public static string ImportFromHourglass(JWSchedulerDataObject jWSchedulerDataObject, string dataFile)
        {
            // The log opens with today's date and the program and build versions, and every later
            // step appends to it.
            string log = DateTime.Now.ToString("yyyy-MM-dd") + " Import Log (Hourglass) " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION + Environment.NewLine;

            // These lists hold parsed records only; nothing touches the data object until the
            // merge phase after the try block.
            List<Person> persons = new List<Person>();
            List<EmergencyContact> emergencyContacts = new List<EmergencyContact>();
            List<FieldServiceGroup> fieldServiceGroups = new List<FieldServiceGroup>();
            List<PublisherReport> publisherReports = new List<PublisherReport>();
            List<MeetingAttendanceRecord> meetingAttendanceRecords = new List<MeetingAttendanceRecord>();

            // Any exception in this block, from a missing file to a malformed date, ends parsing
            // at that point, while the lists keep the records already added.
            try
            {
                // Deserializing without a target type gives dynamic JSON tokens, so the keys below
                // are looked up at run time and a missing key shows up as null.
                dynamic hourglass = Newtonsoft.Json.JsonConvert.DeserializeObject(File.ReadAllText(dataFile));

#pragma warning disable CS8605 // Unboxing a possibly null value.
                // If the export has no publishers array, this is null and the Count call throws,
                // so every later section is skipped too.
                JArray publishers = hourglass["publishers"];
                for (int x = 0; x < publishers.Count(); x++)
                {
                    int id = 0;
                    // A missing or blank id leaves id at 0, and a publisher with id 0 is dropped
                    // together with its emergency contacts.
                    if (publishers[x]["id"] != null && !String.IsNullOrWhiteSpace(publishers[x]["id"].ToString()))
                    {
                        id = (int)publishers[x]["id"];
                    }

                    if (id != 0)
                    {
                        // The Hourglass id becomes PersonID; a new person keeps it, and a person
                        // matched by name during the merge is mapped to the existing ID.
                        Person p = new Person()
                        {
                            CongregationID = jWSchedulerDataObject.Congregation.ID,
                            PersonID = id,
                            PIN = jWSchedulerDataObject.PersonsGeneratePIN(),
                        };

                        if (publishers[x]["firstname"] != null) p.FirstName = publishers[x]["firstname"].ToString();
                        if (publishers[x]["middlename"] != null) p.MiddleName = publishers[x]["middlename"].ToString();
                        if (publishers[x]["lastname"] != null) p.LastName = publishers[x]["lastname"].ToString();
                        if (publishers[x]["email"] != null) p.Email = publishers[x]["email"].ToString();
                        if (publishers[x]["homephone"] != null) p.PhoneHome = publishers[x]["homephone"].ToString();
                        if (publishers[x]["cellphone"] != null) p.PhoneCell = publishers[x]["cellphone"].ToString();
                        if (publishers[x]["otherphone"] != null) p.PhoneWork = publishers[x]["otherphone"].ToString();
                        // Only the exact text "Male" gives Gender.Male; any other value that is
                        // present, including an empty string, gives Gender.Female, and a missing
                        // field leaves Gender untouched.
                        if (publishers[x]["sex"] != null)
                        {
                            if (publishers[x]["sex"].ToString() == "Male")
                            {
                                p.Gender = Gender.Male;
                            }
                            else
                            {
                                p.Gender = Gender.Female;
                            }
                        }
                        // The same status text feeds two properties: privilege for baptized and
                        // unbaptized publishers, and pioneer status for the three pioneer kinds. A
                        // status such as "Regular Pioneer" sets no privilege here.
                        if (publishers[x]["status"] != null)
                        {
                            if (publishers[x]["status"].ToString() == "Baptized Publisher")
                            {
                                p.Privilege = Privilege.PUB;
                            }
                            else if (publishers[x]["status"].ToString() == "Unbaptized Publisher")
                            {
                                p.Privilege = Privilege.UBP;
                            }

                            if (publishers[x]["status"].ToString() == "Regular Pioneer")
                            {
                                p.PioneerStatus = PioneerStatusTypes.RegularPioneer;
                            }
                            else if (publishers[x]["status"].ToString() == "Continuous Auxiliary Pioneer")
                            {
                                p.PioneerStatus = PioneerStatusTypes.AuxiliaryPioneer;
                            }
                            else if (publishers[x]["status"].ToString() == "Special Pioneer")
                            {
                                p.PioneerStatus = PioneerStatusTypes.SpecialPioneer;
                            }
                        }
                        // This runs after the status check, so an appointment overrides it: a
                        // baptized publisher whose appt is "Elder" ends with Privilege.E. Any
                        // other appt value leaves the privilege set from status.
                        if (publishers[x]["appt"] != null)
                        {
                            if (publishers[x]["appt"].ToString() == "Elder")
                            {
                                p.Privilege = Privilege.E;
                            }
                            else if (publishers[x]["appt"].ToString() == "MS")
                            {
                                p.Privilege = Privilege.MS;
                            }
                        }
                        // ParseExact requires the exact yyyy-MM-dd form, such as 2010-06-19; any
                        // other form throws FormatException and ends parsing through the catch.
                        if (publishers[x]["baptism"] != null && !String.IsNullOrWhiteSpace(publishers[x]["baptism"].ToString())) p.DateOfBaptism = DateTime.ParseExact(publishers[x]["baptism"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        if (publishers[x]["birth"] != null && !String.IsNullOrWhiteSpace(publishers[x]["birth"].ToString())) p.DOB = DateTime.ParseExact(publishers[x]["birth"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        // The first month has no day, so "2015-03" parses to 1 March 2015.
                        if (publishers[x]["firstmonth"] != null && !String.IsNullOrWhiteSpace(publishers[x]["firstmonth"].ToString())) p.DateOfFirstMonth = DateTime.ParseExact(publishers[x]["firstmonth"].ToString(), "yyyy-MM", CultureInfo.InvariantCulture);
                        // Only the exact text "true" sets Anointed; every other value leaves it
                        // unchanged.
                        if (publishers[x]["anointed"] != null && publishers[x]["anointed"].ToString() == "true") p.Anointed = true;
                        // AddressID is only a link to the addresses section, which is read after
                        // this loop and replaces the link with the address text.
                        if (publishers[x]["address_id"] != null && !String.IsNullOrWhiteSpace(publishers[x]["address_id"].ToString())) p.AddressID = (int)publishers[x]["address_id"];
                        
                        // Groups are created from the IDs found on publishers, because this
                        // section gives no group names.
                        if (publishers[x]["group_id"] != null && !String.IsNullOrWhiteSpace(publishers[x]["group_id"].ToString()))
                        {
                            int groupID = (int)publishers[x]["group_id"];
                            // Each group ID is added once and named in order of first appearance:
                            // IDs 7, 3, 7 give group 7 named "FieldServiceGroup 1" and group 3
                            // named "FieldServiceGroup 2".
                            if (!fieldServiceGroups.Any(x => x.ID == groupID))
                            {
                                fieldServiceGroups.Add(new FieldServiceGroup() { ID = groupID, Name = "FieldServiceGroup " + (fieldServiceGroups.Count + 1).ToString() });
                            }
                            p.FieldServiceGroupID = groupID;
                        }

                        // Emergency contacts are nested under each publisher and are read only for
                        // publishers that passed the id check above.
                        if (publishers[x]["emergencycontacts"] != null)
                        {
                            JArray emergencycontacts = hourglass["publishers"][x]["emergencycontacts"];
                            for (int y = 0; y < emergencycontacts.Count(); y++)
                            {
                                // The Hourglass contact id only filters out entries that lack one;
                                // the stored ID comes from EmergencyContactsNextID instead.
                                int ecid = 0;
                                if (emergencycontacts[y]["id"] != null && !String.IsNullOrWhiteSpace(emergencycontacts[y]["id"].ToString()))
                                {
                                    ecid = (int)emergencycontacts[y]["id"];
                                }

                                if (ecid != 0)
                                {
                                    // PersonID holds the Hourglass publisher id here; the merge
                                    // phase maps it to an existing person when a name match is
                                    // found.
                                    EmergencyContact emergencyContact = new EmergencyContact()
                                    {
                                        ID = jWSchedulerDataObject.EmergencyContactsNextID(),
                                        PersonID = id,
                                    };
                                    if (emergencycontacts[y]["name"] != null) emergencyContact.Name = emergencycontacts[y]["name"].ToString();

                                    // Address parts are joined into one string: line1 "12 Main
                                    // St", line2 "Apt 4", city "Springfield", postalcode "12345"
                                    // and state "IL" give "12 Main St Apt 4, Springfield 12345
                                    // IL". A missing part is skipped, but the separator of the
                                    // next present part is still added, so a missing line1 leaves
                                    // a leading space.
                                    string fullAddress = "";
                                    if (emergencycontacts[y]["line1"] != null) fullAddress = emergencycontacts[y]["line1"].ToString();
                                    if (emergencycontacts[y]["line2"] != null) fullAddress = fullAddress + " " + emergencycontacts[y]["line2"].ToString();
                                    if (emergencycontacts[y]["city"] != null) fullAddress = fullAddress + ", " + emergencycontacts[y]["city"].ToString();
                                    if (emergencycontacts[y]["postalcode"] != null) fullAddress = fullAddress + " " + emergencycontacts[y]["postalcode"].ToString();
                                    if (emergencycontacts[y]["state"] != null) fullAddress = fullAddress + " " + emergencycontacts[y]["state"].ToString();
                                    if (emergencycontacts[y]["country"] != null) fullAddress = fullAddress + " " + emergencycontacts[y]["country"].ToString();
                                    emergencyContact.Address = fullAddress;

                                    if (emergencycontacts[y]["cellphone"] != null) emergencyContact.Mobile = emergencycontacts[y]["cellphone"].ToString();
                                    if (emergencycontacts[y]["homephone"] != null) emergencyContact.Phone = emergencycontacts[y]["homephone"].ToString();
                                    if (emergencycontacts[y]["email"] != null) emergencyContact.Email = emergencycontacts[y]["email"].ToString();
                                    if (emergencycontacts[y]["comments"] != null) emergencyContact.Notes = emergencycontacts[y]["comments"].ToString();

                                    emergencyContacts.Add(emergencyContact);
                                }
                            }
                        }

                        persons.Add(p);
                    }
                }

                // This runs after all publishers are read, because it needs the AddressID of every
                // collected person.
                JArray addresses = hourglass["addresses"];
                for (int x = 0; x < addresses.Count(); x++)
                {
                    // An address without an id keeps addressID 0 and is matched against persons
                    // whose AddressID is 0.
                    int addressID = 0;
                    if (addresses[x]["id"] != null && !String.IsNullOrWhiteSpace(addresses[x]["id"].ToString()))
                    {
                        addressID = (int)addresses[x]["id"];
                    }

                    // Each address goes to every collected person whose AddressID matches.
                    // That ID is then cleared to 0, so it serves only as a temporary link and is
                    // never stored.
                    foreach (Person person in persons.Where(x => x.AddressID == addressID).ToList())
                    {
                        // The address text is built the same way as the emergency contact address
                        // above.
                        string fullAddress = "";
                        if (addresses[x]["line1"] != null) fullAddress = addresses[x]["line1"].ToString();
                        if (addresses[x]["line2"] != null) fullAddress = fullAddress + " " + addresses[x]["line2"].ToString();
                        if (addresses[x]["city"] != null) fullAddress = fullAddress + ", " + addresses[x]["city"].ToString();
                        if (addresses[x]["postalcode"] != null) fullAddress = fullAddress + " " + addresses[x]["postalcode"].ToString();
                        if (addresses[x]["state"] != null) fullAddress = fullAddress + " " + addresses[x]["state"].ToString();
                        if (addresses[x]["country"] != null) fullAddress = fullAddress + " " + addresses[x]["country"].ToString();
                        person.Address = fullAddress;
                        person.AddressID = 0;
                    }
                }

                // Each report names its publisher through a nested user object; if that object is
                // missing, indexing into it throws and parsing ends through the catch.
                JArray reports = hourglass["reports"];
                for (int x = 0; x < reports.Count(); x++)
                {
                    int personID = 0;
                    int year = 0;
                    int month = 0;

                    if (hourglass["reports"][x]["user"]["id"] != null && !String.IsNullOrWhiteSpace(hourglass["reports"][x]["user"]["id"].ToString()))
                    {
                        personID = (int)hourglass["reports"][x]["user"]["id"];
                    }
                    if (hourglass["reports"][x]["year"] != null && !String.IsNullOrWhiteSpace(hourglass["reports"][x]["year"].ToString()))
                    {
                        year = (int)hourglass["reports"][x]["year"];
                    }
                    if (hourglass["reports"][x]["month"] != null && !String.IsNullOrWhiteSpace(hourglass["reports"][x]["month"].ToString()))
                    {
                        month = (int)hourglass["reports"][x]["month"];
                    }

                    // Reports without a positive person ID, year and month are skipped. The month
                    // must also be from 1 to 12, or the DateTime constructor throws; year 2023 and
                    // month 9 give 1 September 2023.
                    if (personID > 0 && year > 0 && month > 0)
                    {
                        PublisherReport publisherReport = new PublisherReport()
                        {
                            PersonID = personID,
                            Date = new DateTime(year, month, 1),
                        };
                        if (hourglass["reports"][x]["placements"] != null)
                        {
                            int temp;
                            // TryParse sets temp to 0 when the text is not a whole number, so a
                            // bad value is stored as 0 instead of stopping the import.
                            int.TryParse(hourglass["reports"][x]["placements"].ToString(), out temp);
                            publisherReport.Placements = temp;
                        }
                        if (hourglass["reports"][x]["videoshowings"] != null)
                        {
                            int temp;
                            int.TryParse(hourglass["reports"][x]["videoshowings"].ToString(), out temp);
                            publisherReport.VideoShowings = temp;
                        }
                        // Hourglass gives time in minutes, while PublisherReport stores hours.
                        if (hourglass["reports"][x]["minutes"] != null)
                        {
                            int temp;
                            int.TryParse(hourglass["reports"][x]["minutes"].ToString(), out temp);
                            if (temp > 0)
                            {
                                // Float division keeps fractions: 90 minutes become 1.5 hours and
                                // 20 minutes about 0.33. Zero or unparseable minutes leave Hours
                                // unset.
                                publisherReport.Hours = temp / 60f;
                            }
                        }
                        if (hourglass["reports"][x]["returnvisits"] != null)
                        {
                            int temp;
                            int.TryParse(hourglass["reports"][x]["returnvisits"].ToString(), out temp);
                            publisherReport.ReturnVisits = temp;
                        }
                        if (hourglass["reports"][x]["studies"] != null)
                        {
                            int temp;
                            int.TryParse(hourglass["reports"][x]["studies"].ToString(), out temp);
                            publisherReport.BibleStudies = temp;
                        }
                        if (hourglass["reports"][x]["credithours"] != null)
                        {
                            int temp;
                            int.TryParse(hourglass["reports"][x]["credithours"].ToString(), out temp);
                            publisherReport.Credit = temp;
                        }
                        if (hourglass["reports"][x]["remarks"] != null)
                        {
                            publisherReport.Remarks = hourglass["reports"][x]["remarks"].ToString();
                        }
                        // Only the exact text "Auxiliary" marks the report as an auxiliary pioneer
                        // month.
                        if (hourglass["reports"][x]["pioneer"] != null && hourglass["reports"][x]["pioneer"].ToString() == "Auxiliary")
                        {
                            publisherReport.AP = true;
                        }

                        publisherReports.Add(publisherReport);
                    }
                }

                // Attendance rows sit one level deeper, under an attendance object inside the
                // attendance section.
                JArray meetingAttendances = hourglass["attendance"]["attendance"];
                for (int x = 0; x < meetingAttendances.Count(); x++)
                {
                    DateTime date = new DateTime();

                    if (hourglass["attendance"]["attendance"][x]["month"] != null)
                    {
                        // The month must be in yyyy-MM form, such as "2023-09"; if parsing fails,
                        // date stays at its default value. Passing null as the provider means the
                        // current culture is used.
                        DateTime.TryParseExact(hourglass["attendance"]["attendance"][x]["month"].ToString(), "yyyy-MM", null, DateTimeStyles.None, out date);
                    }
                    // A row whose month was missing or failed to parse still holds the default
                    // DateTime and is skipped.
                    if (date != new DateTime())
                    {
                        MeetingAttendanceRecord meetingAttendanceRecord = new MeetingAttendanceRecord()
                        {
                            Date = new DateTime(date.Year, date.Month, 1),
                        };
                        // There are five weeks for each meeting type, and each count is cast
                        // straight from its token, so a value that cannot convert to int throws
                        // and ends parsing.
                        if (hourglass["attendance"]["attendance"][x]["mw1"] != null) meetingAttendanceRecord.Week1Midweek = (int)hourglass["attendance"]["attendance"][x]["mw1"];
                        if (hourglass["attendance"]["attendance"][x]["mw2"] != null) meetingAttendanceRecord.Week2Midweek = (int)hourglass["attendance"]["attendance"][x]["mw2"];
                        if (hourglass["attendance"]["attendance"][x]["mw3"] != null) meetingAttendanceRecord.Week3Midweek = (int)hourglass["attendance"]["attendance"][x]["mw3"];
                        if (hourglass["attendance"]["attendance"][x]["mw4"] != null) meetingAttendanceRecord.Week4Midweek = (int)hourglass["attendance"]["attendance"][x]["mw4"];
                        if (hourglass["attendance"]["attendance"][x]["mw5"] != null) meetingAttendanceRecord.Week5Midweek = (int)hourglass["attendance"]["attendance"][x]["mw5"];

                        if (hourglass["attendance"]["attendance"][x]["we1"] != null) meetingAttendanceRecord.Week1Weekend = (int)hourglass["attendance"]["attendance"][x]["we1"];
                        if (hourglass["attendance"]["attendance"][x]["we2"] != null) meetingAttendanceRecord.Week2Weekend = (int)hourglass["attendance"]["attendance"][x]["we2"];
                        if (hourglass["attendance"]["attendance"][x]["we3"] != null) meetingAttendanceRecord.Week3Weekend = (int)hourglass["attendance"]["attendance"][x]["we3"];
                        if (hourglass["attendance"]["attendance"][x]["we4"] != null) meetingAttendanceRecord.Week4Weekend = (int)hourglass["attendance"]["attendance"][x]["we4"];
                        if (hourglass["attendance"]["attendance"][x]["we5"] != null) meetingAttendanceRecord.Week5Weekend = (int)hourglass["attendance"]["attendance"][x]["we5"];

                        meetingAttendanceRecords.Add(meetingAttendanceRecord);
                    }
                }
#pragma warning restore CS8605 // Unboxing a possibly null value.
            }
            catch (Exception ex)
            {
                // The full exception text goes into the log, and execution goes on to the merge
                // with whatever was parsed.
                log = log + "*** Import from Hourglass ***" + Environment.NewLine + ex.ToString();
            }

            // Need to match person IDs, look for duplicates, add or update, etc.
            Dictionary<int, int> personIDs = new Dictionary<int, int>();

            log = log + Environment.NewLine + " Persons Found: " + persons.Count.ToString() + Environment.NewLine;
            // personIDs maps a Hourglass publisher ID to the ID of a matched existing person; this
            // loop fills it, and the contact and report loops read it.
            foreach (var person in persons)
            {
                // Under the standard congregation status, a person is skipped and logged when
                // PersonsListHere holds 150 or more entries; the check repeats for every person.
                if (jWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard && jWSchedulerDataObject.PersonsListHere.Count >= 150)
                {
                    log = log + " - Importing Person: " + person.DisplayName + ". " + jWSchedulerDataObject.ProgramUI.FeatureExceeded150Persons + Environment.NewLine;
                    continue;
                }
                log = log + " - Importing Person ID: " + person.PersonID + Environment.NewLine;
                // A match needs the same congregation and the same first and last name, compared
                // after trimming and upper-casing, so " anna " matches "ANNA". Only the first
                // match is used.
                Person? existingPerson = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.CongregationID == jWSchedulerDataObject.Congregation.ID && x.FirstName.ToUpper().Trim() == person.FirstName.ToUpper().Trim() && x.LastName.ToUpper().Trim() == person.LastName.ToUpper().Trim());
                if (existingPerson != null)
                {
                    log = log + "   -- Person already exists! Updating " + person.DisplayName + Environment.NewLine;
                    // Dictionary.Add throws on a repeated key, so if two Hourglass publishers
                    // share one ID and both match existing persons, the exception is raised
                    // outside the try and reaches the caller.
                    personIDs.Add(person.PersonID, existingPerson.PersonID);
                    // The existing person keeps its own ID, names and PIN. The fields below are
                    // replaced by the imported values, even where the file left a field unset.
                    existingPerson.MiddleName = person.MiddleName;
                    existingPerson.Address = person.Address;
                    existingPerson.PhoneCell = person.PhoneCell;
                    existingPerson.PhoneHome = person.PhoneHome;
                    existingPerson.PhoneWork = person.PhoneWork;
                    existingPerson.Email = person.Email;
                    existingPerson.DOB = person.DOB;
                    existingPerson.DateOfBaptism = person.DateOfBaptism;
                    existingPerson.DateOfFirstMonth = person.DateOfFirstMonth;
                    existingPerson.Gender = person.Gender;
                    existingPerson.Privilege = person.Privilege;
                    existingPerson.PioneerStatus = person.PioneerStatus;
                    existingPerson.Anointed = person.Anointed;
                    existingPerson.FieldServiceGroupID = person.FieldServiceGroupID;
                }
                else
                {
                    log = log + "   -- Creating new Person: " + person.DisplayName + Environment.NewLine;
                    // A new person keeps the Hourglass ID as PersonID and gets the current
                    // congregation and a newly generated PIN before it is added.
                    person.CongregationID = jWSchedulerDataObject.Congregation.ID;
                    person.PIN = jWSchedulerDataObject.PersonsGeneratePIN();
                    jWSchedulerDataObject.AddUpdatePerson(person);
                }
            }

            log = log + Environment.NewLine + "  Emergency Contacts Found: " + emergencyContacts.Count.ToString() + Environment.NewLine;
            foreach (var emergencyContact in emergencyContacts)
            {
                // Contacts of a matched person are moved to the existing person's ID; all others
                // keep the Hourglass ID, which is also the new person's ID.
                if (personIDs.ContainsKey(emergencyContact.PersonID))
                {
                    emergencyContact.PersonID = personIDs[emergencyContact.PersonID];
                }

                // A contact is added only if a person with its ID is now in Persons; contacts that
                // fail this check, such as those of publishers skipped by the 150 limit, are
                // dropped without a log line.
                if (jWSchedulerDataObject.Persons.Any(x => x.PersonID == emergencyContact.PersonID))
                {
                    log = log + "   - Importing Emergency Contact: " + emergencyContact.Name + ", for Person ID: " + emergencyContact.PersonID + Environment.NewLine;
                    jWSchedulerDataObject.AddUpdateEmergencyContact(emergencyContact);
                }
            }

            log = log + Environment.NewLine + "  Field Service Groups Found: " + fieldServiceGroups.Count.ToString() + Environment.NewLine;
            // Every collected group is passed on with its Hourglass ID unchanged.
            foreach (var fieldServiceGroup in fieldServiceGroups)
            {
                log = log + "   - Importing Field Service Group: " + fieldServiceGroup.Name + Environment.NewLine;
                jWSchedulerDataObject.AddUpdateFieldServiceGroup(fieldServiceGroup);
            }

            log = log + Environment.NewLine + "  Publisher Reports Found: " + publisherReports.Count.ToString() + Environment.NewLine;
            foreach (var publisherReport in publisherReports)
            {
                // Reports get the same ID mapping and owner check as emergency contacts, so
                // reports for publishers that were not imported are skipped.
                if (personIDs.ContainsKey(publisherReport.PersonID))
                {
                    publisherReport.PersonID = personIDs[publisherReport.PersonID];
                }

                if (jWSchedulerDataObject.Persons.Any(x => x.PersonID == publisherReport.PersonID))
                {
                    log = log + "   - Importing Publisher Report: " + publisherReport.Date.ToString(jWSchedulerDataObject.Settings.ShortDateFormat) + ", Person ID: " + publisherReport.PersonID + Environment.NewLine;
                    jWSchedulerDataObject.AddUpdatePublisherReport(publisherReport);
                }
            }

            log = log + Environment.NewLine + "  Meeting Attendance Records Found: " + meetingAttendanceRecords.Count.ToString() + Environment.NewLine;
            // Attendance records belong to no person, so every parsed record is passed on without
            // a check.
            foreach (var meetingAttendanceRecord in meetingAttendanceRecords)
            {
                log = log + "   - Importing Meeting Attendance Record: " + meetingAttendanceRecord.Date.ToString(jWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine;
                jWSchedulerDataObject.AddUpdateMeetingAttendanceRecord(meetingAttendanceRecord);
            }

            // The log covers both parse errors and every merge step, and it is the only place that
            // parse errors are reported.
            return log;
        }
    }
}
