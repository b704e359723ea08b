namespace DS101_Config2
{
    partial class DS101_Config
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DS101_Config ) );
            this.lbMode = new System.Windows.Forms.Label();
            this.pbMode = new System.Windows.Forms.Button();
            this.ssStatus = new System.Windows.Forms.StatusStrip();
            this.tsddPorts = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tslabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pMode = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pAlive = new System.Windows.Forms.Panel();
            this.lbAlive = new System.Windows.Forms.Label();
            this.pWake = new System.Windows.Forms.Panel();
            this.lbWake = new System.Windows.Forms.Label();
            this.pXID = new System.Windows.Forms.Panel();
            this.lbXID = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pbAlive = new System.Windows.Forms.Button();
            this.pbWake = new System.Windows.Forms.Button();
            this.pbXID = new System.Windows.Forms.Button();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbSN = new System.Windows.Forms.Label();
            this.ssStatus.SuspendLayout();
            this.pMode.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pAlive.SuspendLayout();
            this.pWake.SuspendLayout();
            this.pXID.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            // lbMode
            //
            this.lbMode.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.lbMode.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lbMode.Location = new System.Drawing.Point( 3, 5 );
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new System.Drawing.Size( 152, 16 );
            this.lbMode.TabIndex = 1;
            this.lbMode.Text = "RS485 Mode";
            this.lbMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // pbMode
            //
            this.pbMode.Location = new System.Drawing.Point( 6, 23 );
            this.pbMode.Name = "pbMode";
            this.pbMode.Size = new System.Drawing.Size( 75, 23 );
            this.pbMode.TabIndex = 2;
            this.pbMode.Text = "RS232";
            this.pbMode.UseVisualStyleBackColor = true;
            this.pbMode.Click += new System.EventHandler( this.pbMode_Click );
            //
            // ssStatus
            //
            this.ssStatus.Items.AddRange( new System.Windows.Forms.ToolStripItem[]
			{
				this.tsddPorts,
				this.tslabel
			} );
            this.ssStatus.Location = new System.Drawing.Point( 0, 197 );
            this.ssStatus.Name = "ssStatus";
            this.ssStatus.Size = new System.Drawing.Size( 298, 22 );
            this.ssStatus.TabIndex = 4;
            this.ssStatus.Text = "statusStrip1";
            //
            // tsddPorts
            //
            this.tsddPorts.AutoSize = false;
            this.tsddPorts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsddPorts.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[]
			{
				this.toolStripMenuItem1,
				this.toolStripMenuItem3,
				this.toolStripMenuItem4
			} );
            this.tsddPorts.Image = (System.Drawing.Image)( resources.GetObject( "tsddPorts.Image" ) );
            this.tsddPorts.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsddPorts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddPorts.Name = "tsddPorts";
            this.tsddPorts.Size = new System.Drawing.Size( 85, 20 );
            this.tsddPorts.Text = "No Adaptors";
            this.tsddPorts.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.tsddPorts_DropDownItemClicked );
            //
            // toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size( 114, 22 );
            this.toolStripMenuItem1.Text = "COM1";
            //
            // toolStripMenuItem3
            //
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size( 114, 22 );
            this.toolStripMenuItem3.Text = "com3";
            //
            // toolStripMenuItem4
            //
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size( 114, 22 );
            this.toolStripMenuItem4.Text = "com4";
            //
            // tslabel
            //
            this.tslabel.AutoSize = false;
            this.tslabel.Name = "tslabel";
            this.tslabel.Size = new System.Drawing.Size( 175, 17 );
            this.tslabel.Text = "toolStripStatusLabel1";
            this.tslabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // pMode
            //
            this.pMode.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.pMode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pMode.Controls.Add( this.lbMode );
            this.pMode.Location = new System.Drawing.Point( 7, 19 );
            this.pMode.Name = "pMode";
            this.pMode.Size = new System.Drawing.Size( 162, 31 );
            this.pMode.TabIndex = 5;
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add( this.pAlive );
            this.groupBox1.Controls.Add( this.pWake );
            this.groupBox1.Controls.Add( this.pXID );
            this.groupBox1.Controls.Add( this.pMode );
            this.groupBox1.Location = new System.Drawing.Point( 12, 12 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 175, 169 );
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Current Configuration ";
            //
            // pAlive
            //
            this.pAlive.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.pAlive.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pAlive.Controls.Add( this.lbAlive );
            this.pAlive.Location = new System.Drawing.Point( 7, 130 );
            this.pAlive.Name = "pAlive";
            this.pAlive.Size = new System.Drawing.Size( 162, 31 );
            this.pAlive.TabIndex = 7;
            //
            // lbAlive
            //
            this.lbAlive.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.lbAlive.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lbAlive.Location = new System.Drawing.Point( 3, 5 );
            this.lbAlive.Name = "lbAlive";
            this.lbAlive.Size = new System.Drawing.Size( 152, 16 );
            this.lbAlive.TabIndex = 1;
            this.lbAlive.Text = "Keep Alive";
            this.lbAlive.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // pWake
            //
            this.pWake.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.pWake.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pWake.Controls.Add( this.lbWake );
            this.pWake.Location = new System.Drawing.Point( 7, 93 );
            this.pWake.Name = "pWake";
            this.pWake.Size = new System.Drawing.Size( 162, 31 );
            this.pWake.TabIndex = 6;
            //
            // lbWake
            //
            this.lbWake.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.lbWake.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lbWake.Location = new System.Drawing.Point( 3, 5 );
            this.lbWake.Name = "lbWake";
            this.lbWake.Size = new System.Drawing.Size( 152, 16 );
            this.lbWake.TabIndex = 1;
            this.lbWake.Text = "Wakeup";
            this.lbWake.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // pXID
            //
            this.pXID.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.pXID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pXID.Controls.Add( this.lbXID );
            this.pXID.Location = new System.Drawing.Point( 7, 56 );
            this.pXID.Name = "pXID";
            this.pXID.Size = new System.Drawing.Size( 162, 31 );
            this.pXID.TabIndex = 6;
            //
            // lbXID
            //
            this.lbXID.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
            this.lbXID.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lbXID.Location = new System.Drawing.Point( 3, 5 );
            this.lbXID.Name = "lbXID";
            this.lbXID.Size = new System.Drawing.Size( 152, 16 );
            this.lbXID.TabIndex = 1;
            this.lbXID.Text = "XID";
            this.lbXID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add( this.pbAlive );
            this.groupBox2.Controls.Add( this.pbWake );
            this.groupBox2.Controls.Add( this.pbXID );
            this.groupBox2.Controls.Add( this.pbMode );
            this.groupBox2.Location = new System.Drawing.Point( 193, 12 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size( 89, 169 );
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = " Switch to . . . ";
            //
            // pbAlive
            //
            this.pbAlive.Location = new System.Drawing.Point( 6, 134 );
            this.pbAlive.Name = "pbAlive";
            this.pbAlive.Size = new System.Drawing.Size( 75, 23 );
            this.pbAlive.TabIndex = 5;
            this.pbAlive.Text = "Enable";
            this.pbAlive.UseVisualStyleBackColor = true;
            this.pbAlive.Click += new System.EventHandler( this.pbAlive_Click );
            //
            // pbWake
            //
            this.pbWake.Location = new System.Drawing.Point( 6, 97 );
            this.pbWake.Name = "pbWake";
            this.pbWake.Size = new System.Drawing.Size( 75, 23 );
            this.pbWake.TabIndex = 4;
            this.pbWake.Text = "Enable";
            this.pbWake.UseVisualStyleBackColor = true;
            this.pbWake.Click += new System.EventHandler( this.pbWake_Click );
            //
            // pbXID
            //
            this.pbXID.Location = new System.Drawing.Point( 6, 60 );
            this.pbXID.Name = "pbXID";
            this.pbXID.Size = new System.Drawing.Size( 75, 23 );
            this.pbXID.TabIndex = 3;
            this.pbXID.Text = "Enable";
            this.pbXID.UseVisualStyleBackColor = true;
            this.pbXID.Click += new System.EventHandler( this.pbXID_Click );
            //
            // lbVersion
            //
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new System.Drawing.Point( 258, 184 );
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size( 31, 13 );
            this.lbVersion.TabIndex = 8;
            this.lbVersion.Text = "v 2.7";
            this.lbVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lbSN
            //
            this.lbSN.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lbSN.AutoSize = true;
            this.lbSN.Location = new System.Drawing.Point( 258, 3 );
            this.lbSN.Name = "lbSN";
            this.lbSN.Size = new System.Drawing.Size( 27, 13 );
            this.lbSN.TabIndex = 9;
            this.lbSN.Text = "S/N";
            this.lbSN.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            //
            // DS101_Config
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 298, 219 );
            this.Controls.Add( this.lbSN );
            this.Controls.Add( this.lbVersion );
            this.Controls.Add( this.groupBox2 );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.ssStatus );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.Name = "DS101_Config";
            this.Text = "DS101 Configuration";
            this.Load += new System.EventHandler( this.DS101_Config_Load );
            this.VisibleChanged += new System.EventHandler( this.DS101_Config_VisibleChanged );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.DS101_Config_FormClosing );
            this.Resize += new System.EventHandler( this.DS101_Config_Resize );
            this.ssStatus.ResumeLayout( false );
            this.ssStatus.PerformLayout();
            this.pMode.ResumeLayout( false );
            this.groupBox1.ResumeLayout( false );
            this.pAlive.ResumeLayout( false );
            this.pWake.ResumeLayout( false );
            this.pXID.ResumeLayout( false );
            this.groupBox2.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbMode;
        private System.Windows.Forms.Button pbMode;
        private System.Windows.Forms.StatusStrip ssStatus;
        private System.Windows.Forms.Panel pMode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ToolStripDropDownButton tsddPorts;
        private System.Windows.Forms.ToolStripStatusLabel tslabel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.Panel pWake;
        private System.Windows.Forms.Label lbWake;
        private System.Windows.Forms.Panel pXID;
        private System.Windows.Forms.Label lbXID;
        private System.Windows.Forms.Button pbWake;
        private System.Windows.Forms.Button pbXID;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbSN;
        private System.Windows.Forms.Panel pAlive;
        private System.Windows.Forms.Label lbAlive;
        private System.Windows.Forms.Button pbAlive;
    }
}
