#pragma warning disable 1591

using global::System;
using global::System.Runtime.InteropServices;
using global::System.Security;

/// <summary>
/// Sequential layout keeps the GCHandle and the count in their declared order, so the struct can be
/// passed by pointer to the GPIO-all calls.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct MVUSBCAM_SET_GPIO_ALL_INFO
{
    public GCHandle hOrderBuff;
    public int nBuffCount;
}

internal class NativeMethods
{
    /// <summary>
    /// Checks the status of a native call: 0 passes, any other status throws with the library's
    /// text for it.
    /// </summary>
    internal static unsafe void CheckStatus(uint status)
    {
        // Status 0 means success and returns at once; any other value is looked up as text and
        // thrown.
        if (status == 0)
        {
            return;
        }

        // The first byte is zeroed so the buffer is a terminated string even if the lookup writes
        // nothing; the lookup returns no status to check.
        sbyte* text = stackalloc sbyte[256];
        text[0] = 0;
        MvUsbCam_GetErrText(status, text);
        // ExternalException carries the raw status, cast to int, as its ErrorCode alongside the
        // library's message.
        throw new ExternalException(new string(text), (int)status);
    }

    /// <summary>
    /// A "#" prefix in EntryPoint selects the export by its ordinal number instead of its name.
    /// </summary>
    [DllImport("MvUsbCam", EntryPoint = "#121", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe void MvUsbCam_GetErrText(uint errorCode, sbyte* text);
    
    [DllImport("MvUsbCam", EntryPoint = "#1005", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetGpio(uint deviceId, int pin, int value);
    
    [DllImport("MvUsbCam", EntryPoint = "#1015", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetLed(uint deviceId, uint state);
    
    [DllImport("MvUsbCam", EntryPoint = "#1018", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetStrobeCtrl(uint deviceId, int state, int option);
    
    [DllImport("MvUsbCam", EntryPoint = "#1008", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_GetDeviceName(uint deviceId, sbyte* name);
    
    [DllImport("MvUsbCam", EntryPoint = "#2", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_SetGpioSetting(uint deviceId, int pin, int mode, int value);
    
    [DllImport("MvUsbCam", EntryPoint = "#1016", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_SetGpioAll(uint deviceId, MVUSBCAM_SET_GPIO_ALL_INFO* info);
    
    [DllImport("MvUsbCam", EntryPoint = "#1011", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_GetGpioAll(uint deviceId, MVUSBCAM_SET_GPIO_ALL_INFO* info);
    
    [DllImport("MvUsbCam", EntryPoint = "#1003", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_Fini();
    
    [DllImport("MvUsbCam", EntryPoint = "#1007", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern unsafe uint MvUsbCam_GetDeviceCount(uint* count);
    
    [DllImport("MvUsbCam", EntryPoint = "#1000", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint MvUsbCam_Init();
    
    /// <summary>
    /// Sleep is also taken from the camera library by ordinal, not from the system libraries.
    /// </summary>
    [DllImport("MvUsbCam", EntryPoint = "#11", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void Sleep(uint milliseconds);
}
