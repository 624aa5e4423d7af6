using System.Security.Cryptography;
using System.Windows;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.UI_Objects.Pages;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
    }
}
