using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Gazette.Win32
{
    /// <summary>
    /// Folder picker built on the shell IFileOpenDialog with FOS_PICKFOLDERS. The result properties
    /// are filled only when the user confirms the dialog.
    /// </summary>
    public sealed class SelectFolderDialog : CommonDialog
    {

        /// <summary>
        /// The folder the OpenFileDialog will return if the user selects a valid folder.
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// The folders the OpenFileDialog will return if the user selects some valid folders.
        /// </summary>
        public string[] FolderNames { get; private set; }

        /// <summary>
        /// The folder name without path.
        /// </summary>
        public string SafeFolderName { get; private set; }

        /// <summary>
        /// The folder names without path.
        /// </summary>
        public string[] SafeFolderNames { get; private set; }

        /// <summary>
        /// The location of the initial directory the dialog should display.
        /// </summary>
        public string InitialDirectory { get; set; }

        /// <summary>
        /// The text to display in the title bar.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// When <b>true</b> an error message will be displayed to the user if the selected folder(s) does not exist.
        /// </summary>
        public bool CheckPathExists { get; set; }

        /// <summary>
        /// Whether to return either the target of the selected shortcut (if <b>true</b>) or the shortcut item itself (if <b>false</b>).
        /// </summary>
        public bool DereferenceLinks { get; set; }

        /// <summary>
        /// Whether to permit multiple folders to be selected at once.
        /// </summary>
        public bool Multiselect { get; set; }

        /// <summary>
        /// Custom places bookmarks
        /// </summary>
        public IList<FileDialogCustomPlace> CustomPlaces { get; set; }

        public SelectFolderDialog()
        {
            CheckPathExists = true;
            DereferenceLinks = true;
        }

        /// <summary>
        /// Leaves every property as it is.
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// Brings up the FolderSelectorDialog.
        /// </summary>
        /// <returns>True if the user selects one or more valid folders and selects OK. False otherwise.</returns>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            var fileDialog = new FileOpenDialog() as IFileOpenDialog;

            System.Diagnostics.Debug.Assert(fileDialog != null);

            if (CustomPlaces != null)
            {
                foreach (var item in CustomPlaces)
                {
                    // Use either the knownfolder GUID or fall back on the folder path.
                    IShellItem psiPlace = null;

                    // The known-folder GUID is tried first. A GUID that is not a known folder
                    // makes the call fail, which leaves psiPlace null.
                    var folderGuid = item.KnownFolder;

                    // Get the item to create a custom place from, if it is a GUID.
                    var shellItemType = typeof(IShellItem);
                    var shellItemInterfaceGuid = shellItemType.GUID;

                    if (Ole32.Succeeded(Shell32.SHGetKnownFolderItem(
                        rfid: ref folderGuid,
                        dwFlags: KNOWN_FOLDER_FLAG.KF_FLAG_DEFAULT,
                        hToken: IntPtr.Zero,
                        riid: ref shellItemInterfaceGuid,
                        out object result)))
                    {
                        psiPlace = result as IShellItem;
                    }

                    // A non-null Path replaces the known-folder item, even when the GUID resolved.
                    if (item.Path != null)
                    {
                        // Get the item to create a custom place from, if it is not a GUID.
                        psiPlace = GetShellItemFromPath(item.Path);
                    }

                    if (psiPlace != null)
                    {
                        fileDialog.AddPlace(psiPlace, FDAP.FDAP_BOTTOM);
                    }
                }
            }

            // FolderName forces the folder the dialog opens in. InitialDirectory below only sets
            // the fallback used when the shell has no recent folder to show.
            if (!string.IsNullOrEmpty(FolderName))
            {
                var item = GetShellItemFromPath(FolderName);

                if (item != null)
                {
                    fileDialog.SetFolder(item);
                }
            }

            if (!string.IsNullOrEmpty(InitialDirectory))
            {
                var item = GetShellItemFromPath(InitialDirectory);

                if (item != null)
                {
                    fileDialog.SetDefaultFolder(item);
                }
            }

            if (!string.IsNullOrEmpty(Title))
            {
                fileDialog.SetTitle(Title);
            }

            // FOS_NOCHANGEDIR keeps the process working directory unchanged after the dialog
            // closes.
            FILEOPENDIALOGOPTIONS options = FILEOPENDIALOGOPTIONS.FOS_NOCHANGEDIR
                | FILEOPENDIALOGOPTIONS.FOS_PICKFOLDERS;

            if (CheckPathExists)
            {
                options |= FILEOPENDIALOGOPTIONS.FOS_PATHMUSTEXIST;
            }

            if (!DereferenceLinks)
            {
                options |= FILEOPENDIALOGOPTIONS.FOS_NODEREFERENCELINKS;
            }

            if (Multiselect)
            {
                options |= FILEOPENDIALOGOPTIONS.FOS_ALLOWMULTISELECT;
            }

            fileDialog.SetOptions(options);

            // Show returns a non-zero HRESULT when the user cancels or the dialog fails. In both
            // cases the result properties keep their previous values.
            if (fileDialog.Show(hwndOwner) != 0)
            {
                return false;
            }

            IShellItemArray shellItemArray = null;
            // GetResults returns every selected item, which multiselect needs. After a confirmed
            // dialog the array holds at least one item, and FolderNames[0] below depends on that.
            fileDialog.GetResults(out shellItemArray);
            shellItemArray.GetCount(out uint itemCount);

            FolderNames = new string[itemCount];
            SafeFolderNames = new string[itemCount];
            for (uint i = 0; i < itemCount; i++)
            {
                IShellItem shellItem;
                shellItemArray.GetItemAt(i, out shellItem);

                // SIGDN_FILESYSPATH gives the full file-system path. SIGDN_NORMALDISPLAY gives the
                // display name without a path, which becomes the "safe" name.
                shellItem.GetDisplayName(SIGDN.SIGDN_FILESYSPATH, out string folderName);
                FolderNames[i] = folderName;

                shellItem.GetDisplayName(SIGDN.SIGDN_NORMALDISPLAY, out string safeFolderName);
                SafeFolderNames[i] = safeFolderName;
            }

            // The single-selection properties mirror the first selected folder.
            FolderName = FolderNames[0];
            SafeFolderName = SafeFolderNames[0];

            return true;
        }

        /// <summary>
        /// Given a string path, convert into an IShellItem object.
        /// </summary>
        /// <param name="path">The path to convert.</param>
        /// <returns>The IShellItem resulting from the path, or null if path not found.</returns>
        private IShellItem GetShellItemFromPath(string path)
        {
            IShellItem item = null;

            // SHParseDisplayName allocates the PIDL with the COM task allocator, so it is released
            // with CoTaskMemFree once the shell item has been created from it.
            var hr = Shell32.SHParseDisplayName(path, null, out IntPtr unsafePidl, SFGAOF.SFGAO_NONE, out SFGAOF _);

            if (Ole32.Succeeded(hr))
            {
                var id = typeof(IShellItem).GUID;

                hr = Shell32.SHCreateItemFromIDList(unsafePidl, ref id, out object it);
                if (Ole32.Succeeded(hr))
                {
                    item = it as IShellItem;
                }

                // Freed only inside the success branch, because unsafePidl is set only when
                // parsing succeeds.
                Ole32.CoTaskMemFree(unsafePidl);
            }

            return item;
        }
    }
}
