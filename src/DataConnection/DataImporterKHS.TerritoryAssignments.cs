/*
 * Turns a KHS territory CSV export into territories and their assignment history. Rows are read in
 * file order; each row with a positive territory number finds or creates one Territory in the
 * local list, so a number that repeats reuses the same object. The row's date_out and date_in
 * values update that territory's current state and add one TerritoryAssignment. A publisher is
 * matched by name against the persons already loaded. Warnings and errors build up in one status
 * string, which is returned with both lists, even after a caught exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using CsvHelper;
using CsvHelper.Configuration.Attributes;
using CsvHelper.Configuration;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;

using ImageResizer;
using QRCoder;
using System.Diagnostics.Eventing.Reader;
using System.Security.RightsManagement;
using System.Windows.Controls;
using System.Windows;

using Google.Apis.Gmail.v1.Data;


using Google.Apis.Gmail.v1;
using Google.Apis.Util.Store;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using MimeKit;
using System.Net.WebSockets;


namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// dateFormat is passed unchanged to GetKHSDate for both date columns.
        /// </summary>
        private static (string, List<Territory>, List<TerritoryAssignment>) ImportTerritoryAssignmentRecords(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat = "")
        {
            string status = "";

            List<Territory> recordsTerritories = new List<Territory>();
            List<TerritoryAssignment> recordsTA = new List<TerritoryAssignment>();

            try
            {
                var records = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));

                foreach (dynamic record in records)
                {
                    Int32 territoryNumber = 0;

                    if (HelperMethods.HasProperty(record, "territory"))
                    {
                        // If the value is not a number, territoryNumber stays 0 and the row is
                        // skipped below.
                        Int32.TryParse(record.territory, out territoryNumber);
                    }

                    // Rows without a positive number are dropped and add nothing to the status
                    // text.
                    if (territoryNumber > 0)
                    {
                        status += "   - Importing Territory: " + territoryNumber.ToString() + Environment.NewLine;

                        Person publisher = null;
                        if (HelperMethods.HasProperty(record, "publisher"))
                        {                          
                            // Names are compared trimmed and in upper case as "FIRST LAST". For
                            // example, " first " with "Last" matches a publisher value of "FIRST
                            // LAST". If several persons match, the first one in the list wins.
                            publisher = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.FirstName.Trim().ToUpper() + " " + x.LastName.Trim().ToUpper() == record.publisher.Trim().ToUpper());

                            if (publisher == null)
                            {
                                status += "      - Warning. Could not find existing person: " + record.publisher + ". Please check this persons exists." + Environment.NewLine;
                            }
                        }

                        //does this territory exist
                        Territory territory = recordsTerritories.FirstOrDefault(x => x.Number == territoryNumber);


                        // New territories take IDs from TerritoriesNextID only the first time
                        // their number appears in this file.
                        if (territory == null)
                        {
                            //new record - add it!
                            territory = new Territory
                            {
                                ID = jWSchedulerDataObject.TerritoriesNextID(),
                                Number = territoryNumber,
                            };
                            recordsTerritories.Add(territory); 
                            
                        }

                        string dateStatus;

                        // A default DateTime equals DateTime.MinValue and serves as the "no date"
                        // marker. This makes the checks against new DateTime() and against
                        // MinValue further down equivalent.
                        DateTime dateOut = new DateTime();
                        DateTime dateIn = new DateTime();


                        if (HelperMethods.HasProperty(record, "date_out"))
                        {

                            string stringDateOut = record.date_out;
  
                            if (!string.IsNullOrWhiteSpace(stringDateOut))
                            {
                                (dateOut, dateStatus) = HelperMethods.GetKHSDate(stringDateOut, dateFormat);
                                // A failed parse is recognised by the default date, and dateStatus
                                // supplies the reason for the warning.
                                if (dateOut == new DateTime())
                                {
                                    status += "   - Warning. Could not import date Out for territory Name: " + territoryNumber.ToString() + Environment.NewLine +
                                               "             " + dateStatus + Environment.NewLine +
                                               "              dateOut String: " + stringDateOut + Environment.NewLine;
                                }
                            }
                        }

                        if (HelperMethods.HasProperty(record, "date_in"))
                        {
                            string stringDateIn = record.date_in;

                            if (!string.IsNullOrWhiteSpace(stringDateIn))
                            {
                                (dateIn, dateStatus) = HelperMethods.GetKHSDate(stringDateIn, dateFormat);
                                if (dateIn == new DateTime())
                                {
                                    status += "   - Warning. Could not import date In for territory Name: " + territoryNumber.ToString() + Environment.NewLine +
                                               "             " + dateStatus + Environment.NewLine +
                                               "              dateIn String: " + stringDateIn + Environment.NewLine;
                                }
                            }
                        }


                        //Territory is "checked out"
                        if (dateOut != new DateTime())
                        {
                            // Because rows are handled in file order, the last row with a
                            // check-out date sets the territory's assignment. Clearing
                            // DateCompleted marks the territory as out again.
                            territory.DateCompleted = null;
                            territory.DateAssigned = dateOut;

                            if (publisher != null)
    						{
    							territory.PublisherID = publisher.PersonID;
    						}
    						else
    						{
                                // -1 is stored when the publisher column is missing or no person
                                // matched the name.
                                territory.PublisherID = -1;
                            }

                        }

                        //Territory is "checked in"
                        if (dateIn != new DateTime())
                        {
                            // A check-in only completes the territory when it is later than the
                            // territory's current assigned date. PublisherID 0 then marks it as
                            // returned.
                            if (dateIn > territory.DateAssigned)
                            {
                                territory.DateCompleted = dateIn;
                                territory.PublisherID = 0;

                            }

                        }

                        // A row that has only one of the two dates still produces an assignment,
                        // and the date it lacks is left unset.
                        if (dateOut != DateTime.MinValue || dateIn != DateTime.MinValue)
                        {

                            // Each assignment gets a fresh ID from TerritoryAssignmentsNextID and
                            // refers to the territory by its ID, not by its number.
                            TerritoryAssignment ta = new TerritoryAssignment()
                            {
                                ID = jWSchedulerDataObject.TerritoryAssignmentsNextID(),

                                TerritoryID = territory.ID  //use the territory ID!!

                            };

                            if (dateOut != DateTime.MinValue)
                            {
                                ta.DateAssigned = dateOut;
                            }

                            if (dateIn != DateTime.MinValue)
                            {
                                ta.DateCompleted = dateIn;
                            }

                            if (publisher != null)
                            {
                                ta.PublisherID = publisher.PersonID;
                            }
                            else
                            {
                                ta.PublisherID = -1;
                            }

                            recordsTA.Add(ta);

                        }
                    }


                }
            }
            catch (IOException ex)
            {
                // An IOException is reported as the file being open elsewhere, and the rows read
                // before the failure are still returned.
                status += "ImportTerritoryAssignmentRecords() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ex.ToString();
            }
            catch (Exception ex)
            {
                status += "ImportTerritoryAssignmentRecords() Error: " + ex.ToString();
            }

            
            // The status string is empty when every row imported without a warning.
            return (status, recordsTerritories, recordsTA);

        }
    }
}
