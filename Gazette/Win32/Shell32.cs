/*
 * Declares the COM interfaces, coclass, flag enums and Shell32 entry points that
 * SelectFolderDialog uses to show the shell's common item dialog in folder-picking mode. COM calls
 * through these IUnknown-based interfaces go by vtable slot, not by name, so members must stay in
 * native order: removing or reordering one shifts every later call. Methods without PreserveSig
 * turn a failing HRESULT into an exception, while Show returns its HRESULT so a cancelled dialog
 * can be told apart.
 */
using System;
using System.Runtime.InteropServices;

using Guid = System.Guid;

namespace Gazette.Win32
{
    /// <summary>
    /// Position argument for AddPlace; SelectFolderDialog passes FDAP_BOTTOM for every custom
    /// place.
    /// </summary>
    internal enum FDAP
    {
        FDAP_BOTTOM = 0x00000000, // Results in the dialog that is sited at the bottom of their typical zorder (next to Favorites Links in Places).
        FDAP_TOP = 0x00000001 // Results in the dialog that is sited at the top of their typical zorder (above Favorites Links in Places).
    }

    /// <summary>
    /// CoClass also allows writing new IFileOpenDialog() directly, creating the FileOpenDialog
    /// object.
    /// </summary>
    [ComImport, Guid("d57c7288-d4ad-4768-be02-9d969532d960"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    CoClass(typeof(FileOpenDialog))]
    internal interface IFileOpenDialog
    {
        /// <summary>
        /// The raw HRESULT comes back here: SelectFolderDialog treats any nonzero value, including
        /// cancellation, as no selection.
        /// </summary>
        [PreserveSig]
        int Show([In] IntPtr hwndOwner); // IModalWindow
        /// <summary>
        /// Every slot from here to SetFilter is declared so that AddPlace, GetResults and the rest
        /// land on their native positions.
        /// </summary>
        void SetFileTypes([In] uint cFileTypes,
                          [In] IntPtr rgFilterSpec);
        void SetFileTypeIndex([In] uint iFileType);
        void GetFileTypeIndex(out uint piFileType);
        void Advise([In, MarshalAs(UnmanagedType.Interface)] object pfde,
                    out uint pdwCookie);
        void Unadvise([In] uint dwCookie);
        void SetOptions([In] FILEOPENDIALOGOPTIONS fos);
        void GetOptions(out FILEOPENDIALOGOPTIONS pfos);
        void SetDefaultFolder([In, MarshalAs(UnmanagedType.Interface)] IShellItem psi);
        void SetFolder([In, MarshalAs(UnmanagedType.Interface)] IShellItem psi);
        void GetFolder([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);
        void GetCurrentSelection([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);
        void SetFileName([In, MarshalAs(UnmanagedType.LPWStr)] string pszName);
        void GetFileName([MarshalAs(UnmanagedType.LPWStr)] out string pszName);
        void SetTitle([In, MarshalAs(UnmanagedType.LPWStr)] string pszTitle);
        void SetOkButtonLabel([In, MarshalAs(UnmanagedType.LPWStr)] string pszText);
        void SetFileNameLabel([In, MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        void GetResult([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);
        void AddPlace([In, MarshalAs(UnmanagedType.Interface)] IShellItem psi, [In] FDAP fdap);
        void SetDefaultExtension([In, MarshalAs(UnmanagedType.LPWStr)] string pszDefaultExtension);
        void Close([In] int hr);
        void SetClientGuid([In] ref Guid guid);
        void ClearClientData();
        void SetFilter([In, MarshalAs(UnmanagedType.Interface)] object pFilter);
        /// <summary>
        /// GetResults is read after Show succeeds and yields every picked folder, whether or not
        /// multiselect is on.
        /// </summary>
        void GetResults([MarshalAs(UnmanagedType.Interface)] out IShellItemArray ppenum);
        void GetSelectedItems([MarshalAs(UnmanagedType.Interface)] out IShellItemArray ppsai);
    }

    /// <summary>
    /// Using new on this ComImport class creates the COM object with this class ID; casting the
    /// result to IFileOpenDialog queries for that interface.
    /// </summary>
    [ComImport, Guid("dc1c5a9c-e88a-4dde-a5a1-60f82a20aef7")]
    internal class FileOpenDialog
    {
    }

    /// <summary>
    /// Declared in the native vtable order; only GetDisplayName is called.
    /// </summary>
    [ComImport, Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellItem
    {
        void BindToHandler([In] IntPtr pbc, [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppv);
        void GetParent([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);
        /// <summary>
        /// The out string is marshalled from LPWStr, and the interop marshaller frees the native
        /// buffer with CoTaskMemFree.
        /// </summary>
        void GetDisplayName([In] SIGDN sigdnName, [MarshalAs(UnmanagedType.LPWStr)] out string ppszName);
        void GetAttributes([In] SFGAOF sfgaoMask, out SFGAOF psfgaoAttribs);
        void Compare([In, MarshalAs(UnmanagedType.Interface)] IShellItem psi, [In] uint hint, out int piOrder);
    }

    /// <summary>
    /// Declared in the native vtable order; only GetCount and GetItemAt are called.
    /// </summary>
    [ComImport, Guid("b63ea76d-1f85-456f-a19c-48159efa858b"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellItemArray
    {
        void BindToHandler([In] IntPtr pbc, [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppvOut);
        void GetPropertyStore([In] int flags, [In] ref Guid riid, out IntPtr ppv);
        void GetPropertyDescriptionList([In] IntPtr keyType, [In] ref Guid riid, out IntPtr ppv);
        void GetAttributes([In] int attribFlags, [In] SFGAOF sfgaoMask, out SFGAOF psfgaoAttribs);
        void GetCount(out uint pdwNumItems);
        void GetItemAt([In] uint dwIndex, [MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);
        void EnumItems(out IntPtr ppenumShellItems);
    }

    /// <summary>
    /// Only the bits SelectFolderDialog uses are defined; they are ORed together into one
    /// SetOptions call.
    /// </summary>
    [Flags]
    internal enum FILEOPENDIALOGOPTIONS : uint
    {
        FOS_NOCHANGEDIR = 0x00000008,
        FOS_PICKFOLDERS = 0x00000020,
        FOS_ALLOWMULTISELECT = 0x00000200,
        FOS_PATHMUSTEXIST = 0x00000800,
        FOS_NODEREFERENCELINKS = 0x00100000,
    }

    /// <summary>
    /// SIGDN_FILESYSPATH gives a full file system path and SIGDN_NORMALDISPLAY the friendly name;
    /// these fill FolderNames and SafeFolderNames.
    /// </summary>
    internal enum SIGDN : uint
    {
        SIGDN_NORMALDISPLAY = 0x00000000,
        SIGDN_FILESYSPATH = 0x80058000,
    }

    /// <summary>
    /// Only the zero value is defined, which is all SHParseDisplayName is given here.
    /// </summary>
    [Flags]
    internal enum SFGAOF : uint
    {
        SFGAO_NONE = 0x00000000,
    }

    internal enum KNOWN_FOLDER_FLAG : uint
    {
        KF_FLAG_DEFAULT = 0x00000000,
    }

    internal static class Shell32
    {
        /// <summary>
        /// On success ppv holds the known folder's item queried for riid; callers check Succeeded
        /// before using it.
        /// </summary>
        [DllImport("Shell32.dll")]
        public static extern int SHGetKnownFolderItem([In] ref Guid rfid, [In] KNOWN_FOLDER_FLAG dwFlags, [In] IntPtr hToken,
            [In] ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);

        /// <summary>
        /// The ID list written to ppidl is allocated by the shell, and the caller must release it
        /// with CoTaskMemFree.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHParseDisplayName([In] string pszName, [In] System.Runtime.InteropServices.ComTypes.IBindCtx pbc,
            out IntPtr ppidl, [In] SFGAOF sfgaoIn, out SFGAOF psfgaoOut);

        /// <summary>
        /// The ID list is not taken over by this call, so the caller still frees it afterwards, as
        /// GetShellItemFromPath does.
        /// </summary>
        [DllImport("Shell32.dll")]
        public static extern int SHCreateItemFromIDList([In] IntPtr pidl, [In] ref Guid riid,
            [MarshalAs(UnmanagedType.Interface)] out object ppv);
    }
}
