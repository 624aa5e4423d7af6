/*
 * Builds a list of dynamic objects, one per territory assigned to the given publisher, with short
 * field names, for storing in Firestore. Each object combines the territory's own data with
 * lookups into territory types and areas and with the congregation's shared notes and time zone.
 * Any exception is logged and makes the whole result null rather than a partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JW_Scheduler.Models;
using MicroMvvm;
using System.Windows;
using Google.Cloud.Firestore;
using System.Dynamic;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        #region Methods
        private List<ExpandoObject> CreateTerritoriesObject(int personID)
        {
            try
            {
                List<ExpandoObject> territoriesObject = new List<ExpandoObject>();

                // ToList takes a snapshot of the territories whose PublisherID matches, so the
                // loop walks a fixed list.
                foreach (var territory in JWSchedulerDataObject.Territories.Where(t => t.PublisherID == personID).ToList())
                {
                    dynamic ex = new ExpandoObject();
                    ex.ID = territory.ID;

                    string territoryNumber = "";
                    // The displayed number gets the type's code as a prefix when one exists, e.g.
                    // code "B" and number 12 give "B-12"; with no type or a blank code it is just
                    // "12".
                    TerritoryType territoryType = JWSchedulerDataObject.TerritoryTypes.FirstOrDefault(tt => tt.ID == territory.TypeID);
                    if (territoryType != null && !string.IsNullOrWhiteSpace(territoryType.Code))
                    {
                        territoryNumber = territoryType.Code + "-" + territory.Number;
                    }
                    else
                    {
                        territoryNumber = territory.Number.ToString();
                    }
                    ex.name = territoryNumber; ;

                    // Area name is only set when AreaID matches a known area, so the field may
                    // be absent.
                    TerritoryArea ta = JWSchedulerDataObject.TerritoryAreas.FirstOrDefault(tt => tt.ID == territory.AreaID);

                    if (ta != null)
                    {
                        ex.a = ta.Name;
                    }

                    // Keeps the assigned calendar day but uses the current clock time, reads that
                    // as the congregation's time zone, then converts it to UTC. A territory
                    // without DateAssigned makes Value throw, which ends the whole call with null.
                    Timestamp firestoreDate = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(new DateTime(territory.DateAssigned.Value.Year, territory.DateAssigned.Value.Month, territory.DateAssigned.Value.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTimeKind.Unspecified), JWSchedulerDataObject.Congregation.TimeZone));
                    ex.dCO = firestoreDate;

                    //Add notes if there is any to be included with the congregation level notes if shared.
                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CustomTerritoryNotes1))
                    {
                        // Optional note fields are only added when non-blank, so readers must
                        // allow them to be missing.
                        ex.cN1T = JWSchedulerDataObject.Congregation.CustomTerritoryNotes1;
                    }

                    //Add notes if there is any to be included with the congregation level notes if shared.
                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CustomTerritoryNotes2))
                    {
                        ex.cN2T = JWSchedulerDataObject.Congregation.CustomTerritoryNotes2;
                    }

                    //Add over ride notes if there is any to be included.
                    if (!string.IsNullOrWhiteSpace(territory.CustomNotes1))
                    {
                        ex.cN1 = territory.CustomNotes1;
                    }

                    //Add over ride notes if there is any to be included.
                    if (!string.IsNullOrWhiteSpace(territory.CustomNotes2))
                    {
                        ex.cN2 = territory.CustomNotes2;
                    }

                    // Unlike the notes, the map fields are always present, set to empty strings
                    // when there is no download URL.
                    if (!string.IsNullOrWhiteSpace(territory.MapDownloadURL))
                    {
                        ex.mDURL = territory.MapDownloadURL;
                        ex.mFN = territory.MapFileName;
                    }
                    else
                    {
                        ex.mDURL = "";
                        ex.mFN = "";
                    }

                    string tempLink = "";
                    if (territory.Link.Length > 4)
                    {
                        tempLink = territory.Link.Substring(0, 4) != "http" ? "http://" + territory.Link : territory.Link;
                    }
                    else if (territory.Link.Length > 0)
                    {
                        tempLink = "http://" + territory.Link;
                    }

                    ex.tL = tempLink;

                    territoriesObject.Add(ex);
                }

                return territoriesObject;
            }
            catch (Exception er)
            {
                // The caller gets null, not an empty list, and must tell failure apart from having
                // no territories.
                LogWriter.WriteLog("Error AppConnector() - CreateTerritoriesObject: " + er.ToString());
                return null;
            }
        }
        #endregion
    }
}
