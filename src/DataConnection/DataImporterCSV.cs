/*
 * Reads CSV files with CsvHelper and turns their rows into in-memory record lists. The person
 * import maps each row onto a Person, while the two public-speaker imports return the CSV record
 * types as read. Each method builds the same tolerant reader configuration, reads every row into a
 * list, and returns a tuple of an accumulated error string and that list instead of throwing. The
 * person import also changes the passed data object: a row whose group name matches no existing
 * field service group causes a new group to be created and registered there.
 */
using CsvHelper;
using CsvHelper.Configuration;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    internal static partial class DataImporterCSV
    {
        /// <summary>
        /// Builds one Person per PersonCSV row. Several source columns can feed the same Person
        /// property, and later assignments win, so the order of the checks below sets which column
        /// takes priority. The data object is only touched when a row has to be resolved by group
        /// name.
        /// </summary>
        public static (string errorMessage, List<Person> personRecords) ImportPersonsFromCSV(string filename, JWSchedulerDataObject JWSchedulerDataObject)
        {
            string errorMessages = "";

            List<PersonCSV> personCSVRecords;
            var persons = new List<Person>();
            try
            {
                // Lowercasing headers makes the match case-insensitive, so "FirstName" and
                // "firstname" fill the same property. Trimming strips surrounding spaces from
                // values. The two null handlers let files with extra, missing or differently
                // ordered columns load without errors. Dates and numbers are read with the current
                // culture.
                var config = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    PrepareHeaderForMatch = args => args.Header.ToLower(),
                    TrimOptions = TrimOptions.Trim,
                    HeaderValidated = null,
                    MissingFieldFound = null //Ignores missing fields.
                };

                using (var reader = new StreamReader(filename))
                using (var csv = new CsvReader(reader, config))
                {
                    // ToList reads the whole file inside the using blocks, so the file is closed
                    // before any mapping starts.
                    personCSVRecords = csv.GetRecords<PersonCSV>().ToList();
                }

                foreach (PersonCSV personCSVRecord in personCSVRecords)
                {
                    Person person = new();

                    // Splits only at the first space, so "Mary Ann Smith" gives FirstName "Mary"
                    // and LastName "Ann Smith". A one-word name leaves LastName unset.
                    string[] names = personCSVRecord.Name.Split(new[] { ' ' }, 2);
                    if (names.FirstOrDefault() != null)
                    {
                        person.FirstName = names[0];
                    }

                    if (names.Count() > 1)
                    {
                        person.LastName = names[1];
                    }

                    // Explicit name columns override the split Name value. FirstName is preferred
                    // over First, and the same holds for the middle and last pairs below.
                    if (personCSVRecord.FirstName != "") { person.FirstName = personCSVRecord.FirstName; }
                    else if (personCSVRecord.First != "") { person.FirstName = personCSVRecord.First; }

                    if (personCSVRecord.MiddleName != "") { person.MiddleName = personCSVRecord.MiddleName; }
                    else if (personCSVRecord.Middle != "") { person.MiddleName = personCSVRecord.Middle; }

                    if (personCSVRecord.LastName != "") { person.LastName = personCSVRecord.LastName; }
                    else if (personCSVRecord.Last != "") { person.LastName = personCSVRecord.Last; }

                    person.PhoneHome = personCSVRecord.PhoneHome;
                    // The generic Phone column fills the cell number first, and a non-empty
                    // PhoneCell column then replaces it.
                    person.PhoneCell = personCSVRecord.Phone;
                    if (personCSVRecord.PhoneCell != "") { person.PhoneCell = personCSVRecord.PhoneCell; }
                    person.PhoneWork = personCSVRecord.PhoneWork;
                    person.Address = personCSVRecord.Address;
                    person.Email = personCSVRecord.Email;

                    // Only "male" or "m" in any case gives Male. Every other value, including an
                    // empty cell, gives Female.
                    if (personCSVRecord.Gender.ToLower() == "male" || personCSVRecord.Gender.ToLower() == "m")
                    {
                        person.Gender = UI_Objects.Enums.Gender.Male; ;
                    }
                    else
                    {
                        person.Gender = UI_Objects.Enums.Gender.Female;
                    }

                    // When both DOB and DateOfBirth are present, DateOfBirth wins because it is
                    // assigned second. A value TryParse cannot read still overwrites DOB with
                    // DateTime.MinValue, because the out value is assigned either way.
                    if (personCSVRecord.DOB != "") { DateTime.TryParse(personCSVRecord.DOB, out DateTime dt); person.DOB = dt; }
                    if (personCSVRecord.DateOfBirth != "") { DateTime.TryParse(personCSVRecord.DateOfBirth, out DateTime dt); person.DOB = dt; }

                    if (personCSVRecord.DateOfBaptism != "") { DateTime.TryParse(personCSVRecord.DateOfBaptism, out DateTime dt); person.DateOfBaptism = dt; }

                    // Group precedence is GroupID, then FieldServiceGroupID, then GroupName. A
                    // zero ID counts as absent, so GroupID 0 with FieldServiceGroupID 4 gives 4.
                    if (personCSVRecord.GroupID is not null and not 0) { person.FieldServiceGroupID = (int)personCSVRecord.GroupID; }
                    else if (personCSVRecord.FieldServiceGroupID is not null and not 0) { person.FieldServiceGroupID = (int)personCSVRecord.FieldServiceGroupID; }
                    else if (!string.IsNullOrWhiteSpace(personCSVRecord.GroupName))
                    {
                        // The name match is exact and case-sensitive, and the first group with
                        // that name is used.
                        var fsg = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.Name == personCSVRecord.GroupName);
                        if (fsg is not null)
                        {
                            person.FieldServiceGroupID = fsg.ID;
                        }
                        else
                        {
                            // A new group gets the next ID from the data object and is registered
                            // before its ID is copied to the person.
                            FieldServiceGroup f = new()
                            {
                                ID = JWSchedulerDataObject.FieldServiceGroupsNextID(),
                                Name = personCSVRecord.GroupName
                            };
                            JWSchedulerDataObject.AddUpdateFieldServiceGroup(f, false);
                            person.FieldServiceGroupID = f.ID;
                        }
                    }
                    // The comparison is case-insensitive. Any other text leaves
                    // GroupResponsibility at the value a new Person starts with.
                    if (personCSVRecord.GroupResponsibility.ToUpper() == "OVERSEER") { person.GroupResponsibility = GroupResponsibilities.Overseer; }
                    else if (personCSVRecord.GroupResponsibility.ToUpper() == "SERVANT") { person.GroupResponsibility = GroupResponsibilities.Servant; }
                    else if (personCSVRecord.GroupResponsibility.ToUpper() == "ASSISTANT") { person.GroupResponsibility = GroupResponsibilities.Assistant; }

                    // Flag columns like this one only ever set true, and only for "true" in any
                    // case. Values such as "yes" or "1" leave the flag at its default.
                    if (personCSVRecord.FamilyHead.ToUpper() == "TRUE") { person.FamilyHead = true; }
                    // A FamilyID of zero or null is ignored, just as with the group IDs.
                    if (personCSVRecord.FamilyID is not null and not 0) { person.FamilyID = (int)personCSVRecord.FamilyID; }
                    if (personCSVRecord.FamilyName != "") { person.FamilyName = personCSVRecord.FamilyName; }
                    if (personCSVRecord.CLMStudent.ToUpper() == "TRUE") { person.CLMStudent = true; }
                    // The hall setting is stored as the int value of the HallTypes member.
                    // Anything other than MAINONLY or AUXONLY leaves the default.
                    if (personCSVRecord.AllowedHall.ToUpper() == "MAINONLY") { person.AllowedHall = (int)HallTypes.MainOnly; }
                    else if (personCSVRecord.AllowedHall.ToUpper() == "AUXONLY") { person.AllowedHall = (int)HallTypes.AuxOnly; }
                    if (personCSVRecord.Anointed.ToUpper() == "TRUE") { person.Anointed = true; }
                    if (personCSVRecord.ElderlyInfirm.ToUpper() == "TRUE") { person.ElderlyInfirm = true; }
                    if (personCSVRecord.CustomInformation1.ToUpper() == "TRUE") { person.CustomInformation1 = true; }
                    // The Privilege text column is checked first. Only if it names neither elder
                    // nor MS does any non-empty Elder, MS or UBP column decide, in that order, so
                    // a row with both Elder and MS columns filled becomes an elder.
                    if (personCSVRecord.Privilege.ToUpper() == "ELDER" || personCSVRecord.Privilege.ToUpper() == "E") { person.Privilege = Privilege.E; }
                    else if (personCSVRecord.Privilege.ToUpper() == "MINISTERIALSERVANT" || personCSVRecord.Privilege.ToUpper() == "MS") { person.Privilege = Privilege.MS; }
                    else if (personCSVRecord.Elder != "") { person.Privilege = Privilege.E; }
                    else if (personCSVRecord.MS != "") { person.Privilege = Privilege.MS; }
                    else if (personCSVRecord.UBP != "") { person.Privilege = Privilege.UBP; }

                    // Unlike the other flags, Regular and Active are always assigned, so an empty
                    // or missing column explicitly gives false.
                    if (personCSVRecord.Regular.ToUpper() == "TRUE") { person.Regular = true; }
                    else { person.Regular = false; }

                    if (personCSVRecord.Active.ToUpper() == "TRUE") { person.Active = true; }
                    else { person.Active = false; }

                    // The PioneerStatus text is checked first, then the marker columns. A
                    // non-empty Missionary column also counts as special pioneer.
                    if (personCSVRecord.PioneerStatus.ToUpper() == "REGULARPIONEER") { person.PioneerStatus = PioneerStatusTypes.RegularPioneer; }
                    else if (personCSVRecord.PioneerStatus.ToUpper() == "AUXILIARYPIONEER") { person.PioneerStatus = PioneerStatusTypes.AuxiliaryPioneer; }
                    else if (personCSVRecord.PioneerStatus.ToUpper() == "SPECIALPIONEER") { person.PioneerStatus = PioneerStatusTypes.SpecialPioneer; }
                    else if (personCSVRecord.RP != "" || personCSVRecord.RegularPioneer != "") { person.PioneerStatus = PioneerStatusTypes.RegularPioneer; }
                    else if (personCSVRecord.AP != "" || personCSVRecord.AuxiliaryPioneer != "") { person.PioneerStatus = PioneerStatusTypes.AuxiliaryPioneer; }
                    else if (personCSVRecord.SP != "" || personCSVRecord.SpecialPioneer != "" || personCSVRecord.Missionary != "") { person.PioneerStatus = PioneerStatusTypes.SpecialPioneer; }

                    // As with the birth date, an unparseable value stores DateTime.MinValue.
                    if (personCSVRecord.DateOfRP != "") { DateTime.TryParse(personCSVRecord.DateOfRP, out DateTime dt); person.DateOfRP = dt; }
                    if (personCSVRecord.DateOfFirstMonth != "") { DateTime.TryParse(personCSVRecord.DateOfFirstMonth, out DateTime dt); person.DateOfFirstMonth = dt; }

                    if (personCSVRecord.Disfellowshipped.ToUpper() == "TRUE") { person.Disfellowshipped = true; }
                    if (personCSVRecord.DateOfDisfellowshipped != "") { DateTime.TryParse(personCSVRecord.DateOfDisfellowshipped, out DateTime dt); person.DateOfDisfellowshipped = dt; }
                    if (personCSVRecord.Child.ToUpper() == "TRUE") { person.Child = true; }

                    // RPNumber and Notes are copied as read, with no empty check.
                    person.RPNumber = personCSVRecord.RPNumber;
                    person.Notes = personCSVRecord.Notes;
                    // The six CustomSpiritual pairs follow the same rule as the other flags. The
                    // Date variants are parsed like the other dates, and the Text variants are
                    // copied only when non-empty.
                    if (personCSVRecord.CustomSpiritual1.ToUpper() == "TRUE") { person.CustomSpiritual1 = true; }
                    if (personCSVRecord.CustomSpiritual1Date != "") { DateTime.TryParse(personCSVRecord.CustomSpiritual1Date, out DateTime dt); person.CustomSpiritual1Date = dt; }
                    if (personCSVRecord.CustomSpiritual2.ToUpper() == "TRUE") { person.CustomSpiritual2 = true; }
                    if (personCSVRecord.CustomSpiritual2Date != "") { DateTime.TryParse(personCSVRecord.CustomSpiritual2Date, out DateTime dt); person.CustomSpiritual2Date = dt; }
                    if (personCSVRecord.CustomSpiritual3.ToUpper() == "TRUE") { person.CustomSpiritual3 = true; }
                    if (personCSVRecord.CustomSpiritual3Date != "") { DateTime.TryParse(personCSVRecord.CustomSpiritual3Date, out DateTime dt); person.CustomSpiritual3Date = dt; }
                    if (personCSVRecord.CustomSpiritual4.ToUpper() == "TRUE") { person.CustomSpiritual4 = true; }
                    if (personCSVRecord.CustomSpiritual4Text != "") { person.CustomSpiritual4Text = personCSVRecord.CustomSpiritual4Text; }
                    if (personCSVRecord.CustomSpiritual5.ToUpper() == "TRUE") { person.CustomSpiritual5 = true; }
                    if (personCSVRecord.CustomSpiritual5Text != "") { person.CustomSpiritual5Text = personCSVRecord.CustomSpiritual5Text; }
                    if (personCSVRecord.CustomSpiritual6.ToUpper() == "TRUE") { person.CustomSpiritual6 = true; }
                    if (personCSVRecord.CustomSpiritual6Text != "") { person.CustomSpiritual6Text = personCSVRecord.CustomSpiritual6Text; }

                    // A person is added only after all its fields are mapped. If a later row
                    // throws, the persons added so far are still returned along with the error
                    // text.
                    persons.Add(person);
                }
            }
            catch (IOException)
            {
                // This catch takes every IOException, and a missing file or folder lands here too
                // because their exceptions derive from IOException. The fixed message carries no
                // exception detail.
                errorMessages += Environment.NewLine +
                    "DataImporterCSV - Import Persons Speakers from CSV - IOERROR" + Environment.NewLine +
                    "CSV File already open. Please close before Importing.";
            }
            catch (Exception ex)
            {
                // Any other failure appends the exception's full text, including its stack trace.
                errorMessages += "DataImporterCSV - ImportPersonsFromCSV()" + Environment.NewLine +
                    ex.ToString();
            }

            // An empty errorMessage means the import ran without an exception. Callers need to
            // check it, since the list may be partial or empty.
            return (errorMessages, persons);
        }

        /// <summary>
        /// Reads PublicSpeakerCSV rows with the same configuration and returns them without any
        /// mapping or lookup.
        /// </summary>
        public static (string errorMessage, List<PublicSpeakerCSV> publicSpeakerRecords) ImportPublicSpeakersFromCSV(string filename)
        {
            string errorMessages = "";

            // Starting with an empty list lets a failed read return an empty list rather than
            // null.
            List<PublicSpeakerCSV> publicSpeakerCSVRecords = new();
            try
            {
                var config = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    PrepareHeaderForMatch = args => args.Header.ToLower(),
                    TrimOptions = TrimOptions.Trim,
                    HeaderValidated = null,
                    MissingFieldFound = null //Ignores missing fields.
                };

                using (var reader = new StreamReader(filename))
                using (var csv = new CsvReader(reader, config))
                {
                    // The list is replaced only after ToList finishes, so a read that fails
                    // partway returns no records.
                    publicSpeakerCSVRecords = csv.GetRecords<PublicSpeakerCSV>().ToList();
                }

            }
            catch (IOException)
            {
                // As in the person import, any IOException, a missing file included, gets this
                // fixed message.
                errorMessages += Environment.NewLine +
                    "DataImporterCSV - Import Public Speakers from CSV - IOERROR" + Environment.NewLine +
                    "CSV File already open. Please close before Importing.";
            }
            catch (Exception ex)
            {
                errorMessages += "DataImporterCSV - ImportPublicSpeakersFromCSV()" + Environment.NewLine +
                    ex.ToString();
            }
            // Returns the error text and the records, which callers convert themselves.
            return (errorMessages, publicSpeakerCSVRecords);
        }

        /// <summary>
        /// Reads PublicSpeakerCongregationCSV rows exactly as the speaker import does, again
        /// without mapping.
        /// </summary>
        public static (string errorMessage, List<PublicSpeakerCongregationCSV> publicSpeakerCongregationRecords) ImportPublicSpeakerCongregationsFromCSV(string filename)
        {
            string errorMessages = "";

            List<PublicSpeakerCongregationCSV> publicSpeakerCongregationCSVRecords = new();
            try
            {
                var config = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    PrepareHeaderForMatch = args => args.Header.ToLower(),
                    TrimOptions = TrimOptions.Trim,
                    HeaderValidated = null,
                    MissingFieldFound = null //Ignores missing fields.
                };

                using (var reader = new StreamReader(filename))
                using (var csv = new CsvReader(reader, config))
                {
                    // As above, the list is assigned only once the whole file has been read, so a
                    // failure leaves it empty.
                    publicSpeakerCongregationCSVRecords = csv.GetRecords<PublicSpeakerCongregationCSV>().ToList();
                }
            }
            catch (IOException)
            {
                errorMessages += Environment.NewLine +
                    "DataImporterCSV - Import Public Speaker Congregations from CSV - IO ERROR" + Environment.NewLine +
                    "CSV File already open. Please close before Importing.";
            }
            catch (Exception ex)
            {
                errorMessages += "DataImporterCSV - ImportPublicSpeakerCongregationsFromCSV()" + Environment.NewLine +
                    ex.ToString();
            }

            // An empty error string together with an empty list means the file had no data rows.
            return (errorMessages, publicSpeakerCongregationCSVRecords);
        }
    }
}
