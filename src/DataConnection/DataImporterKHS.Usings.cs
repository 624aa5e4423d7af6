using System.Security.Cryptography;
using System.Windows;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
    }
}
