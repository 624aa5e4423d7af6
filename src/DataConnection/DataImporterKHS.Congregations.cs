/*
 * Turns the rows of a congregations CSV into public speaker congregation records and circuits, and
 * fills in the local congregation from the row flagged as local. Each row's optional columns are
 * read one at a time. Rows that name the same circuit share one circuit. Each row then either
 * updates jWSchedulerDataObject.Congregation or becomes a new list entry. The lists and any error
 * text go back to the caller instead of into the data object.
 */
using CsvHelper;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// Returns whatever was built before a failure, and an empty infoMessage means the whole
        /// file was read. With isPublicSpeakerImport, the records skip the KHS cleaning step and no
        /// row can update the local congregation.
        /// </summary>
        private static (string infoMessage, List<PublicSpeakerCongregation> publicCongregations, List<Circuit> circuits) ImportCongregations(JWSchedulerDataObject jWSchedulerDataObject, string fileName, bool isPublicSpeakerImport = false)
        {
            string infoMessage = "";
            var publicCongregations = new List<PublicSpeakerCongregation>();
            var circuits = new List<Circuit>();

            try
            {
                List<dynamic> list;

                if (!isPublicSpeakerImport)
                {
                    list = HelperMethods.GetCSVRecords(fileName, true);
                    list = HelperMethods.Clean_KHS_CSV_Records(list);
                }
                else
                {
                    list = HelperMethods.GetCSVRecords(fileName);
                }


                foreach (dynamic d in list)
                {
                    int id = 0;

                    // A missing or unparsable id stays 0. Such a row is then dropped unless it is
                    // the local congregation.
                    if (HelperMethods.HasProperty(d, "id"))    //Not in Public_Congregations.csv
                        int.TryParse(d.id, out id);


                    string congregationName = "";

                    if (HelperMethods.HasProperty(d, "congregation"))
                        congregationName = d.congregation;


                    string congregationAddress = "";

                    if (HelperMethods.HasProperty(d, "address"))
                        congregationAddress = d.address;


                    string circuitName = "";

                    if (HelperMethods.HasProperty(d, "circuit"))
                        circuitName = d.circuit;


                    Circuit circuit = null;
                    if (!string.IsNullOrWhiteSpace(circuitName))
                    {
                        // Circuits match by exact name, and only against those made in this call,
                        // so rows naming the same circuit share one ID drawn once from
                        // CircuitNextID.
                        circuit = circuits.FirstOrDefault(x => x.Name == circuitName);
                        if (circuit == null)
                        {
                            circuit = new Circuit()
                            {
                                ID = jWSchedulerDataObject.CircuitNextID(),
                                Name = circuitName
                            };

                            circuits.Add(circuit);
                        }
                    }


                    //Our congregation record (can't use the key on a dynamic object).
                    dynamic isLocalCongregation = !isPublicSpeakerImport && HelperMethods.HasProperty(d, "localcongregation");   //Public_Congregations.csv will use this.


                    // Only the exact text TRUE counts. The local row overwrites the name and
                    // address, and a later TRUE row would overwrite them again.
                    if (isLocalCongregation && d.localcongregation == "TRUE")    
                    {
                        jWSchedulerDataObject.Congregation.Name = congregationName;
                        jWSchedulerDataObject.Congregation.KingdomHallAddress = congregationAddress;

                        if (circuit != null)
                            jWSchedulerDataObject.Congregation.CircuitID = circuit.ID;

                    }
                    else if (id != 0)
                    {
                        //Public Speaker Congregations Records
                        var publicCongregation = new PublicSpeakerCongregation()
                        {
                            ID = (id + HelperMethods.PersonIDOffset_200000_PublicSpeakers).ToString(),   //Won't cause collisions.
                            Name = congregationName,
                            KingdomHallAddress = congregationAddress,
                        };

                        if (circuit != null)
                            publicCongregation.CircuitID = circuit.ID;


                        if (HelperMethods.HasProperty(d, "coordinator"))
                            publicCongregation.PTCName = d.coordinator;


                        if (HelperMethods.HasProperty(d, "ecellphone"))
                            publicCongregation.PTCPhone = d.ecellphone;


                        // The ecellphone value wins, and ephone is used only when that left
                        // PTCPhone unset or blank.
                        isLocalCongregation = HelperMethods.HasProperty(d, "ephone");
                        if (isLocalCongregation && string.IsNullOrWhiteSpace(publicCongregation.PTCPhone))
                            publicCongregation.PTCPhone = d.ephone;


                        if (HelperMethods.HasProperty(d, "email"))
                            publicCongregation.PTCEmail = d.email;


                        if (HelperMethods.HasProperty(d, "po"))
                            publicCongregation.COBEName = d.po;


                        // In a public speaker import the local branch above never runs, so a TRUE
                        // flag here is what marks the local congregation inside the returned list.
                        isLocalCongregation = HelperMethods.HasProperty(d, "localcongregation") && d.localcongregation == "TRUE";     //Is my local congregation (not their home congregation)
                        if (isLocalCongregation)
                            publicCongregation.IsLocalCongregation = true;


                        publicCongregation.CircuitName = circuitName;
                        publicCongregations.Add(publicCongregation);

                    }

                }

            }
            catch (IOException ioex)
            {
                // An IOException gets the UI's already-open text, since a CSV held open elsewhere
                // can raise it. Rows read before the failure stay in the returned lists.
                infoMessage += "ImportCongregations() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ioex.ToString();
            }
            catch (Exception ex)
            {
                infoMessage += "ImportCongregations() Error: " + ex.ToString();
            }

            return (infoMessage, publicCongregations, circuits);
        }
    }
}
