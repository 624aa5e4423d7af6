// Replacement for the Microsoft.WindowsAPICodePack packages (not served here): working common
// file dialogs that hand on to the framework's own Windows Forms dialogs (FolderBrowserDialog,
// OpenFileDialog, SaveFileDialog).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>How a common file dialog was closed.</summary>
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    /// <summary>One file type choice, e.g. "Text files" with "txt,csv".</summary>
    public class CommonFileDialogFilter
    {
        private readonly List<string> _extensions = new List<string>();

        public CommonFileDialogFilter() { }

        public CommonFileDialogFilter(string rawDisplayName, string extensionList)
        {
            DisplayName = rawDisplayName;
            if (!string.IsNullOrEmpty(extensionList))
            {
                foreach (string ext in extensionList.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    _extensions.Add(ext.Trim().TrimStart('*').TrimStart('.'));
            }
        }

        public string DisplayName { get; set; }

        public Collection<string> Extensions => new Collection<string>(_extensions);

        internal string ToWinFormsFilter()
        {
            string patterns = _extensions.Count == 0 ? "*.*" : string.Join(";", _extensions.Select(x => "*." + x));
            return (DisplayName ?? patterns) + "|" + patterns;
        }
    }

    /// <summary>The file type choices of a dialog.</summary>
    public class CommonFileDialogFilterCollection : Collection<CommonFileDialogFilter>
    {
        internal string ToWinFormsFilter() => string.Join("|", this.Select(x => x.ToWinFormsFilter()));
    }

    /// <summary>What open and save dialogs share.</summary>
    public abstract class CommonFileDialog : IDisposable
    {
        protected CommonFileDialog() { }

        protected CommonFileDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string DefaultDirectory { get; set; }
        public string DefaultFileName { get; set; }
        public string DefaultExtension { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureFileExists { get; set; }
        /// <summary>
        /// EnsureValidNames, EnsureReadOnly, AddToMostRecentlyUsedList, ShowPlacesList and
        /// NavigateToShortcut are only stored in this stub and never reach the Windows Forms
        /// dialog, while the library sets them as options of the shell dialog.
        /// </summary>
        public bool EnsureValidNames { get; set; }
        public bool EnsureReadOnly { get; set; }
        public bool AddToMostRecentlyUsedList { get; set; } = true;
        public bool RestoreDirectory { get; set; }
        public bool ShowPlacesList { get; set; } = true;
        public bool NavigateToShortcut { get; set; } = true;
        public CommonFileDialogFilterCollection Filters { get; } = new CommonFileDialogFilterCollection();

        /// <summary>The chosen file or folder.</summary>
        public string FileName { get; protected set; } = "";

        protected string StartDirectory => !string.IsNullOrEmpty(InitialDirectory) ? InitialDirectory : DefaultDirectory;

        public CommonFileDialogResult ShowDialog() => Show(null);

        public CommonFileDialogResult ShowDialog(Window ownerWindow) => Show(ownerWindow);

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle) => Show(new WindowHandle(ownerWindowHandle));

        private CommonFileDialogResult Show(object owner)
        {
            WinForms.IWin32Window win32Owner = owner as WinForms.IWin32Window;
            if (owner is Window window)
                win32Owner = new WindowHandle(new System.Windows.Interop.WindowInteropHelper(window).Handle);
            return ShowCore(win32Owner) ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        /// <summary>Shows the framework's dialog; true when the user chose.</summary>
        protected abstract bool ShowCore(WinForms.IWin32Window owner);

        /// <summary>
        /// Dispose does nothing in this stub, unlike the library, whose dialog releases the native
        /// shell dialog it holds.
        /// </summary>
        public void Dispose() { }

        private sealed class WindowHandle : WinForms.IWin32Window
        {
            public WindowHandle(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }

    /// <summary>Chooses files to open or, with IsFolderPicker, a folder.</summary>
    public class CommonOpenFileDialog : CommonFileDialog
    {
        public CommonOpenFileDialog() { }

        public CommonOpenFileDialog(string name) : base(name) { }

        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }
        public bool AllowNonFileSystemItems { get; set; }

        /// <summary>All chosen files.</summary>
        public IEnumerable<string> FileNames { get; private set; } = new string[0];

        protected override bool ShowCore(WinForms.IWin32Window owner)
        {
            if (IsFolderPicker)
            {
                // With IsFolderPicker this stub shows a FolderBrowserDialog, which puts Title in
                // its description text and ignores Filters and Multiselect, whereas the library
                // shows the shell's own open dialog in folder mode.
                using (var dialog = new WinForms.FolderBrowserDialog { Description = Title ?? "", SelectedPath = StartDirectory ?? "" })
                {
                    if (dialog.ShowDialog(owner) != WinForms.DialogResult.OK) return false;
                    FileName = dialog.SelectedPath;
                    FileNames = new[] { dialog.SelectedPath };
                    return true;
                }
            }

            using (var dialog = new WinForms.OpenFileDialog
            {
                Title = Title ?? "",
                InitialDirectory = StartDirectory ?? "",
                FileName = DefaultFileName ?? "",
                DefaultExt = DefaultExtension ?? "",
                Multiselect = Multiselect,
                CheckFileExists = EnsureFileExists,
                CheckPathExists = EnsurePathExists,
                RestoreDirectory = RestoreDirectory
            })
            {
                if (Filters.Count > 0) dialog.Filter = Filters.ToWinFormsFilter();
                if (dialog.ShowDialog(owner) != WinForms.DialogResult.OK) return false;
                FileName = dialog.FileName;
                FileNames = dialog.FileNames;
                return true;
            }
        }
    }

    /// <summary>Chooses the file to save to.</summary>
    public class CommonSaveFileDialog : CommonFileDialog
    {
        public CommonSaveFileDialog() { }

        public CommonSaveFileDialog(string name) : base(name) { }

        public bool OverwritePrompt { get; set; } = true;
        public bool AlwaysAppendDefaultExtension { get; set; }

        protected override bool ShowCore(WinForms.IWin32Window owner)
        {
            using (var dialog = new WinForms.SaveFileDialog
            {
                Title = Title ?? "",
                InitialDirectory = StartDirectory ?? "",
                FileName = DefaultFileName ?? "",
                DefaultExt = DefaultExtension ?? "",
                AddExtension = AlwaysAppendDefaultExtension || !string.IsNullOrEmpty(DefaultExtension),
                OverwritePrompt = OverwritePrompt,
                CheckPathExists = EnsurePathExists,
                RestoreDirectory = RestoreDirectory
            })
            {
                if (Filters.Count > 0) dialog.Filter = Filters.ToWinFormsFilter();
                if (dialog.ShowDialog(owner) != WinForms.DialogResult.OK) return false;
                FileName = dialog.FileName;
                return true;
            }
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Dialogs.Controls
{
    /// <summary>A control that can be placed on a common file dialog.</summary>
    public abstract class CommonFileDialogControl
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }
}

namespace Microsoft.WindowsAPICodePack.Shell
{
    /// <summary>A file system item as the shell sees it.</summary>
    public class ShellObject : IDisposable
    {
        protected ShellObject(string parsingName) { ParsingName = parsingName; }

        public string ParsingName { get; }

        public string Name => System.IO.Path.GetFileName(ParsingName);

        /// <summary>
        /// Any string gives an object here, with no check that the item exists, unlike the library,
        /// which throws when the shell cannot parse the name.
        /// </summary>
        public static ShellObject FromParsingName(string parsingName) => new ShellObject(parsingName);

        public void Dispose() { }
    }
}

namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    /// <summary>Names a shell property.</summary>
    public struct PropertyKey
    {
        public PropertyKey(Guid formatId, int propertyId)
        {
            FormatId = formatId;
            PropertyId = propertyId;
        }

        public Guid FormatId { get; }
        public int PropertyId { get; }
    }
}
