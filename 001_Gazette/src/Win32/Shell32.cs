using System;
using System.Runtime.InteropServices;

using Guid = System.Guid;

namespace Gazette.Win32
{
    /// <summary>
    /// Passed straight to AddPlace, so the values must equal the native constants.
    /// </summary>
    internal enum FDAP
    {
        FDAP_BOTTOM = 0x00000000, // Results in the dialog that is sited at the bottom of their typical zorder (next to Favorites Links in Places).
        FDAP_TOP = 0x00000001 // Results in the dialog that is sited at the top of their typical zorder (above Favorites Links in Places).
    }

    /// <summary>
    /// The vtable order must match the native interface exactly, including the inherited
    /// IModalWindow and IFileDialog methods. Calls go by slot, so reordering or removing any member
    /// breaks every call after it.
    /// </summary>
    [ComImport, Guid("d57c7288-d4ad-4768-be02-9d969532d960"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    CoClass(typeof(FileOpenDialog))]
    internal interface IFileOpenDialog
    {
        /// <summary>
        /// PreserveSig returns a cancel HRESULT as a value instead of throwing. Members without it
        /// throw COMException on a failing HRESULT.
        /// </summary>
        [PreserveSig]
        int Show([In] IntPtr hwndOwner); // IModalWindow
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
        /// Used in place of GetResult, which covers only a single selection.
        /// </summary>
        void GetResults([MarshalAs(UnmanagedType.Interface)] out IShellItemArray ppenum);
        void GetSelectedItems([MarshalAs(UnmanagedType.Interface)] out IShellItemArray ppsai);
    }
}
