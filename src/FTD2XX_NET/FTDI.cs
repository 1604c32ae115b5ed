/*
 * Declares the native driver's entry points as private delegate types marked for StdCall unmanaged
 * function pointers. They cover opening by serial string or by location, purge, read, EEPROM
 * access, reload and rescan, reset, line and timeout settings, event notification, vendor commands
 * and write. Each returns FT_STATUS. All but the open, reload and rescan signatures take the open
 * device handle as an IntPtr first, and outputs such as the new handle or byte counts come back
 * through ref parameters, which marshal as pointers.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Security;
namespace FTD2XX_NET
{
    /// <summary>
    /// Main class that provides interface to the FTDI driver (FTD2XX.DLL or libftd2xx.so / libftd2xx.dylib)
    /// </summary>
    public partial class FTDI
    {/// <summary>
        /// FT_OpenEx prototype
        /// </summary>
        /// <param name="devstring">Device string</param>
        /// <param name="dwFlags">Flags</param>
        /// <param name="ftHandle">Handle to device</param>
        /// <returns>Result of operation</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_OpenEx(string devstring, UInt32 dwFlags, ref IntPtr ftHandle);
            /// <summary>
        /// FT_OpenExLoc prototype
        /// </summary>
        /// <param name="devloc">Device location</param>
        /// <param name="dwFlags">Flags</param>
        /// <param name="ftHandle">Handle to device</param>
        /// <returns>Result of operation</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_OpenExLoc(UInt32 devloc, UInt32 dwFlags, ref IntPtr ftHandle);
		
        /// <summary>
        /// dwMask chooses which driver buffers are cleared; the receive loop in Ftdi clears only
        /// the receive side through the wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_Purge(IntPtr ftHandle, UInt32 dwMask);
		
        /// <summary>
        /// The byte[] is passed as a pointer to its elements and native code fills it, seeing only
        /// the pointer and the count, so dwBytesToRead must not exceed the array length;
        /// lpdwBytesReturned receives the count actually read, which Ftdi's receive loop compares
        /// with the request.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_Read(IntPtr ftHandle, byte[] lpBuffer, UInt32 dwBytesToRead, ref UInt32 lpdwBytesReturned);
        /// <summary>
        /// Reads one 16-bit value at the given word offset back through lpwValue.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_ReadEE(
            IntPtr ftHandle, //FT_HANDLE ftHandle, 
            UInt32 dwWordOffset, //DWORD dwWordOffset, 
            ref ushort lpwValue); //LPWORD lpwValue);
        /// <summary>
        /// Takes a vendor and product ID instead of a device handle.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_Reload(
            UInt16 wVID, //WORD wVID, 
            UInt16 wPID); //WORD wPID);
        /// <summary>
        /// Takes no arguments and no handle, so it does not target one open device.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_Rescan();

		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_ResetDevice(IntPtr ftHandle);
		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_ResetPort(IntPtr ftHandle);
        /// <summary>
        /// Takes only the handle, like the matching stop signature below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_RestartInTask(
            IntPtr ftHandle); //FT_HANDLE ftHandle;
		
        /// <summary>
        /// The rate is a plain 32-bit number; Ftdi.initFtdi passes 115200 through the wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetBaudRate(IntPtr ftHandle, UInt32 dwBaudRate);
		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetBitMode(IntPtr ftHandle, byte ucMask, byte ucMode);
		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetBreakOff(IntPtr ftHandle);
		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetBreakOn(IntPtr ftHandle);
		
        /// <summary>
        /// Each character byte is followed by its own enable byte.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetChars(IntPtr ftHandle, byte uEventCh, byte uEventChEn, byte uErrorCh, byte uErrorChEn);
		
        /// <summary>
        /// Word length, stop bits and parity are one byte each; Ftdi.initFtdi requests 8 data bits,
        /// 1 stop bit and no parity through the wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetDataCharacteristics(IntPtr ftHandle, byte uWordLength, byte uStopBits, byte uParity);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetDeadmanTimeout(
            IntPtr ftHandle, //FT_HANDLE ftHandle, 
            UInt32 dwDeadmanTimeout); //DWORD dwDeadmanTimeout);

		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetDtr(IntPtr ftHandle);
        /// <summary>
        /// The event arrives as a SafeHandle, which the interop marshaller keeps alive for the call
        /// and passes as its raw handle; dwEventMask selects the conditions that signal it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetEventNotification(IntPtr ftHandle, UInt32 dwEventMask, SafeHandle hEvent);
		
        /// <summary>
        /// The flow-control mode is a 16-bit value, and the XON and XOFF characters follow as
        /// single bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetFlowControl(IntPtr ftHandle, UInt16 usFlowControl, byte uXon, byte uXoff);
		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetLatencyTimer(IntPtr ftHandle, byte ucLatency);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetResetPipeRetryCount(
            IntPtr ftHandle, //FT_HANDLE ftHandle,
            UInt32 dwCount); //DWORD dwCount);
		
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetRts(IntPtr ftHandle);
		
        /// <summary>
        /// Read and write timeouts are separate 32-bit values; Ftdi.initFtdi passes 50 and 0
        /// through the wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetTimeouts(IntPtr ftHandle, UInt32 dwReadTimeout, UInt32 dwWriteTimeout);
        /// <summary>
        /// Inbound and outbound transfer sizes are set separately in one call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_SetUSBParameters(
            IntPtr ftHandle, //FT_HANDLE ftHandle, 
            UInt32 dwInTransferSize, //DWORD dwInTransferSize;
            UInt32 dwOutTransferSize); //DWORD dwOutTransferSize;
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_StopInTask(
            IntPtr ftHandle); //FT_HANDLE ftHandle;
        /// <summary>
        /// Native code fills buf with up to len bytes, so buf must be at least len long.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_VendorCmdGet(
            IntPtr ftHandle, //FT_HANDLE ftHandle, 
            UInt16 request, //WORD request, 
            byte[] buf, //LPUCHAR buf, 
            UInt16 len); //WORD len
        /// <summary>
        /// Sends len bytes from buf, so buf must hold at least that many.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_VendorCmdSet(
            IntPtr ftHandle, //FT_HANDLE ftHandle, 
            UInt16 request, //WORD request, 
            byte[] buf, //LPUCHAR buf, 
            UInt16 len); //WORD len
		
        /// <summary>
        /// Mirror of tFT_Read: dwBytesToWrite must not exceed lpBuffer's length, and
        /// lpdwBytesWritten returns the count accepted, which Ftdi.Write compares with the request
        /// to detect a short write.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_Write(IntPtr ftHandle, byte[] lpBuffer, UInt32 dwBytesToWrite, ref UInt32 lpdwBytesWritten);

        /// <summary>
        /// Writes one 16-bit value at a word offset, the counterpart of tFT_ReadEE.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate FT_STATUS tFT_WriteEE(
            IntPtr ftHandle, //FT_HANDLE ftHandle, 
            UInt32 dwWordOffset, //DWORD dwWordOffset, 
            UInt16 wValue); //WORD wValue
    }
}
