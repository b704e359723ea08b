/*
 * Wraps the native CP210xManufacturing.dll so the rest of the program can find CP210x devices and
 * read or write their settings. Devices are first found by index, through GetNumDevices and the
 * index-based GetProductString. Open then turns an index into a handle, which the caller passes to
 * every Get/Set method and finally to Close. Each wrapper returns the native status as a byte, and
 * most turn any thrown exception into CP210x_COMMAND_FAILED. Baud and port settings are copied
 * field by field between the managed classes and the sequential-layout structs given to the DLL by
 * pointer, and strings cross as byte buffers.
 */
namespace CP210x
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed copy of one baud-table row. GetBaudRateConfig creates and fills these,
    /// SetBaudRateConfig reads them, and each field maps by name onto a BAUD_CONFIG field.
    /// </summary>
    public class CP210x_Baud_Config
    {
        public ushort BaudGen;
        public ushort Timer0Reload;
        public byte Prescaler;
        public uint BaudRate;

        /// <summary>
        /// Every field starts at zero, so an instance the caller does not fill sends zeros in its
        /// row.
        /// </summary>
        public CP210x_Baud_Config()
        {
            this.BaudGen = 0;
            this.Timer0Reload = 0;
            this.Prescaler = 0;
            this.BaudRate = 0;
        }
    }

    /// <summary>
    /// Managed counterpart of PORT_CONFIG. GetPortConfig writes into a caller-supplied instance,
    /// and SetPortConfig reads from one.
    /// </summary>
    internal class CP210x_Port_Config
    {
        public ushort Mode;
        public ushort Reset_Latch;
        public ushort Suspend_Latch;
        /// <summary>
        /// The EF_ constants in CP210x_Manufacturing name single bits of this byte, so several can
        /// be combined with bitwise OR.
        /// </summary>
        public byte EnhancedFxn;

        public CP210x_Port_Config()
        {
            this.Mode = 0;
            this.Reset_Latch = 0;
            this.Suspend_Latch = 0;
            this.EnhancedFxn = 0;
        }
    }

    /// <summary>
    /// Native baud-rate table row, in the vendor library's layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct BAUD_CONFIG
    {
        /// <summary>
        /// Sequential layout keeps these fields in declared order, so the native library reads them
        /// in exactly this order; reordering or retyping them changes what it sees.
        /// </summary>
        public ushort BaudGen;
        public ushort Timer0Reload;
        public byte Prescaler;
        public uint BaudRate;
    }

    /// <summary>
    /// Native port configuration, in the vendor library's layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PORT_CONFIG
    {
        /// <summary>
        /// The same ordering rule as BAUD_CONFIG applies: the fields must stay in this order and
        /// keep these types.
        /// </summary>
        public ushort Mode;
        public ushort Reset_Latch;
        public ushort Suspend_Latch;
        public byte EnhancedFxn;
    }

    /// <summary>
    /// The status byte that the wrappers return.
    /// </summary>
    internal static class CP210x_Status
    {
        /// <summary>
        /// Repeats the success code 0 as a byte constant, so callers can compare the wrappers' byte
        /// results with it directly.
        /// </summary>
        public const byte CP210x_SUCCESS = CP210x_Manufacturing.CP210x_SUCCESS;
    }

    /// <summary>
    /// Holds no instance state. Every handle-based method takes the handle from the caller, who
    /// must get it from Open and release it with Close.
    /// </summary>
    internal class CP210x_Manufacturing
    {
        /// <summary>
        /// Native status codes. Value 8 is also produced locally by the wrappers when a native call
        /// throws, so a caller cannot tell that case from a native command failure.
        /// </summary>
        public const int CP210x_COMMAND_FAILED = 8;
        public const int CP210x_DEVICE_IO_FAILED = 3;
        public const int CP210x_DEVICE_NOT_FOUND = 255;
        public const int CP210x_FILE_ERROR = 6;
        public const int CP210x_FUNCTION_NOT_SUPPORTED = 4;
        public const int CP210x_GLOBAL_DATA_ERROR = 5;
        public const int CP210x_INVALID_ACCESS_TYPE = 9;
        public const int CP210x_INVALID_HANDLE = 1;
        public const int CP210x_INVALID_PARAMETER = 2;
        /// <summary>
        /// 256 bytes: the size of the buffer that the index-based GetProductString gives to the
        /// native call.
        /// </summary>
        public const short CP210x_MAX_DEVICE_STRLEN = 0x100;
        public const int CP210x_SUCCESS = 0;
        public const byte CP210x_RETURN_SERIAL_NUMBER = 0;  // The serial number will be returned by the CP210x_GetProductString function.
        public const byte CP210x_RETURN_DESCRIPTION = 1;  // The description will be returned by the CP210x_GetProductString function.
        public const byte CP210x_RETURN_FULL_PATH = 2;  // The full path will be returned by the CP210x_GetProductString function.

        public const byte CP210x_CP2101_VERSION = 0x01;
        public const byte CP210x_CP2102_VERSION = 0x02; // This can be a CP2102 or CP2101, they use the same silicon.
        public const byte CP210x_CP2103_VERSION = 0x03;


        public const byte EF_GPIO_0_TXLED = 0x01;   // EnhancedFxn : This bit enables GPIO.0 to indicate the UART TX activity. This function is enabled only in Serial Interface Mode 0.
        public const byte EF_GPIO_1_RXLED = 0x02;   // EnhancedFxn : This bit enables GPIO.1 to indicate the UART RX activity. This function is enabled only in Serial Interface Mode 0.
        public const byte EF_GPIO_2_RS485 = 0x04;   // EnhancedFxn : This bit enables GPIO.2 to indicate the RS485 Transmission. This function is enabled only in Serial Interface modes 1 and 2.
        public const byte EF_RESERVED_0 = 0x08; // EnhancedFxn : RESERVED FUNCTION
        public const byte EF_WEAKPULLUP = 0x10; // EnhancedFxn : This bit enables Weak Pull-Ups on TXLED and RXLED.
        public const byte EF_RESERVED_1 = 0x20; // EnhancedFxn : RESERVED FUNCTION
        public const byte EF_SERIAL_DYNAMIC_SUSPEND = 0x40; // EnhancedFxn : This bit enables the Serial pins to assume the suspended state when a host has suspended the CP210x.
        public const byte EF_GPIO_DYNAMIC_SUSPEND = 0x80;   // EnhancedFxn : This bit enables GPIO pins to assume the suspended state when a host has suspended the CP210x.
        /// <summary>
        /// Distinct single bits 1, 2, 4 and 8, so they can be OR'd together into one byte.
        /// </summary>
        public const byte FC_CLOSE_RX = 8;
        public const byte FC_CLOSE_TX = 4;
        public const byte FC_OPEN_RX = 2;
        public const byte FC_OPEN_TX = 1;
        /// <summary>
        /// 32 rows: the size of both BAUD_CONFIG arrays, and the number of entries
        /// GetBaudRateConfig appends on success.
        /// </summary>
        public const byte NUM_BAUD_CONFIGS = 0x20;
        /// <summary>
        /// The PORT_ masks are single bits of a 16-bit word, from 0x0001 up to 0x8000; bits 0x1000
        /// and 0x2000 have no name here.
        /// </summary>
        public const ushort PORT_CTS_ON = 0x80;
        public const ushort PORT_DCD_ON = 2;
        public const ushort PORT_DSR_ON = 8;
        public const ushort PORT_DTR_ON = 4;
        public const ushort PORT_GPIO_0_ON = 0x100;
        public const ushort PORT_GPIO_1_ON = 0x200;
        public const ushort PORT_GPIO_2_ON = 0x400;
        public const ushort PORT_GPIO_3_ON = 0x800;
        /// <summary>
        /// 126 and 63 bytes are the buffer sizes used by GetProductString(IntPtr, …) and
        /// GetSerialNumber.
        /// </summary>
        public const byte CP210x_MAX_PRODUCT_STRLEN = 0x7e;
        public const byte CP210x_MAX_SERIAL_STRLEN = 0x3f;
        public const byte CP210x_MAX_MAXPOWER = 250;
        public const ushort PORT_RI_ON = 1;
        public const ushort PORT_RTS_ON = 0x40;
        public const ushort PORT_RXD_ON = 0x20;
        public const ushort PORT_SUSPEND_BAR_ON = 0x8000;
        public const ushort PORT_SUSPEND_ON = 0x4000;
        public const ushort PORT_TXD_ON = 0x10;


        /// <summary>
        /// Each import reads the native unsigned 32-bit status into an int. Imports with pointer
        /// parameters can only be called from unsafe code with pinned or stack memory.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetNumDevices(uint* lpdwNumDevices);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetProductString(uint dwDeviceNum, void* lpvDeviceString, uint dwFlags);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_Open(uint dwDevice, IntPtr* cyHandle);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_Close(IntPtr cyHandle);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetPartNumber(IntPtr cyHandle, char* lpbPartNum);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetVid(IntPtr cyHandle, ushort wVid);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetPid(IntPtr cyHandle, ushort wPid);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_SetProductString(IntPtr cyHandle, void* lpvProduct, byte bLength, bool bConvertToUnicode);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_SetSerialNumber(IntPtr cyHandle, void* lpvSerialNumber, byte bLength, bool bConvertToUnicode);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetSelfPower(IntPtr cyHandle, bool bSelfPower);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetMaxPower(IntPtr cyHandle, byte bMaxPower);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetFlushBufferConfig(IntPtr cyHandle, byte bFlushBufferConfig);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetDeviceVersion(IntPtr cyHandle, short wVersion);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_SetBaudRateConfig(IntPtr cyHandle, BAUD_CONFIG* baudConfigData);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_SetPortConfig(IntPtr cyHandle, PORT_CONFIG* PortConfig);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_SetLockValue(IntPtr cyHandle);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetDeviceVid(IntPtr cyHandle, short* lpwVid);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetDevicePid(IntPtr cyHandle, short* lpwPid);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetDeviceProductString(IntPtr cyHandle, void* lpProduct, byte* lpbLength, bool bConvertToASCII);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetDeviceSerialNumber(IntPtr cyHandle, void* lpSerialNumber, byte* lpbLength, bool bConvertToASCII);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetSelfPower(IntPtr cyHandle, bool* lpbSelfPower);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetMaxPower(IntPtr cyHandle, byte* lpbPower);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetFlushBufferConfig(IntPtr cyHandle, byte* lpbFlushBufferConfig);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetDeviceVersion(IntPtr cyHandle, short* lpwVersion);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetBaudRateConfig(IntPtr cyHandle, BAUD_CONFIG* baudConfigData);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetPortConfig(IntPtr cyHandle, PORT_CONFIG* PortConfig);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_GetLockValue(IntPtr cyHandle, byte* lpbLockValue);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern int CP210x_Reset(IntPtr cyHandle);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xManufacturing.dll")]
        private static extern unsafe int CP210x_CreateHexFile(IntPtr cyHandle, char* lpvFileName);

        /// <summary>
        /// All the simple wrappers follow this shape: call the native function inside try, widen
        /// its result to uint, and turn any exception into CP210x_COMMAND_FAILED.
        /// </summary>
        public byte Reset(IntPtr Handle)
        {
            uint ret = 0;
            try
            {
                // Convert.ToUInt32 throws OverflowException for a negative int. Because it sits
                // inside the try, such a value also comes back as CP210x_COMMAND_FAILED.
                ret = Convert.ToUInt32(CP210x_Reset(Handle));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            // The narrowing to byte sits outside the try. A status above 255 would therefore reach
            // the caller as an OverflowException instead of a code.
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The native call writes the new handle through the pointer into the caller's variable.
        /// That value is what every handle-taking method here expects, until Close.
        /// </summary>
        public byte Open(uint Device, ref IntPtr Handle)
        {
            uint ret = 0;
            unsafe
            {
                // Pinning is required because a ref argument can point into a heap object that the
                // garbage collector might move during the native call.
                fixed (IntPtr* pHandle = &Handle)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_Open(Device, pHandle));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Ends use of a handle from Open. Any later call with the same handle goes to the native
        /// library unchanged.
        /// </summary>
        public byte Close(IntPtr Handle)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_Close(Handle));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Filename is only read, never reassigned, despite ref. A char above 0xFF keeps only its
        /// low byte, so U+0141 is sent as 0x41; an empty name sends just the terminating zero.
        /// </summary>
        public byte CreateHexFile(IntPtr Handle, ref string Filename)
        {
            uint ret = 0;
            byte[] Dat;
            int i;

            // The buffer is one byte longer than the name so the last byte stays zero and ends the
            // string for the native call; each char is cut to its low byte.
            Dat = new Byte[Filename.Length + 1];
            i = 0;
            foreach (Char t in Filename)
            {
                Dat[i++] = (byte)t;
            }
            unsafe
            {
                fixed (byte* pBuffer = &Dat[0])
                {
                    try
                    {
                        // The byte buffer's address is passed as char*. The pointer is the same;
                        // only its declared type changes.
                        ret = Convert.ToUInt32(CP210x_CreateHexFile(Handle, (char*)pBuffer));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Reads all 32 native rows into a pinned array. On success it appends each row to the
        /// caller's list as a new CP210x_Baud_Config.
        /// </summary>
        public byte GetBaudRateConfig(IntPtr Handle, ref List<CP210x_Baud_Config> BaudConfigData)
        {
            uint ret = 0;
            ushort i;

            BAUD_CONFIG[] Data = new BAUD_CONFIG[NUM_BAUD_CONFIGS];
            unsafe
            {
                // Pinning the first element pins the whole array, so the native side can write all
                // 32 rows in place.
                fixed (BAUD_CONFIG* pBuffer = &Data[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetBaudRateConfig(Handle, pBuffer));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            // On failure the list is left as it was, and the rows the native call may have written
            // are dropped.
            if (ret == CP210x_SUCCESS)
            {
                // Rows are added to the end, not put in place of existing items. Calling this
                // twice with the same list leaves 64 entries, so pass a fresh or cleared list.
                for (i = 0; i < NUM_BAUD_CONFIGS; i++)
                {
                    CP210x_Baud_Config baud = new CP210x_Baud_Config();
                    baud.BaudGen = Data[i].BaudGen;
                    baud.BaudRate = Data[i].BaudRate;
                    baud.Prescaler = Data[i].Prescaler;
                    baud.Timer0Reload = Data[i].Timer0Reload;
                    BaudConfigData.Add(baud);
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Builds a complete 32-row table, lets the caller's list override it from the top, and
        /// writes the whole table in one native call.
        /// </summary>
        public byte SetBaudRateConfig(IntPtr Handle, List<CP210x_Baud_Config> BaudConfigData)
        {
            uint ret = 0;
            ushort i = 0;

            BAUD_CONFIG[] Data = new BAUD_CONFIG[NUM_BAUD_CONFIGS];

            // This built-in table is what gets written wherever the caller's list has no entry.
            // Each row sets Prescaler 1, except the last row.
            Data[0].BaudRate = 15000000;
            Data[0].BaudGen = 65520;
            Data[0].Prescaler = 1;
            Data[0].Timer0Reload = 65530;

            Data[1].BaudRate = 15000000;
            Data[1].BaudGen = 65520;
            Data[1].Prescaler = 1;
            Data[1].Timer0Reload = 65530;

            Data[2].BaudRate = 12000000;
            Data[2].BaudGen = 65516;
            Data[2].Prescaler = 1;
            Data[2].Timer0Reload = 65528;

            Data[3].BaudRate = 921600;
            Data[3].BaudGen = 65510;
            Data[3].Prescaler = 1;
            Data[3].Timer0Reload = 65534;

            Data[4].BaudRate = 576000;
            Data[4].BaudGen = 65494;
            Data[4].Prescaler = 1;
            Data[4].Timer0Reload = 65496;

            Data[5].BaudRate = 500000;
            Data[5].BaudGen = 65488;
            Data[5].Prescaler = 1;
            Data[5].Timer0Reload = 65496;

            Data[6].BaudRate = 460800;
            Data[6].BaudGen = 65484;
            Data[6].Prescaler = 1;
            Data[6].Timer0Reload = 65496;

            Data[7].BaudRate = 256000;
            Data[7].BaudGen = 65442;
            Data[7].Prescaler = 1;
            Data[7].Timer0Reload = 65496;

            Data[8].BaudRate = 250000;
            Data[8].BaudGen = 65440;
            Data[8].Prescaler = 1;
            Data[8].Timer0Reload = 65496;

            Data[9].BaudRate = 230400;
            Data[9].BaudGen = 65432;
            Data[9].Prescaler = 1;
            Data[9].Timer0Reload = 65496;

            Data[10].BaudRate = 153600;
            Data[10].BaudGen = 65380;
            Data[10].Prescaler = 1;
            Data[10].Timer0Reload = 65496;

            Data[11].BaudRate = 128000;
            Data[11].BaudGen = 65348;
            Data[11].Prescaler = 1;
            Data[11].Timer0Reload = 65496;

            Data[12].BaudRate = 115200;
            Data[12].BaudGen = 65328;
            Data[12].Prescaler = 1;
            Data[12].Timer0Reload = 65496;

            Data[13].BaudRate = 76800;
            Data[13].BaudGen = 65224;
            Data[13].Prescaler = 1;
            Data[13].Timer0Reload = 65496;

            Data[14].BaudRate = 64000;
            Data[14].BaudGen = 65161;
            Data[14].Prescaler = 1;
            Data[14].Timer0Reload = 65496;

            Data[15].BaudRate = 57600;
            Data[15].BaudGen = 65119;
            Data[15].Prescaler = 1;
            Data[15].Timer0Reload = 65496;

            Data[16].BaudRate = 56000;
            Data[16].BaudGen = 65107;
            Data[16].Prescaler = 1;
            Data[16].Timer0Reload = 65496;

            Data[17].BaudRate = 51200;
            Data[17].BaudGen = 65067;
            Data[17].Prescaler = 1;
            Data[17].Timer0Reload = 65496;

            Data[18].BaudRate = 38400;
            Data[18].BaudGen = 64911;
            Data[18].Prescaler = 1;
            Data[18].Timer0Reload = 65496;

            Data[19].BaudRate = 28800;
            Data[19].BaudGen = 64703;
            Data[19].Prescaler = 1;
            Data[19].Timer0Reload = 65496;

            Data[20].BaudRate = 19200;
            Data[20].BaudGen = 64286;
            Data[20].Prescaler = 1;
            Data[20].Timer0Reload = 65496;

            Data[21].BaudRate = 16000;
            Data[21].BaudGen = 64036;
            Data[21].Prescaler = 1;
            Data[21].Timer0Reload = 65496;

            Data[22].BaudRate = 14400;
            Data[22].BaudGen = 63869;
            Data[22].Prescaler = 1;
            Data[22].Timer0Reload = 65496;

            Data[23].BaudRate = 9600;
            Data[23].BaudGen = 63036;
            Data[23].Prescaler = 1;
            Data[23].Timer0Reload = 65496;

            Data[24].BaudRate = 7200;
            Data[24].BaudGen = 62203;
            Data[24].Prescaler = 1;
            Data[24].Timer0Reload = 65496;

            Data[25].BaudRate = 4800;
            Data[25].BaudGen = 60536;
            Data[25].Prescaler = 1;
            Data[25].Timer0Reload = 65496;

            Data[26].BaudRate = 4000;
            Data[26].BaudGen = 59536;
            Data[26].Prescaler = 1;
            Data[26].Timer0Reload = 65496;

            Data[27].BaudRate = 2400;
            Data[27].BaudGen = 55536;
            Data[27].Prescaler = 1;
            Data[27].Timer0Reload = 65496;

            Data[28].BaudRate = 1800;
            Data[28].BaudGen = 52203;
            Data[28].Prescaler = 1;
            Data[28].Timer0Reload = 65496;

            Data[29].BaudRate = 1200;
            Data[29].BaudGen = 45536;
            Data[29].Prescaler = 1;
            Data[29].Timer0Reload = 65496;

            Data[30].BaudRate = 600;
            Data[30].BaudGen = 25536;
            Data[30].Prescaler = 1;
            Data[30].Timer0Reload = 65496;

            // The last row is the only default with Prescaler 4.
            Data[31].BaudRate = 300;
            Data[31].BaudGen = 45536;
            Data[31].Prescaler = 4;
            Data[31].Timer0Reload = 65496;

            // List entries replace rows in order from row 0. A 3-entry list replaces rows 0 to 2,
            // and rows 3 to 31 keep their defaults. A list of more than 32 entries throws
            // IndexOutOfRangeException here, before any native call and outside any try.
            foreach (CP210x_Baud_Config cfg in BaudConfigData)
            {
                Data[i].BaudRate = cfg.BaudRate;
                Data[i].BaudGen = cfg.BaudGen;
                Data[i].Prescaler = cfg.Prescaler;
                Data[i].Timer0Reload = cfg.Timer0Reload;
                i++;
            }
            unsafe
            {
                fixed (BAUD_CONFIG* pBuffer = &Data[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_SetBaudRateConfig(Handle, pBuffer));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Unlike the other wrappers, this one has no try. If the DLL cannot be loaded or called,
        /// the exception reaches the caller instead of becoming CP210x_COMMAND_FAILED.
        /// </summary>
        public byte GetFlushBufferConfig(IntPtr Handle, ref byte FlushBufferConfig)
        {
            uint ret = 0;
            unsafe
            {
                fixed (byte* pFlush = &FlushBufferConfig)
                {
                    ret = Convert.ToUInt32(CP210x_GetFlushBufferConfig(Handle, pFlush));
                }
            }
            return Convert.ToByte(ret);
        }

        public byte SetFlushBufferConfig(IntPtr Handle, byte FlushBufferConfig)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_SetFlushBufferConfig(Handle, FlushBufferConfig));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The native call writes the lock byte straight into the caller's variable. If the call
        /// throws, the variable is set to 0 and the status is CP210x_COMMAND_FAILED.
        /// </summary>
        public byte GetLockValue(IntPtr Handle, ref byte LockValue)
        {
            uint ret = 0;

            unsafe
            {
                fixed (byte* pLock = &LockValue)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetLockValue(Handle, pLock));
                    }
                    catch
                    {
                        LockValue = 0;
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Takes only the handle and sends no value; whatever it changes is decided entirely by the
        /// native function.
        /// </summary>
        public byte SetLockValue(IntPtr Handle)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_SetLockValue(Handle));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Reads into the caller's byte in place. If the call throws, the byte is set to 0.
        /// </summary>
        public byte GetMaxPower(IntPtr Handle, ref byte MaxPower)
        {
            uint ret = 0;
            unsafe
            {
                fixed (byte* pMax = &MaxPower)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetMaxPower(Handle, pMax));
                    }
                    catch
                    {
                        MaxPower = 0;
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The byte goes to the native call unchanged. CP210x_MAX_MAXPOWER is not checked against
        /// it here.
        /// </summary>
        public byte SetMaxPower(IntPtr Handle, byte MaxPower)
        {
            uint ret = 0;
            try
            {
                ret = Convert.ToUInt32(CP210x_SetMaxPower(Handle, MaxPower));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// DeviceCount is always written: with the native count if the call returns, or with 0 if
        /// it throws. The count gives the range of indexes for Open and the index-based
        /// GetProductString.
        /// </summary>
        public byte GetNumDevices(ref uint DeviceCount)
        {
            unsafe
            {
                uint ret = 0;
                uint cnt;
                try
                {
                    ret = Convert.ToUInt32(CP210x_GetNumDevices(&cnt));
                }
                catch
                {
                    ret = CP210x_COMMAND_FAILED;
                    cnt = 0;
                }
                DeviceCount = cnt;
                return Convert.ToByte(ret);
            }
        }

        public byte GetPartNumber(IntPtr Handle, ref byte PartNum)
        {
            uint ret = 0;

            // The byte is cleared before the call, so a failed or thrown call leaves 0 rather than
            // the caller's old value.
            PartNum = 0;
            unsafe
            {
                fixed (byte* pNum = &PartNum)
                {
                    try
                    {
                        // The pinned byte's address is passed as char*, so the native function
                        // writes into PartNum itself.
                        ret = Convert.ToUInt32(CP210x_GetPartNumber(Handle, (char*)pNum));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The caller's ushort is seen as a short for the native call. The 16 bits are the same, so
        /// a value the native side stores as negative, such as 0xEA60, still reads back as 60000.
        /// </summary>
        public byte GetPid(IntPtr Handle, ref ushort Pid)
        {
            uint ret = 0;
            unsafe
            {
                fixed (ushort* pPid = &Pid)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetDevicePid(Handle, (short*)pPid));
                    }
                    catch
                    {
                        Pid = 0;
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        public byte SetPid(IntPtr Handle, ushort PID)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_SetPid(Handle, PID));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The struct starts zeroed, and its fields are copied to the caller whatever the status.
        /// After a thrown call the caller's object ends up with all zeros; PortConfig must not be
        /// null.
        /// </summary>
        public byte GetPortConfig(IntPtr Handle, ref CP210x_Port_Config PortConfig)
        {
            uint ret = 0;
            PORT_CONFIG port = new PORT_CONFIG();

            unsafe
            {
                // A local struct lives on the stack and cannot move, so its address can be taken
                // without fixed.
                PORT_CONFIG* pPort = &port;
                try
                {
                    ret = Convert.ToUInt32(CP210x_GetPortConfig(Handle, pPort));
                }
                catch
                {
                    ret = CP210x_COMMAND_FAILED;
                }
            }
            PortConfig.EnhancedFxn = port.EnhancedFxn;
            PortConfig.Mode = port.Mode;
            PortConfig.Reset_Latch = port.Reset_Latch;
            PortConfig.Suspend_Latch = port.Suspend_Latch;
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Copies the four managed fields into a native struct and passes its address; PortConfig
        /// must not be null.
        /// </summary>
        public byte SetPortConfig(IntPtr Handle, CP210x_Port_Config PortConfig)
        {
            uint ret = 0;
            PORT_CONFIG port = new PORT_CONFIG();

            port.Mode = PortConfig.Mode;
            port.Reset_Latch = PortConfig.Reset_Latch;
            port.Suspend_Latch = PortConfig.Suspend_Latch;
            port.EnhancedFxn = PortConfig.EnhancedFxn;
            unsafe
            {
                PORT_CONFIG* pPort = &port;
                try
                {
                    ret = Convert.ToUInt32(CP210x_SetPortConfig(Handle, pPort));
                }
                catch
                {
                    ret = CP210x_COMMAND_FAILED;
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// j is an in/out length. It goes in taken from the caller's string and comes back as the
        /// number of bytes the native side filled.
        /// </summary>
        public byte GetProductString(IntPtr Handle, ref string Product)
        {
            uint ret = 0;
            byte[] Str;
            byte i = 0;
            byte j = 0;

            // The string's current length seeds the length argument. Product must not be null, and
            // a length over 255 makes Convert.ToByte throw before any native call.
            j = Convert.ToByte(Product.Length);
            Str = new Byte[CP210x_MAX_PRODUCT_STRLEN];
            unsafe
            {
                fixed (Byte* pStr = &Str[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetDeviceProductString(Handle, pStr, &j, true));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            // The output is cleared even on failure, so callers get an empty string rather than
            // their old text.
            Product = "";
            if (ret == CP210x_SUCCESS)
            {
                // Exactly j bytes are copied, without looking for a terminator. Each byte becomes
                // the char with the same code, so 0x41 becomes 'A'.
                for (i = 0; i < j; i++)
                {
                    Product = Product + Convert.ToChar(Str[i]);
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Works from a device index instead of a handle, so no Open is needed. Flags chooses the
        /// text through the CP210x_RETURN_* constants.
        /// </summary>
        public byte GetProductString(uint DeviceNum, ref string ProductString, uint Flags)
        {
            uint ret = 0;
            ushort cnt = 0;
            byte[] str = new byte[CP210x_MAX_DEVICE_STRLEN];

            unsafe
            {
                fixed (Byte* pStr = &str[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetProductString(DeviceNum, pStr, Flags));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            ProductString = "";
            if (ret == CP210x_SUCCESS)
            {
                // The text ends at the first zero byte or at the end of the buffer. Bytes 0x41,
                // 0x42, 0x00 give "AB".
                while (cnt < str.Length && str[cnt] != 0)
                {
                    ProductString = ProductString + Convert.ToChar(str[cnt++]);
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The native call writes into the caller's bool in place. If it throws, the bool is set to
        /// false.
        /// </summary>
        public byte GetSelfPower(IntPtr Handle, ref bool SelfPower)
        {
            uint ret = 0;

            unsafe
            {
                fixed (bool* pPwr = &SelfPower)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetSelfPower(Handle, pPwr));
                    }
                    catch
                    {
                        SelfPower = false;
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The bool is passed by value to the native function.
        /// </summary>
        public byte SetSelfPower(IntPtr Handle, bool SelfPower)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_SetSelfPower(Handle, SelfPower));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Works like GetProductString(IntPtr, …) with a 63-byte buffer. The same length seeding
        /// applies: SerialNumber must not be null and must be at most 255 chars.
        /// </summary>
        public byte GetSerialNumber(IntPtr Handle, ref string SerialNumber)
        {
            uint ret = 0;
            byte[] Str;
            byte i = 0;
            byte j = 0;

            j = Convert.ToByte(SerialNumber.Length);
            Str = new Byte[CP210x_MAX_SERIAL_STRLEN];
            unsafe
            {
                fixed (Byte* pStr = &Str[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetDeviceSerialNumber(Handle, pStr, &j, true));
                    }
                    catch
                    {
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            SerialNumber = "";
            if (ret == CP210x_SUCCESS)
            {
                for (i = 0; i < j; i++)
                {
                    SerialNumber = SerialNumber + Convert.ToChar(Str[i]);
                }
            }
            return Convert.ToByte(ret);
        }
        /// <summary>
        /// Same reinterpretation as GetPid: the ushort's bits are handed over as a short. If the
        /// call throws, Version is set to 0.
        /// </summary>
        public byte GetVersion(IntPtr Handle, ref ushort Version)
        {
            uint ret = 0;

            unsafe
            {
                fixed (ushort* pVer = &Version)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetDeviceVersion(Handle, (short*)pVer));
                    }
                    catch
                    {
                        Version = 0;
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// In the default unchecked context the cast keeps the bit pattern, so 0x8000 is sent as
        /// -32768 with the same 16 bits.
        /// </summary>
        public byte SetVersion(IntPtr Handle, ushort Version)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_SetDeviceVersion(Handle, (short)Version));
            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Same pattern as GetPid: the 16-bit value is read in place, and it is set to 0 if the
        /// call throws.
        /// </summary>
        public byte GetVid(IntPtr Handle, ref ushort Vid)
        {
            uint ret = 0;

            unsafe
            {
                fixed (ushort* pVid = &Vid)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210x_GetDeviceVid(Handle, (short*)pVid));
                    }
                    catch
                    {
                        Vid = 0;
                        ret = CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// The ushort goes to the native call as is; no check is made on its value.
        /// </summary>
        public byte SetVid(IntPtr Handle, ushort VID)
        {
            uint ret = 0;

            try
            {
                ret = Convert.ToUInt32(CP210x_SetVid(Handle, VID));

            }
            catch
            {
                ret = CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }
    }

}
