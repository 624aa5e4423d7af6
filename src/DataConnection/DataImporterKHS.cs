/*
 * Imports a folder of KHS CSV exports into the in-memory JWSchedulerDataObject and returns a
 * plain-text log of what was read, added, updated or skipped. ImportDataFromKHS is the only entry
 * point. It chooses which sections run from the import type and checks that each expected file
 * exists under dataFolder. It hands each file to a parse method of the same partial class, which
 * returns error text and, for most files, lists of parsed objects. It then decides per object
 * whether to add it through the data object's AddUpdate methods, change a stored record in place,
 * or skip it, appending to one log string as it goes. Sections run in a fixed order because later
 * ones depend on earlier ones: congregations first, then groups, persons and reports, then the CLM
 * schedule, then speakers and weekend schedules, and last duties, cleaning, attendance and
 * territories.
 */
using System;
using System.IO;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using CsvHelper;
using CsvHelper.Configuration;
using System.Collections.Generic;
using System.Linq;
using static JW_Scheduler.Models.JWSchedulerDataObject;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// Runs every section allowed by importType and returns the log text. A missing file never
        /// stops the run; it only adds a NOT FOUND line and the next file is tried. The one early
        /// return is a CLM-only import without names.csv, which returns before the CLM schedule is
        /// read. Paths are built by joining dataFolder, a literal backslash and a file-name
        /// constant. selectedKHSDateFormat is passed unchanged to the parsers that read dates.
        /// </summary>
        public static string ImportDataFromKHS(JW_Scheduler.Models.JWSchedulerDataObject jWSchedulerDataObject, string dataFolder, JW_Scheduler.UI_Objects.Enums.ImportTypes importType, string selectedKHSDateFormat)
        {
            // dataObject and jWSchedulerDataObject refer to the same object and are used
            // interchangeably below, so a change made through either name is seen through the
            // other.
            var dataObject = jWSchedulerDataObject;

            // The header starts with the current local date in yyyy-MM-dd form; the import-type
            // label and the version constants are appended to the same line.
            string log = DateTime.Now.ToString("yyyy-MM-dd");

            // An import type other than the four handled here gets no label. It also matches none
            // of the section checks below, so the returned log is just this header.
            if (importType == ImportTypes.All)
            {
                log += " Import Log (Majestic KHS - All Data) ";
            }
            else if (importType == ImportTypes.PublicTalks)
            {
                log += " Import Log (Majestic KHS - Public Talks and Speakers only) ";
            }
            else if (importType == ImportTypes.MembersAndFieldService)
            {
                log += " Import Log (Majestic KHS - Persons and Field Service only) ";
            }
            else if (importType == ImportTypes.CLM)
            {
                log += " Import Log (Majestic KHS - CLM Schedule only) ";
            }

            // The program and build version constants close the header line; every section after
            // this starts on a new line.
            log += ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION + System.Environment.NewLine;

            // Public Talks Import Section
            if (importType == ImportTypes.All || importType == ImportTypes.PublicTalks)
            {
                // CONGREGATIONS.CSV ==========================================================================================================
                if (File.Exists(dataFolder + "\\" + CONGREGATIONS_FILENAME))
                {
                    List<PublicSpeakerCongregation> neighborCongregations = new List<PublicSpeakerCongregation>();
                    List<Circuit> circuits = new List<Circuit>();
                    log += System.Environment.NewLine + " === congregations.csv found! Importing Congregation, Circuits and Neighbor Congregations ===" + System.Environment.NewLine;
                    // The result tuple holds error text, then neighbour congregations, then
                    // circuits. The lists created just above are replaced by these.
                    var result = ImportCongregations(jWSchedulerDataObject, dataFolder + "\\" + CONGREGATIONS_FILENAME, false);
                    string errors = result.Item1;
                    neighborCongregations = result.Item2;
                    circuits = result.Item3;

                    // Parser errors are added only when they contain non-blank text, so a clean
                    // parse adds no empty block to the log.
                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Circuits Found: " + circuits.Count + System.Environment.NewLine;
                    // Circuits are matched on ID only. A circuit that is already stored is left
                    // unchanged, and only IDs not seen before are added.
                    foreach (var circuit in circuits)
                    {
                        var existingCircuit = jWSchedulerDataObject.Circuits.FirstOrDefault(c => c.ID == circuit.ID);
                        if (existingCircuit != null)
                        {
                            log += " - Ciruit Already Exists. Not Importing. ID: " + existingCircuit.ID + ", Name: " + existingCircuit.Name + System.Environment.NewLine;
                        }
                        else
                        {
                            dataObject.AddUpdateCircuit(circuit, false);
                            log += "   - Importing Circuit. ID: " + circuit.ID + ", Name: " + circuit.Name + System.Environment.NewLine;
                        }
                    }

                    log += System.Environment.NewLine + "  Neighbor Congregations Found: " + neighborCongregations.Count + System.Environment.NewLine;

                    // Congregations with a blank ID are neither stored nor logged, although the
                    // count above includes them. For example, 5 parsed with 1 blank ID logs
                    // "Found: 5" but handles only 4.
                    foreach (var publicSpeakerCongregation in neighborCongregations.Where(pc => !string.IsNullOrWhiteSpace(pc.ID)))
                    {
                        var existingCongregation = jWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(c => c.ID == publicSpeakerCongregation.ID);

                        // Only handling name changes for existing congregations. OtherLanguage or Circuit of changes to existing congregations is not supported by the .csv import.
                        if (existingCongregation != null)
                        {
                            // For an existing congregation only Name is overwritten, directly on
                            // the stored object rather than through
                            // AddUpdatePublicSpeakerCongregation.
                            existingCongregation.Name = publicSpeakerCongregation.Name;
                            log += " - Congregation Already Exists. ID: " + existingCongregation.ID + ", Updating Name: " + publicSpeakerCongregation.Name + System.Environment.NewLine;
                        }
                        else
                        {
                            dataObject.AddUpdatePublicSpeakerCongregation(publicSpeakerCongregation, false);
                            log += "   - Importing Neighbor Congregation. ID: " + publicSpeakerCongregation.ID + ", Name: " + publicSpeakerCongregation.Name + System.Environment.NewLine;
                        }
                    }
                }
                else
                {
                    // A missing congregations.csv does not end the section; meeting times are
                    // still tried next.
                    log += System.Environment.NewLine + "=== congregations.csv NOT FOUND. Your Congregation, Circuits and Neighbor Congregations will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }


                // daytimes.csv
                if (File.Exists(dataFolder + "\\" + DAY_TIMES_FILENAME))
                {
                    log += System.Environment.NewLine + "== daytimes.csv found! Importing Congregation Weekend Meeting Times ==" + System.Environment.NewLine;
                    // This parser returns a single string. Unlike the other parsers it is written
                    // to the log even when it is empty, and the null third argument is passed
                    // through as given.
                    var daytimesErrors = ImportCongregationWeekendMeetingTimes(jWSchedulerDataObject, dataFolder + "\\" + DAY_TIMES_FILENAME, null);
                    log += System.Environment.NewLine + daytimesErrors + System.Environment.NewLine;
                }
                else
                {
                    log += System.Environment.NewLine + "=== daytimes.csv NOT FOUND! Congregation Weekend Meeting Times will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }



            }


            // Business and Assembly Import Section PART 1
            if (importType == ImportTypes.All || importType == ImportTypes.MembersAndFieldService)
            {
                // fsgroups.csv


                if (File.Exists(dataFolder + "\\" + FIELD_SERVICE_GROUPS_FILENAME))
                {
                    // Field service groups come first in this section. The person data below has
                    // no dependency on them in this method, so the order only affects the sequence
                    // of the log.
                    log += System.Environment.NewLine + "=== Fsgroups.csv found! Importing Field Service Groups ===" + System.Environment.NewLine;
                    var fieldServiceGroups = new List<FieldServiceGroup>();
                    var fieldServiceLocations = new List<FieldServiceLocation>();
                    // The result tuple holds error text, field service groups and field service
                    // locations.
                    var fsResult = ImportFieldServiceGroups(dataObject, dataFolder + "\\" + FIELD_SERVICE_GROUPS_FILENAME);
                    var fsErrors = fsResult.Item1;
                    fieldServiceGroups = fsResult.Item2;
                    fieldServiceLocations = fsResult.Item3;

                    if (!string.IsNullOrWhiteSpace(fsErrors))
                    {
                        log += System.Environment.NewLine + fsErrors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Field Service Groups Found: " + fieldServiceGroups.Count + System.Environment.NewLine;
                    foreach (var fieldServiceGroup in fieldServiceGroups)
                    {
                        // Groups are matched on ID. An ID that is already stored is skipped, not
                        // updated.
                        if (jWSchedulerDataObject.FieldServiceGroups.Any(g => g.ID == fieldServiceGroup.ID))
                        {
                            log += "   - Field Service Group already exists. Not importing: " + fieldServiceGroup.ID + ", Name: " + fieldServiceGroup.Name + System.Environment.NewLine;
                        }
                        else
                        {
                            dataObject.AddUpdateFieldServiceGroup(fieldServiceGroup, false);
                            log += "   - Importing Field Service Group ID: " + fieldServiceGroup.ID + ", Name: " + fieldServiceGroup.Name + System.Environment.NewLine;
                        }
                    }



                    log += System.Environment.NewLine + "  Field Service Locations Found: " + fieldServiceLocations.Count + System.Environment.NewLine;
                    // Every location is passed to AddUpdateFieldServiceLocation with no existence
                    // check here. Any handling of a duplicate ID is left to that method.
                    foreach (var fieldServiceLocation in fieldServiceLocations)
                    {
                        dataObject.AddUpdateFieldServiceLocation(fieldServiceLocation, false);
                        log += "   - Importing Field Service Location ID: " + fieldServiceLocation.ID + ", Name: " + fieldServiceLocation.Name + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== Fsgroups.csv NOT FOUND! No Field Service Groups will be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }

                // These lists are declared outside the file checks so the save loops further down
                // always run. If names.csv is missing they iterate empty lists, and
                // publisherReports can still be filled from field_service.csv on its own.
                var persons = new List<Person>();
                var emergencyContacts = new List<EmergencyContact>();
                var families = new List<Family>();
                var publisherReports = new List<PublisherReport>();

                // Import persons, emergency contacts and families
                if (File.Exists(dataFolder + "\\" + NAMES_FILENAME))
                {
                    log += System.Environment.NewLine + "=== names.csv found! Importing Persons, Emergency Contacts and Families ===" + System.Environment.NewLine;

                    // One pass over names.csv yields persons, emergency contacts and families. The
                    // related items are linked to persons by PersonID.
                    var result = ImportPersons(dataObject, dataFolder + "\\" + NAMES_FILENAME, selectedKHSDateFormat);
                    string errors = result.Item1;
                    persons = result.Item2;
                    emergencyContacts = result.Item3;
                    families = result.Item4;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Persons Found: " + persons.Count + System.Environment.NewLine;
                    // This loop only writes log lines; nothing is stored until the Save Persons
                    // loop below. Because no person from this file has been added yet,
                    // PersonsListHere.Count does not change inside this loop, so the 150-person
                    // check gives the same answer for every person.
                    foreach (var person in persons)
                    {
                        // Limit Congregation Standard users to 150 persons here
                        if (dataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard && dataObject.PersonsListHere.Count >= 150)
                        {
                            // Under CongregationStandard with 150 or more stored persons, the line
                            // carries the UI text FeatureExceeded150Persons instead of the
                            // person's ID.
                            log += "   - Importing Person: " + person.DisplayName + ". " + dataObject.ProgramUI.FeatureExceeded150Persons + System.Environment.NewLine;
                        }
                        else
                        {
                            log += "   - Importing Person ID: " + person.ID + ", Name: " + person.DisplayName + System.Environment.NewLine;
                        }
                    }

                    // Emergency contacts and families are only listed here. Whether each is stored
                    // is decided in the save loops after publisher reports are parsed.
                    log += System.Environment.NewLine + "  Emergency Contacts Found: " + emergencyContacts.Count + System.Environment.NewLine;
                    foreach (var emergencyContact in emergencyContacts)
                    {
                        log += "   - Importing Emergency Contact ID: " + emergencyContact.ID + ", for Person ID: " + emergencyContact.PersonID + ", Name: " + emergencyContact.Name + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Families Found: " + families.Count + System.Environment.NewLine;
                    foreach (var family in families)
                    {
                        log += "   - Importing Family ID: " + family.ID + ", Name: " + family.Name + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== names.csv NOT FOUND! Persons, Emergency Contacts or Families will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }


                // Import Publisher Reports
                if (File.Exists(dataFolder + "\\" + FIELD_SERVICE_FILENAME))
                {
                    log += System.Environment.NewLine + "=== field_service.csv found! Importing Publisher Reports ===" + System.Environment.NewLine;

                    // The result tuple holds error text and the parsed reports. Reports are stored
                    // later, and only for persons that then exist in Persons.
                    var result = ImportPublisherReports(dataObject, dataFolder + "\\" + FIELD_SERVICE_FILENAME);
                    string errors = result.Item1;
                    publisherReports = result.Item2;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Publisher Reports Found: " + publisherReports.Count + System.Environment.NewLine;
                    foreach (var publisherReport in publisherReports)
                    {
                        // Each report is listed with its date and PersonID, even if the save loop
                        // later skips it.
                        log += "   - Importing Publisher Report, Date: " + publisherReport.Date.ToString("yyyy-MM-dd") + ", Person ID: " + publisherReport.PersonID + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== field_service.csv NOT FOUND! Publisher Reports will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }




                // Save Persons
                foreach (var person in persons)
                {
                    // Under CongregationStandard, once PersonsListHere holds 150 or more entries
                    // every remaining csv person is skipped. This covers updates to an already
                    // stored person as well as new additions.
                    if (jWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard && jWSchedulerDataObject.PersonsListHere.Count >= 150)
                    {
                        continue;
                    }

                    // Existing person, Update key information from the csv, don't change name
                    var personFound = jWSchedulerDataObject.PersonsListHere.FirstOrDefault(p => p.ID == person.ID);
                    if (personFound != null)
                    {
                        personFound.Address = person.Address;
                        personFound.Email = person.Email;
                        personFound.PhoneHome = person.PhoneHome;
                        personFound.PhoneWork = person.PhoneWork;
                        personFound.PhoneCell = person.PhoneCell;
                        personFound.DOB = person.DOB;
                        personFound.DateOfBaptism = person.DateOfBaptism;
                        personFound.DateOfRP = person.DateOfRP;
                        personFound.Privilege = person.Privilege;

                        // Copy over existing person ID to associated items
                        foreach (var emergencyContact in emergencyContacts.Where(ec => ec.PersonID == person.PersonID).ToList())
                        {
                            emergencyContact.PersonID = personFound.PersonID;
                        }
                        foreach (var publisherReport in publisherReports.Where(pr => pr.PersonID == person.PersonID).ToList())
                        {
                            publisherReport.PersonID = personFound.PersonID;
                        }
                        // Families follow the same reassignment, keyed on FamilyHeadID instead of
                        // PersonID.
                        foreach (var family in families.Where(f => f.FamilyHeadID == person.PersonID).ToList())
                        {
                            family.FamilyHeadID = personFound.PersonID;
                        }
                    }
                    else
                    {
                        // A new person is stored with its csv PersonID, so its contacts, reports
                        // and families already point to it without reassignment.
                        dataObject.AddUpdatePerson(person, false);
                    }
                }

                // Save Emergency Contacts
                foreach (var emergencyContact in emergencyContacts)
                {
                    // A contact is stored only if its person exists in Persons and that person has
                    // no emergency contact stored yet. A person who already has one keeps it and
                    // gets none from the csv.
                    if (jWSchedulerDataObject.Persons.Any(p => p.PersonID == emergencyContact.PersonID) &&
                        !jWSchedulerDataObject.EmergencyContacts.Any(p => p.PersonID == emergencyContact.PersonID))
                    {
                        dataObject.AddUpdateEmergencyContact(emergencyContact, false);
                    }
                }

                // Save Publisher Reports
                foreach (var publisherReport in publisherReports)
                {
                    // Reports whose PersonID matches no stored person are dropped here without a
                    // log line.
                    if (jWSchedulerDataObject.Persons.Any(p => p.PersonID == publisherReport.PersonID))
                    {
                        // Skip field service reports of 0 hours from the current month onwards
                        if (new DateTime(publisherReport.Date.Year, publisherReport.Date.Month, 1) >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1) && publisherReport.Hours == 0)
                        {
                            continue;
                        }
                        else
                        {
                            dataObject.AddUpdatePublisherReport(publisherReport, false);
                        }
                    }
                }

                // Save Families
                foreach (var family in families)
                {
                    // A family is stored only when no stored family already has the same
                    // FamilyHeadID, so an existing family for that head is neither replaced nor
                    // merged.
                    if (!jWSchedulerDataObject.Families.Any(p => p.FamilyHeadID == family.FamilyHeadID))
                    {
                        dataObject.AddUpdateFamily(family, false);
                    }
                }
            }

            // CLM only import needs the persons from names.csv to match assignments with existing persons
            var clmPersons = new List<Person>();
            // A CLM-only import reads names.csv only to translate the assignments' PersonIDs into
            // stored persons by name. These persons are never stored. In a full import clmPersons
            // stays empty and is not used.
            if (importType == ImportTypes.CLM)
            {
                if (File.Exists(dataFolder + "\\" + NAMES_FILENAME))
                {
                    log += System.Environment.NewLine + "=== names.csv found! Loading persons and comparing with existing congregation persons. ===" + System.Environment.NewLine;

                    var result = ImportPersons(dataObject, dataFolder + "\\" + NAMES_FILENAME, selectedKHSDateFormat);
                    string errors = result.Item1;
                    clmPersons = result.Item2;

                    log += System.Environment.NewLine + "  Persons Found: " + clmPersons.Count + System.Environment.NewLine;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== names.csv NOT FOUND! CLM Schedule will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                    // Without names.csv a CLM-only import cannot match any assignment, so the log
                    // is returned at once and no later section runs.
                    return log;
                }
            }


            // Business and Assembly Section Part 3
            // CLM Schedule (Assignments, Talk, Closing Song)
            if (importType == ImportTypes.All || importType == ImportTypes.CLM)
            {
                if (File.Exists(dataFolder + "\\" + CLM_FILENAME))
                {
                    log += System.Environment.NewLine + "=== oclm.csv found! Importing Life and Ministry Schedule and Assignments ===" + System.Environment.NewLine;
                    // The result tuple holds error text, CLM assignments and congregation events
                    // for closing songs and talk themes.
                    var clmResult = ImportCLMAssignments(dataObject, dataFolder + "\\" + CLM_FILENAME, selectedKHSDateFormat);
                    var errors = clmResult.Item1;
                    var assignments = clmResult.Item2;
                    var events = clmResult.Item3;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Life and Ministry Assignments Found: " + assignments.Count + System.Environment.NewLine;
                    foreach (var assignment in assignments)
                    {
                        // This age check applies to both CLM and full imports. AddMonths(-12)
                        // compares the full date and time, so an assignment dated one year and one
                        // day before now is rejected, while one dated eleven months ago continues
                        // to the person match.
                        if (assignment.Date < DateTime.Now.AddMonths(-12))
                        {
                            log += "   - Warning. Cannot import this Life and Ministry Assignment, older than 12 months. Date: " + assignment.Date.ToString("yyyy-MM-dd") + ", Type: " + GetPartType(dataObject, assignment.PartType) + System.Environment.NewLine;
                        }
                        else if (importType == ImportTypes.CLM)
                        {
                            // In a CLM-only import the row is matched on PersonID with the
                            // persons read from names.csv. That person's first and last name then
                            // find the person who is already stored. When no row in names.csv matches,
                            // the assignment is dropped without a log line.
                            var clmPerson = clmPersons.FirstOrDefault(p => p.PersonID == assignment.PersonID);

                            if (clmPerson != null)
                            {
                                // The name match is exact, including case and spacing, against
                                // first and last name. The warning below prints the names trimmed,
                                // so two names that look the same in the log can still fail to
                                // match.
                                var personFound = dataObject.Persons.FirstOrDefault(p => p.FirstName == clmPerson.FirstName && p.LastName == clmPerson.LastName);

                                if (personFound != null)
                                {
                                    // The assignment is re-pointed to the stored person's PersonID
                                    // before saving, so it no longer carries the PersonID from
                                    // names.csv.
                                    assignment.PersonID = personFound.PersonID;

                                    dataObject.AddUpdateCLMAssignment(assignment, false);
                                    log += "   - Importing Life and Ministry Assignment. Date: " + assignment.Date.ToString("yyyy-MM-dd") + ", Type: " + GetPartType(dataObject, assignment.PartType) + ", Name: " + personFound.DisplayName + " (" + assignment.PersonID + ")" + System.Environment.NewLine;
                                }
                                else
                                {
                                    log += "   - Warning. Cannot import this Life and Ministry Assignment, no existing person found with the name: " + clmPerson.FirstName.Trim() + " " + clmPerson.LastName.Trim() + ". Date: " + assignment.Date.ToString("yyyy-MM-dd") + ", Type: " + GetPartType(dataObject, assignment.PartType) + System.Environment.NewLine;
                                }
                            }
                        }
                        else
                        {
                            // In a full import the assignment's PersonID is used as read, so it
                            // must equal the PersonID of a person already in Persons. Persons from
                            // names.csv were saved above with their csv PersonIDs.
                            var personFound = dataObject.Persons.FirstOrDefault(p => p.PersonID == assignment.PersonID);

                            if (personFound != null)
                            {
                                dataObject.AddUpdateCLMAssignment(assignment, false);
                                log += "   - Importing Life and Ministry Assignment. Date: " + assignment.Date.ToString("yyyy-MM-dd") + ", Type: " + GetPartType(dataObject, assignment.PartType) + ", Name: " + personFound.DisplayName + " (" + assignment.PersonID + ")" + System.Environment.NewLine;
                            }
                            else
                            {
                                log += "   - Warning. Cannot import this Life and Ministry Assignment, no existing person found with Person ID: " + assignment.PersonID + ". Date: " + assignment.Date.ToString("yyyy-MM-dd") + ", Type: " + GetPartType(dataObject, assignment.PartType) + System.Environment.NewLine;
                            }
                        }
                    }

                    // Only events with a midweek talk theme or a closing song are counted and
                    // imported. The count and the loop must keep the same filter.
                    log += System.Environment.NewLine + "  Congregation Events Found: " + events.Count(e => !string.IsNullOrWhiteSpace(e.MidweekServiceTalkTheme) || e.MidweekClosingSong > 0) + System.Environment.NewLine;
                    foreach (var congregationEvent in events.Where(e => !string.IsNullOrWhiteSpace(e.MidweekServiceTalkTheme) || e.MidweekClosingSong > 0))
                    {
                        // Events are matched on start date, end date and name. For a match only
                        // the midweek talk theme and closing song are overwritten, and no log line
                        // is written.
                        var congregationEventFound = jWSchedulerDataObject.CongregationEvents.FirstOrDefault(ce => ce.StartDate == congregationEvent.StartDate && ce.EndDate == congregationEvent.EndDate && ce.Name == congregationEvent.Name);
                        if (congregationEventFound != null)
                        {
                            congregationEventFound.MidweekServiceTalkTheme = congregationEvent.MidweekServiceTalkTheme;
                            congregationEventFound.MidweekClosingSong = congregationEvent.MidweekClosingSong;
                        }
                        else
                        {
                            dataObject.AddUpdateCongregationEvent(congregationEvent, false);
                            // StartDate is nullable here, so an event without one logs an empty
                            // date.
                            log += "   - Importing Congregation Event: " + congregationEvent.Name + ", Date: " + congregationEvent.StartDate?.ToString("yyyy-MM-dd") + System.Environment.NewLine;
                        }
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== oclm.csv NOT FOUND. Life and Ministry Schedule and Assignments will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }
            }

            // Public Talks Import Section
            if (importType == ImportTypes.All || importType == ImportTypes.PublicTalks)
            {
                #region Public Talks
                // spekaers.csv
                if (File.Exists(dataFolder + "\\" + SPEAKERS_FILENAME))
                {
                    // These lists are replaced by the parser result on the next lines.
                    List<Person> localSpeakers = new List<Person>();
                    List<Person> neighborSpeakers = new List<Person>();
                    log += System.Environment.NewLine + "=== " + SPEAKERS_FILENAME + " found! Importing Public Speakers ===" + System.Environment.NewLine;
                    // The result tuple holds error text, local speakers (as Person objects for
                    // this congregation) and neighbour speakers from other congregations.
                    var importSpeakersResult = ImportPublicSpeakers(dataObject, dataFolder + "\\" + SPEAKERS_FILENAME);
                    var errors = importSpeakersResult.Item1;
                    localSpeakers = importSpeakersResult.Item2;
                    neighborSpeakers = importSpeakersResult.Item3;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  New Local Public Speaker Found: " + localSpeakers.Count + System.Environment.NewLine;
                    foreach (var person in localSpeakers)
                    {
                        // Local speakers are matched against Persons by exact first and last name.
                        // A match is skipped and not updated, so a local speaker already in the
                        // congregation keeps their stored record.
                        var personFound = dataObject.Persons.FirstOrDefault(p => p.FirstName == person.FirstName && p.LastName == person.LastName);
                        if (personFound != null)
                        {
                            log += " - Person Already Exists. Not Importing. ID: " + personFound.ID + ", Name: " + personFound.DisplayName + System.Environment.NewLine;
                        }
                        else
                        {
                            dataObject.AddUpdatePerson(person, false);
                            log += "   - Importing Person. ID: " + person.ID + ", KHS Speaker ID: " + person.SpeakerID + ", Name: " + person.DisplayName + System.Environment.NewLine;
                        }
                    }

                    log += System.Environment.NewLine + "  Neighbor Public Speakers Found: " + neighborSpeakers.Count + System.Environment.NewLine;
                    foreach (var publicSpeaker in neighborSpeakers)
                    {
                        // Neighbour speakers are checked by exact first and last name against
                        // PublicSpeakers, not against Persons.
                        var publicSpeakerFound = jWSchedulerDataObject.PublicSpeakers.FirstOrDefault(p => p.FirstName == publicSpeaker.FirstName && p.LastName == publicSpeaker.LastName);
                        if (publicSpeakerFound != null)
                        {
                            log += " - Public Speaker Already Exists. Not Importing. ID: " + publicSpeakerFound.ID + ", Name: " + publicSpeakerFound.FullName + System.Environment.NewLine;
                        }
                        else
                        {
                            dataObject.AddUpdatePublicSpeaker(publicSpeaker, false);
                            log += "   - Importing Public Speaker. ID: " + publicSpeaker.ID + ", KHS Speaker ID: " + publicSpeaker.SpeakerID + ", Name: " + publicSpeaker.DisplayName + ", Congregation ID: " + publicSpeaker.CongregationID + System.Environment.NewLine;

                            // Congregations from congregations.csv were stored earlier in this
                            // method, so this only fires for a speaker whose CongregationID is
                            // still unknown. For CongregationID 12 the new congregation gets ID 12
                            // and a name made of the UI's Congregation text followed by " 12".
                            if (!jWSchedulerDataObject.PublicSpeakerCongregations.Any(pc => pc.ID == publicSpeaker.CongregationID))
                            {
                                log += "     - No congregation exists for this Public Speaker. Creating new congregation: Congregation: " + publicSpeaker.CongregationID + System.Environment.NewLine;
                                dataObject.AddUpdatePublicSpeakerCongregation(new JW_Scheduler.Models.PublicSpeakerCongregation() { ID = publicSpeaker.CongregationID, Name = dataObject.CongregationLanguageUI.Congregation + " " + publicSpeaker.CongregationID }, false);
                            }
                        }
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + SPEAKERS_FILENAME + " NOT FOUND! No Local or Neighbor Public Speakers will be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }



                // talklist.csv
                if (File.Exists(dataFolder + "\\" + TALKLIST_FILENAME))
                {
                    log += System.Environment.NewLine + System.Environment.NewLine + "=== " + TALKLIST_FILENAME + " found! Importing Public Speaker Outlines ==" + System.Environment.NewLine;
                    // This parser returns a single string, which is added to the log even when it
                    // is empty.
                    var errors = ImportPublicSpeakerOutlines(dataObject, dataFolder + "\\" + TALKLIST_FILENAME);
                    log += System.Environment.NewLine + errors + System.Environment.NewLine;
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + TALKLIST_FILENAME + " NOT FOUND! Public Speaker Outlines will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }


                // k_schedule.csv
                if (File.Exists(dataFolder + "\\" + SCHEDULE_FILENAME))
                {
                    log += System.Environment.NewLine + "=== " + SCHEDULE_FILENAME + " found! Importing Public Talk Schedule and Weekend Assignments ===" + System.Environment.NewLine;
                    // The result tuple holds error text, weekend assignments, duties and
                    // congregation events with weekend talk themes.
                    var scheduleResult = ImportPublicTalksAssignments(dataObject, dataFolder + "\\" + SCHEDULE_FILENAME, selectedKHSDateFormat);
                    var errors = scheduleResult.Item1;
                    var assignments = scheduleResult.Item2;
                    var duties = scheduleResult.Item3;
                    var events = scheduleResult.Item4;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Assignment Found: " + assignments.Count + System.Environment.NewLine;
                    // Assignments are stored newest first, with no check here for an existing
                    // assignment or a known person.
                    foreach (var assignment in assignments.OrderByDescending(a => a.Date))
                    {
                        dataObject.AddUpdateAssignment(assignment, false);
                        log += "   - Importing Public Talk Assignment: " + dataObject.GetAssignmentName(assignment.Type) + ", Date: " + assignment.Date.ToString("yyyy-MM-dd") + ", Person ID: " + assignment.PersonID + System.Environment.NewLine;
                    }

                    // Only StageMic duties are counted and stored. Duties of any other type that
                    // the parser returns are discarded.
                    log += System.Environment.NewLine + "  Duties Found: " + duties.Count(d => d.Type == DutyTypes.StageMic) + System.Environment.NewLine;
                    foreach (var duty in duties.Where(d => d.Type == DutyTypes.StageMic).OrderByDescending(d => d.Date))
                    {
                        dataObject.AddUpdateDuty(duty, false);
                        log += "   - Importing Duty: Hospitality, Date: " + duty.Date.ToString("yyyy-MM-dd") + ", User ID: " + duty.UserID + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Congregation Events Found: " + events.Count(e => !string.IsNullOrWhiteSpace(e.WeekendServiceTalkTheme)) + System.Environment.NewLine;
                    // Only events with a weekend talk theme are used. A matching stored event,
                    // found by start date, end date and name, gets just that theme overwritten.
                    foreach (var congregationEvent in events.Where(e => !string.IsNullOrWhiteSpace(e.WeekendServiceTalkTheme)))
                    {
                        var congregationEventFound = jWSchedulerDataObject.CongregationEvents.FirstOrDefault(ce => ce.StartDate == congregationEvent.StartDate && ce.EndDate == congregationEvent.EndDate && ce.Name == congregationEvent.Name);
                        if (congregationEventFound != null)
                        {
                            congregationEventFound.WeekendServiceTalkTheme = congregationEvent.WeekendServiceTalkTheme;
                        }
                        else
                        {
                            dataObject.AddUpdateCongregationEvent(congregationEvent, false);
                            log += "   - Importing Congregation Event: " + congregationEvent.Name + ", Date: " + congregationEvent.StartDate?.ToString("yyyy-MM-dd") + System.Environment.NewLine;
                        }
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + SCHEDULE_FILENAME + " NOT FOUND. Public Talk Schedule and Weekend Assignments will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }


                // outgoing.csv
                if (File.Exists(dataFolder + "\\" + OUTGOING_FILENAME))
                {
                    log += System.Environment.NewLine + "=== " + OUTGOING_FILENAME + " found! Importing Away Public Talk Assignments ===" + System.Environment.NewLine;
                    // The result tuple holds error text and the away-talk assignments.
                    var scheduleResult = ImportAwayPublicTalks(dataObject, dataFolder + "\\" + OUTGOING_FILENAME, selectedKHSDateFormat);
                    var errors = scheduleResult.Item1;
                    var assignments = scheduleResult.Item2;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Away Public Talk Assignment Found: " + assignments.Count + System.Environment.NewLine;
                    // Away assignments are stored newest first through the same
                    // AddUpdateAssignment call as home assignments. Each log line includes the
                    // receiving congregation's ID.
                    foreach (var assignment in assignments.OrderByDescending(a => a.Date))
                    {
                        dataObject.AddUpdateAssignment(assignment, false);
                        log += "   - Importing Away Public Talk Assignment, Date: " + assignment.Date.ToString("yyyyMMdd") + ", Person ID: " + assignment.PersonID + ", Congregation ID: " + assignment.PublicSpeakerCongregationID + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + OUTGOING_FILENAME + " NOT FOUND. Away Public Talk Assignments will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }
                #endregion Public Talks
            }


            // Business and Assembly Section Part 4
            if (importType == ImportTypes.All)
            {
                #region Business and Assembly
                // Sound.csv
                if (File.Exists(dataFolder + "\\" + SOUND_FILENAME))
                {
                    log += System.Environment.NewLine + "=== " + SOUND_FILENAME + " found! Importing Duties ===" + System.Environment.NewLine;
                    // The result tuple holds error text and the parsed duties. All of them are
                    // stored, unlike the StageMic-only filter used for the weekend schedule.
                    var soundResult = ImportDuties(dataObject, dataFolder + "\\" + SOUND_FILENAME, selectedKHSDateFormat);
                    var errors = soundResult.Item1;
                    var duties = soundResult.Item2;
                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Duties Found: " + duties.Count + System.Environment.NewLine;
                    foreach (var duty in duties.OrderByDescending(d => d.Date))
                    {
                        dataObject.AddUpdateDuty(duty, false);
                        log += "   - Importing Duty: " + dataObject.GetDutyNameCongregationLanguage(duty.Type) + ", " + duty.Date.ToString("yyyy-MM-dd") + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + SOUND_FILENAME + " NOT FOUND. Duties will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }

                // Cleaning.csv

                if (File.Exists(dataFolder + "\\" + CLEANING_FILENAME))
                {
                    log += System.Environment.NewLine + "=== " + CLEANING_FILENAME + " found! Importing Cleaning ===" + System.Environment.NewLine;
                    // The result tuple holds error text and the cleaning duties, stored newest
                    // first.
                    var cleaningResult = ImportCleaning(dataObject, dataFolder + "\\" + CLEANING_FILENAME, selectedKHSDateFormat);
                    var errors = cleaningResult.Item1;
                    var duties = cleaningResult.Item2;
                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Cleaning Duties Found: " + duties.Count + System.Environment.NewLine;
                    foreach (var duty in duties.OrderByDescending(d => d.Date))
                    {
                        dataObject.AddUpdateDuty(duty, false);
                        // Only CleaningType1U1 is labelled Group 1; every other duty type in this
                        // list is logged as Group 2.
                        log += "   - Importing Cleaning Duty: " + (duty.Type == DutyTypes.CleaningType1U1 ? "Group 1" : "Group 2") + ", " + duty.Date.ToString("yyyy-MM-dd") + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + CLEANING_FILENAME + " NOT FOUND. Cleaning will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }




                // meeting_attendance.csv
                if (File.Exists(dataFolder + "\\" + MEETING_ATTENDANCE_FILENAME))
                {
                    log += System.Environment.NewLine + "=== " + MEETING_ATTENDANCE_FILENAME + " found! Importing Meeting Attendance Records ===" + System.Environment.NewLine;
                    // The result tuple holds error text and the attendance records, each stored
                    // with no existence check here.
                    var meetingAttendanceResult = ImportMeetingAttendance(dataObject, dataFolder + "\\" + MEETING_ATTENDANCE_FILENAME);
                    var errors = meetingAttendanceResult.Item1;
                    var records = meetingAttendanceResult.Item2;

                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    log += System.Environment.NewLine + "  Meeting Attendance Records Found: " + records.Count + System.Environment.NewLine;
                    foreach (var record in records.OrderByDescending(d => d.Date))
                    {
                        dataObject.AddUpdateMeetingAttendanceRecord(record, false);
                        log += ("   - Importing Meeting Attendance Record: " + record.Date.ToString("yyyy-MM-dd") + System.Environment.NewLine);
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + MEETING_ATTENDANCE_FILENAME + " NOT FOUND. Meeting Attendance Records will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }


                // Maps.csv
                if (File.Exists(dataFolder + "\\" + MAPS_FILENAME))
                {
                    log += System.Environment.NewLine + "=== " + MAPS_FILENAME + " found! Importing Territories and Territory Assignment Records ===" + System.Environment.NewLine;
                    // The result tuple holds error text, territories and territory assignment
                    // records.
                    var territoriesResult = ImportTerritoryAssignmentRecords(dataObject, dataFolder + "\\" + MAPS_FILENAME, selectedKHSDateFormat);
                    var errors = territoriesResult.Item1;
                    var territories = territoriesResult.Item2;
                    var territoryAssignmentRecords = territoriesResult.Item3;

                    // The territory count is logged before any parser errors, the reverse of the
                    // other sections.
                    log += System.Environment.NewLine + "  Territories Found: " + territories.Count + System.Environment.NewLine;
                    if (!string.IsNullOrWhiteSpace(errors))
                    {
                        log += System.Environment.NewLine + errors + System.Environment.NewLine;
                    }

                    // Territories are stored before the assignment records so the records are
                    // added after the territories they belong to. They get no per-item log line.
                    foreach (var territory in territories)
                    {
                        dataObject.AddUpdateTerritory(territory, false);
                    }

                    log += System.Environment.NewLine + "  Territory Assignments Found: " + territoryAssignmentRecords.Count + System.Environment.NewLine;
                    foreach (var territoryAssignmentRecord in territoryAssignmentRecords)
                    {
                        dataObject.AddUpdateTerritoryAssignment(territoryAssignmentRecord, false);
                        // Out and In parts appear only when DateAssigned or DateCompleted is set,
                        // so a territory still checked out logs only its Out date.
                        log += "   - Importing Territory Assignment" + (territoryAssignmentRecord.DateAssigned == null ? "" : ", Out: " + territoryAssignmentRecord.DateAssigned?.ToString("yyyy-MM-dd")) + (territoryAssignmentRecord.DateCompleted == null ? "" : ", In: " + territoryAssignmentRecord.DateCompleted?.ToString("yyyy-MM-dd")) + System.Environment.NewLine;
                    }
                }
                else
                {
                    log += System.Environment.NewLine + "=== " + MAPS_FILENAME + " NOT FOUND. Territories and Territory Assignment Records will NOT be imported. Please check this file exists in the folder you selected. ===" + System.Environment.NewLine + System.Environment.NewLine;
                }
                #endregion Business and Assembly
            }





            // A final newline is added so the log ends on an empty line whichever sections ran.
            return log + System.Environment.NewLine;
        }
    }
}
