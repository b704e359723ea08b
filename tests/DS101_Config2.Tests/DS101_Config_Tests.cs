/*
 * Drives the DS101_Config window through the Window helper. Each test writes the device
 * descriptions, opens the form, and then clicks buttons, drop-down items or tray menu items. It
 * then checks labels, button states, tray icons, and the latch, port and baud lines written back
 * to the device file. The latch bits used here are 0x1 for RS485 mode, 0x4 for XID, 0x2 for wakeup
 * and 0x8 for keep-alive. Each test disposes its window, which closes the form, before the next
 * test writes its devices.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DS101_Config2.Tests
{
    public class DS101_Config_Tests
    {
        [Fact]
        public void Start_Shows_Sorted_Adaptors_First_One_And_A_Tray_Icon_Each()
        {
            // Devices are written out of port order and include a monitor and a PID that is not in
            // the catalogue; only the three adaptors are listed.
            Devices.Write( Devices.Device( 1, Devices.BRIDAVIA, "BR201", 0x1 ),
                Devices.Device( 0, Devices.AXID, "QZ100", 0x0 ),
                Devices.Device( 2, Devices.AXID, "QZ102", 0x5 ),
                Devices.Device( 3, Devices.MONITOR, "BM301a", 0x0 ),
                Devices.Device( 5, Devices.OTHER, "0001", 0x1 ) );

            using ( Window window = new Window() )
            {
                Assert.Equal( "3 Adaptors Found", window.Get<ToolStripItem>( "tslabel" ).Text );
                ToolStripDropDownButton ports = window.Get<ToolStripDropDownButton>( "tsddPorts" );
                // The drop-down lists adaptor ports in ascending order, whatever order the devices
                // were written in.
                Assert.Equal( new[] { "/dev/ttyUSB0", "/dev/ttyUSB1", "/dev/ttyUSB2" }, new[] { ports.DropDownItems[ 0 ].Text, ports.DropDownItems[ 1 ].Text, ports.DropDownItems[ 2 ].Text } );
                Assert.Equal( 3, ports.DropDownItems.Count );
                // The first port is shown at start, with its serial, RS232 mode from latch 0x0,
                // and the version label.
                Assert.Equal( "/dev/ttyUSB0", ports.Text );
                Assert.Equal( "QZ100", window.Text( "lbSN" ) );
                Assert.Equal( "RS232 Mode", window.Text( "lbMode" ) );
                Assert.Equal( "v 2.7", window.Text( "lbVersion" ) );

                // There is one tray icon per adaptor. Menu item 0 hides the window, and item 1
                // offers the other mode: ttyUSB0, in RS232, offers "to 485 mode", while the two
                // RS485 adaptors offer "to 232 mode".
                Assert.Equal( 3, window.Tray.Count );
                foreach ( NotifyIcon icon in window.Tray )
                {
                    Assert.True( icon.Visible );
                    Assert.NotNull( icon.Icon );
                    Assert.Equal( "Hide", icon.ContextMenuStrip.Items[ 0 ].Text );
                    Assert.Equal( icon.Text == "/dev/ttyUSB0" ? "to 485 mode" : "to 232 mode", icon.ContextMenuStrip.Items[ 1 ].Text );
                }
            }
        }

        [Fact]
        public void Start_Without_Adaptors_Disables_Everything()
        {
            // The file holds only a monitor half and a device outside the catalogue, so no adaptor
            // is found.
            Devices.Write( Devices.Device( 3, Devices.MONITOR, "BM301a", 0x0 ), Devices.Device( 5, Devices.OTHER, "0001", 0x1 ) );

            using ( Window window = new Window() )
            {
                Assert.Equal( "No Adaptors Found", window.Get<ToolStripItem>( "tslabel" ).Text );
                Assert.False( window.Get<ToolStripItem>( "tsddPorts" ).Enabled );
                Assert.Empty( window.Tray );
                // Each of the four feature rows is disabled, reads "N/A" and is greyed.
                foreach ( string name in new[] { "Mode", "XID", "Wake", "Alive" } )
                {
                    Assert.False( window.Get<Button>( "pb" + name ).Enabled );
                    Assert.Equal( "N/A", window.Text( "lb" + name ) );
                    Assert.Equal( Color.LightGray, window.Get<Label>( "lb" + name ).BackColor );
                }
            }
        }

        [Fact]
        public void Start_Repairs_Baud_Tables_Whose_Last_Row_Is_Not_115200()
        {
            // Device 0 is in RS232 mode and device 1 in RS485, and both have 9600 as their last
            // baud row. Device 2's last row is already 115200, and its row 0 holds values that
            // show whether the table was left untouched.
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x0, "baud 31 63036 65535 1 9600" ),
                Devices.Device( 1, Devices.AXID, "QZ101", 0x1, "baud 31 63036 65535 1 9600" ),
                Devices.Device( 2, Devices.AXID, "QZ102", 0x1, "baud 0 1 2 3 4\nbaud 31 65328 65496 1 115200" ) );

            using ( Window window = new Window() )
            {
                // RS232: the default table
                Assert.Equal( "65520 65530 1 15000000", Devices.Read( 0, "baud 0" ) );
                // Rows 0, 12 and 31 match the default table checked in
                // Default_Baud_Table_And_Unknown_Ports.
                Assert.Equal( "65328 65496 1 115200", Devices.Read( 0, "baud 12" ) );
                Assert.Equal( "45536 65496 4 300", Devices.Read( 0, "baud 31" ) );
                // RS485, not the adaptor shown: 115200 after the two fixed rows
                Assert.Equal( "65520 65530 1 15000000", Devices.Read( 1, "baud 1" ) );
                // From row 2 up to the last row, the table matches Set_All_Baudrate with 115200.
                Assert.Equal( "65328 65496 1 115200", Devices.Read( 1, "baud 2" ) );
                Assert.Equal( "65328 65496 1 115200", Devices.Read( 1, "baud 31" ) );
                // already right: left alone
                Assert.Equal( "1 2 3 4", Devices.Read( 2, "baud 0" ) );
            }
        }

        [Fact]
        public void Mode_Button_Switches_Latch_Power_On_Latches_Labels_And_Tray_Menu()
        {
            // All four bits are set, and the high byte of both power-on words matches the latch.
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0xF, "port 0x0000 0x0F1F 0x0F1F 0x00" ) );

            using ( Window window = new Window() )
            {
                window.Click( "pbMode" );
                // Only bit 0x1 is cleared, in the latch and in both power-on words; the other
                // three features stay set.
                Assert.Equal( "0x000E", Devices.Read( 0, "latch" ) );
                Assert.Equal( "0x0000 0x0E1F 0x0E1F 0x00", Devices.Read( 0, "port" ) );
                Assert.Equal( "RS232 Mode", window.Text( "lbMode" ) );
                // The button names the mode it will switch to next, and the tray item follows the
                // new mode.
                Assert.Equal( "RS485", window.Text( "pbMode" ) );
                Assert.Equal( "to 485 mode", window.Tray[ 0 ].ContextMenuStrip.Items[ 1 ].Text );

                window.Click( "pbMode" );
                // A second click restores bit 0x1 and the original port line.
                Assert.Equal( "0x000F", Devices.Read( 0, "latch" ) );
                Assert.Equal( "0x0000 0x0F1F 0x0F1F 0x00", Devices.Read( 0, "port" ) );
                Assert.Equal( "RS485 Mode", window.Text( "lbMode" ) );
                Assert.Equal( "RS232", window.Text( "pbMode" ) );
                Assert.Equal( "to 232 mode", window.Tray[ 0 ].ContextMenuStrip.Items[ 1 ].Text );
            }
        }

        [Fact]
        public void Feature_Buttons_Toggle_Their_Own_Line()
        {
            // Starts in RS485 with no features on; the power-on words 0x0100 hold bit 0x1 in their
            // high byte.
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x1, "port 0x0000 0x0100 0x0100 0x00" ) );

            using ( Window window = new Window() )
            {
                window.Click( "pbXID" );
                // XID adds bit 0x4 (0x1→0x5). Wakeup then adds 0x2 (0x7), and keep-alive adds 0x8
                // (0xF).
                Assert.Equal( "0x0005", Devices.Read( 0, "latch" ) );
                Assert.Equal( "XID Enabled", window.Text( "lbXID" ) );
                Assert.Equal( "Disable", window.Text( "pbXID" ) );

                window.Click( "pbWake" );
                Assert.Equal( "0x0007", Devices.Read( 0, "latch" ) );
                Assert.Equal( "Wakeup Enabled", window.Text( "lbWake" ) );

                window.Click( "pbAlive" );
                Assert.Equal( "0x000F", Devices.Read( 0, "latch" ) );
                Assert.Equal( "Keep Alive Enabled", window.Text( "lbAlive" ) );

                window.Click( "pbXID" );
                // Disabling XID removes only 0x4 (0xF→0xB). The power-on high byte follows to
                // 0x0B, and the low byte is kept.
                Assert.Equal( "0x000B", Devices.Read( 0, "latch" ) );
                Assert.Equal( "0x0000 0x0B00 0x0B00 0x00", Devices.Read( 0, "port" ) );
                Assert.Equal( "XID Disabled", window.Text( "lbXID" ) );
                Assert.Equal( "Enable", window.Text( "pbXID" ) );
                // The other features keep both their state and their labels.
                Assert.Equal( "Wakeup Enabled", window.Text( "lbWake" ) );
            }
        }

        [Fact]
        public void Features_Show_NA_Without_The_Capability_And_Grey_In_RS232_Mode()
        {
            // Device 0 has PID 0x88A8 and is in RS485 with the XID bit set. Device 1 is in RS232
            // with XID, wakeup and keep-alive set.
            Devices.Write( Devices.Device( 0, Devices.BRIDAVIA, "BR200", 0x5 ), Devices.Device( 1, Devices.AXID, "QZ101", 0xE ) );

            using ( Window window = new Window() )
            {
                // PID 0x88A8 has no XID capability, so the button is disabled and reads "N/A",
                // while the label still reports the latch bit.
                Assert.False( window.Get<Button>( "pbXID" ).Enabled );
                Assert.Equal( "N/A", window.Text( "pbXID" ) );
                Assert.Equal( "XID Enabled", window.Text( "lbXID" ) );
                Assert.True( window.Get<Button>( "pbWake" ).Enabled );

                // Drop-down item 1 is device 1's port.
                Window.Click_Item( window.Get<ToolStripDropDownButton>( "tsddPorts" ).DropDownItems[ 1 ] );
                Assert.Equal( "RS232 Mode", window.Text( "lbMode" ) );
                // In RS232 mode the three features are disabled and greyed even though their bits
                // are set.
                foreach ( string name in new[] { "XID", "Wake", "Alive" } )
                {
                    Assert.False( window.Get<Button>( "pb" + name ).Enabled );
                    Assert.Equal( "N/A", window.Text( "lb" + name ) );
                    Assert.Equal( Color.LightGray, window.Get<Label>( "lb" + name ).BackColor );
                }
                // Showing this adaptor does not write its latch, so the feature bits stay as they
                // were.
                Assert.Equal( "0x000E", Devices.Read( 1, "latch" ) );
            }
        }

        [Fact]
        public void Drop_List_Shows_The_Chosen_Adaptor()
        {
            // Only ports 0 and 2 hold adaptors, so drop-down item 1 is ttyUSB2.
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x1 ), Devices.Device( 2, Devices.AXID, "QZ102", 0x0 ) );

            using ( Window window = new Window() )
            {
                Window.Click_Item( window.Get<ToolStripDropDownButton>( "tsddPorts" ).DropDownItems[ 1 ] );
                Assert.Equal( "/dev/ttyUSB2", window.Get<ToolStripItem>( "tsddPorts" ).Text );
                Assert.Equal( "QZ102", window.Text( "lbSN" ) );
                Assert.Equal( "RS232 Mode", window.Text( "lbMode" ) );

                // The mode button acts only on the selected adaptor: device 2 goes from 0x0 to
                // 0x1, and device 0 keeps 0x1.
                window.Click( "pbMode" );
                Assert.Equal( "0x0001", Devices.Read( 2, "latch" ) );
                Assert.Equal( "0x0001", Devices.Read( 0, "latch" ) );
            }
        }

        [Fact]
        public void Tray_Mode_Item_Switches_Its_Adaptor_Shown_Or_Not()
        {
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x1 ), Devices.Device( 1, Devices.AXID, "QZ101", 0x1 ) );

            using ( Window window = new Window() )
            {
                // Item 1 of a tray menu switches the mode of that icon's adaptor. Here it switches
                // device 1 while device 0 is shown, and device 0 is untouched.
                window.Click_Tray( "/dev/ttyUSB1", 1 );
                Assert.Equal( "0x0000", Devices.Read( 1, "latch" ) );
                Assert.Equal( "0x0001", Devices.Read( 0, "latch" ) );
                Assert.Equal( "to 485 mode", window.Tray.Find( icon => icon.Text == "/dev/ttyUSB1" ).ContextMenuStrip.Items[ 1 ].Text );
                // The mode label still shows device 0, which stays in RS485.
                Assert.Equal( "RS485 Mode", window.Text( "lbMode" ) );

                window.Click_Tray( "/dev/ttyUSB0", 1 );
                // Switching the shown adaptor from the tray also updates the window's mode label.
                Assert.Equal( "0x0000", Devices.Read( 0, "latch" ) );
                Assert.Equal( "RS232 Mode", window.Text( "lbMode" ) );

                window.Click_Tray( "/dev/ttyUSB1", 1 );
                // A second click returns device 1 to RS485, and its menu offers RS232 again.
                Assert.Equal( "0x0001", Devices.Read( 1, "latch" ) );
                Assert.Equal( "to 232 mode", window.Tray.Find( icon => icon.Text == "/dev/ttyUSB1" ).ContextMenuStrip.Items[ 1 ].Text );
            }
        }

        [Fact]
        public void Tray_Show_Hide_And_Minimising_Hide_And_Show_The_Window()
        {
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x1 ), Devices.Device( 1, Devices.AXID, "QZ101", 0x0 ) );

            using ( Window window = new Window() )
            {
                // Item 0 of any icon hides the window, after which every icon's item 0 reads
                // "Show".
                window.Click_Tray( "/dev/ttyUSB0", 0 );
                Assert.False( window.Form.Visible );
                Assert.All( window.Tray, icon => Assert.Equal( "Show", icon.ContextMenuStrip.Items[ 0 ].Text ) );

                // Choosing Show from device 1's icon brings the window back with that adaptor
                // selected.
                window.Click_Tray( "/dev/ttyUSB1", 0 );
                Assert.True( window.Form.Visible );
                Assert.All( window.Tray, icon => Assert.Equal( "Hide", icon.ContextMenuStrip.Items[ 0 ].Text ) );
                Assert.Equal( "/dev/ttyUSB1", window.Get<ToolStripItem>( "tsddPorts" ).Text );
                Assert.Equal( "QZ101", window.Text( "lbSN" ) );

                // Minimising needs the window manager; under Mono the tray menus keep "Hide" then.
                window.Form.WindowState = FormWindowState.Minimized;
                // Waits up to 50 rounds of 100 ms, about five seconds, pumping messages so the
                // form can react to being minimised.
                for ( int i = 0; i < 50 && window.Form.Visible; i++ )
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep( 100 );
                }
                Assert.False( window.Form.Visible );
            }
        }

        [Fact]
        public void Closing_The_Window_Disposes_The_Tray_Icons()
        {
            Devices.Write( Devices.Device( 0, Devices.AXID, "QZ100", 0x1 ), Devices.Device( 1, Devices.AXID, "QZ101", 0x0 ) );
            int disposed = 0;

            using ( Window window = new Window() )
            {
                // Counts disposals through each icon's Disposed event.
                foreach ( NotifyIcon icon in window.Tray )
                    icon.Disposed += ( sender, e ) => disposed++;
                window.Form.Close();
                // Closing the form disposes each of the two icons once and leaves none of them
                // visible.
                Assert.Equal( 2, disposed );
                Assert.All( window.Tray, icon => Assert.False( icon.Visible ) );
            }
        }
    }
}
