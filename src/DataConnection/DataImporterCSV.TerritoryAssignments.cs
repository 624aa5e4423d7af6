using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using Newtonsoft.Json;

namespace JW_Scheduler.DataConnection
{
    static partial class DataImporterCSV
    {
        /// <summary>
        /// Imports one assignment per spreadsheet row and returns a log of each row's outcome. Rows
        /// that can't be used are logged and skipped; one exception stops the loop and keeps the
        /// log so far.
        /// </summary>
        public static string ImportTerritoryAssignmentsFromCSV(string fileName, JWSchedulerDataObject jWSchedulerDataObject)
        {
            string output = "";
            try
            {
                List<dynamic> records = HelperMethods.GetCSVRecords(fileName, false);
                int counter = 1;
                foreach (var record in records)
                {
                    int number;
                    DateTime dateAssigned, dateCompleted;
                    bool campaign;
                    string publisherName;
                    int publisherId;

                    output += " - Importing Record " + counter + ": " + Environment.NewLine;
                    counter++;
                    Console.WriteLine("record: " + JsonConvert.SerializeObject(record));

                    number = 0;
                    if(HelperMethods.HasProperty(record, "number"))
                    {
                        // An absent or unparsable number stays 0, which only matches a territory
                        // numbered 0.
                        int.TryParse(record.number, out number);
                    }
                    
                    dateAssigned = new DateTime();
                    dateCompleted = new DateTime();
                    if(HelperMethods.HasProperty(record, "datecheckedout"))
                    {
                        // A failed TryParseExact still sets the out value to DateTime.MinValue,
                        // which equals new DateTime(), so an unparsable date counts as missing.
                        DateTime.TryParseExact(record.datecheckedout, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateAssigned);
                    }
                    // Read after datecheckedout, so when a row has both columns a parsable
                    // dateassigned wins. The same order holds for datecompleted over
                    // datecheckedin.
                    if (HelperMethods.HasProperty(record, "dateassigned"))
                    {
                        DateTime.TryParseExact(record.dateassigned, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateAssigned);
                    }

                    if (HelperMethods.HasProperty(record, "datecheckedin"))
                    {
                        DateTime.TryParseExact(record.datecheckedin, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateCompleted);
                    }
                    if (HelperMethods.HasProperty(record, "datecompleted"))
                    {
                        DateTime.TryParseExact(record.datecompleted, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateCompleted);
                    }

                    campaign = false;
                    publisherName = "";
                    if (HelperMethods.HasProperty(record, "campaign") && (record.campaign.ToLower() == "t" || record.campaign.ToLower() == "true"))
                    {
                        campaign = true;
                    }
                    publisherId = 0;
                    if(HelperMethods.HasProperty(record, "publisher"))
                    {
                        publisherName = (string)record.publisher;
                    }

                    if (dateAssigned == new DateTime() && dateCompleted == new DateTime())
                    {
                        output += "    dateAssigned and dateCompleted both missing. Cannot import." + Environment.NewLine;
                        continue;
                    }


                    Territory territory = jWSchedulerDataObject.Territories.FirstOrDefault(x => x.Number == number);
                    // The duplicate check compares territory and dates, not publisher. A row
                    // with the same dates as an assignment on a different territory is
                    // imported.
                    TerritoryAssignment territoryAssignment = jWSchedulerDataObject.TerritoryAssignments.FirstOrDefault(x => territory != null && x.TerritoryID == territory.ID && x.DateAssigned == dateAssigned && x.DateCompleted == dateCompleted);
                    if (territory == null)
                    {
                        output += " Territory does not exist. Not importing. (Number: " + number + ")" + Environment.NewLine;
                        continue;
                    }
                    if (territoryAssignment != null)
                    {
                        output += " Territory Assignment already exists. Not importing." + Environment.NewLine;
                        continue;
                    }

                    // Publishers match by exact DisplayName. With no match, or a blank name,
                    // PublisherID stays 0.
                    var person = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.DisplayName == publisherName);
                    if (person != null)
                        publisherId = person.PersonID;

                    TerritoryAssignment ta = new TerritoryAssignment
                    {
                        ID = jWSchedulerDataObject.TerritoryAssignmentsNextID(),
                        TerritoryID = territory.ID,
                        PublisherID = publisherId,
                        Campaign = campaign
                    };


                    // Default dates are left unset, so a missing date stays unset on the
                    // assignment instead of becoming year 1.
                    if(dateAssigned != new DateTime())
                    {
                        ta.DateAssigned = dateAssigned;
                    }
                    if (dateCompleted != new DateTime())
                    {
                        ta.DateCompleted = dateCompleted;
                    }

                    // The territory records only its newest event. Example: territory assigned
                    // 20230105, row completed 20230210, so the territory becomes completed and
                    // PublisherID 0. An older row changes nothing.
                    if (dateCompleted > territory.DateCompleted.GetValueOrDefault() && dateCompleted > territory.DateAssigned.GetValueOrDefault())
                    {
                        territory.DateCompleted = dateCompleted;
                        territory.PublisherID = 0;
                    }
                    else if (dateAssigned > territory.DateAssigned.GetValueOrDefault() && dateAssigned > territory.DateCompleted.GetValueOrDefault())
                    {
                        territory.DateAssigned = dateAssigned;
                        territory.PublisherID = publisherId;
                    }

                    // Called with false; what that flag controls is decided in
                    // AddUpdateTerritoryAssignment.
                    jWSchedulerDataObject.AddUpdateTerritoryAssignment(ta, false);

                    output += "    New Territory Assignment Imported! (Number: " + territory.Number + ")" + Environment.NewLine;
                }
            }
            catch (IOException)
            {
                output += Environment.NewLine + "DataImporterCSV - Import Territory Assignments - IOERROR" + Environment.NewLine + "CSV File already open. Please close before Importing.";
            }
            catch (Exception ex)
            {
                output += Environment.NewLine + "DataImporterCSV - Import Territory Assignments - ERROR" + Environment.NewLine + ex.ToString();
            }

            return output;
        }

    }
}
