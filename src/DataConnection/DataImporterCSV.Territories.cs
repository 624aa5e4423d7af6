using CsvHelper;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Dynamic;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    internal static partial class DataImporterCSV
    {
        #region Import Methods

        /// <summary>
        /// Import from a CSV file in standard PRILARIX Scheduler Territories Format
        /// </summary>
        public static string ImportTerritoriesFromCSV(string fileName, JWSchedulerDataObject JWSchedulerDataObject)
        {
            string status_text = "";
            try
            {
                var records = HelperMethods.GetCSVRecords(fileName, false);

                // Row numbers in the report start at 1 and count every row, including the ones
                // that are skipped.
                int recordID = 1;
                //Territories
                foreach (var record in records)
                {
                    status_text += " - Importing Record " + recordID + ": " + Environment.NewLine;
                    Console.WriteLine("record: " + Newtonsoft.Json.JsonConvert.SerializeObject(record));

                    // if number is present, use that for the Territory Number (1)
                    int Territory_Number = 0;
                    // When the column is missing or doesn't parse, TryParse leaves 0, so the row
                    // falls through to the "cannot import" branch. Zero and negative numbers are
                    // rejected the same way.
                    if (HelperMethods.HasProperty(record, "number")) int.TryParse(record.number, out Territory_Number);
                    if (Territory_Number > 0) //If we do not have a number, then there is no way to identify the Territory, and it really shouldn't be imported.
                    {
                        // if number is homologous with a Territory number already present in PRILARIX Scheduler, ignore this row and record that in the status text.
                        if (JWSchedulerDataObject.Territories.Any(x => x.Number == Territory_Number))
                        {
                            status_text += " Territory already exists. Not importing." + Environment.NewLine;
                        }
                        // check the Territory limits for the current program status
                        else if (JWSchedulerDataObject.ProgramStatus != ProgramStatusTypes.CongregationPremium && JWSchedulerDataObject.Territories.Count > 100)
                        {
                            status_text += " " + JWSchedulerDataObject.ProgramUI.FeatureExceeded100Territories + Environment.NewLine;
                        }
                        else if (JWSchedulerDataObject.Territories.Count > 1000)
                        {
                            status_text += " " + JWSchedulerDataObject.ProgramUI.FeatureExceeded1000Territories + Environment.NewLine;
                        }
                        else
                        {
                            // Territory is a new territory. so create a new Territory object
                            Territory Territory = new Territory()
                            {
                                ID = JWSchedulerDataObject.TerritoriesNextID(),
                                Number = Territory_Number,
                            };
                            // get territory Area
                            string area = "";
                            // Rows without an area column use an empty name. The first such row
                            // creates one empty-named area, and later rows match and reuse it.
                            if (HelperMethods.HasProperty(record, "area")) area = record.area;

                            // The name must match exactly, including case, so "North" and "north"
                            // become separate areas.
                            TerritoryArea TerritoryArea = JWSchedulerDataObject.TerritoryAreas.FirstOrDefault(x => x.Name == area);
                            if (TerritoryArea is not null) // if territory is in database, 
                            {
                                Territory.AreaID = TerritoryArea.ID; // set Area ID position for new Territory object.
                            }
                            else // if TerritoryArea is new, then we need to add it to the collection
                            {
                                // The ID is taken before the area is added, so the same value can
                                // be given to both the new area and the territory.
                                var nextArea = JWSchedulerDataObject.TerritoryAreasNextID(); // get next Area ID that will be used
                                JWSchedulerDataObject.AddUpdateTerritoryArea(new TerritoryArea() { ID = nextArea, Name = area }, false);
                                Territory.AreaID = nextArea;
                                status_text += "    Adding new Area: " + area + Environment.NewLine;
                            }

                            // update Territory link if a link is provided (for determining pins, etc.)
                            if (HelperMethods.HasProperty(record, "link")) Territory.Link = record.link;
                            //update Territory Notes (this is using CUSTOM NOTES 1 currently)
                            if (HelperMethods.HasProperty(record, "notes")) Territory.CustomNotes1 = record.notes;
                            JWSchedulerDataObject.AddUpdateTerritory(Territory, false);
                            status_text += "    New Territory Imported! (Number: " + Territory.Number + ")" + Environment.NewLine;
                        }
                    }
                    else
                    {
                        status_text += "    Name and Number both missing. Cannot import." + Environment.NewLine;
                    }
                    recordID++;
                }
                return status_text;
            }
            catch (System.IO.IOException)
            {
                // Rows imported before the failure stay in the data, and their status lines are
                // kept ahead of the error message.
                status_text += Environment.NewLine + "DataImporterCSV - Import Territories - IOERROR" + Environment.NewLine + "CSV File already open. Please close before Importing.";
                return status_text;
            }
            catch (Exception e)
            {
                // This catch-all also covers a row whose column holds an unexpected type, which
                // ends the whole import at that row.
                status_text += Environment.NewLine + "DataImporterCSV - Import Territories - ERROR" + Environment.NewLine + e.ToString();
                return status_text;
            }
        }
        #endregion
    }
}
