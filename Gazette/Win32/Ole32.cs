/*
 * Imports the COM task allocator and HRESULT tests; Shell32 callers free returned ID lists with
 * CoTaskMemFree.
 */
using System;
using System.Runtime.InteropServices;

namespace Gazette.Win32
{
    internal static class Ole32
    {
        [DllImport("Ole32.dll")]
        public static extern IntPtr CoTaskMemAlloc([In] IntPtr cb);

        [DllImport("Ole32.dll")]
        public static extern IntPtr CoTaskMemRealloc([In] IntPtr pv, [In] IntPtr cb);

        [DllImport("Ole32.dll")]
        public static extern void CoTaskMemFree([In] IntPtr pv);

        /// <summary>
        /// A set high bit marks failure, so S_FALSE (1) counts as success as well as S_OK (0).
        /// </summary>
        public static bool Succeeded(int resultCode)
        {
            return 0 <= resultCode;
        }
        public static bool Failed(int resultCode)
        {
            return resultCode < 0;
        }
    }
}
