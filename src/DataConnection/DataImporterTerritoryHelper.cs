/*
 * Imports territories from a GeoJSON-style JSON file. Each entry in features becomes a Territory
 * with a number, a type, notes and map coordinates. It is added to the shared data object unless
 * one with the same number and type already exists. Territory types are matched by code and
 * created when absent, so later features with that code reuse the new type. All outcomes and
 * errors go into the returned text log rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using Newtonsoft.Json;

namespace JW_Scheduler.DataConnection
{
    internal static class DataImporterTerritoryHelper
    {
        /// <summary>
        /// Reads the whole file and walks it as dynamic Newtonsoft tokens. One try surrounds the
        /// loop, so an exception in any feature stops the import there; territories and types added
        /// before it stay in the data object.
        /// </summary>
        public static String ImportTerritoriesFromTerritoryHelper(String filename, JWSchedulerDataObject JWSchedulerDataObject)
        {
            string log = DateTime.Now.ToString("yyyy-MM-dd") + " Import Territories from Territory Helper Log " + ProgramConstants.PROGRAM_VERSION + " " + ProgramConstants.BUILD_VERSION.ToString() + Environment.NewLine;

            List<Territory> importedTerritories = new List<Territory> { };

            try
            {
                String rawJson = System.IO.File.ReadAllText(filename);
                dynamic data = JsonConvert.DeserializeObject(rawJson);
                foreach (var feature in data["features"])
                {
                    Territory territory = new Territory { ID = JWSchedulerDataObject.TerritoriesNextID() };

                    //Territory Number
                    int number;
                    // A missing or non-numeric TerritoryNumber leaves number at 0, so all such
                    // features import as number 0.
                    int.TryParse((string)feature["properties"]["TerritoryNumber"], out number);
                    territory.Number = number;

                    // Territory Type
                    string territoryTypeCode = (string)feature["properties"]["TerritoryType"];
                    // Both sides are trimmed and upper-cased, so codes written as " a" and "A"
                    // match the same type.
                    TerritoryType territoryType = JWSchedulerDataObject.TerritoryTypes.FirstOrDefault(x => x.Code.Trim().ToUpper() == territoryTypeCode.Trim().ToUpper());

                    if (territoryType != null)
                    {
                        territory.TypeID = territoryType.ID;
                    }
                    else
                    {
                        log = log + " + Creating new Territory Type: " + territoryTypeCode + Environment.NewLine;
                        
                        TerritoryType tt = new TerritoryType { ID = JWSchedulerDataObject.TerritoryTypesNextID(), Code = territoryTypeCode };
                        // The new type is stored at once, so a later feature with the same code
                        // finds it through the lookup above instead of creating a second type.
                        JWSchedulerDataObject.AddUpdateTerritoryType(tt);

                        territory.TypeID = tt.ID;
                    }

                    //Territory Description
                    string Description = (string)feature["properties"]["description"];
                    string Notes = (string)feature["properties"]["TerritoryNotes"];

                    // Description is appended to the notes on a new line: notes Gate and
                    // description North give Gate, newline, North. Null notes concatenate as
                    // empty, so the text then starts with the newline.
                    if (!string.IsNullOrWhiteSpace(Description))
                    {
                        Notes = Notes + Environment.NewLine + Description;
                    }
                    territory.CustomNotes1 = Notes ?? "";
                    
                    // Coordinates
                    string type = (string)feature["geometry"]["type"];
                    // Polygon coordinates are a list of rings, each a list of positions, and all
                    // rings are flattened into one list in file order. X takes the first value of
                    // each position and Y the second, which GeoJSON orders as longitude then
                    // latitude. Geometry types other than Polygon and Point add no coordinates.
                    if (type == "Polygon")
                    {                                            
                        foreach (var coordinates in feature["geometry"]["coordinates"])
                        {
                            foreach (var coordinate in coordinates)
                            {
                                territory.MapCoordinates.Add(new Coordinates {X = (double)coordinate[0], Y = (double)coordinate[1]});
                            }
                        }
                    }
                    else if (type == "Point")
                    {
                        var coordinate = feature["geometry"]["coordinates"];
                        territory.MapCoordinates.Add(new Coordinates { X = (double)coordinate[0], Y = (double)coordinate[1] });
                    }

                    // A duplicate is judged by the number together with the type ID only; notes
                    // and coordinates of an existing territory are not updated.
                    if (!JWSchedulerDataObject.Territories.Any(x => x.Number == territory.Number && x.TypeID == territory.TypeID))
                    {
                        log = log + " + Importing New Territory: " + territoryTypeCode + "-" + territory.Number + Environment.NewLine;
                        JWSchedulerDataObject.AddUpdateTerritory(territory);
                    }
                    else
                    {
                        log = log + " - Territory already exists: " + territoryTypeCode + "-" + territory.Number + Environment.NewLine;
                    }
                }
            }
            catch (IOException)
            {
                // Any IOException, such as the file being locked by another program, gets this
                // fixed message instead of the exception text.
                log = log + Environment.NewLine + @"DataImporterTerritoryHelper - Import Territories From Territory Helper - IOERROR" + Environment.NewLine + @"Territory Helper File already open. Please close before Importing.";
            }
            catch (Exception ex) {
                log = log + @"DataImporterTerritoryHelper - ImportTerritoriesFromTerritoryHelper()" + Environment.NewLine + ex.ToString();
            }

            return log;
        }

        private class FeatureCollection
        {
            public properties properties { get; set; }
        }

        private class features
        {
            public properties properties { get; set; }
        }

        private class properties
        {
            public string name { get; set; }
        }
    }
}
