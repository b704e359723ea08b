/*
 * Wraps kernel32's CreateFile and CloseHandle and four calls of the CP210x runtime library, each
 * in a method that returns a status byte. Open turns a port name into a device path and stores the
 * new handle in the caller's variable. ReadLatch, WriteLatch, GetProductString and GetSerialNumber
 * take that handle, so Open has to succeed before them, and Close hands it back. The object keeps
 * no state of its own, since the handle lives with the caller. Each method catches exceptions
 * thrown by its call and reports them as CP210x_COMMAND_FAILED.
 */
namespace CP210x
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Thin wrapper over CP210xRuntime.dll; every call takes the handle of the opened COM port,
    /// which Open gets from kernel32's CreateFile and Close gives back.
    /// </summary>
    internal class CP210x_Runtime
    {
        /// <summary>
        /// Access rights for CreateFile. Open combines both so that one handle can read and write
        /// the port.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// With this disposition CreateFile opens only a device that already exists and fails
        /// otherwise, so a wrong port name gives the invalid-handle result.
        /// </summary>
        private const uint OPEN_EXISTING = 3;
        /// <summary>
        /// CreateFile returns this value, all bits set, when it fails; Open compares the new handle
        /// with it.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// CharSet.Ansi marshals the path as 8-bit characters and binds to the ANSI CreateFile
        /// entry point.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);
        /// <summary>
        /// Each library call returns its status as an int, which the wrappers pass through
        /// Convert.ToUInt32 and then Convert.ToByte to form their result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xRuntime.dll")]
        private static extern unsafe int CP210xRT_ReadLatch(IntPtr cyHandle, ushort* lpwLatch);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xRuntime.dll")]
        private static extern int CP210xRT_WriteLatch(IntPtr cyHandle, ushort mask, ushort latch);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xRuntime.dll")]
        private static extern unsafe int CP210xRT_GetDeviceProductString(IntPtr cyHandle, void* lpProduct, byte* lpbLength, bool bConvertToASCII);
        [return: MarshalAs(UnmanagedType.U4)]
        [DllImport("CP210xRuntime.dll")]
        private static extern unsafe int CP210xRT_GetDeviceSerialNumber(IntPtr cyHandle, void* lpSerialNumber, byte* lpbLength, bool bConvertToASCII);

        /// <summary>
        /// Returns 0 with a usable handle on success, otherwise the invalid-handle or
        /// command-failed code. Handle is written even when CreateFile fails.
        /// </summary>
        public byte Open(string Port_Name, ref IntPtr Handle)
        {
            uint ret = 0;

            try
            {
                // Share mode 0 opens the port exclusively, so a second Open of the same port fails
                // while this handle is held. The \\.\ prefix names the device directly; for
                // example "COM3" becomes the path \\.\COM3.
                Handle = CreateFile("\\\\.\\" + Port_Name, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
                if (Handle == INVALID_HANDLE_VALUE)
                {
                    // Handle keeps the invalid value here, so callers must check the result before
                    // passing the handle on.
                    ret = CP210x_Manufacturing.CP210x_INVALID_HANDLE;
                }
            }
            catch
            {
                ret = CP210x_Manufacturing.CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Returns the invalid-handle code when CloseHandle reports failure, as it does for a
        /// handle that is already closed.
        /// </summary>
        public byte Close(IntPtr Handle)
        {
            uint ret = 0;

            try
            {
                if (!CloseHandle(Handle))
                {
                    ret = CP210x_Manufacturing.CP210x_INVALID_HANDLE;
                }
            }
            catch
            {
                ret = CP210x_Manufacturing.CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        public byte ReadLatch(IntPtr Handle, ref ushort Latch)
        {
            uint ret = 0;

            unsafe
            {
                // fixed pins the caller's variable behind the ref, so the library writes the latch
                // straight into it and nothing has to be copied back afterwards.
                fixed (ushort* pLatch = &Latch)
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210xRT_ReadLatch(Handle, pLatch));
                    }
                    catch
                    {
                        // After an exception Latch reads 0, so callers get a defined value along
                        // with the failure code.
                        Latch = 0;
                        ret = CP210x_Manufacturing.CP210x_COMMAND_FAILED;
                    }
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Only the GPIO lines set in Mask take their level from Latch.
        /// </summary>
        public byte WriteLatch(IntPtr Handle, ushort Mask, ushort Latch)
        {
            uint ret = 0;

            try
            {
                // The library's status is returned unchanged, so its own error codes reach the
                // caller.
                ret = Convert.ToUInt32(CP210xRT_WriteLatch(Handle, Mask, Latch));
            }
            catch
            {
                ret = CP210x_Manufacturing.CP210x_COMMAND_FAILED;
            }
            return Convert.ToByte(ret);
        }

        public byte GetProductString(IntPtr Handle, ref string Product)
        {
            uint ret = 0;
            // The buffer holds at most CP210x_MAX_PRODUCT_STRLEN bytes, and j receives the length
            // that the library reports.
            byte[] Str = new Byte[CP210x_Manufacturing.CP210x_MAX_PRODUCT_STRLEN];
            byte i = 0;
            byte j = 0;

            unsafe
            {
                fixed (Byte* pStr = &Str[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210xRT_GetDeviceProductString(Handle, pStr, &j, true));
                    }
                    catch
                    {
                        ret = CP210x_Manufacturing.CP210x_COMMAND_FAILED;
                    }
                }
            }
            // Product is cleared first, so any failure leaves the caller with an empty string
            // rather than its previous text.
            Product = "";
            if (ret == CP210x_Manufacturing.CP210x_SUCCESS)
            {
                // Only the first j bytes are used. Example: j = 5 with the bytes for
                // 'Q','Z','1','0','0' yields "QZ100", and a j of 0 leaves the string empty.
                for (i = 0; i < j; i++)
                {
                    // Convert.ToChar turns each byte into the char with the same code value.
                    Product = Product + Convert.ToChar(Str[i]);
                }
            }
            return Convert.ToByte(ret);
        }

        /// <summary>
        /// Works the same way as GetProductString, but with the serial-number call and a buffer of
        /// CP210x_MAX_SERIAL_STRLEN bytes; on failure SerialNumber is left empty.
        /// </summary>
        public byte GetSerialNumber(IntPtr Handle, ref string SerialNumber)
        {
            uint ret = 0;
            byte[] Str = new Byte[CP210x_Manufacturing.CP210x_MAX_SERIAL_STRLEN];
            byte i = 0;
            byte j = 0;

            unsafe
            {
                fixed (Byte* pStr = &Str[0])
                {
                    try
                    {
                        ret = Convert.ToUInt32(CP210xRT_GetDeviceSerialNumber(Handle, pStr, &j, true));
                    }
                    catch
                    {
                        ret = CP210x_Manufacturing.CP210x_COMMAND_FAILED;
                    }
                }
            }
            SerialNumber = "";
            if (ret == CP210x_Manufacturing.CP210x_SUCCESS)
            {
                for (i = 0; i < j; i++)
                {
                    SerialNumber = SerialNumber + Convert.ToChar(Str[i]);
                }
            }
            return Convert.ToByte(ret);
        }
    }
}
