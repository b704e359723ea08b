/*
 * Configures RS232/RS485 mode, XID, wakeup and keep-alive on every attached CP210x-based adaptor,
 * through a dialog and one system tray icon per adaptor. On load, the form enumerates the
 * adaptors' COM ports, resets adaptors whose baud table is not as expected, and builds a Port_Info
 * list and a tray icon for each port. Update_Controls reads the settings of Visible_Device, the
 * port chosen in the status-strip drop list, repaints the panels and writes matching GPIO bits and
 * baud rates back to the adaptor. The buttons and the tray menus toggle settings through Adaptors
 * and then refresh the controls and icons. Tray menus find their port by name, so names must stay
 * unique across Info_List and trayIcons.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DS101_Config2
{
    public partial class DS101_Config : Form
    {
        /// <summary>
        /// Cached per-port state. An ID of -1 and an empty Name mark an entry that has not been
        /// filled in yet.
        /// </summary>
        private class Port_Info
        {
            public Port_Info()
            {
                ID = -1;
                Name = "";
                Mode485 = false;
            }
            /// <summary>
            /// Index of the port in the sorted device list built at load, which is also its
            /// position in Info_List and in the drop list.
            /// </summary>
            public Int16 ID;
            public string Name;
            /// <summary>
            /// Cached mode. The tray menu toggles from this value, so every path that changes the
            /// adaptor's mode must keep it in step.
            /// </summary>
            public bool Mode485;
        };

        /// <summary>
        /// Single gateway for every adaptor query and setting. Each call is keyed by the port name,
        /// such as "COM3".
        /// </summary>
        private CP210x.CP210x_Interface Adaptors = new CP210x.CP210x_Interface();
        /// <summary>
        /// Filled once in DS101_Config_Load, in sorted port order, and never cleared.
        /// </summary>
        private List<Port_Info> Info_List = new List<Port_Info>();
        /// <summary>
        /// Created in DS101_Config_Load. The handlers that loop over it assume Load has already
        /// run.
        /// </summary>
        private List<NotifyIcon> trayIcons;

        /// <summary>
        /// Starts true and is flipped on every VisibleChanged event, so it only tracks real
        /// visibility if each event alternates between shown and hidden.
        /// </summary>
        private bool Hidden = true;
        /// <summary>
        /// The port whose settings the dialog shows. Update_Controls and the four button handlers
        /// act only on its Name.
        /// </summary>
        private Port_Info Visible_Device = new Port_Info();

        /// <summary>
        /// Embedded icon images read by MakeIcon. Each stream is rewound after use, so it can be
        /// read again for the next icon.
        /// </summary>
        private System.IO.Stream icon485base;
        private System.IO.Stream icon232base;
        private Assembly appAssembly = Assembly.GetExecutingAssembly();

        // Font & brush for writing icons

        private Font myFont = new Font( "Helvetica", 28, FontStyle.Bold );
        /// <summary>
        /// Only the name and style of myFont are used when icons are drawn. GetAdjustedFont picks
        /// the actual size.
        /// </summary>
        private Brush myBrush = new SolidBrush( Color.Black );

        public DS101_Config()
        {
            // Builds the designer controls. The placeholder COM items it adds to the drop list are
            // cleared in Load.
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form loads. It discovers the adaptors, normalises their baud
        /// settings, builds Info_List, the drop list and the tray icons, then shows the first port.
        /// </summary>
        private void DS101_Config_Load( object sender, EventArgs e )
        {
            List<string> devices = new List<string>();
            List<string> Devs = new List<string>();
            // See if we can find any CP210x family Bridge devices

            icon485base = appAssembly.GetManifestResourceStream( "DS101_Config2.485.ICO" );
            icon232base = appAssembly.GetManifestResourceStream( "DS101_Config2.232.ICO" );
            trayIcons = new List<NotifyIcon>();

            // Shows the assembly's major and minor version, so 2.7.x appears as "v 2.7", replacing
            // the designer's fixed text.
            lbVersion.Text = "v " + this.GetType().Assembly.GetName().Version.Major.ToString() + "." + this.GetType().Assembly.GetName().Version.Minor.ToString();

            devices = Adaptors.Get_Adaptor_COM_Ports();

            // Removes the designer's placeholder COM items, so the drop list only ever holds
            // discovered ports.
            tsddPorts.DropDownItems.Clear();
            if ( devices.Count == 0 )
            {
                // warn the user and exit
                tslabel.Text = "No Adaptors Found";
                // With no adaptors, every control is disabled and greyed. No tray icon is made, so
                // the form is the only UI.
                tsddPorts.Text = "No Adaptors";
                tsddPorts.Enabled = false;
                pbMode.Enabled = false;                         // don't let them try switching the mode statically
                lbMode.Text = "N/A";
                lbMode.BackColor = Color.LightGray;
                pMode.BackColor = Color.LightGray;
                pbWake.Enabled = false;
                lbWake.Text = "N/A";
                lbWake.BackColor = Color.LightGray;
                pWake.BackColor = Color.LightGray;
                pbAlive.Enabled = false;
                lbAlive.Text = "N/A";
                lbAlive.BackColor = Color.LightGray;
                pAlive.BackColor = Color.LightGray;

                pbXID.Enabled = false;
                lbXID.Text = "N/A";
                lbXID.BackColor = Color.LightGray;
                pXID.BackColor = Color.LightGray;
            }
            else
            {
                // An unmolested adaptor should be set up for 115200,N,8,1
                foreach ( String name in devices )
                {
                    // For each port, if a baud table exists and its last entry's Timer0Reload is
                    // not 0xFFD8, the adaptor is reset. Ports in 485 mode get 115200 on all
                    // entries, and ports in 232 mode get the default table.
                    bool mode = Adaptors.Get_Mode( name );
                    List<CP210x.CP210x_Baud_Config> cfgs = Adaptors.Get_BaudRate_Config( name );
                    if ( ( cfgs.Count > 0 ) && ( cfgs[ cfgs.Count - 1 ].Timer0Reload != 0xFFD8 ) )
                    {
                        if ( mode )
                            Adaptors.Set_All_Baudrate( name, 115200 );
                        else
                            Adaptors.Set_Default_BaudRate( name );
                    }
                }

                // A single port takes ID 0 directly. The later loops use Devs, which refers to the
                // same list as devices.
                if ( devices.Count == 1 )
                {
                    // just the one individual
                    tslabel.Text = "1 Adaptor Found";

                    Port_Info info = new Port_Info();
                    info.ID = 0;
                    info.Name = devices[ 0 ];
                    info.Mode485 = true;

                    Info_List.Add( info );
                    Devs = devices;
                }
                else
                {
                    tslabel.Text = devices.Count.ToString() + " Adaptors Found";

                    Devs = devices;
                    // Devs and devices are the same List object, so sorting Devs also sorts
                    // devices. IndexOf below therefore gives each port its sorted position: for
                    // COM4 and COM3, COM3 gets ID 0 and COM4 gets ID 1.
                    Devs.Sort();

                    foreach ( String device in Devs )
                    {
                        // create a device info element for each, initialized as mode 485
                        Port_Info info = new Port_Info();
                        info.ID = (Int16)( devices.IndexOf( device ) );
                        info.Name = device;
                        info.Mode485 = true;

                        Info_List.Add( info );
                    }
                }

                foreach ( String name in Devs )
                {
                    // Items are added in the same sorted order as Info_List.
                    // tsddPorts_DropDownItemClicked relies on this to map a drop-list index to an
                    // Info_List entry.
                    tsddPorts.DropDownItems.Add( name );
                }

                // The drop list is currently empty, so the .Text property is unset.
                // Set it to the first device on the list.

                tsddPorts.Text = Devs[ 0 ];

                // Serial number and firmware version never change, so read them
                // first thing.

                lbSN.Text = Adaptors.Get_Serial_Number( Devs[ 0 ] );

                // The Visible Device structure will be updated by the drop list selection event,
                // but let's make sure it has proper data to begin with.

                Visible_Device.ID = 0;
                Visible_Device.Mode485 = Adaptors.Get_Mode( Devs[ 0 ] );
                Visible_Device.Name = Devs[ 0 ];
                // The ID is set again from the first Info_List entry, which is also ID 0 because
                // both lists follow the sorted order.
                Visible_Device.ID = Info_List[ 0 ].ID;

                // while we're here, generate the system tray icons for all connected adaptors
                foreach ( Port_Info dev in Info_List )
                {
                    // Replaces the placeholder Mode485 = true with the adaptor's real mode.
                    // devices[dev.ID] is dev.Name, because the ID is its index in the sorted list.
                    if ( Adaptors.Get_Mode( dev.Name ) )
                    {
                        AddTrayIcon( devices[ dev.ID ], true );
                        dev.Mode485 = true;
                    }
                    else
                    {
                        AddTrayIcon( devices[ dev.ID ], false );
                        dev.Mode485 = false;
                    }
                }
                // Paints the dialog for the first port and writes its GPIO and baud settings back
                // to the adaptor.
                Update_Controls();

            }
        }

        // this is used to size the font to fit a text string into the icon tray.

        public Font GetAdjustedFont( Graphics GraphicRef, string GraphicString, Font OriginalFont, int ContainerWidth, int MaxFontSize, int MinFontSize, bool SmallestOnFail )
        {
            // Tries each whole-point size from MaxFontSize down to MinFontSize and returns the
            // first whose measured width is strictly less than ContainerWidth. Fonts that are too
            // wide are disposed as it goes.
            for ( int AdjustedSize = MaxFontSize ; AdjustedSize >= MinFontSize ; AdjustedSize-- )
            {
                Font TestFont = new Font( OriginalFont.Name, AdjustedSize, OriginalFont.Style );
                SizeF TestSize = GraphicRef.MeasureString( GraphicString, TestFont );

                // The width is rounded by Convert.ToInt32, so with a 48-pixel container, a
                // measured 47.6 rounds to 48 and is rejected, while 47.4 rounds to 47 and is
                // accepted.
                if ( ContainerWidth > Convert.ToInt32( TestSize.Width ) )
                {
                    return TestFont;
                }
                TestFont.Dispose();
            }

            // If no size fits, either a new font at MinFontSize or the caller's own font is
            // returned. Only in the first case may the caller dispose the result without losing
            // its original.
            return ( SmallestOnFail ) ? new Font( OriginalFont.Name, MinFontSize, OriginalFont.Style ) : OriginalFont;
        }

        // frees an icon handle made by GetHicon (Windows only; Mono's handles are not user32 icons)

        [System.Runtime.InteropServices.DllImport( "user32.dll" )]
        private static extern bool DestroyIcon( IntPtr handle );

        // builds the icon requested from the icon_base image

        private Icon MakeIcon( String Name, bool Mode485 )
        {
            // should never be used, but just in case we want to avoid a crash 
            if ( !Name.StartsWith( "COM" ) )
                Name = "COM??";

            // The two branches differ only in the base image used. Each draws the text after "COM"
            // over a copy of the chosen icon.
            if ( Mode485 )
            {
                // create a blank image, and mutable graphics object to paint on it
                Bitmap bitmap = new Bitmap( icon485base );
                // Rewinds the shared resource stream, so the next MakeIcon call reads the image
                // again from its start.
                icon485base.Seek( 0, System.IO.SeekOrigin.Begin );
                Graphics canvas = Graphics.FromImage( bitmap );

                // For example, "COM12" becomes "12", and the fallback "COM??" becomes "??".
                String portname = Name.Remove( 0, 3 ); // chop off the "COM", leaving just the ID

                // SmallestOnFail is true, so adjustedFont is always a new Font and can be disposed
                // below without touching myFont.
                Font adjustedFont = GetAdjustedFont( canvas, portname, myFont, bitmap.Width, 99, 4, true );

                // Centres the text vertically in a 48-pixel-tall area. A measured height of 30
                // gives (48 - 30) / 2 = 9 pixels from the top.
                int yoffset = ( 48 - Convert.ToInt32( canvas.MeasureString( portname, adjustedFont ).Height ) ) / 2;

                canvas.DrawString( portname, adjustedFont, myBrush, 0, yoffset );
                adjustedFont.Dispose();
                canvas.Dispose();

                // Handle is an opaque structure, wrap in an Icon and return a copy that owns its
                // own handle, so this handle and the bitmap are released here.
                IntPtr handle = bitmap.GetHicon();
                // Only the clone is kept. The original handle is destroyed below on Windows NT
                // platforms, and the bitmap is disposed.
                Icon icon = (Icon)Icon.FromHandle( handle ).Clone();
                if ( Environment.OSVersion.Platform == PlatformID.Win32NT )
                    DestroyIcon( handle );
                bitmap.Dispose();
                return icon;
            }
            else
            {
                // another blank image, and mutable graphics object to paint on it
                Bitmap bitmap = new Bitmap( icon232base );
                icon232base.Seek( 0, System.IO.SeekOrigin.Begin );
                Graphics canvas = Graphics.FromImage( bitmap );

                String portname = Name.Remove( 0, 3 ); // chop off the "COM", leaving just the ID

                Font adjustedFont = GetAdjustedFont( canvas, portname, myFont, bitmap.Width, 99, 4, true );

                int yoffset = ( 48 - Convert.ToInt32( canvas.MeasureString( portname, adjustedFont ).Height ) ) / 2;

                canvas.DrawString( portname, adjustedFont, myBrush, 0, yoffset );
                adjustedFont.Dispose();
                canvas.Dispose();

                // Handle is an opaque structure, wrap in an Icon and return a copy that owns its
                // own handle, so this handle and the bitmap are released here.
                IntPtr handle = bitmap.GetHicon();
                Icon icon = (Icon)Icon.FromHandle( handle ).Clone();
                if ( Environment.OSVersion.Platform == PlatformID.Win32NT )
                    DestroyIcon( handle );
                bitmap.Dispose();
                return icon;
            }
        }

        /// <summary>
        /// Creates one visible tray icon for a port, with a two-item context menu, and stores it in
        /// trayIcons. The port name is put in Text and in every Tag, so the handlers can find the
        /// port again.
        /// </summary>
        private void AddTrayIcon( String Name, bool Mode485 )
        {
            NotifyIcon trayIcon;
            ContextMenuStrip trayMenu;
            ToolStripMenuItem tsi;


            String mode;

            trayIcon = new NotifyIcon();
            trayIcon.Icon = MakeIcon( Name, Mode485 );
            // pbMode_Click and tsi_ItemClicked match icons to ports by comparing this Text with
            // port names.
            trayIcon.Text = Name;
            trayIcon.Tag = Name;
            trayIcon.BalloonTipText = "BalloonTipText";
            trayIcon.BalloonTipTitle = "BalloonTipTitle";
            trayIcon.BalloonTipIcon = ToolTipIcon.Info;

            trayMenu = new ContextMenuStrip();
            trayMenu.Tag = Name;
            trayMenu.Text = Name;

            tsi = new ToolStripMenuItem();
            // The first menu item's label follows the current Hidden flag.
            // DS101_Config_VisibleChanged later rewrites Items[0] for all icons.
            if ( Hidden )
                tsi.Text = "Show";
            else
                tsi.Text = "Hide";

            tsi.Tag = Name;

            // The label names the mode the port will switch to, not its current mode.
            // tsi_ItemClicked recognises the item by this exact text.
            if ( Mode485 )
                mode = "to 232 mode";
            else
                mode = "to 485 mode";
            ToolStripMenuItem tsModeSelect = new ToolStripMenuItem(mode);
            tsModeSelect.Tag = Name;

            // Item order matters: index 0 is Show/Hide and index 1 is the mode switch. Other
            // handlers address both by index.
            trayMenu.Items.Add( tsi );
            trayMenu.Items.Add( tsModeSelect );
            // All tray menus share one handler, which tells the ports apart by the clicked item's
            // Tag.
            trayMenu.ItemClicked += new ToolStripItemClickedEventHandler( tsi_ItemClicked );

            trayIcon.ContextMenuStrip = trayMenu;
            trayIcon.Visible = true;

            trayIcons.Add( trayIcon );
        }

        private void OnExit( object sender, EventArgs e )
        {
            Application.Exit();
        }


        /// <summary>
        /// Reads the visible port's four settings from the adaptor and repaints the panels and
        /// buttons. Each button is enabled only if the adaptor reports the matching capability. The
        /// state is then written back as GPIO bits and baud rates. It also refreshes
        /// Visible_Device.Mode485, which pbMode_Click copies into Info_List afterwards.
        /// </summary>
        private void Update_Controls()
        {
            bool Device_485;
            bool Device_WAKEUP;
            bool Device_AXID;
            bool Device_KEEPALIVE;
            Byte GPIO = 0;

            Device_485 = Adaptors.Get_Mode( Visible_Device.Name );
            Device_WAKEUP = Adaptors.Get_Wakeup( Visible_Device.Name );
            Device_AXID = Adaptors.Get_XID( Visible_Device.Name );
            Device_KEEPALIVE = Adaptors.Get_KeepAlive( Visible_Device.Name );

            // Bit layout: 0x01 is 485 mode, 0x02 wakeup, 0x04 XID and 0x08 keep-alive. A port in
            // 485 mode with keep-alive on gives 0x01 | 0x08 = 0x09.
            if ( Device_485 )
                GPIO |= 0x01;
            if ( Device_WAKEUP )
                GPIO |= 0x02;
            if ( Device_AXID )
                GPIO |= 0x04;
            if ( Device_KEEPALIVE )
                GPIO |= 0x08;

            Visible_Device.Mode485 = Device_485;

            lbSN.Text = Adaptors.Get_Serial_Number( Visible_Device.Name );

            // In 485 mode, a switchable panel is blue. A panel for a setting the adaptor cannot
            // change is beige and its button reads "N/A". Enabled settings are green and disabled
            // ones are pink.
            if ( Device_485 )
            {
                pbMode.Enabled = Adaptors.Get_Mode_Capabilities( Visible_Device.Name );
                lbMode.Text = "RS485 Mode";
                if ( pbMode.Enabled )
                {
                    lbMode.BackColor = Color.LightSkyBlue;
                    pMode.BackColor = Color.LightSkyBlue;
                    pbMode.Text = "RS232";
                }
                else
                {
                    lbMode.BackColor = Color.Beige;
                    pMode.BackColor = Color.Beige;
                    pbMode.Text = "N/A";
                }

                pbXID.Enabled = Adaptors.Get_AXID_Capabilities( Visible_Device.Name );
                if ( pbXID.Enabled )
                {
                    if ( Device_AXID )
                    {
                        lbXID.Text = "XID Enabled";
                        lbXID.BackColor = Color.LightGreen;
                        pXID.BackColor = Color.LightGreen;
                        pbXID.Text = "Disable";
                    }
                    else
                    {
                        lbXID.Text = "XID Disabled";
                        lbXID.BackColor = Color.LightPink;
                        pXID.BackColor = Color.LightPink;
                        pbXID.Text = "Enable";
                    }
                }
                else
                {
                    // Without the XID capability, the label still reports the current state, but
                    // the button stays disabled.
                    if ( Device_AXID )
                        lbXID.Text = "XID Enabled";
                    else
                        lbXID.Text = "XID Disabled";
                    lbXID.BackColor = Color.Beige;
                    pXID.BackColor = Color.Beige;
                    pbXID.Text = "N/A";
                }

                pbWake.Enabled = Adaptors.Get_Wakeup_Capabilities( Visible_Device.Name );
                if ( pbWake.Enabled )
                {
                    if ( Device_WAKEUP )
                    {
                        lbWake.Text = "Wakeup Enabled";
                        lbWake.BackColor = Color.LightGreen;
                        pWake.BackColor = Color.LightGreen;
                        pbWake.Text = "Disable";
                    }
                    else
                    {
                        lbWake.Text = "Wakeup Disabled";
                        lbWake.BackColor = Color.LightPink;
                        pWake.BackColor = Color.LightPink;
                        pbWake.Text = "Enable";
                    }
                }
                else
                {
                    if ( Device_WAKEUP )
                        lbWake.Text = "Wakeup Enabled";
                    else
                        lbWake.Text = "Wakeup Disabled";
                    lbWake.BackColor = Color.Beige;
                    pWake.BackColor = Color.Beige;
                    pbWake.Text = "N/A";
                }

                pbAlive.Enabled = Adaptors.Get_Keep_Alive_Capabilities( Visible_Device.Name );
                if ( pbAlive.Enabled )
                {
                    if ( Device_KEEPALIVE )
                    {
                        lbAlive.Text = "Keep Alive Enabled";
                        lbAlive.BackColor = Color.LightGreen;
                        pAlive.BackColor = Color.LightGreen;
                        pbAlive.Text = "Disable";
                    }
                    else
                    {
                        lbAlive.Text = "Keep Alive Disabled";
                        lbAlive.BackColor = Color.LightPink;
                        pAlive.BackColor = Color.LightPink;
                        pbAlive.Text = "Enable";
                    }
                }
                else
                {
                    if ( Device_KEEPALIVE )
                        lbAlive.Text = "Keep Alive Enabled";
                    else
                        lbAlive.Text = "Keep Alive Disabled";
                    lbAlive.BackColor = Color.Beige;
                    pAlive.BackColor = Color.Beige;
                    pbAlive.Text = "N/A";
                }

                // Every refresh in 485 mode writes the four state bits, with 0x0F as the third
                // argument, and sets 115200 on all baud entries.
                Adaptors.Set_Adaptor_GPIO( Visible_Device.Name, GPIO, 0x0F );
                Adaptors.Set_All_Baudrate( Visible_Device.Name, 115200 );
            }
            else
            {
                // In 232 mode, the XID, wakeup and keep-alive panels are greyed and disabled,
                // whatever the adaptor reports for them.
                pbMode.Enabled = Adaptors.Get_Mode_Capabilities( Visible_Device.Name );
                lbMode.Text = "RS232 Mode";
                if ( pbMode.Enabled )
                {
                    lbMode.BackColor = Color.LightGoldenrodYellow;
                    pMode.BackColor = Color.LightGoldenrodYellow;
                    pbMode.Text = "RS485";
                }
                else
                {
                    lbMode.BackColor = Color.Beige;
                    pMode.BackColor = Color.Beige;
                    pbMode.Text = "N/A";
                }

                pbXID.Enabled = false;
                lbXID.Text = "N/A";
                lbXID.BackColor = Color.LightGray;
                pXID.BackColor = Color.LightGray;

                pbWake.Enabled = false;
                lbWake.Text = "N/A";
                lbWake.BackColor = Color.LightGray;
                pWake.BackColor = Color.LightGray;

                pbAlive.Enabled = false;
                lbAlive.Text = "N/A";
                lbAlive.BackColor = Color.LightGray;
                pAlive.BackColor = Color.LightGray;
                // Writes 0x00 with 0x01 as the third argument, then restores the default baud
                // table.
                Adaptors.Set_Adaptor_GPIO( Visible_Device.Name, 0x00, 0x01 );

                Adaptors.Set_Default_BaudRate( Visible_Device.Name );
            }
        }

        /// <summary>
        /// Toggles the visible port's mode from the adaptor's reported mode. Update_Controls must
        /// run before the Info_List copy, because it is what refreshes Visible_Device.Mode485.
        /// </summary>
        private void pbMode_Click( object sender, EventArgs e )
        {
            if ( Adaptors.Get_Mode( Visible_Device.Name ) )
                Adaptors.Set_Adaptor_RS232_Mode( Visible_Device.Name );
            else
                Adaptors.Set_Adaptor_RS485_Mode( Visible_Device.Name );

            Update_Controls();

            foreach ( Port_Info pinfo in Info_List )
            {
                if ( pinfo.Name.Equals( Visible_Device.Name ) )
                    pinfo.Mode485 = Visible_Device.Mode485;
            }

            // Rebuilds the matching tray icon and renames its mode item, so the tray stays
            // consistent with the dialog.
            foreach ( NotifyIcon trayIcon in trayIcons )
            {
                if ( trayIcon.Text.Equals( Visible_Device.Name ) )
                {
                    if ( Adaptors.Get_Mode( Visible_Device.Name ) )
                    {
                        trayIcon.ContextMenuStrip.Items[ 1 ].Text = "to 232 mode";
                        trayIcon.Icon = MakeIcon( Visible_Device.Name, true );
                    }
                    else
                    {
                        trayIcon.ContextMenuStrip.Items[ 1 ].Text = "to 485 mode";
                        trayIcon.Icon = MakeIcon( Visible_Device.Name, false );
                    }
                }
            }
        }

        /// <summary>
        /// Flips XID based on the adaptor's current value, then repaints. Update_Controls also
        /// rewrites the GPIO bits to include the new state.
        /// </summary>
        private void pbXID_Click( object sender, EventArgs e )
        {
            if ( Adaptors.Get_XID( Visible_Device.Name ) )
                Adaptors.Set_Adaptor_XID( Visible_Device.Name, false );
            else
                Adaptors.Set_Adaptor_XID( Visible_Device.Name, true );

            Update_Controls();
        }

        /// <summary>
        /// Same toggle pattern as pbXID_Click, applied to wakeup.
        /// </summary>
        private void pbWake_Click( object sender, EventArgs e )
        {
            if ( Adaptors.Get_Wakeup( Visible_Device.Name ) )
                Adaptors.Set_Adaptor_Wakeup( Visible_Device.Name, false );
            else
                Adaptors.Set_Adaptor_Wakeup( Visible_Device.Name, true );

            Update_Controls();
        }

        /// <summary>
        /// Same toggle pattern as pbXID_Click, applied to keep-alive.
        /// </summary>
        private void pbAlive_Click( object sender, EventArgs e )
        {
            if ( Adaptors.Get_KeepAlive( Visible_Device.Name ) )
                Adaptors.Set_Adaptor_KeepAlive( Visible_Device.Name, false );
            else
                Adaptors.Set_Adaptor_KeepAlive( Visible_Device.Name, true );

            Update_Controls();
        }

        private void tsddPorts_DropDownItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            // The portlist DropDownList is only the names of each COM: port. Just run our list of enumerated device clones
            // and see if we can find one that matches.

            tsddPorts.Text = e.ClickedItem.ToString();
            // The clicked item's index in the drop list selects the Info_List entry. This only
            // works while both lists are in the same sorted order, as built in Load.
            Visible_Device.ID = Info_List[ tsddPorts.DropDownItems.IndexOf( e.ClickedItem ) ].ID;
            Visible_Device.Name = tsddPorts.Text;

            Update_Controls();
        }

        /// <summary>
        /// Removes every tray icon from the notification area when the form closes.
        /// </summary>
        private void DS101_Config_FormClosing( object sender, FormClosingEventArgs e )
        {
            foreach ( NotifyIcon trayIcon in trayIcons )
            {
                // clean up after ourselves.

                trayIcon.Visible = false;
                // Making the icon invisible before disposing it takes it off the tray at once.
                trayIcon.Dispose();
            }
        }

        /// <summary>
        /// Shared handler for every tray menu. Mode items toggle the tagged port, and Show/Hide
        /// items toggle the form and select the tagged port.
        /// </summary>
        private void tsi_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            // the tray icon that owns the clicked item is found through the item's Tag, which holds the port name.

            Console.WriteLine( "tsiItemClicked : " + sender.ToString() );

            // Matching is done by exact menu text, so these strings must match those set in
            // AddTrayIcon and in pbMode_Click.
            if ( e.ClickedItem.Text.Equals( "to 232 mode" ) ||
                e.ClickedItem.Text.Equals( "to 485 mode" ) )
            {
                // find the notifyIcon that matches that text
                foreach ( NotifyIcon trayIcon in trayIcons )
                {
                    if ( trayIcon.Text.Equals( (String)e.ClickedItem.Tag ) )
                    {
                        foreach ( Port_Info pinfo in Info_List )
                        {
                            if ( pinfo.Name.Equals( trayIcon.Text ) )
                            {
                                // toggle the mode, update the dropdown text, and update the icon;
                                if ( pinfo.Mode485 )
                                {
                                    Adaptors.Set_Adaptor_RS232_Mode( pinfo.Name );
                                    trayIcon.ContextMenuStrip.Items[ 1 ].Text = "to 485 mode";
                                    trayIcon.Icon = MakeIcon( pinfo.Name, false );
                                }
                                else
                                {
                                    Adaptors.Set_Adaptor_RS485_Mode( pinfo.Name );
                                    trayIcon.ContextMenuStrip.Items[ 1 ].Text = "to 232 mode";
                                    trayIcon.Icon = MakeIcon( pinfo.Name, true );
                                }

                                pinfo.Mode485 = !pinfo.Mode485;
                            }
                        }

                        // The dialog is repainted only when the toggled port is the one it is
                        // showing.
                        if ( Visible_Device.Name.Equals( (String)e.ClickedItem.Tag ) )
                            Update_Controls();
                    }
                }
            }
            if ( e.ClickedItem.Text.Equals( "Show" ) ||
                e.ClickedItem.Text.Equals( "Hide" ) )
            {
                // Showing the form also makes the tagged port the visible one. Hiding leaves the
                // selection as it is.
                if ( Hidden )
                {
                    this.Show();
                    this.WindowState = FormWindowState.Normal;
                    this.OnResize( e );
                    // Only the drop list's text is set here. The drop-list selection is not
                    // changed.
                    tsddPorts.Text = (String)e.ClickedItem.Tag;
                    foreach ( Port_Info x in Info_List )
                    {
                        if ( x.Name.Equals( (String)( e.ClickedItem.Tag ) ) )
                        {
                            Visible_Device.ID = x.ID;
                            Visible_Device.Name = x.Name;
                        }
                    }
                    Update_Controls();
                }
                else
                {
                    this.Hide();
                }
            }
        }

        /// <summary>
        /// Relabels every icon's first menu item after each show or hide, keeping "Show" and "Hide"
        /// in step with the Hidden flag.
        /// </summary>
        private void DS101_Config_VisibleChanged( object sender, EventArgs e )
        {
            // We should never be closed, since the system tray icon is our only UI for selecting options.

            Hidden = !Hidden;

            foreach ( NotifyIcon trayIcon in trayIcons )
            {
                if ( Hidden )
                {
                    trayIcon.ContextMenuStrip.Items[ 0 ].Text = "Show";
                }
                else
                {
                    trayIcon.ContextMenuStrip.Items[ 0 ].Text = "Hide";
                }
            }
        }

        /// <summary>
        /// Minimising hides the form, so it is then reached only through the tray icons. Returning
        /// to the Normal state makes it visible again.
        /// </summary>
        private void DS101_Config_Resize( object sender, EventArgs e )
        {
            // if minimized, hide the window, so that clicking the X on the panel
            // will hide the panel, rather than exiting the app.

            if ( WindowState == FormWindowState.Minimized )
            {
                this.Hide();
            }
            if ( WindowState == FormWindowState.Normal )
            {
                this.Show();
            }
        }
    }
}
