/*
 * Declarations for calling the native FTDI D2XX driver: its status codes, the device list entry
 * layout, port setting constants, and the imported functions for enumerating, opening,
 * configuring, purging, reading, writing and closing a device.
 */
namespace IXVOTIX
{
   using System;
   using System.Runtime.InteropServices;

   /// <summary>
   /// Every imported function returns one of these codes. The numbers must match the driver's own
   /// values, and FT_OK (0) is the only success code.
   /// </summary>
   public enum FT_STATUS : uint
   {
      FT_OK                          = 0,
      FT_INVALID_HANDLE              = 1,
      FT_DEVICE_NOT_FOUND            = 2,
      FT_DEVICE_NOT_OPENED           = 3,
      FT_IO_ERROR                    = 4,
      FT_INSUFFICIENT_RESOURCES      = 5,
      FT_INVALID_PARAMETER           = 6,
      FT_INVALID_BAUD_RATE           = 7,
      FT_DEVICE_NOT_OPENED_FOR_ERASE = 8,
      FT_DEVICE_NOT_OPENED_FOR_WRITE = 9,
      FT_FAILED_TO_WRITE_DEVICE      = 10,
      FT_EEPROM_READ_FAILED          = 11,
      FT_EEPROM_WRITE_FAILED         = 12,
      FT_EEPROM_ERASE_FAILED         = 13,
      FT_EEPROM_NOT_PRESENT          = 14,
      FT_EEPROM_NOT_PROGRAMMED       = 15,
      FT_INVALID_ARGS                = 16,
      FT_NOT_SUPPORTED               = 17,
      FT_OTHER_ERROR                 = 18
   }

   /// <summary>
   /// The field order and sizes must match the driver's native record, because an array of these is
   /// filled in place by FT_GetDeviceInfoList. SerialNumber and Description are fixed 16- and
   /// 64-character inline buffers.
   /// </summary>
   public struct FT_DEVICE_LIST_INFO_NODE
   {
      public uint    Flags;
      public uint    Type;
      public uint    ID;
      public uint    LocId;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
      public string  SerialNumber;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
      public string  Description;
      /// <summary>
      /// IntPtr follows the process's pointer size, so the layout holds for both 32-bit and 64-bit
      /// builds.
      /// </summary>
      public IntPtr  ftHandle;
   }
   /// <summary>
   /// Port settings of the D2XX driver, as constants of the types that its functions take.
   /// </summary>
   public static class FT_BITS { public const byte FT_BITS_8 = 8; }
   public static class FT_STOP_BITS { public const byte FT_STOP_BITS_1 = 0; }
   public static class FT_PARITY { public const byte FT_PARITY_NONE = 0; }
   public static class FT_FLOW_CONTROL { public const ushort FT_FLOW_RTS_CTS = 0x0100; }
   /// <summary>
   /// Bit flags that can be combined: FT_PURGE_RX | FT_PURGE_TX = 3 clears both the receive and the
   /// transmit buffers.
   /// </summary>
   public static class FT_PURGE { public const uint FT_PURGE_RX = 1; public const uint FT_PURGE_TX = 2; }

   /// <summary>
   /// P/Invoke binding of the FTDI D2XX driver: only the functions the IoManager calls.
   /// </summary>
   public static class FTDI
   {
      /// <summary>
      /// The library is loaded by name on the first call; if it cannot be found, that call throws
      /// DllNotFoundException.
      /// </summary>
      private const string D2XX = "ftd2xx.dll";

      /// <summary>
      /// In the driver's order, FT_CreateDeviceInfoList first returns the device count, then
      /// FT_GetDeviceInfoList fills an array allocated with that many entries.
      /// </summary>
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_CreateDeviceInfoList(ref uint numDevices);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_GetDeviceInfoList([In, Out] FT_DEVICE_LIST_INFO_NODE[] list, ref uint numDevices);
      /// <summary>
      /// deviceNumber is a zero-based index into the device list. The handle written back must
      /// later be released with FT_Close.
      /// </summary>
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_Open(uint deviceNumber, ref IntPtr handle);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_Close(IntPtr handle);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_SetBaudRate(IntPtr handle, uint baudRate);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_SetDataCharacteristics(IntPtr handle, byte wordLength, byte stopBits, byte parity);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_SetFlowControl(IntPtr handle, ushort flowControl, byte xon, byte xoff);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_SetTimeouts(IntPtr handle, uint readTimeout, uint writeTimeout);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_Purge(IntPtr handle, uint mask);
      /// <summary>
      /// bytesReturned can be less than bytesToRead when the read timeout set by FT_SetTimeouts
      /// runs out.
      /// </summary>
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_Read(IntPtr handle, byte[] buffer, uint bytesToRead, ref uint bytesReturned);
      [DllImport(D2XX)]
      public static extern FT_STATUS FT_Write(IntPtr handle, byte[] buffer, uint bytesToWrite, ref uint bytesWritten);
   }
}
