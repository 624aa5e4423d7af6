// Replacement for the Syncfusion packages (paid licence, not served here): a plain stand-in with
// the licence registration call and the tools namespace the program names. No licence is checked
// or granted here: RegisterLicense accepts the key and does nothing with it.
namespace Syncfusion.Licensing
{
    /// <summary>Takes the licence key of the control suite.</summary>
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}

namespace Syncfusion.Windows.Tools.Controls
{
    /// <summary>A tab item of the suite's tab control, shown as a plain WPF tab item.</summary>
    public class TabItemExt : System.Windows.Controls.TabItem
    {
    }

    /// <summary>The suite's tab control, shown as a plain WPF tab control.</summary>
    public class TabControlExt : System.Windows.Controls.TabControl
    {
    }
}
