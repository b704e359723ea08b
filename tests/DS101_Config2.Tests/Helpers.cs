using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests share the stand-in's device file and the display, so they run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace DS101_Config2.Tests
{
    /// <summary>
    /// Writes and reads the stand-in's device file (stubs/cp210x_stub.c). The ports are those of
    /// stubs/devices.txt, which the test command creates in /dev.
    /// </summary>
    static class Devices
    {
        public const ushort AXID = 0x88A0;
        public const ushort BRIDAVIA = 0x88A8;
        public const ushort MONITOR = 0x88B0;
        public const ushort OTHER = 0xEA60;

        public static readonly string File_Name = Path.Combine( Path.GetTempPath(), "ds101-test-devices.txt" );

        public static string Port( int Number )
        {
            return "/dev/ttyUSB" + Number;
        }

        public static string Device( int Number, ushort PID, string Serial, int Latch, string Extra = "" )
        {
            return "device " + Port( Number ) + "\nvid 0x10C4\npid 0x" + PID.ToString( "X4" ) + "\nserial " + Serial +
                "\nproduct Product " + Number + "\nversion 0x0" + Number + "00\nlatch 0x" + Latch.ToString( "X4" ) + "\n" + Extra + "\n";
        }

        public static void Write( params string[] Device_Blocks )
        {
            File.WriteAllText( File_Name, string.Join( "\n", Device_Blocks ) );
            Environment.SetEnvironmentVariable( "CP210X_STUB_DEVICES", File_Name );
        }

        /// <summary>
        /// One line of a port's block, such as "latch" or "baud 31", without its keyword.
        /// </summary>
        public static string Read( int Number, string Key )
        {
            string port = null;

            foreach ( string line in File.ReadAllLines( File_Name ) )
            {
                if ( line.StartsWith( "device " ) )
                    port = line.Substring( 7 );
                else if ( port == Port( Number ) && line.StartsWith( Key + " " ) )
                    return line.Substring( Key.Length + 1 );
            }
            return null;
        }
    }

    /// <summary>
    /// The program's window, started as Program.Main starts it, with its private controls.
    /// </summary>
    class Window : IDisposable
    {
        public DS101_Config Form = new DS101_Config();

        public Window()
        {
            Form.Show();
        }

        public T Get<T>( string Name )
        {
            return (T)typeof( DS101_Config ).GetField( Name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( Form );
        }

        public string Text( string Name )
        {
            return Get<Control>( Name ).Text;
        }

        public List<NotifyIcon> Tray
        {
            get { return Get<List<NotifyIcon>>( "trayIcons" ); }
        }

        public void Click( string Button_Name )
        {
            Get<Button>( Button_Name ).PerformClick();
        }

        /// <summary>
        /// Raises the tool strip's event for a click on one of its items, as a mouse click does.
        /// </summary>
        public static void Click_Item( ToolStripItem Item )
        {
            if ( Item.OwnerItem != null )
                typeof( ToolStripDropDownItem ).GetMethod( "OnDropDownItemClicked", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( Item.OwnerItem, new object[] { new ToolStripItemClickedEventArgs( Item ) } );
            else
                typeof( ToolStrip ).GetMethod( "OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( Item.Owner, new object[] { new ToolStripItemClickedEventArgs( Item ) } );
        }

        public void Click_Tray( string Port_Name, int Item )
        {
            Click_Item( Tray.Find( icon => icon.Text == Port_Name ).ContextMenuStrip.Items[ Item ] );
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
