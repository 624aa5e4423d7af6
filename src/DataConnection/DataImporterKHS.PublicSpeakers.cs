/*
 * Imports public speakers from a KHS CSV file into the scheduler's person model. Records are read
 * and cleaned through HelperMethods, then each record with a nonzero numeric speaker_id is routed
 * by its congregation number. Congregation 1 is matched by name against this congregation's
 * persons in jWSchedulerDataObject: a match is updated in place, otherwise a new Person is
 * returned in congregationPersons. Any other nonzero congregation yields a new neighbor speaker.
 * Per-record warnings and caught exceptions are appended to errorMessage, and whatever was
 * gathered before a failure is still returned.
 */
namespace JW_Scheduler.DataConnection
{
    using JW_Scheduler.Helpers;
    using JW_Scheduler.Models;
    using static JW_Scheduler.UI_Objects.Enums;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;

    /// <summary>
    /// KHS.cs
    /// Methods for Data Importing
    /// </summary>
    public static partial class DataImporterKHS
    {
        // Import Public Speakers from KHS
        //
        // Returns errorMessage, congregationPersons, neighborSpeakers
        private static (string errorMessage, List<Person> congregationPersons, List<Person> neighborSpeakers) ImportPublicSpeakers(JWSchedulerDataObject jWSchedulerDataObject, string fileName)
        {
            // Warnings and errors are appended one line at a time, so the caller receives every
            // problem from the whole file in one string.
            var errorMessage = "";
            var congregationPersons = new List<Person>();
            var neighborSpeakers = new List<Person>();

            try
            {
                // Rows are read as dynamic objects, which is why each column is checked with
                // HasProperty before its member is read.
                var records = HelperMethods.GetCSVRecords(fileName, true);
                records = HelperMethods.Clean_KHS_CSV_Records(records);

                // Record numbers start at 1 and only appear in warnings.
                var recordNum = 1;
                foreach (dynamic r in records)
                {
                    // A speaker ID of 0 marks the record as unusable. It stays 0 when the column
                    // is missing, and TryParse also sets it to 0 when parsing fails, so "abc"
                    // gives 0 and the warning at the else branch.
                    var speakerID = 0;
                    if (HelperMethods.HasProperty(r, "speaker_id"))
                    {
                        int.TryParse(r.speaker_id, out speakerID);
                    }
                    else
                    {
                        errorMessage += " - Warning. Could not import record " + recordNum + ". speaker_id field not found." + Environment.NewLine;
                    }

                    // Only records with a usable speaker ID are imported; the rest fall through to
                    // the warning below.
                    if (speakerID != 0)
                    {
                        // Congregation Person
                        var congregationID = 0;
                        var firstName = "";
                        var lastName = "";
                        var phoneHome = "";
                        var phoneCell = "";
                        var email = "";
                        var isElder = false;
                        var useForPublicTalksAway = false;

                        // A missing or non-numeric congregation leaves congregationID at 0, and
                        // such a record matches neither branch below, so it is skipped without a
                        // warning.
                        if (HelperMethods.HasProperty(r, "congregation"))
                        {
                            int.TryParse(r.congregation, out congregationID);
                        }
                        if (HelperMethods.HasProperty(r, "lastname"))
                        {
                            lastName = r.lastname;
                        }
                        if (HelperMethods.HasProperty(r, "firstname"))
                        {
                            firstName = r.firstname;
                        }
                        if (HelperMethods.HasProperty(r, "ephone"))
                        {
                            phoneHome = r.ephone;
                        }
                        if (HelperMethods.HasProperty(r, "ecellphone"))
                        {
                            phoneCell = r.ecellphone;
                        }
                        if (HelperMethods.HasProperty(r, "email"))
                        {
                            email = r.email;
                        }
                        // The comparison is exact and case-sensitive, so "true" or "Yes" leaves
                        // the person a Publisher.
                        if (HelperMethods.HasProperty(r, "elder") && r.elder == "TRUE")
                        {
                            isElder = true;
                        }
                        // The approved column is used only for this congregation's speakers;
                        // neighbor speakers are always set as usable for talks away.
                        if (HelperMethods.HasProperty(r, "approved") && r.approved == "TRUE")
                        {
                            useForPublicTalksAway = true;
                        }

                        // Congregation number 1 is treated as the home congregation.
                        if (congregationID == 1)
                        {
                            // This Congregation
                            var person = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.CongregationID == jWSchedulerDataObject.Congregation.ID
                                && x.FirstName.Trim().ToUpper() == firstName.Trim().ToUpper()
                                && x.LastName.Trim().ToUpper() == lastName.Trim().ToUpper());

                            // For an existing person, only the speaker ID and away flag change;
                            // names, phones, email and privilege stay as they were. The person is
                            // changed in place and not added to congregationPersons.
                            if (person != null)
                            {
                                // Person exists
                                person.SpeakerID = speakerID;
                                person.UseForPublicTalksAway = useForPublicTalksAway;
                            }
                            else
                            {
                                // New Person
                                // Create Person object
                                person = new Person()
                                {
                                    CongregationID = jWSchedulerDataObject.Congregation.ID,
                                    PersonID = jWSchedulerDataObject.PersonsNextID(),
                                    SpeakerID = speakerID,
                                    FirstName = firstName,
                                    LastName = lastName,
                                    PhoneHome = phoneHome,
                                    PhoneCell = phoneCell,
                                    Email = email,
                                    Privilege = (isElder ? Privilege.Elder : Privilege.Publisher),
                                    Gender = Gender.Male,
                                    UseForPublicTalksAway = useForPublicTalksAway
                                };
                                // The PIN is set after construction from the data object's
                                // generator.
                                person.PIN = jWSchedulerDataObject.PersonsGeneratePIN();
                                // New persons are only returned here; they are not added to
                                // jWSchedulerDataObject.Persons by this method.
                                congregationPersons.Add(person);
                            }
                        }
                        else if (congregationID != 0)
                        {
                            // Another Congregation
                            // Create Person object
                            var person = new Person()
                            {
                                CongregationID = (congregationID + HelperMethods.PersonIDOffset_200000_PublicSpeakers).ToString(),
                                PersonID = jWSchedulerDataObject.PersonsNextID(),
                                SpeakerID = speakerID,
                                FirstName = firstName,
                                LastName = lastName,
                                PhoneHome = phoneHome,
                                PhoneCell = phoneCell,
                                Email = email,
                                Privilege = (isElder ? Privilege.Elder : Privilege.Publisher),
                                Gender = Gender.Male,
                                UseForPublicTalksAway = true
                            };
                            // The neighbor's CongregationID is the KHS congregation number plus
                            // HelperMethods.PersonIDOffset_200000_PublicSpeakers, stored as a
                            // string. No existing-person lookup is done, so a speaker listed twice
                            // is added twice.
                            neighborSpeakers.Add(person);
                        }
                    }
                    else
                    {
                        // When the column is missing, the warning was already given above, so this
                        // branch only reports values that failed to parse.
                        if (HelperMethods.HasProperty(r, "speaker_id"))
                        {
                            errorMessage += " - Warning. Could not import record " + recordNum + ". Speaker ID could not be converted to number. speaker_id: " + r.speaker_id + Environment.NewLine;
                        }
                    }

                    // The counter advances for every record, skipped ones included, so warning
                    // numbers match positions in the cleaned list.
                    recordNum++;
                }
            }
            catch (System.IO.IOException ex)
            {
                // IOException is caught before the general handler because it is more specific.
                // Its message adds the UI's CSVFileAlreadyOpen text ahead of the exception
                // details.
                errorMessage += "ImportPublicSpeakers() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ex.ToString();
            }
            catch (Exception ex)
            {
                errorMessage += "ImportPublicSpeakers() Error: " + ex.ToString();
            }

            // After an exception, the lists hold only the records processed before it.
            return (errorMessage, congregationPersons, neighborSpeakers);
        }
    }
}
