using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Static importer for field service group data exported as CSV by KHS; builds new objects
    /// without touching existing collections.
    /// </summary>
    public static partial class DataImporterKHS
    {
        #region Import - Field Service Groups - KHS (private)

        /// <summary>
        /// This method imports KHS Field Service Groups into the FieldServiceGroups collection.
        /// </summary>
        /// <param name="fileName">Full path and filename of the file to be imported.</param>
        private static (string, System.Collections.Generic.List<FieldServiceGroup>, System.Collections.Generic.List<FieldServiceLocation>) ImportFieldServiceGroups(JWSchedulerDataObject jWSchedulerDataObject, string fileName)
        {
            // Empty result means success; callers should test this string before using the
            // returned lists.
            string result = "";
            System.Collections.Generic.List<FieldServiceGroup> fieldServiceGroups = new System.Collections.Generic.List<FieldServiceGroup>();
            System.Collections.Generic.List<FieldServiceLocation> locations = new System.Collections.Generic.List<FieldServiceLocation>();

            try
            {
                int fieldServiceGroupID;
                string fieldServiceGroup;
                string fieldServiceGroupAddress;
                // The whole file is read as dynamic records, so field access below is resolved at
                // run time and checked with HasProperty first.
                dynamic dynamicRecords = HelperMethods.GetCSVRecords(fileName, true);

                // Set properites to remove spaces and use lowercase, then 
                // remove title rows and rows with no field service group
                var cleanedRecords = HelperMethods.Clean_KHS_CSV_Records(dynamicRecords);

                // Get records from cleaned collection
                foreach (var rawRecord in cleanedRecords)
                {
                    // Reset fieldServiceGroup
                    fieldServiceGroupID = 0;
                    fieldServiceGroup = "";
                    fieldServiceGroupAddress = "";

                    // Verify that the field service group ID field is present.
                    if (HelperMethods.HasProperty(rawRecord, "id"))
                    {
                        // Try to parse field service group ID into integer.
                        int.TryParse(rawRecord.id, out fieldServiceGroupID);
                    }

                    // Verify that the field service groupfield is present.
                    if (HelperMethods.HasProperty(rawRecord, "fsgroup"))
                    {
                        // Get field service group
                        fieldServiceGroup = rawRecord.fsgroup;
                    }

                    // Verify that the field service group address field is present.
                    if (HelperMethods.HasProperty(rawRecord, "address"))
                    {
                        // Get field service group address
                        fieldServiceGroupAddress = rawRecord.address;
                    }

                    // Rows whose ID is missing, unparsable, zero or one are skipped, as are rows
                    // with a blank group name; a failed parse leaves the ID at 0.
                    if (fieldServiceGroupID > 1 && !string.IsNullOrWhiteSpace(fieldServiceGroup))
                    {
                        fieldServiceGroups.Add(new FieldServiceGroup
                        {
                            // Bump up the ID value by 40000 so that they don't conflict with
                            // the field service group IDs in the database.
                            ID = fieldServiceGroupID + 40_000,
                            Name = fieldServiceGroup
                        });

                        // Create new location objects if no matching address already exists
                        if (!string.IsNullOrWhiteSpace(fieldServiceGroupAddress) && !locations.Any(x => x.Address == fieldServiceGroupAddress))
                        {
                            // Locations are deduplicated by exact, case-sensitive address text, so
                            // the first group at an address names the location and later groups
                            // sharing it add none.
                            locations.Add(new FieldServiceLocation
                            {
                                ID = jWSchedulerDataObject.FieldServiceLocationsNextID(),
                                Name = fieldServiceGroup,
                                Address = fieldServiceGroupAddress
                            });
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // An IOException is reported with the "file already open" message first, since a
                // CSV held open by another program is the usual cause here.
                result += $"{nameof(ImportFieldServiceGroups)}() Error: {jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen}{Environment.NewLine}{Environment.NewLine}{ex.ToString()}";
            }
            catch (Exception ex)
            {
                result += $"{nameof(ImportFieldServiceGroups)}() Error: {ex.ToString()}";
            }

            // Lists filled before an exception are still returned, so a failed import can yield
            // partial data alongside the error text.
            return (result, fieldServiceGroups, locations);
        }

        #endregion

    }
}
