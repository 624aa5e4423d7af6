/*
 * Reads three KHS CSV exports (people, weekly Life and Ministry parts, and monthly meeting
 * attendance) into new lists, which are returned with a text report. Each method gets its rows
 * from GetCSVRecords and then Clean_KHS_CSV_Records. It checks each column with HasProperty before
 * reading it off the dynamic record, and skips a row with a warning when its key field cannot be
 * read. IDs from the file get PersonIDOffset_300000_Persons added, so assignments point at the
 * persons imported from the same export. IsKHSTrue is the shared reader for flag columns. An
 * exception is appended to the report, and rows collected before it are still returned.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Importers for the KHS names, Life and Ministry and meeting attendance exports. Like the
    /// other KHS importers they read the semicolon CSV through GetCSVRecords, skip what they cannot
    /// read with a warning, and add nothing to the data object themselves.
    /// </summary>
    public static partial class DataImporterKHS
    {
        #region Import - Persons - KHS (private)
        /// <summary>
        /// Person IDs get the same offset as in the publisher reports importer, and group IDs the
        /// 40000 of the field service groups importer, so the imported records stay linked.
        /// </summary>
        private static (string, List<Person>, List<EmergencyContact>, List<Family>) ImportPersons(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat = "")
        {
            // Collects one warning line per skipped row, plus any exception text, for the caller
            // to show.
            string result = "";
            List<Person> persons = new List<Person>();
            List<EmergencyContact> emergencyContacts = new List<EmergencyContact>();
            List<Family> families = new List<Family>();

            try
            {
                var records = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));
                int recordNumber = 0;

                foreach (dynamic record in records)
                {
                    // The counter advances before any check, so a skipped row still uses its
                    // number; the third data row warns as record 3.
                    recordNumber++;
                    int personID = 0;
                    // A non-numeric id leaves personID at 0, which the check below rejects.
                    if (HelperMethods.HasProperty(record, "id")) { _ = int.TryParse(record.id, out personID); }

                    string firstName = HelperMethods.HasProperty(record, "firstname") ? ((string)record.firstname).Trim() : "";
                    string lastName = HelperMethods.HasProperty(record, "lastname") ? ((string)record.lastname).Trim() : "";

                    // A row is kept with a non-zero id and at least one name part, so an id with
                    // only a last name still imports.
                    if (personID == 0 || (string.IsNullOrWhiteSpace(firstName) && string.IsNullOrWhiteSpace(lastName)))
                    {
                        result += " - Warning. Could not import record " + recordNumber + ". Missing 'id' or name." + Environment.NewLine;
                        continue;
                    }

                    // PersonID is the file's id plus PersonIDOffset_300000_Persons; id 12 becomes
                    // 12 plus that offset, which is the same sum ImportCLMAssignments builds.
                    Person person = new Person
                    {
                        CongregationID = jWSchedulerDataObject.Congregation.ID,
                        PersonID = personID + HelperMethods.PersonIDOffset_300000_Persons,
                        FirstName = firstName,
                        LastName = lastName,
                        Active = true,
                    };
                    person.PIN = jWSchedulerDataObject.PersonsGeneratePIN();

                    if (HelperMethods.HasProperty(record, "address")) { person.Address = ((string)record.address).Trim(); }
                    if (HelperMethods.HasProperty(record, "ephone")) { person.PhoneHome = ((string)record.ephone).Trim(); }
                    if (HelperMethods.HasProperty(record, "ecellphone")) { person.PhoneCell = ((string)record.ecellphone).Trim(); }
                    if (HelperMethods.HasProperty(record, "eworkphone")) { person.PhoneWork = ((string)record.eworkphone).Trim(); }
                    if (HelperMethods.HasProperty(record, "email")) { person.Email = ((string)record.email).Trim(); }
                    if (HelperMethods.HasProperty(record, "notes")) { person.Notes = ((string)record.notes).Trim(); }
                    // Only when the column exists: a true flag gives Male, and any other value,
                    // including blank, gives Female.
                    if (HelperMethods.HasProperty(record, "gender")) { person.Gender = IsKHSTrue(record.gender) ? Gender.Male : Gender.Female; }

                    // The flags are read in rising order, so an elder who is also marked servant
                    // stays an elder.
                    if (HelperMethods.HasProperty(record, "ubp") && IsKHSTrue(record.ubp)) { person.Privilege = Privilege.UBP; }
                    if (HelperMethods.HasProperty(record, "baptized") && IsKHSTrue(record.baptized)) { person.Privilege = Privilege.PUB; }
                    if (HelperMethods.HasProperty(record, "servant") && IsKHSTrue(record.servant)) { person.Privilege = Privilege.MS; }
                    if (HelperMethods.HasProperty(record, "elder") && IsKHSTrue(record.elder)) { person.Privilege = Privilege.E; }
                    // A false or missing pioneer flag leaves PioneerStatus at its default.
                    if (HelperMethods.HasProperty(record, "pioneer") && IsKHSTrue(record.pioneer)) { person.PioneerStatus = PioneerStatusTypes.RegularPioneer; }
                    // The pioneer number is copied whether or not the pioneer flag is set.
                    if (HelperMethods.HasProperty(record, "pioneerno")) { person.RPNumber = ((string)record.pioneerno).Trim(); }
                    if (HelperMethods.HasProperty(record, "child") && IsKHSTrue(record.child)) { person.Child = true; }

                    int groupID = 0;
                    if (HelperMethods.HasProperty(record, "fsgroup_id")) { _ = int.TryParse((string)record.fsgroup_id, out groupID); }
                    // Group ids 0 and 1 leave FieldServiceGroupID unset; 5 becomes 40005.
                    if (groupID > 1)
                    {
                        person.FieldServiceGroupID = groupID + 40_000;
                    }
                    if (HelperMethods.HasProperty(record, "baptizedon"))
                    {
                        // A MinValue result counts as unreadable and leaves the field unset; msg
                        // is not added to result, so a bad date is dropped without a warning.
                        var (date, msg) = HelperMethods.GetKHSDate((string)record.baptizedon, dateFormat);
                        if (date != DateTime.MinValue) { person.DateOfBaptism = date; }
                    }
                    if (HelperMethods.HasProperty(record, "dob"))
                    {
                        var (date, msg) = HelperMethods.GetKHSDate((string)record.dob, dateFormat);
                        if (date != DateTime.MinValue) { person.DOB = date; }
                    }

                    // The contact is one field: the name on the first line, the address after it.
                    if (HelperMethods.HasProperty(record, "emgcontact1") && !string.IsNullOrWhiteSpace(record.emgcontact1))
                    {
                        // Splitting into at most two parts on CR or LF turns "A\r\nB" into "A" and
                        // "\nB", which is why the address is trimmed again; the outer quotes are
                        // stripped first.
                        string[] infoSplit = ((string)record.emgcontact1).Trim().Trim('\"').Split(new char[] { '\n', '\r' }, 2);
                        emergencyContacts.Add(new EmergencyContact
                        {
                            ID = jWSchedulerDataObject.EmergencyContactsNextID() + emergencyContacts.Count,
                            PersonID = person.PersonID,
                            Order = 1,
                            Name = infoSplit.FirstOrDefault(),
                            Address = infoSplit.Length > 1 ? infoSplit.Last().Trim() : ""
                        });
                    }

                    // The person is added after its contact, which already holds the offset
                    // PersonID.
                    persons.Add(person);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop; persons and contacts added before it are still
                // returned.
                result += "DataImporterKHS - ImportPersons()" + Environment.NewLine + ex.ToString();
            }

            return (result, persons, emergencyContacts, families);
        }

        /// <summary>
        /// KHS writes its flags as "1" or "TRUE".
        /// </summary>
        private static bool IsKHSTrue(string value)
        {
            // " true " trims and upper-cases to "TRUE" and passes; "0", "", "Yes" and null give
            // false.
            return value != null && (value.Trim() == "1" || value.Trim().ToUpper() == "TRUE");
        }
        #endregion

        #region Import - Life and Ministry Assignments - KHS (private)
        /// <summary>
        /// Reads the week date and the one-person parts of each week (chairman, prayers, gems,
        /// Bible reading and the congregation Bible study). Each column holds a names.csv ID.
        /// </summary>
        private static (string, List<CLMAssignment>, List<CongregationEvent>) ImportCLMAssignments(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat = "")
        {
            string result = "";
            List<CLMAssignment> assignments = new List<CLMAssignment>();
            List<CongregationEvent> events = new List<CongregationEvent>();
            // The loop walks this table in order, so within a week the chairman gets the lowest
            // new ID and the CBS reader the highest.
            var parts = new (string column, PartTypes partType)[]
            {
                ("chairman", PartTypes.Chairman), ("prayer1", PartTypes.OpeningPrayer), ("prayer2", PartTypes.ClosingPrayer),
                ("gems", PartTypes.Gems), ("br1", PartTypes.BibleReading), ("cbs_conductor", PartTypes.CBS), ("cbs_reader", PartTypes.CBSReader)
            };

            try
            {
                var records = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));
                // Read once and then counted up locally, so IDs run on without gaps: if this
                // returns 100, a week's chairman gets 100 and its first prayer 101.
                int nextID = jWSchedulerDataObject.CLMAssignmentNextID();

                foreach (dynamic record in records)
                {
                    DateTime weekDate = DateTime.MinValue;
                    // The date must be eight digits with no separators; text with dashes or
                    // slashes fails and leaves MinValue.
                    if (HelperMethods.HasProperty(record, "date")) { _ = DateTime.TryParseExact(((string)record.date).Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate); }
                    if (weekDate == DateTime.MinValue)
                    {
                        result += " - Warning. Could not read the date of a week." + Environment.NewLine;
                        continue;
                    }

                    foreach (var (column, partType) in parts)
                    {
                        int personID = 0;
                        // The column name is held in a variable, so the value is read through the
                        // dictionary view; a null cell yields null, TryParse fails, and personID
                        // stays 0.
                        if (HelperMethods.HasProperty(record, column)) { _ = int.TryParse(((IDictionary<string, object>)record)[column]?.ToString(), out personID); }
                        // A blank, zero or negative cell means the part is unassigned and is
                        // skipped without a warning.
                        if (personID > 0)
                        {
                            assignments.Add(new CLMAssignment
                            {
                                ID = nextID++,
                                Date = weekDate,
                                PartType = partType,
                                PersonID = personID + HelperMethods.PersonIDOffset_300000_Persons
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result += "DataImporterKHS - ImportCLMAssignments()" + Environment.NewLine + ex.ToString();
            }

            return (result, assignments, events);
        }
        #endregion

        #region Import - Meeting Attendance - KHS (private)
        /// <summary>
        /// One row per month and meeting: TMS "1" marks the midweek meeting, anything else the
        /// weekend meeting; WEEK1 to WEEK5 hold the counts. Both rows of a month go into one
        /// record.
        /// </summary>
        private static (string, List<MeetingAttendanceRecord>) ImportMeetingAttendance(JWSchedulerDataObject jWSchedulerDataObject, string fileName)
        {
            string result = "";
            List<MeetingAttendanceRecord> meetingAttendanceRecords = new List<MeetingAttendanceRecord>();

            try
            {
                var records = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));

                foreach (dynamic record in records)
                {
                    DateTime month = DateTime.MinValue;
                    // Six digits, year then month, parse to the first day of that month; anything
                    // else leaves MinValue.
                    if (HelperMethods.HasProperty(record, "yearmonth")) { _ = DateTime.TryParseExact(((string)record.yearmonth).Trim(), "yyyyMM", CultureInfo.InvariantCulture, DateTimeStyles.None, out month); }
                    if (month == DateTime.MinValue)
                    {
                        result += " - Warning. Could not read the month of a meeting attendance record." + Environment.NewLine;
                        continue;
                    }

                    // Reusing the month's existing record is what merges the midweek and weekend
                    // rows; the search is linear over the records collected so far.
                    MeetingAttendanceRecord thisRecord = meetingAttendanceRecords.FirstOrDefault(x => x.Date == month);
                    if (thisRecord == null)
                    {
                        thisRecord = new MeetingAttendanceRecord { Date = month };
                        meetingAttendanceRecords.Add(thisRecord);
                    }

                    // A missing tms column or any non-true value puts the row on the weekend side.
                    bool midweek = HelperMethods.HasProperty(record, "tms") && IsKHSTrue(record.tms);
                    int?[] weeks = new int?[5];
                    for (int i = 0; i < 5; i++)
                    {
                        string column = "week" + (i + 1);
                        // A blank or non-numeric cell leaves that week null rather than 0.
                        string text = HelperMethods.HasProperty(record, column) ? ((IDictionary<string, object>)record)[column]?.ToString() : null;
                        if (int.TryParse(text, out int count))
                        {
                            weeks[i] = count;
                        }
                    }

                    // A second row of the same kind for the same month overwrites the first row's
                    // five counts, nulls included.
                    if (midweek)
                    {
                        thisRecord.Week1Midweek = weeks[0]; thisRecord.Week2Midweek = weeks[1]; thisRecord.Week3Midweek = weeks[2]; thisRecord.Week4Midweek = weeks[3]; thisRecord.Week5Midweek = weeks[4];
                    }
                    else
                    {
                        thisRecord.Week1Weekend = weeks[0]; thisRecord.Week2Weekend = weeks[1]; thisRecord.Week3Weekend = weeks[2]; thisRecord.Week4Weekend = weeks[3]; thisRecord.Week5Weekend = weeks[4];
                    }
                }
            }
            catch (Exception ex)
            {
                // Months already merged before the exception are still returned.
                result += "DataImporterKHS - ImportMeetingAttendance()" + Environment.NewLine + ex.ToString();
            }

            return (result, meetingAttendanceRecords);
        }
        #endregion
    }
}
