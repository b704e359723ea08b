/*
 * Finds attached CP210x-based devices whose USB vendor and product IDs appear in a product
 * catalogue, ties each one to its serial port name, and then reads or changes their GPIO latches
 * and baud-rate tables. The constructor does all discovery once. It loads the catalogue through
 * Setup_Quateza_Devices and opens every device by index through CP210x_Manufacturing to read its
 * descriptors. It then opens every system port through CP210x_Runtime to match product and serial
 * strings, and last groups the devices into adaptor, RS-232 and monitor links. Links hold
 * positions in Quateza_Devices, so that list keeps its order after construction. Public methods
 * take a port name, found by scanning Quateza_Devices, or a link index, and the ones that touch
 * hardware close each handle they open before returning.
 */
namespace CP210x
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One instance holds a snapshot taken when it is constructed; nothing in the class scans
    /// again, so devices plugged in or removed later are seen only by a new instance.
    /// </summary>
    public class CP210x_Interface
    {
        /// <summary>
        /// Opens devices by enumeration index; used for descriptor reads, the stored port
        /// configuration and the baud-rate tables.
        /// </summary>
        private CP210x_Manufacturing CP210x_MFG;
        /// <summary>
        /// Opens devices by serial port name; used for live latch reads and writes and for the
        /// product and serial strings that tie a port to a device.
        /// </summary>
        private CP210x_Runtime CP210x_RUN;

        /// <summary>
        /// Every catalogued device found during construction, in discovery order; each link list
        /// below stores ushort positions in this list.
        /// </summary>
        private List<Quateza_Info> Quateza_Devices;
        private List<Quateza_Monitor_Links> Quateza_Monitors;
        /// <summary>
        /// One entry per device whose VID/PID is in Quateza_Adaptor_IDs, in the order of
        /// Quateza_Devices.
        /// </summary>
        private List<Quateza_Adaptor_Links> Quateza_Adaptors;
        private List<Quateza_RS232_Adaptor_Links> Quateza_RS232;

        /// <summary>
        /// Catalogue of VID/PID pairs with capability flags, filled by Setup_Quateza_Devices before
        /// any device is opened.
        /// </summary>
        private List<Quateza_Adaptor_Info> Quateza_Adaptor_IDs;
        private List<Quateza_Monitor_Info> Quateza_Monitor_IDs;
        /// <summary>
        /// Any VID/PID in this list counts a device as catalogued during the scan and gives it an
        /// RS-232 link.
        /// </summary>
        private List<Quateza_RS232_Adaptor_Info> Quateza_RS232_IDs;

        /// <summary>
        /// This map and the next are filled together when a port's strings match a device, so each
        /// holds the reverse of the other; the uint is the enumeration index.
        /// </summary>
        private Dictionary<string, uint> ComPort_2_DeviceID;
        private Dictionary<uint, string> DeviceID_2_ComPort;

        /// <summary>
        /// Values are the same Quateza_Info objects that sit in Quateza_Devices, so a change made
        /// through one is seen through the other.
        /// </summary>
        private Dictionary<uint, Quateza_Info> DeviceID_2_Info;

        /// <summary>
        /// Reads three product groups from Quateza_Technology.Products, prints one console row per
        /// entry and appends it to the ID lists. It must run before the constructor's device scan,
        /// because that scan keeps only devices whose VID/PID appears in these lists.
        /// </summary>
        private void Setup_Quateza_Devices()
        {
            ushort VID, PID;
            bool Mode, AXID, Wakeup, KeepAlive;

            Quateza_Technology.Products Prod = new Quateza_Technology.Products();

            Console.WriteLine("-- Quateza DS101 Adapters --");

            // The loop bound is read again on each pass, and catalogue indices run from 1 through
            // the count.
            ushort i;

            for (i = 1; i <= Prod.get_Product_Count(Quateza_Technology.Products.Group.AXID); i++)
            {
                VID = Prod.get_Product_VID(Quateza_Technology.Products.Group.AXID, i);
                PID = Prod.get_Product_PID(Quateza_Technology.Products.Group.AXID, i);
                Mode = Prod.isMode_Changeable(VID, PID);
                AXID = Prod.isAXID_Changeable(VID, PID);
                Wakeup = Prod.isWakeup_Changeable(VID, PID);
                KeepAlive = Prod.isKeepAlive_Changeable(VID, PID);

                // Each row prints VID and PID as four upper-case hex digits, e.g. 0x0ABC, then the
                // four flags in the order Mode, AXID, Wakeup, KeepAlive.
                Console.Write("VID : 0x" + VID.ToString("X4") + " ");
                Console.Write("PID : 0x" + PID.ToString("X4") + " ");
                Console.Write(Mode ? "true " : "false ");
                Console.Write(AXID ? "true " : "false ");
                Console.Write(Wakeup ? "true " : "false ");
                Console.WriteLine(KeepAlive ? "true" : "false");

                // Both DS101 groups go into the same list, so no later code can tell which group
                // an adaptor came from.
                Quateza_Adaptor_IDs.Add(new Quateza_Adaptor_Info(VID, PID, Mode, AXID, Wakeup, KeepAlive));
            }

            Console.WriteLine("-- Bridavia DS101 Adapters --");

            for (i = 1; i <= Prod.get_Product_Count(Quateza_Technology.Products.Group.BRIDAVIA_AXID); i++)
            {
                VID = Prod.get_Product_VID(Quateza_Technology.Products.Group.BRIDAVIA_AXID, i);
                PID = Prod.get_Product_PID(Quateza_Technology.Products.Group.BRIDAVIA_AXID, i);
                Mode = Prod.isMode_Changeable(VID, PID);
                AXID = Prod.isAXID_Changeable(VID, PID);
                Wakeup = Prod.isWakeup_Changeable(VID, PID);
                KeepAlive = Prod.isKeepAlive_Changeable(VID, PID);

                Console.Write("VID : 0x" + VID.ToString("X4") + " ");
                Console.Write("PID : 0x" + PID.ToString("X4") + " ");
                Console.Write(Mode ? "true " : "false ");
                Console.Write(AXID ? "true " : "false ");
                Console.Write(Wakeup ? "true " : "false ");
                Console.WriteLine(KeepAlive ? "true" : "false");

                Quateza_Adaptor_IDs.Add(new Quateza_Adaptor_Info(VID, PID, Mode, AXID, Wakeup, KeepAlive));
            }

            Console.WriteLine("-- Bus Monitors --");

            for (i = 1; i <= Prod.get_Product_Count(Quateza_Technology.Products.Group.BUS_MONITORS); i++)
            {
                VID = Prod.get_Product_VID(Quateza_Technology.Products.Group.BUS_MONITORS, i);
                PID = Prod.get_Product_PID(Quateza_Technology.Products.Group.BUS_MONITORS, i);

                Console.Write("VID : 0x" + VID.ToString("X4") + " ");
                Console.Write("PID : 0x" + PID.ToString("X4") + " ");
                // Bus monitors get no capability lookup; a fixed true is printed and stored as
                // Mode.
                Console.WriteLine("true");

                Quateza_Monitor_IDs.Add(new Quateza_Monitor_Info(VID, PID, true));
            }
        }

        /// <summary>
        /// Descriptor snapshot of one matched device, read once in the constructor. Device_ID is
        /// the enumeration index later passed to CP210x_MFG.Open. ComPort stays empty until some
        /// port's product and serial strings match.
        /// </summary>
        private class Quateza_Info
        {
            public uint Device_ID;
            public ushort VID;
            public ushort PID;
            public byte LockValue;
            public byte MaxPower;
            public byte PartNumber;
            public string Product;
            public bool SelfPower;
            public string SerialNumber;
            public ushort Version;
            /// <summary>
            /// Set true only when the device is added to Quateza_Devices; it says nothing about
            /// which of the descriptor reads succeeded.
            /// </summary>
            public bool Valid;
            public string ComPort;

            public Quateza_Info()
            {
                Device_ID = 0;
                VID = 0;
                PID = 0;
                LockValue = 0;
                MaxPower = 0;
                PartNumber = 0;
                Product = "";
                SelfPower = false;
                SerialNumber = "";
                Version = 0;
                // Starting from empty strings means the Equals and EndsWith calls elsewhere run on
                // strings, not null, for fields that no read has set.
                ComPort = "";

                Valid = false;
            }
        }

        /// <summary>
        /// The port fields index Quateza_Devices. An index is meaningful only while its Valid flag
        /// is set, because 0 is also the default value.
        /// </summary>
        private class Quateza_Monitor_Links
        {
            public ushort PortA_QuatezaID;
            public ushort PortB_QuatezaID;
            public bool PortA_Valid;
            public bool PortB_Valid;

            public Quateza_Monitor_Links()
            {
                PortA_QuatezaID = 0;
                PortB_QuatezaID = 0;
                PortA_Valid = false;
                PortB_Valid = false;
            }
        }

        /// <summary>
        /// QuatezaID is a position in Quateza_Devices; the constructor sets Valid to true on each
        /// link it adds.
        /// </summary>
        private class Quateza_Adaptor_Links
        {
            public ushort QuatezaID;
            public bool Valid;

            public Quateza_Adaptor_Links()
            {
                QuatezaID = 0;
                Valid = false;
            }
        }

        /// <summary>
        /// Same layout as Quateza_Adaptor_Links, for devices found in the RS-232 catalogue.
        /// </summary>
        private class Quateza_RS232_Adaptor_Links
        {
            public ushort QuatezaID;
            public bool Valid;

            public Quateza_RS232_Adaptor_Links()
            {
                QuatezaID = 0;
                Valid = false;
            }
        }

        /// <summary>
        /// Identity is a 32-bit key with the vendor ID in the high 16 bits and the product ID in
        /// the low 16. The four flags record which settings the catalogue marks as changeable, and
        /// they take no part in equality.
        /// </summary>
        private class Quateza_Adaptor_Info
        {
            private uint _ID;
            private bool _Mode;
            private bool _AXID;
            private bool _Wakeup;
            private bool _Keep_Alive;


            public Quateza_Adaptor_Info(ushort Vendor_ID, ushort Device_ID, bool Mode, bool AXID, bool Wakeup, bool Keep_Alive)
            {
                // Example: VID 0x1234 and PID 0x00AB give the key 0x123400AB.
                _ID = (uint)Vendor_ID << 16;
                _ID |= (uint)Device_ID;
                _Mode = Mode;
                _AXID = AXID;
                _Wakeup = Wakeup;
                _Keep_Alive = Keep_Alive;
            }

            public bool Mode
            {
                get
                {
                    return _Mode;
                }
                set
                {
                    _Mode = value;
                }
            }

            public bool AXID
            {
                get
                {
                    return _AXID;
                }
                set
                {
                    _AXID = value;
                }
            }

            public bool Wakeup
            {
                get
                {
                    return _Wakeup;
                }
                set
                {
                    _Wakeup = value;
                }
            }

            public bool Keep_Alive
            {
                get
                {
                    return _Keep_Alive;
                }
                set
                {
                    _Keep_Alive = value;
                }
            }

            /// <summary>
            /// Setting ID replaces both halves at once; it must keep the high-VID, low-PID layout
            /// for Equals(ushort, ushort) to go on matching.
            /// </summary>
            public uint ID
            {
                get
                {
                    return _ID;
                }
                set
                {
                    _ID = value;
                }
            }

            /// <summary>
            /// Equality uses only ID, so List.Contains finds a catalogue entry from a probe built
            /// with any flag values.
            /// </summary>
            public override bool Equals(object obj)
            {
                // If parameter is null return false.
                if (obj == null)
                {
                    return false;
                }

                // If parameter cannot be cast to Quateza_Adaptor_Info return false.
                Quateza_Adaptor_Info p = obj as Quateza_Adaptor_Info;
                if ((object)p == null)
                {
                    return false;
                }

                // Return true if the fields match:
                return (ID == p.ID);
            }

            /// <summary>
            /// Hashing the same key that Equals compares keeps equal entries in the same bucket of
            /// hashed collections.
            /// </summary>
            public override int GetHashCode()
            {
                return this._ID.GetHashCode();
            }

            /// <summary>
            /// Packs the pair the same way as the constructor and compares the keys, so no probe
            /// object is needed.
            /// </summary>
            public bool Equals(ushort VID, ushort PID)
            {
                uint Temp = (uint)VID << 16;
                Temp |= (uint)PID;

                return (Temp == _ID);
            }
        }

        /// <summary>
        /// Same key layout and ID-only equality as Quateza_Adaptor_Info, with a single Mode flag.
        /// </summary>
        private class Quateza_RS232_Adaptor_Info
        {
            private uint _ID;
            private bool _Mode;


            public Quateza_RS232_Adaptor_Info(ushort Vendor_ID, ushort Device_ID, bool Mode)
            {
                _ID = (uint)Vendor_ID << 16;
                _ID |= (uint)Device_ID;
                _Mode = Mode;
            }

            public bool Mode
            {
                get
                {
                    return _Mode;
                }
                set
                {
                    _Mode = value;
                }
            }

            public uint ID
            {
                get
                {
                    return _ID;
                }
                set
                {
                    _ID = value;
                }
            }

            public override bool Equals(object obj)
            {
                // If parameter is null return false.
                if (obj == null)
                {
                    return false;
                }

                // If parameter cannot be cast to Quateza_RS232_Adaptor_Info return false.
                Quateza_RS232_Adaptor_Info p = obj as Quateza_RS232_Adaptor_Info;
                if ((object)p == null)
                {
                    return false;
                }

                // Return true if the fields match:
                return (ID == p.ID);
            }

            public override int GetHashCode()
            {
                return this._ID.GetHashCode();
            }

            public bool Equals(ushort VID, ushort PID)
            {
                uint Temp = (uint)VID << 16;
                Temp |= (uint)PID;

                return (Temp == _ID);
            }
        }

        /// <summary>
        /// Same key layout and ID-only equality; the entries made by Setup_Quateza_Devices always
        /// carry Mode true.
        /// </summary>
        private class Quateza_Monitor_Info
        {
            private uint _ID;
            private bool _Mode;


            public Quateza_Monitor_Info(ushort Vendor_ID, ushort Device_ID, bool Mode)
            {
                _ID = (uint)Vendor_ID << 16;
                _ID |= (uint)Device_ID;
                _Mode = Mode;
            }

            public bool Mode
            {
                get
                {
                    return _Mode;
                }
                set
                {
                    _Mode = value;
                }
            }


            public uint ID
            {
                get
                {
                    return _ID;
                }
                set
                {
                    _ID = value;
                }
            }

            public override bool Equals(object obj)
            {
                // If parameter is null return false.
                if (obj == null)
                {
                    return false;
                }

                // If parameter cannot be cast to Quateza_Monitor_Info return false.
                Quateza_Monitor_Info p = obj as Quateza_Monitor_Info;
                if ((object)p == null)
                {
                    return false;
                }

                // Return true if the fields match:
                return (ID == p.ID);
            }

            public override int GetHashCode()
            {
                return this._ID.GetHashCode();
            }

            public bool Equals(ushort VID, ushort PID)
            {
                uint Temp = (uint)VID << 16;
                Temp |= (uint)PID;

                return (Temp == _ID);
            }
        }

        /// <summary>
        /// Builds the device picture in four steps whose order matters. The catalogue is loaded
        /// first. Devices are then enumerated and filtered against it. Ports are matched to devices
        /// by strings read through the runtime API. Only then are links built, because links need
        /// final positions in Quateza_Devices. A device or port that cannot be opened or read is
        /// skipped without any status being reported.
        /// </summary>
        public CP210x_Interface()
        {
            CP210x_MFG = new CP210x_Manufacturing();
            CP210x_RUN = new CP210x_Runtime();

            ComPort_2_DeviceID = new Dictionary<string, uint>();
            DeviceID_2_ComPort = new Dictionary<uint, string>();
            DeviceID_2_Info = new Dictionary<uint, Quateza_Info>();

            Quateza_Devices = new List<Quateza_Info>();

            Quateza_Adaptors = new List<Quateza_Adaptor_Links>();
            Quateza_RS232 = new List<Quateza_RS232_Adaptor_Links>();
            Quateza_Monitors = new List<Quateza_Monitor_Links>();

            Quateza_Adaptor_IDs = new List<Quateza_Adaptor_Info>();
            Quateza_RS232_IDs = new List<Quateza_RS232_Adaptor_Info>();
            Quateza_Monitor_IDs = new List<Quateza_Monitor_Info>();

            // Stays 0 if GetNumDevices fails, and then the whole enumeration step is skipped.
            uint Number_of_CP210x_Devices = 0;

            IntPtr tempDevice = IntPtr.Zero;

            Setup_Quateza_Devices();

            if (CP210x_MFG.GetNumDevices(ref Number_of_CP210x_Devices) == CP210x_Status.CP210x_SUCCESS)
            {
                // Counts down, decrementing before Open so the uint never wraps below zero; with 3
                // devices the indices opened are 2, 1, 0, and Quateza_Devices ends up in that
                // reverse order.
                while (Number_of_CP210x_Devices > 0)
                {
                    // Reset before each Open so a handle from the previous pass is not carried
                    // into this one.
                    tempDevice = IntPtr.Zero;
                    Number_of_CP210x_Devices -= 1;

                    if (CP210x_MFG.Open(Number_of_CP210x_Devices, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                    {
                        // valid stays true only if both reads succeed; both reads are always
                        // attempted, because each is its own statement.
                        bool valid = true;
                        ushort VID = 0, PID = 0;

                        valid &= (CP210x_MFG.GetVid(tempDevice, ref VID) == CP210x_Status.CP210x_SUCCESS);
                        valid &= (CP210x_MFG.GetPid(tempDevice, ref PID) == CP210x_Status.CP210x_SUCCESS);

                        if (valid)
                        {
                            // The flag arguments are placeholders: Equals compares only the packed
                            // VID/PID, so these probes match on IDs alone.
                            if (Quateza_Adaptor_IDs.Contains(new Quateza_Adaptor_Info(VID, PID, true, true, true, true)) ||
                                Quateza_RS232_IDs.Contains(new Quateza_RS232_Adaptor_Info(VID, PID, true)) ||
                                Quateza_Monitor_IDs.Contains(new Quateza_Monitor_Info(VID, PID, true)))
                            {
                                Quateza_Info tempInfo = new Quateza_Info();

                                // The enumeration index is kept because the manufacturing API
                                // reopens devices by index, not by port name.
                                tempInfo.Device_ID = Number_of_CP210x_Devices;
                                tempInfo.PID = PID;
                                tempInfo.VID = VID;

                                // Failures from these reads are ignored. A field that fails keeps
                                // its default from the Quateza_Info constructor.
                                CP210x_MFG.GetLockValue(tempDevice, ref tempInfo.LockValue);
                                CP210x_MFG.GetMaxPower(tempDevice, ref tempInfo.MaxPower);
                                CP210x_MFG.GetPartNumber(tempDevice, ref tempInfo.PartNumber);
                                CP210x_MFG.GetProductString(tempDevice, ref tempInfo.Product);
                                CP210x_MFG.GetSelfPower(tempDevice, ref tempInfo.SelfPower);
                                CP210x_MFG.GetSerialNumber(tempDevice, ref tempInfo.SerialNumber);
                                CP210x_MFG.GetVersion(tempDevice, ref tempInfo.Version);
                                tempInfo.Valid = true;

                                Quateza_Devices.Add(tempInfo);
                            }
                        }

                        // Runs for every device that opened, matched or not, so each handle is
                        // released before the next index is tried.
                        CP210x_MFG.Close(tempDevice);
                    }
                }
            }

            // Port names come from the system list, which can contain the same name more than
            // once.
            string[] all_names = System.IO.Ports.SerialPort.GetPortNames();

            // Each later copy of a name is overwritten with a marker, so the real name is opened
            // once; e.g. [COM3, COM4, COM3] becomes [COM3, COM4, DUPE!]. An empty array skips the
            // loop, since Length - 1 is -1.
            for (ushort i = 0; i < all_names.Length - 1; i++)
            {
                for (int j = i + 1; j < all_names.Length; j++)
                {
                    if (all_names[i] == all_names[j])
                    {
                        all_names[j] = "DUPE!";
                    }
                }
            }

            // Every name, marker included, is passed to CP210x_RUN.Open; only a port that opens is
            // read and closed.
            foreach (String name in all_names)
            {
                if (CP210x_RUN.Open(name, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                {
                    string SERIAL, PRODUCT;

                    SERIAL = "";
                    PRODUCT = "";

                    // Both strings must be read before any matching; a port whose reads fail is
                    // closed without touching any device.
                    if ((CP210x_RUN.GetSerialNumber(tempDevice, ref SERIAL) == CP210x_Status.CP210x_SUCCESS) &&
                        (CP210x_RUN.GetProductString(tempDevice, ref PRODUCT) == CP210x_Status.CP210x_SUCCESS))
                    {
                        // A match needs both product and serial. The loop does not stop at the
                        // first hit, so every device with the same pair gets this port, and
                        // Dictionary.Add throws ArgumentException if a port name or device index
                        // is added twice.
                        foreach (Quateza_Info tempQuateza in Quateza_Devices)
                        {
                            if (tempQuateza.Product.Equals(PRODUCT) && tempQuateza.SerialNumber.Equals(SERIAL))
                            {
                                tempQuateza.ComPort = name;
                                ComPort_2_DeviceID.Add(name, tempQuateza.Device_ID);
                                DeviceID_2_ComPort.Add(tempQuateza.Device_ID, name);
                                DeviceID_2_Info.Add(tempQuateza.Device_ID, tempQuateza);
                            }
                        }
                    }

                    CP210x_RUN.Close(tempDevice);
                }
            }

            // Runs after port matching; i is a position in Quateza_Devices, which is what every
            // link stores.
            for (ushort i = 0; i < Quateza_Devices.Count; i++)
            {
                // Monitor devices come in halves whose serial numbers share a stem and end in a or
                // b; a serial with any other last character gives no monitor link.
                if (Quateza_Monitor_IDs.Contains(new Quateza_Monitor_Info(Quateza_Devices[i].VID, Quateza_Devices[i].PID, true)))
                {
                    // For an a-half: skip it if a link already holds this serial as its A half,
                    // else attach it to each link whose B half is stem plus b, else start a new
                    // link. E.g. X12b seen first makes a link with only B, and X12a then joins it
                    // as A.
                    if (Quateza_Devices[i].SerialNumber.EndsWith("a"))
                    {
                        bool Link_Found = false;
                        foreach (Quateza_Monitor_Links tempMonitor in Quateza_Monitors)
                        {
                            // Stem plus a rebuilds this device's own serial, so this test finds a
                            // link that already has this exact serial on its A side.
                            if (tempMonitor.PortA_Valid && Quateza_Devices[tempMonitor.PortA_QuatezaID].SerialNumber.Equals(Quateza_Devices[i].SerialNumber.Substring(0, Quateza_Devices[i].SerialNumber.Length - 1) + "a"))
                            {
                                Link_Found = true;
                            }
                        }

                        if (!Link_Found)
                        {
                            bool Link_Joined = false;
                            foreach (Quateza_Monitor_Links tempMonitor in Quateza_Monitors)
                            {
                                // Joining does not break, so every link whose B half matches the
                                // stem takes this device as its A half.
                                if (tempMonitor.PortB_Valid && Quateza_Devices[tempMonitor.PortB_QuatezaID].SerialNumber.Equals(Quateza_Devices[i].SerialNumber.Substring(0, Quateza_Devices[i].SerialNumber.Length - 1) + "b"))
                                {
                                    tempMonitor.PortA_QuatezaID = i;
                                    tempMonitor.PortA_Valid = true;
                                    Link_Joined = true;
                                }
                            }

                            // No partner yet, so a link with only an A half is made; a later
                            // b-half with the same stem joins it.
                            if (!Link_Joined)
                            {
                                Quateza_Monitor_Links tempMonitor = new Quateza_Monitor_Links();

                                tempMonitor.PortA_QuatezaID = i;
                                tempMonitor.PortA_Valid = true;
                                Quateza_Monitors.Add(tempMonitor);
                            }
                        }
                    }
                    else if (Quateza_Devices[i].SerialNumber.EndsWith("b"))
                    {
                        bool Link_Found = false;
                        foreach (Quateza_Monitor_Links tempMonitor in Quateza_Monitors)
                        {
                            if (tempMonitor.PortB_Valid && Quateza_Devices[tempMonitor.PortB_QuatezaID].SerialNumber.Equals(Quateza_Devices[i].SerialNumber.Substring(0, Quateza_Devices[i].SerialNumber.Length - 1) + "b"))
                            {
                                Link_Found = true;
                            }
                        }

                        if (!Link_Found)
                        {
                            bool Link_Joined = false;
                            foreach (Quateza_Monitor_Links tempMonitor in Quateza_Monitors)
                            {
                                if (tempMonitor.PortA_Valid && Quateza_Devices[tempMonitor.PortA_QuatezaID].SerialNumber.Equals(Quateza_Devices[i].SerialNumber.Substring(0, Quateza_Devices[i].SerialNumber.Length - 1) + "a"))
                                {
                                    tempMonitor.PortB_QuatezaID = i;
                                    tempMonitor.PortB_Valid = true;
                                    Link_Joined = true;
                                }
                            }

                            // No partner yet, so a link with only a B half is made; a later a-half
                            // with the same stem joins it.
                            if (!Link_Joined)
                            {
                                Quateza_Monitor_Links tempMonitor = new Quateza_Monitor_Links();

                                tempMonitor.PortB_QuatezaID = i;
                                tempMonitor.PortB_Valid = true;
                                Quateza_Monitors.Add(tempMonitor);
                            }
                        }
                    }
                }

                // Adaptor and RS-232 membership are tested for every device, apart from the
                // monitor test, so a VID/PID in more than one catalogue list gives more than one
                // link.
                if (Quateza_Adaptor_IDs.Contains(new Quateza_Adaptor_Info(Quateza_Devices[i].VID, Quateza_Devices[i].PID, true, true, true, true)))
                {
                    Quateza_Adaptor_Links tempAdaptor = new Quateza_Adaptor_Links();

                    tempAdaptor.QuatezaID = i;
                    tempAdaptor.Valid = true;
                    Quateza_Adaptors.Add(tempAdaptor);
                }

                if (Quateza_RS232_IDs.Contains(new Quateza_RS232_Adaptor_Info(Quateza_Devices[i].VID, Quateza_Devices[i].PID, true)))
                {
                    Quateza_RS232_Adaptor_Links tempAdaptor = new Quateza_RS232_Adaptor_Links();

                    tempAdaptor.QuatezaID = i;
                    tempAdaptor.Valid = true;
                    Quateza_RS232.Add(tempAdaptor);
                }
            }
        }


        /// <summary>
        /// Counts from the lists built in the constructor; Convert.ToUInt16 throws
        /// OverflowException for counts above 65535, here and in the three counters below.
        /// </summary>
        public UInt16 Number_of_Devices()
        {
            return Convert.ToUInt16(Quateza_Devices.Count);
        }

        public UInt16 Number_of_Adaptors()
        {
            return Convert.ToUInt16(Quateza_Adaptors.Count);
        }

        /// <summary>
        /// Counts links, not devices: a monitor whose two halves were paired counts once.
        /// </summary>
        public UInt16 Number_of_Monitors()
        {
            return Convert.ToUInt16(Quateza_Monitors.Count);
        }

        public UInt16 Number_of_RS232_Adaptors()
        {
            return Convert.ToUInt16(Quateza_RS232.Count);
        }

        /// <summary>
        /// One entry per device in Quateza_Devices order; a device that no port matched contributes
        /// an empty string.
        /// </summary>
        public List<String> Get_Quateza_COM_Ports()
        {
            List<String> Port_Names = new List<string>();

            foreach (Quateza_Info temp in Quateza_Devices)
            {
                Port_Names.Add(temp.ComPort);
            }

            return Port_Names;
        }

        /// <summary>
        /// Turns each adaptor link's stored position into that device's port name, in link order.
        /// </summary>
        public List<String> Get_Adaptor_COM_Ports()
        {
            List<String> Port_Names = new List<string>();

            foreach (Quateza_Adaptor_Links tempAdaptor in Quateza_Adaptors)
            {
                Port_Names.Add(Quateza_Devices[tempAdaptor.QuatezaID].ComPort);
            }

            return Port_Names;
        }

        public List<String> Get_RS232_Adaptor_COM_Ports()
        {
            List<String> Port_Names = new List<string>();

            foreach (Quateza_RS232_Adaptor_Links tempAdaptor in Quateza_RS232)
            {
                Port_Names.Add(Quateza_Devices[tempAdaptor.QuatezaID].ComPort);
            }

            return Port_Names;
        }

        /// <summary>
        /// Builds one label per monitor link, numbered from 1 in link order; e.g. a link whose A
        /// half has serial X12a gives MONITOR #1 : s/n X12. Every linked serial ends in a or b, so
        /// dropping the last character never meets an empty string.
        /// </summary>
        public List<String> Get_Quateza_Monitors()
        {
            List<String> Port_Names = new List<String>();

            for (ushort i = 0; i < Quateza_Monitors.Count; i++)
            {
                string tempText = "MONITOR #";
                tempText += (i + 1).ToString() + " : s/n ";

                // The label uses the serial number of the A half, or of the B half when no A half
                // was found, with its last character removed.
                ushort Label_ID = Quateza_Monitors[i].PortA_Valid ? Quateza_Monitors[i].PortA_QuatezaID : Quateza_Monitors[i].PortB_QuatezaID;
                tempText += Quateza_Devices[Label_ID].SerialNumber.Substring(0, Quateza_Devices[Label_ID].SerialNumber.Length - 1);

                Port_Names.Add(tempText);
            }

            return Port_Names;
        }

        /// <summary>
        /// Device_Number indexes Quateza_Monitors. The same GPIO update goes to each half that is
        /// present, and each half costs a 250 ms wait.
        /// </summary>
        public void Set_Monitor_GPIO(UInt16 Device_Number, byte Value, byte Mask)
        {
            if (Quateza_Monitors[Device_Number].PortA_Valid)
            {
                Set_Adaptor_GPIO(Quateza_Devices[Quateza_Monitors[Device_Number].PortA_QuatezaID].ComPort, Value, Mask);
            }

            if (Quateza_Monitors[Device_Number].PortB_Valid)
            {
                Set_Adaptor_GPIO(Quateza_Devices[Quateza_Monitors[Device_Number].PortB_QuatezaID].ComPort, Value, Mask);
            }
        }

        /// <summary>
        /// Device indexes Quateza_Monitors. Returns the literal ERROR! when the link has no A half,
        /// and the List indexer throws ArgumentOutOfRangeException for an index outside the list.
        /// </summary>
        public String Get_Monitor_COM_A(int Device)
        {
            if (Quateza_Monitors[Device].PortA_Valid)
            {
                return Quateza_Devices[Quateza_Monitors[Device].PortA_QuatezaID].ComPort;
            }
            else
            {
                return "ERROR!";
            }
        }

        /// <summary>
        /// Same as Get_Monitor_COM_A, for the B half.
        /// </summary>
        public String Get_Monitor_COM_B(int Device)
        {
            if (Quateza_Monitors[Device].PortB_Valid)
            {
                return Quateza_Devices[Quateza_Monitors[Device].PortB_QuatezaID].ComPort;
            }
            else
            {
                return "ERROR!";
            }
        }

        /// <summary>
        /// Applies one Value/Mask update to the first device whose ComPort equals Port_Name: once
        /// to the live latch through the runtime API, and once to the stored reset and suspend
        /// latches through the manufacturing API. Nothing happens when no device has that port
        /// name.
        /// </summary>
        public void Set_Adaptor_GPIO(string Port_Name, byte Value, byte Mask)
        {
            IntPtr tempDevice = IntPtr.Zero;

            ushort Latch_Value = 0;
            ushort Mask_Value = 0;

            // The stored latch words take the byte in their upper half; e.g. Value 4 and Mask 4
            // give 0x0400 for both. A byte shifted left by 8 is at most 0xFF00, so the conversion
            // cannot overflow.
            Latch_Value = Convert.ToUInt16(Value << 8);
            Mask_Value = Convert.ToUInt16(Mask << 8);

            CP210x_Port_Config PortConfig = new CP210x_Port_Config();

            foreach (Quateza_Info tempQuateza in Quateza_Devices)
            {
                if (tempQuateza.ComPort.Equals(Port_Name))
                {
                    if (CP210x_RUN.Open(tempQuateza.ComPort, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                    {
                        // The live write takes Mask first and Value second, both unshifted, and
                        // its status is not checked.
                        CP210x_RUN.WriteLatch(tempDevice, Convert.ToUInt16(Mask), Convert.ToUInt16(Value));
                        CP210x_RUN.Close(tempDevice);
                    }
                    // Reopens the same device by enumeration index into tempDevice; the runtime
                    // handle held there was closed just above.
                    if (CP210x_MFG.Open(tempQuateza.Device_ID, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                    {
                        // A configuration that could not be read is not written back, so the
                        // stored power-on latches are never replaced by zeroes.
                        if (CP210x_MFG.GetPortConfig(tempDevice, ref PortConfig) == CP210x_Status.CP210x_SUCCESS)
                        {
                            // Clears and then sets only the masked bits: with both words 0x0400,
                            // AND with 0xFBFF clears bit 10, OR sets it, and the other 15 bits
                            // keep what was read. The suspend latch gets the same update.
                            PortConfig.Reset_Latch &= Convert.ToUInt16(0xFFFF ^ Mask_Value);
                            PortConfig.Reset_Latch |= Convert.ToUInt16(Latch_Value & Mask_Value);

                            PortConfig.Suspend_Latch &= Convert.ToUInt16(0xFFFF ^ Mask_Value);
                            PortConfig.Suspend_Latch |= Convert.ToUInt16(Latch_Value & Mask_Value);

                            // The status of SetPortConfig is not checked.
                            CP210x_MFG.SetPortConfig(tempDevice, PortConfig);
                        }

                        CP210x_MFG.Close(tempDevice);
                    }

                    // The wait follows any matched port, whether or not either open succeeded;
                    // break then stops the scan at the first device with this port name.
                    System.Threading.Thread.Sleep(250);

                    break;
                }
            }
        }

        /// <summary>
        /// Bit 0 of the latch holds this mode: Value 1 with Mask 1 sets it, and
        /// Set_Adaptor_RS232_Mode clears it with Value 0. Get_Mode reads the same bit back.
        /// </summary>
        public void Set_Adaptor_RS485_Mode(string Port_Name)
        {
            this.Set_Adaptor_GPIO(Port_Name, 1, 1);
        }

        public void Set_Adaptor_RS232_Mode(string Port_Name)
        {
            this.Set_Adaptor_GPIO(Port_Name, 0, 1);
        }

        /// <summary>
        /// Bit 2 (value 4) of the latch; Get_XID reads it back.
        /// </summary>
        public void Set_Adaptor_XID(string Port_Name, bool Enable)
        {
            if (Enable)
            {
                this.Set_Adaptor_GPIO(Port_Name, 4, 4);
            }
            else
            {
                this.Set_Adaptor_GPIO(Port_Name, 0, 4);
            }
        }

        /// <summary>
        /// Bit 1 (value 2) of the latch; Get_Wakeup reads it back.
        /// </summary>
        public void Set_Adaptor_Wakeup(string Port_Name, bool Enable)
        {
            if (Enable)
            {
                this.Set_Adaptor_GPIO(Port_Name, 2, 2);
            }
            else
            {
                this.Set_Adaptor_GPIO(Port_Name, 0, 2);
            }
        }

        /// <summary>
        /// Bit 3 (value 8) of the latch; Get_KeepAlive reads it back.
        /// </summary>
        public void Set_Adaptor_KeepAlive(string Port_Name, bool Enable)
        {
            if (Enable)
            {
                this.Set_Adaptor_GPIO(Port_Name, 8, 8);
            }
            else
            {
                this.Set_Adaptor_GPIO(Port_Name, 0, 8);
            }
        }

        /// <summary>
        /// Reads the live latch through the runtime API and tests bit 0, the bit that
        /// Set_Adaptor_RS485_Mode sets. False comes back both when the bit is clear and when the
        /// port cannot be opened, so a caller cannot tell the two apart. ReadLatch's status is not
        /// checked.
        /// </summary>
        public bool Get_Mode(string Port_Name)
        {
            IntPtr tempDevice = IntPtr.Zero;

            ushort pin_value = 0;

            if (CP210x_RUN.Open(Port_Name, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
            {
                CP210x_RUN.ReadLatch(tempDevice, ref pin_value);
                CP210x_RUN.Close(tempDevice);

                if ((pin_value & 1) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as Get_Mode, testing bit 2 (value 4).
        /// </summary>
        public bool Get_XID(string Port_Name)
        {
            IntPtr tempDevice = IntPtr.Zero;

            ushort pin_value = 0;

            if (CP210x_RUN.Open(Port_Name, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
            {
                CP210x_RUN.ReadLatch(tempDevice, ref pin_value);
                CP210x_RUN.Close(tempDevice);

                if ((pin_value & 4) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as Get_Mode, testing bit 1 (value 2).
        /// </summary>
        public bool Get_Wakeup(string Port_Name)
        {
            IntPtr tempDevice = IntPtr.Zero;

            ushort pin_value = 0;

            if (CP210x_RUN.Open(Port_Name, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
            {
                CP210x_RUN.ReadLatch(tempDevice, ref pin_value);
                CP210x_RUN.Close(tempDevice);

                if ((pin_value & 2) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as Get_Mode, testing bit 3 (value 8).
        /// </summary>
        public bool Get_KeepAlive(string Port_Name)
        {
            IntPtr tempDevice = IntPtr.Zero;

            ushort pin_value = 0;

            if (CP210x_RUN.Open(Port_Name, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
            {
                CP210x_RUN.ReadLatch(tempDevice, ref pin_value);
                CP210x_RUN.Close(tempDevice);

                if ((pin_value & 8) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Answers from the constructor's snapshot without opening the device: the first device
        /// whose ComPort equals Port_Name, or the literal ERROR. An empty Port_Name matches the
        /// first device that no port was matched to, since ComPort starts empty.
        /// </summary>
        public String Get_Serial_Number(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    return temp.SerialNumber;
                }
            }

            return "ERROR";
        }

        /// <summary>
        /// Same lookup as Get_Serial_Number, returning the stored product string.
        /// </summary>
        public String Get_Product_String(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    return temp.Product;
                }
            }
            return "ERROR";
        }

        /// <summary>
        /// Same lookup; 0 serves as both a stored version and the not-found result.
        /// </summary>
        public UInt16 Get_Device_Version(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    return temp.Version;
                }
            }
            return 0;
        }

        /// <summary>
        /// Opens the first device with this port name by enumeration index and passes
        /// SetBaudRateConfig an empty list. The status is not checked, and an unknown port name
        /// does nothing.
        /// </summary>
        public void Set_Default_BaudRate(string Port_Name)
        {
            IntPtr tempDevice;
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    tempDevice = IntPtr.Zero;

                    List<CP210x_Baud_Config> Baud_Rates = new List<CP210x_Baud_Config>();

                    if (CP210x_MFG.Open(temp.Device_ID, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                    {
                        CP210x_MFG.SetBaudRateConfig(tempDevice, Baud_Rates);
                        CP210x_MFG.Close(tempDevice);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the port name is unknown or the open fails; otherwise returns
        /// the list as filled by GetBaudRateConfig, whose status is not checked.
        /// </summary>
        public List<CP210x_Baud_Config> Get_BaudRate_Config(string Port_Name)
        {
            List<CP210x_Baud_Config> Baud_Rates = new List<CP210x_Baud_Config>();
            IntPtr tempDevice;

            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    tempDevice = IntPtr.Zero;

                    if (CP210x_MFG.Open(temp.Device_ID, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                    {
                        CP210x_MFG.GetBaudRateConfig(tempDevice, ref Baud_Rates);
                        CP210x_MFG.Close(tempDevice);
                    }
                    break;
                }
            }
            return Baud_Rates;
        }

        /// <summary>
        /// Writes a 32-entry baud table to the first device with this port name: two fixed rows
        /// followed by 30 copies of one row chosen from Baud_Rate. The ranges below cover every
        /// uint value with no gap or overlap, so exactly one block runs.
        /// </summary>
        public void Set_All_Baudrate(string Port_Name, UInt32 Baud_Rate)
        {
            IntPtr tempDevice;

            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    tempDevice = IntPtr.Zero;

                    List<CP210x_Baud_Config> Baud_Rates = new List<CP210x_Baud_Config>();
                    CP210x_Baud_Config tempBaud = new CP210x_Baud_Config();

                    // Fixed leading rows: BaudRate 15000000, BaudGen 65520, Prescaler 1,
                    // Timer0Reload 65530.
                    tempBaud.BaudRate = 15000000;
                    tempBaud.BaudGen = 65520;
                    tempBaud.Prescaler = 1;
                    tempBaud.Timer0Reload = 65530;
                    Baud_Rates.Add(tempBaud);

                    tempBaud.BaudRate = 15000000;
                    tempBaud.BaudGen = 65520;
                    tempBaud.Prescaler = 1;
                    tempBaud.Timer0Reload = 65530;
                    Baud_Rates.Add(tempBaud);

                    // Rows 0 and 1 keep their object; the selected entry starts from the same
                    // fields in a new one, so setting it below leaves them fixed.
                    tempBaud = new CP210x_Baud_Config();
                    // Because some range always matches, BaudRate and BaudGen here are always
                    // overwritten; Prescaler 1 and Timer0Reload 65496 stay unless the chosen block
                    // changes them.
                    tempBaud.BaudRate = 15000000;
                    tempBaud.BaudGen = 65520;

                    tempBaud.Prescaler = 1;
                    tempBaud.Timer0Reload = 65496;

                    //12000000
                    if (Baud_Rate >= 1053258)
                    {
                        tempBaud.BaudRate = 12000000;
                        tempBaud.BaudGen = 65516;
                        tempBaud.Timer0Reload = 65528;
                    }

                    //921600
                    if (Baud_Rate < 1053258 && Baud_Rate >= 670255)
                    {
                        tempBaud.BaudRate = 921600;
                        tempBaud.BaudGen = 65510;
                        tempBaud.Timer0Reload = 65534;
                    }

                    //576000
                    if (Baud_Rate < 670255 && Baud_Rate >= 567139)
                    {
                        tempBaud.BaudRate = 576000;
                        tempBaud.BaudGen = 65494;
                    }

                    //500000
                    if (Baud_Rate < 567139 && Baud_Rate >= 492121)
                    {
                        tempBaud.BaudRate = 500000;
                        tempBaud.BaudGen = 65488;
                    }

                    //460800
                    if (Baud_Rate < 492121 && Baud_Rate >= 273067)
                    {
                        tempBaud.BaudRate = 460800;
                        tempBaud.BaudGen = 65484;
                    }

                    //256000
                    if (Baud_Rate < 273067 && Baud_Rate >= 254235)
                    {
                        tempBaud.BaudRate = 256000;
                        tempBaud.BaudGen = 65442;
                    }

                    //250000
                    if (Baud_Rate < 254235 && Baud_Rate >= 237833)
                    {
                        tempBaud.BaudRate = 250000;
                        tempBaud.BaudGen = 65440;
                    }

                    //230400
                    if (Baud_Rate < 237833 && Baud_Rate >= 156869)
                    {
                        tempBaud.BaudRate = 230400;
                        tempBaud.BaudGen = 65432;
                    }

                    //153600
                    if (Baud_Rate < 156869 && Baud_Rate >= 129348)
                    {
                        tempBaud.BaudRate = 153600;
                        tempBaud.BaudGen = 65380;
                    }

                    //128000   
                    if (Baud_Rate < 129348 && Baud_Rate >= 117029)
                    {
                        tempBaud.BaudRate = 128000;
                        tempBaud.BaudGen = 65348;
                    }

                    //115200 
                    if (Baud_Rate < 117029 && Baud_Rate >= 77609)
                    {
                        tempBaud.BaudRate = 115200;
                        tempBaud.BaudGen = 65328;
                    }

                    //76800
                    if (Baud_Rate < 77609 && Baud_Rate >= 64112)
                    {
                        tempBaud.BaudRate = 76800;
                        tempBaud.BaudGen = 65224;
                    }

                    //64000                            
                    if (Baud_Rate < 64112 && Baud_Rate >= 58054)
                    {
                        tempBaud.BaudRate = 64000;
                        tempBaud.BaudGen = 65161;
                    }

                    //57600 
                    if (Baud_Rate < 58054 && Baud_Rate >= 56281)
                    {
                        tempBaud.BaudRate = 57600;
                        tempBaud.BaudGen = 65119;
                    }

                    //56000    
                    if (Baud_Rate < 56281 && Baud_Rate >= 51559)
                    {
                        tempBaud.BaudRate = 56000;
                        tempBaud.BaudGen = 65107;
                    }

                    //51200 
                    if (Baud_Rate < 51559 && Baud_Rate >= 38602)
                    {
                        tempBaud.BaudRate = 51200;
                        tempBaud.BaudGen = 65067;
                    }

                    //38400 
                    if (Baud_Rate < 38602 && Baud_Rate >= 28913)
                    {
                        tempBaud.BaudRate = 38400;
                        tempBaud.BaudGen = 64911;
                    }

                    //28800  
                    if (Baud_Rate < 28913 && Baud_Rate >= 19251)
                    {
                        tempBaud.BaudRate = 28800;
                        tempBaud.BaudGen = 64703;
                    }

                    //19200  
                    if (Baud_Rate < 19251 && Baud_Rate >= 16063)
                    {
                        tempBaud.BaudRate = 19200;
                        tempBaud.BaudGen = 64286;
                    }

                    //16000                             
                    if (Baud_Rate < 16063 && Baud_Rate >= 14429)
                    {
                        tempBaud.BaudRate = 16000;
                        tempBaud.BaudGen = 64036;
                    }

                    //14400 
                    if (Baud_Rate < 14429 && Baud_Rate >= 9613)
                    {
                        tempBaud.BaudRate = 14400;
                        tempBaud.BaudGen = 63869;
                    }

                    //9600   
                    if (Baud_Rate < 9613 && Baud_Rate >= 7208)
                    {
                        tempBaud.BaudRate = 9600;
                        tempBaud.BaudGen = 63036;
                    }

                    //7200 
                    if (Baud_Rate < 7208 && Baud_Rate >= 4804)
                    {
                        tempBaud.BaudRate = 7200;
                        tempBaud.BaudGen = 62203;
                    }

                    //4800 
                    if (Baud_Rate < 4804 && Baud_Rate >= 4001)
                    {
                        tempBaud.BaudRate = 4800;
                        tempBaud.BaudGen = 60536;
                    }

                    //4000  
                    if (Baud_Rate < 4001 && Baud_Rate >= 2401)
                    {
                        tempBaud.BaudRate = 4000;
                        tempBaud.BaudGen = 59536;
                    }

                    //2400   
                    if (Baud_Rate < 2401 && Baud_Rate >= 1801)
                    {
                        tempBaud.BaudRate = 2400;
                        tempBaud.BaudGen = 55536;
                    }

                    //1800 
                    if (Baud_Rate < 1801 && Baud_Rate >= 1201)
                    {
                        tempBaud.BaudRate = 1800;
                        tempBaud.BaudGen = 52203;
                    }

                    //1200 
                    if (Baud_Rate < 1201 && Baud_Rate >= 601)
                    {
                        tempBaud.BaudRate = 1200;
                        tempBaud.BaudGen = 45536;
                    }

                    //600 
                    if (Baud_Rate < 601 && Baud_Rate >= 301)
                    {
                        tempBaud.BaudRate = 600;
                        tempBaud.BaudGen = 25536;
                    }

                    //300
                    if (Baud_Rate < 301)
                    {
                        tempBaud.BaudRate = 300;
                        tempBaud.BaudGen = 45536;
                        tempBaud.Prescaler = 4;
                    }


                    for (ushort i = 0; i < 30; i++)
                    {
                        // The same selected entry is added in each pass, so all 30 entries carry
                        // the same fields.
                        Baud_Rates.Add(tempBaud);
                    }


                    // If the open fails nothing is written; SetBaudRateConfig's status is not
                    // checked.
                    if (CP210x_MFG.Open(temp.Device_ID, ref tempDevice) == CP210x_Status.CP210x_SUCCESS)
                    {
                        CP210x_MFG.SetBaudRateConfig(tempDevice, Baud_Rates);
                        CP210x_MFG.Close(tempDevice);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the device by port name, then its VID/PID in the adaptor catalogue, and returns
        /// that entry's Mode flag. An unknown port, or a device not in the adaptor catalogue such
        /// as a monitor half, gives false, the same as a catalogued false.
        /// </summary>
        public bool Get_Mode_Capabilities(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    foreach (Quateza_Adaptor_Info tempAdaptor in Quateza_Adaptor_IDs)
                    {
                        if (tempAdaptor.Equals(temp.VID, temp.PID))
                        {
                            return tempAdaptor.Mode;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as Get_Mode_Capabilities, returning the AXID flag.
        /// </summary>
        public bool Get_AXID_Capabilities(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    foreach (Quateza_Adaptor_Info tempAdaptor in Quateza_Adaptor_IDs)
                    {
                        if (tempAdaptor.Equals(temp.VID, temp.PID))
                        {
                            return tempAdaptor.AXID;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as Get_Mode_Capabilities, returning the Wakeup flag.
        /// </summary>
        public bool Get_Wakeup_Capabilities(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    foreach (Quateza_Adaptor_Info tempAdaptor in Quateza_Adaptor_IDs)
                    {
                        if (tempAdaptor.Equals(temp.VID, temp.PID))
                        {
                            return tempAdaptor.Wakeup;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as Get_Mode_Capabilities, returning the Keep_Alive flag.
        /// </summary>
        public bool Get_Keep_Alive_Capabilities(string Port_Name)
        {
            foreach (Quateza_Info temp in Quateza_Devices)
            {
                if (temp.ComPort.Equals(Port_Name))
                {
                    foreach (Quateza_Adaptor_Info tempAdaptor in Quateza_Adaptor_IDs)
                    {
                        if (tempAdaptor.Equals(temp.VID, temp.PID))
                        {
                            return tempAdaptor.Keep_Alive;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ID is the packed key, with the vendor ID in the high 16 bits and the product ID in the
        /// low 16; e.g. VID 0x1234 with PID 0x0005 is 0x12340005. Checks only the catalogue, not
        /// attached devices.
        /// </summary>
        public bool is_Quateza_Adapter(uint ID)
        {
            foreach (Quateza_Adaptor_Info tempAdaptor in Quateza_Adaptor_IDs)
            {
                if (tempAdaptor.ID == ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same catalogue test, with the two halves passed separately.
        /// </summary>
        public bool is_Quateza_Adapter(ushort VID, ushort PID)
        {
            foreach (Quateza_Adaptor_Info tempAdaptor in Quateza_Adaptor_IDs)
            {
                if (tempAdaptor.Equals(VID, PID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Packed-key test against the RS-232 catalogue list.
        /// </summary>
        public bool is_Quateza_RS232_Adapter(uint ID)
        {
            foreach (Quateza_RS232_Adaptor_Info tempAdaptor in Quateza_RS232_IDs)
            {
                if (tempAdaptor.ID == ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same RS-232 catalogue test, with VID and PID passed separately.
        /// </summary>
        public bool is_Quateza_RS232_Adapter(ushort VID, ushort PID)
        {
            foreach (Quateza_RS232_Adaptor_Info tempAdaptor in Quateza_RS232_IDs)
            {
                if (tempAdaptor.Equals(VID, PID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Packed-key test against the monitor catalogue list.
        /// </summary>
        public bool is_Quateza_Monitor(uint ID)
        {
            foreach (Quateza_Monitor_Info tempMonitor in Quateza_Monitor_IDs)
            {
                if (tempMonitor.ID == ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same monitor catalogue test, with VID and PID passed separately.
        /// </summary>
        public bool is_Quateza_Monitor(ushort VID, ushort PID)
        {
            foreach (Quateza_Monitor_Info tempMonitor in Quateza_Monitor_IDs)
            {
                if (tempMonitor.Equals(VID, PID))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
