/*
 * Turns a KHS-style duty CSV into Duty records assigned to people, one for each filled column in
 * each dated row. ImportDuties reads and cleans the records, parses each row's date with
 * GetKHSDate, shifts it with GetNextWeekday, and then checks a fixed set of columns, each mapped
 * to its own DutyTypes value. Each person number has PersonIDOffset_300000_Persons added to form
 * UserID, and every created duty takes a fresh ID from DutyNextID on the shared data object.
 * Warnings and caught errors are collected into one message string that is returned with the
 * duties, so failures come back as text instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using static JW_Scheduler.Helpers.HelperMethods;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// Passes the optional dateFormat unchanged to GetKHSDate for every row.
        /// </summary>
        static (string message, List<Duty> duties) ImportDuties(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat = "")
        {
            // Only ever appended to; the warnings written in this method each end with
            // Environment.NewLine so that several of them read as separate lines.
            string message = "";
            // Created before the try so that duties built before an exception are still returned
            // with the error text.
            List<Duty> duties = new List<Duty>();
            try
            {
                // Get the CSV records.
                List<dynamic> records = Clean_KHS_CSV_Records(GetCSVRecords(fileName, true));

                // One-based counter used only in warning text; it counts entries of the cleaned
                // record list, not raw file lines.
                int rowNumber = 1;
                foreach (dynamic row in records)
                {
                    // MinValue marks a row with no usable date: it stays when the 'date' column is
                    // absent, and the check below treats a MinValue from GetKHSDate as a failed
                    // parse.
                    DateTime date = DateTime.MinValue;

                    // Import the Date if this row has one
                    if (HelperMethods.HasProperty(row, "date"))
                    {
                        string dateErr = "";
                        (date, dateErr) = GetKHSDate((string)row.date, dateFormat);

                        // The parse message is appended exactly as returned, so its wording and
                        // line ending come from GetKHSDate.
                        if (!string.IsNullOrWhiteSpace(dateErr))
                            message += dateErr;
                    }
                    else
                        message += " - Warning. Could not import record number: " + rowNumber.ToString() + ". No 'date' field found." + Environment.NewLine;

                    // Rows without a usable date add no duties at all, even if their person
                    // columns are filled.
                    if (date != DateTime.MinValue)
                    {
                        // Need to adjust the date from 'meeting Start Date' to 'Monday Date'. Go back six days, then take the next Monday.
                        date = HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday);

                        // Adjust each record based off CSV Import type. Skip if not a number or 0
                        if (HelperMethods.HasProperty(row, "attendant1"))
                        {
                            // TryParse leaves duty at 0 on failure, so a blank cell, a non-numeric
                            // cell and an explicit 0 are all skipped, while any other integer,
                            // negative included, becomes a duty. Example: a cell of 12 yields
                            // UserID 12 + PersonIDOffset_300000_Persons with type Duty1P1.
                            if (int.TryParse(row.attendant1, out int duty) && duty != 0)
                            {
                                // DutyNextID is called once for each added duty, so IDs are used
                                // only for filled cells and follow the column-check order within a
                                // row.
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty1P1,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        // attendant1 and attendant2 share the Duty1 prefix (P1, P2); attendant3
                        // and attendant4 move to Duty2P1 and Duty2P2.
                        if (HelperMethods.HasProperty(row, "attendant2"))
                        {
                            if (int.TryParse(row.attendant2, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty1P2,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "attendant3"))
                        {
                            if (int.TryParse(row.attendant3, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty2P1,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "attendant4"))
                        {
                            if (int.TryParse(row.attendant4, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty2P2,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        // sound, videoasst and stage each fill one type (Duty5P1, Duty6P1,
                        // Duty7P1); the numbering follows DutyTypes, not the order of the checks
                        // here.
                        if (HelperMethods.HasProperty(row, "sound"))
                        {
                            if (int.TryParse(row.sound, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty5P1,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "videoasst"))
                        {
                            if (int.TryParse(row.videoasst, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty6P1,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "stage"))
                        {
                            if (int.TryParse(row.stage, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty7P1,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        // The four mic columns map in order to Duty4P1 through Duty4P4 and are
                        // checked after stage, so their IDs come last within a row.
                        if (HelperMethods.HasProperty(row, "mic1"))
                        {
                            if (int.TryParse(row.mic1, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty4P1,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "mic2"))
                        {
                            if (int.TryParse(row.mic2, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty4P2,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "mic3"))
                        {
                            if (int.TryParse(row.mic3, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty4P3,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }

                        if (HelperMethods.HasProperty(row, "mic4"))
                        {
                            if (int.TryParse(row.mic4, out int duty) && duty != 0)
                            {
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = date,
                                    UserID = duty + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = DutyTypes.Duty4P4,
                                    AssignTo = DutyAssignedToTypes.Person
                                });
                            }
                        }
                    }
                    else
                    {
                        // A missing 'date' column was already warned about above, so this branch
                        // reports only a date that was present but did not parse, and it echoes
                        // the raw text.
                        if (HelperMethods.HasProperty(row, "date"))
                            message += " - Warning. Could not import record " + rowNumber.ToString() + ". Could not parse date using any known Date Format. Date String: " + row.date + Environment.NewLine;
                    }

                    // Incremented for every row, skipped or not, so the record numbers in later
                    // warnings stay aligned with the cleaned list.
                    rowNumber += 1;
                }
            }
            catch (System.IO.IOException ex)
            {
                // This catch has to stay ahead of the general one, because C# rejects a catch
                // clause placed after one for its base type. The localized CSVFileAlreadyOpen text
                // comes before the exception details.
                message += "ImportDuties() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ex.ToString();
            }
            catch (Exception ex)
            {
                // Any other failure stops the loop at the current row, and rows after it are not
                // read.
                message += "ImportDuties() Error: " + ex.ToString();
            }

            // Both parts are returned even on failure, so a non-empty message does not mean the
            // list is empty.
            return (message, duties);
        }
    }
}
