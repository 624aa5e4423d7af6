/*
 * Picks a text colour by comparing two numbers after rounding both to one decimal place.
 */
using CsvHelper;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;
using System;

namespace JW_Scheduler.ReportPrinters.CircuitOverseer {
    internal partial class CircuitOverseerReportPrinter {
        private System.Drawing.Color GetTextColour(double first, double second) {
            // Rounding makes 4.04 and 3.96 both 4.0, which gives Black; 4.1 against 4.0 gives
            // DarkGreen, and any first value that rounds lower gives Red.
            return Math.Round(first, 1) == Math.Round(second, 1) ?
                System.Drawing.Color.Black :
                Math.Round(first, 1) > Math.Round(second, 1) ? System.Drawing.Color.DarkGreen : System.Drawing.Color.Red;
        }
    }
}
