#pragma warning disable 1591

using global::System;
using global::System.Runtime.InteropServices;
using global::System.Security;

/// <summary>
/// Laid out sequentially so the native side reads the handle first and the count right after,
/// matching the pointer passed to the GPIO-all calls.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct MVUSBCAM_SET_GPIO_ALL_INFO
{
    /// <summary>
    /// Handle to the buffer of order entries; it must stay allocated while a native call reads or
    /// fills it.
    /// </summary>
    public GCHandle hOrderBuff;
    /// <summary>
    /// Number of entries in the buffer that the handle points to.
    /// </summary>
    public int nBuffCount;
}

/// <summary>
/// Native entry points of the camera library, bound by export ordinal rather than by name, all with
/// the cdecl convention.
/// </summary>
internal class Module1
{
    /// <summary>
    /// The caller supplies the text buffer; nothing here passes its size, so it must be large
    /// enough for any message.
    /// </summary>
    [DllImport("", EntryPoint = "#121", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe void MvUsbCam_GetErrText(uint errorCode, sbyte* text);
    
    /// <summary>
    /// Returns a status code that callers pass on rather than ignore.
    /// </summary>
    [DllImport("", EntryPoint = "#1005", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetGpio(uint deviceId, int pin, int value);
    
    [DllImport("", EntryPoint = "#1015", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetLed(uint deviceId, uint state);
    
    [DllImport("", EntryPoint = "#1018", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetStrobeCtrl(uint deviceId, int state, int option);
    
    /// <summary>
    /// The name is written into a caller-supplied buffer, as with the error text.
    /// </summary>
    [DllImport("", EntryPoint = "#1008", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_GetDeviceName(uint deviceId, sbyte* name);
    
    [DllImport("", EntryPoint = "#2", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetGpioSetting(uint deviceId, int pin, int mode, int value);
    
    [DllImport("", EntryPoint = "#1016", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_SetGpioAll(uint deviceId, MVUSBCAM_SET_GPIO_ALL_INFO* info);
    
    [DllImport("", EntryPoint = "#1011", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_GetGpioAll(uint deviceId, MVUSBCAM_SET_GPIO_ALL_INFO* info);
    
    /// <summary>
    /// Pairs with the init call; the data model calls it on every dispose path.
    /// </summary>
    [DllImport("", EntryPoint = "#1003", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_Fini();
    
    /// <summary>
    /// The count is written through the pointer; it is only meaningful when the returned status
    /// reports success.
    /// </summary>
    [DllImport("", EntryPoint = "#1007", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_GetDeviceCount(uint* count);
    
    [DllImport("", EntryPoint = "#1000", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_Init();
    
    [DllImport("", EntryPoint = "#11", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void Sleep(uint milliseconds);
}
