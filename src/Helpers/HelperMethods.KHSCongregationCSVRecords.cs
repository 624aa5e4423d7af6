/*
 * Turns dynamic CSV rows, whose column headers vary in case and suffix, into rows with a fixed set
 * of lowercase property names. Each input row yields exactly one output row, in the same order, so
 * results line up index by index with the input.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;
using FontAwesome6;
using LiveCharts;
using System.Diagnostics.Tracing;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using String = System.String;
using System.Windows.Shell;
using Microsoft.WindowsAPICodePack.Dialogs;
using CsvHelper;
using CsvHelper.Configuration;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using QRCoder;
using System.IO.Compression;
using MicroMvvm;
using System.Runtime.CompilerServices;
using System.Dynamic;
namespace JW_Scheduler.Helpers
{
    public static partial class HelperMethods
    {
        /// <summary>
        /// Each record must enumerate as string-keyed pairs, as an ExpandoObject does; an empty
        /// list gives an empty list.
        /// </summary>
        public static List<dynamic> Clean_KHS_CONGREGATION_CSV_Records(List<dynamic> records)
        {
            var cleaned_records = new List<dynamic>();

            foreach (var record in records)
            {
                dynamic csv_record_expando = new ExpandoObject();

                // Headers match by prefix after upper-casing, so "Hours_Total" and "hours" both
                // become hours; unmatched headers are dropped, and a later header sharing a prefix
                // overwrites an earlier one.
                foreach (KeyValuePair<string, object> each in record)
                {
                    if (each.Key.ToUpper().StartsWith("NAMES_ID")) { csv_record_expando.names_id = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("YEARMONTH")) { csv_record_expando.yearmonth = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("HOURS")) { csv_record_expando.hours = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("RVS")) { csv_record_expando.rvs = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("STUDIES")) { csv_record_expando.studies = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("REMARKS")) { csv_record_expando.remarks = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("PAR")) { csv_record_expando.par = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("PLACEMENTS")) { csv_record_expando.placements = each.Value; }
                    else if (each.Key.ToUpper().StartsWith("VIDEOS")) { csv_record_expando.videos = each.Value; }

                }

                // Properties for absent columns are never created, so reading one later through
                // dynamic throws instead of returning null.
                cleaned_records.Add(csv_record_expando);
            }

            return cleaned_records;
        }


    }
}
