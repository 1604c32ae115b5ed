/*
 * Asks Windows to send WM_DEVICECHANGE messages about device interfaces of every class to a
 * window. The filter struct is marshalled into unmanaged memory for the call and freed afterwards.
 * The public constants let a window procedure recognise arrival and removal.
 */
using System;
using System.Runtime.InteropServices;

namespace Calderix.Communication
{
    /// <summary>
    /// Registers a window for USB device-interface arrival and removal messages (WM_DEVICECHANGE).
    /// </summary>
    internal static class UsbNotification
    {
        public const int WmDevicechange = 0x0219;
        public const int DbtDevicearrival = 0x8000;
        public const int DbtDeviceremovecomplete = 0x8004;

        private const int DbtDevtypDeviceinterface = 5;
        private const int DeviceNotifyAllInterfaceClasses = 4;

        [StructLayout(LayoutKind.Sequential)]
        private struct DevBroadcastDeviceinterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;
            /// <summary>
            /// Stands for the start of a variable-length name; Marshal.SizeOf counts it in Size.
            /// </summary>
            public short Name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            DevBroadcastDeviceinterface dbi = new DevBroadcastDeviceinterface();
            dbi.DeviceType = DbtDevtypDeviceinterface;
            dbi.Size = Marshal.SizeOf(dbi);
            IntPtr buffer = Marshal.AllocHGlobal(dbi.Size);
            try
            {
                Marshal.StructureToPtr(dbi, buffer, false);
                // With the all-classes flag, Windows ignores ClassGuid, so it is left unset; the
                // returned handle is not kept.
                RegisterDeviceNotification(windowHandle, buffer, DeviceNotifyAllInterfaceClasses);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
