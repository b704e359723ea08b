/*
 * Checks CP210x_Interface against devices described in a file written by Devices.Write. Each test
 * writes the device descriptions before constructing the interface. Anything the interface writes
 * is checked by reading the same file back with Devices.Read. The tests cover listing and
 * counting, pairing of monitor halves, masked latch writes, per-port details, baud-rate tables and
 * catalogue queries.
 */
using System;
using System.Collections.Generic;
using CP210x;
using Xunit;

namespace DS101_Config2.Tests
{
    public class CP210x_Interface_Tests
    {
        /// <summary>
        /// Two DS101 adaptors, a Bridavia adaptor, one monitor with both halves, one with only its
        /// "b" half, and a CP210x device of another maker.
        /// </summary>
        private static CP210x_Interface Open_All()
        {
            // Device 3 is the "a" half of monitor BM303 and the only device with a port line. Its
            // latch's upper bits 0xF0, together with that line, show whether a GPIO write keeps
            // the bits outside its mask. Device 5 has a PID that is not in the catalogue.
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x1 ),
                Devices.Device( 1, Devices.BRIDAVIA, "BR201", 0x1 ),
                Devices.Device( 2, Devices.MONITOR, "BM302b", 0x0 ),
                Devices.Device( 3, Devices.MONITOR, "BM303a", 0xF0, "port 0x0000 0xF000 0xF000 0x00" ),
                Devices.Device( 4, Devices.MONITOR, "BM303b", 0x0 ),
                Devices.Device( 5, Devices.OTHER, "0001", 0x0 ) );
            return new CP210x_Interface();
        }

        [Fact]
        public void Lists_Count_Catalogue_Devices_And_Leave_Others_Out()
        {
            CP210x_Interface adaptors = Open_All();

            // Five of the six devices are counted; device 5, whose PID is not in the catalogue, is
            // left out.
            Assert.Equal( 5, adaptors.Number_of_Devices() );
            // The two adaptors are devices 0 and 1. The two halves of BM303 count as one monitor,
            // so the monitors are BM303 and BM302.
            Assert.Equal( 2, adaptors.Number_of_Adaptors() );
            Assert.Equal( 2, adaptors.Number_of_Monitors() );
            Assert.Equal( 0, adaptors.Number_of_RS232_Adaptors() );
            // Ports come out in descending order, ttyUSB4 down to ttyUSB0, not in the order they
            // were written.
            Assert.Equal( new List<string> { "/dev/ttyUSB4", "/dev/ttyUSB3", "/dev/ttyUSB2", "/dev/ttyUSB1", "/dev/ttyUSB0" }, adaptors.Get_Quateza_COM_Ports() );
            Assert.Equal( new List<string> { "/dev/ttyUSB1", "/dev/ttyUSB0" }, adaptors.Get_Adaptor_COM_Ports() );
            Assert.Empty( adaptors.Get_RS232_Adaptor_COM_Ports() );
        }

        [Fact]
        public void Monitor_Halves_Are_Paired_Labelled_And_Set_Together()
        {
            CP210x_Interface adaptors = Open_All();

            // the "b" half of BM303 comes first, then its "a" half joins it; BM302 has no "a" half
            Assert.Equal( new List<string> { "MONITOR #1 : s/n BM303", "MONITOR #2 : s/n BM302" }, adaptors.Get_Quateza_Monitors() );
            // Monitor index 0 is BM303, whose halves are device 3 ("a") and device 4 ("b").
            Assert.Equal( "/dev/ttyUSB3", adaptors.Get_Monitor_COM_A( 0 ) );
            Assert.Equal( "/dev/ttyUSB4", adaptors.Get_Monitor_COM_B( 0 ) );
            // BM302 has only a "b" half, so its "a" port reads "ERROR!".
            Assert.Equal( "ERROR!", adaptors.Get_Monitor_COM_A( 1 ) );
            Assert.Equal( "/dev/ttyUSB2", adaptors.Get_Monitor_COM_B( 1 ) );

            adaptors.Set_Monitor_GPIO( 0, 0x05, 0x07 );
            Assert.Equal( "0x00F5", Devices.Read( 3, "latch" ) );
            Assert.Equal( "0x0005", Devices.Read( 4, "latch" ) );
            // The port line's second and third words carry the same bits in their high byte, so
            // 0xF000 becomes 0xF500 while the low byte stays 0x00.
            Assert.Equal( "0x0000 0xF500 0xF500 0x00", Devices.Read( 3, "port" ) );
            Assert.Equal( "0x0000 0x0500 0x0500 0x00", Devices.Read( 4, "port" ) );
            // Device 2 belongs to monitor 1, so writing monitor 0 leaves it alone.
            Assert.Equal( "0x0000", Devices.Read( 2, "latch" ) );
        }

        [Fact]
        public void Masked_Line_Writes_Leave_The_Other_Lines_And_The_Low_Byte_Of_The_Latches()
        {
            // Device 0's latch 0xB has bits 0x1, 0x2 and 0x8 set. Device 1's extra "portfail" line
            // makes its power-on latches unreadable.
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0xB, "port 0x0000 0x0B3C 0x0A3C 0x00" ),
                Devices.Device( 1, Devices.AXID, "QZ101", 0x0, "portfail 1\nport 0x0000 0x0A3C 0x0A3C 0x00" ) );
            CP210x_Interface adaptors = new CP210x_Interface();

            adaptors.Set_Adaptor_XID( "/dev/ttyUSB0", true );
            // XID is bit 0x4, so 0xB | 0x4 = 0xF.
            Assert.Equal( "0x000F", Devices.Read( 0, "latch" ) );
            // Bit 0x4 of the high byte is set in both power-on words (0x0B→0x0F and 0x0A→0x0E).
            // Their differing bit 0x1 and the low byte 0x3C are kept.
            Assert.Equal( "0x0000 0x0F3C 0x0E3C 0x00", Devices.Read( 0, "port" ) );
            Assert.True( adaptors.Get_XID( "/dev/ttyUSB0" ) );

            adaptors.Set_Adaptor_Wakeup( "/dev/ttyUSB0", false );
            adaptors.Set_Adaptor_KeepAlive( "/dev/ttyUSB0", false );
            // Clearing wakeup and keep-alive takes bits 0x2 and 0x8 off 0xF, leaving 0x5; the
            // power-on words lose the same bits.
            Assert.Equal( "0x0005", Devices.Read( 0, "latch" ) );
            Assert.Equal( "0x0000 0x053C 0x043C 0x00", Devices.Read( 0, "port" ) );
            Assert.False( adaptors.Get_Wakeup( "/dev/ttyUSB0" ) );
            Assert.False( adaptors.Get_KeepAlive( "/dev/ttyUSB0" ) );
            // Mode reads bit 0x1, which none of these calls touched.
            Assert.True( adaptors.Get_Mode( "/dev/ttyUSB0" ) );

            // a port with no device reads as low and is not written
            adaptors.Set_Adaptor_RS232_Mode( "/dev/ttyUSB9" );
            Assert.False( adaptors.Get_Mode( "/dev/ttyUSB9" ) );
            Assert.Equal( "0x0005", Devices.Read( 0, "latch" ) );

            // when the power-on latches can't be read, they are left as stored
            adaptors.Set_Adaptor_XID( "/dev/ttyUSB1", true );
            // The latch is still written, since 0x0 with bit 0x4 gives 0x4, while the port line
            // stays exactly as written.
            Assert.Equal( "0x0004", Devices.Read( 1, "latch" ) );
            Assert.Equal( "0x0000 0x0A3C 0x0A3C 0x00", Devices.Read( 1, "port" ) );
        }

        [Fact]
        public void Port_Details_Come_From_The_Device_Or_Error()
        {
            CP210x_Interface adaptors = Open_All();

            // Details come from device 1's block: its serial, "Product " followed by its number,
            // and version 0x0100.
            Assert.Equal( "BR201", adaptors.Get_Serial_Number( "/dev/ttyUSB1" ) );
            Assert.Equal( "Product 1", adaptors.Get_Product_String( "/dev/ttyUSB1" ) );
            Assert.Equal( 0x0100, adaptors.Get_Device_Version( "/dev/ttyUSB1" ) );
            // Device 5 exists but is not in the catalogue, so it gets "ERROR" just like a port
            // with no device.
            Assert.Equal( "ERROR", adaptors.Get_Serial_Number( "/dev/ttyUSB5" ) );
            Assert.Equal( "ERROR", adaptors.Get_Product_String( "/dev/ttyUSB9" ) );
            Assert.Equal( 0, adaptors.Get_Device_Version( "/dev/ttyUSB9" ) );
        }

        /// <summary>
        /// Orders the four fields the way the device file's baud lines do, so rows compare both
        /// with the expected strings and with Devices.Read output.
        /// </summary>
        private static string Row( CP210x_Baud_Config Config )
        {
            return Config.BaudGen + " " + Config.Timer0Reload + " " + Config.Prescaler + " " + Config.BaudRate;
        }

        /// <summary>
        /// Rows 2 to 31 all take one band row chosen by the requested rate. The cases mark the band
        /// edges: 117029 picks the 128000 row and 117028 the 115200 row, while 301 picks 600 and
        /// 300 picks 300. A rate such as 12000000 or 9600 gets the row of that same rate.
        /// </summary>
        [Theory]
        [InlineData( 12000000u, "65516 65528 1 12000000" )]
        [InlineData( 1053257u, "65510 65534 1 921600" )]
        [InlineData( 117029u, "65348 65496 1 128000" )]
        [InlineData( 117028u, "65328 65496 1 115200" )]
        [InlineData( 9600u, "63036 65496 1 9600" )]
        [InlineData( 301u, "25536 65496 1 600" )]
        [InlineData( 300u, "45536 65496 4 300" )]
        public void Set_All_Baudrate_Keeps_Two_Fixed_Rows_And_Fills_The_Rest_With_The_Band( uint Baud_Rate, string Expected )
        {
            CP210x_Interface adaptors = Open_All();

            adaptors.Set_All_Baudrate( "/dev/ttyUSB0", Baud_Rate );
            List<CP210x_Baud_Config> table = adaptors.Get_BaudRate_Config( "/dev/ttyUSB0" );

            // The table always has 32 rows, and rows 0 and 1 hold the 15000000 row whatever rate
            // is asked for.
            Assert.Equal( 32, table.Count );
            Assert.Equal( "65520 65530 1 15000000", Row( table[ 0 ] ) );
            Assert.Equal( "65520 65530 1 15000000", Row( table[ 1 ] ) );
            for ( int i = 2; i < 32; i++ )
                Assert.Equal( Expected, Row( table[ i ] ) );
        }

        [Fact]
        public void Default_Baud_Table_And_Unknown_Ports()
        {
            CP210x_Interface adaptors = Open_All();

            adaptors.Set_Default_BaudRate( "/dev/ttyUSB1" );
            List<CP210x_Baud_Config> table = adaptors.Get_BaudRate_Config( "/dev/ttyUSB1" );

            // Spot checks of the default table: row 1 is the fixed 15000000 row, row 3 is 921600,
            // row 12 is 115200 and the last row is 300.
            Assert.Equal( "65520 65530 1 15000000", Row( table[ 1 ] ) );
            Assert.Equal( "65510 65534 1 921600", Row( table[ 3 ] ) );
            Assert.Equal( "65328 65496 1 115200", Row( table[ 12 ] ) );
            Assert.Equal( "45536 65496 4 300", Row( table[ 31 ] ) );
            // A port with no device gives an empty list, not an error.
            Assert.Empty( adaptors.Get_BaudRate_Config( "/dev/ttyUSB9" ) );
        }

        [Fact]
        public void Catalogue_Queries_By_Port_And_By_ID()
        {
            CP210x_Interface adaptors = Open_All();

            // Capabilities by port follow the catalogue flags of the device's PID: 0x88A0 has all
            // four, and 0x88A8 has all but AXID.
            Assert.True( adaptors.Get_Mode_Capabilities( "/dev/ttyUSB0" ) && adaptors.Get_AXID_Capabilities( "/dev/ttyUSB0" ) &&
                adaptors.Get_Wakeup_Capabilities( "/dev/ttyUSB0" ) && adaptors.Get_Keep_Alive_Capabilities( "/dev/ttyUSB0" ) );
            Assert.False( adaptors.Get_AXID_Capabilities( "/dev/ttyUSB1" ) );
            Assert.True( adaptors.Get_Mode_Capabilities( "/dev/ttyUSB1" ) && adaptors.Get_Wakeup_Capabilities( "/dev/ttyUSB1" ) && adaptors.Get_Keep_Alive_Capabilities( "/dev/ttyUSB1" ) );
            // a monitor and a port with no device have none
            Assert.False( adaptors.Get_Mode_Capabilities( "/dev/ttyUSB3" ) || adaptors.Get_Keep_Alive_Capabilities( "/dev/ttyUSB9" ) );

            // The one-argument form takes a combined 32-bit ID with the VID in the high 16 bits
            // and the PID in the low 16. So 0x10C488A0 is VID 0x10C4 with PID 0x88A0.
            Assert.True( adaptors.is_Quateza_Adapter( 0x10C488A0u ) && adaptors.is_Quateza_Adapter( 0x10C4, Devices.BRIDAVIA ) );
            // A monitor PID does not count as an adaptor, and PID 0xEA60 is not in the catalogue.
            Assert.False( adaptors.is_Quateza_Adapter( 0x10C4, Devices.MONITOR ) || adaptors.is_Quateza_Adapter( 0x10C4EA60u ) );
            Assert.True( adaptors.is_Quateza_Monitor( 0x10C488B0u ) && adaptors.is_Quateza_Monitor( 0x10C4, Devices.MONITOR ) );
            Assert.False( adaptors.is_Quateza_Monitor( 0x10C4, Devices.AXID ) );
            // PID 0x88A0 is not an RS232 adaptor in either form, which matches the empty RS232
            // list.
            Assert.False( adaptors.is_Quateza_RS232_Adapter( 0x10C488A0u ) || adaptors.is_Quateza_RS232_Adapter( 0x10C4, Devices.AXID ) );
        }
    }
}
