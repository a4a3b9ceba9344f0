/*
 * Shows one GPS reading (latitude, longitude, heading, speed, engine hours) in a borderless
 * skinned panel that sticks to the other StickyWindow forms and can open a FrmMap beside the form
 * named "FrmAceWatcher". Each reading comes in through fillgpsdata, which reloads the skin images
 * through ChangeImage. ChangeImage restyles every label through labelcolor, and fillgpsdata then
 * forwards the position to an open map only when it changed. btnDock_Click toggles bDocked, which
 * picks the image pair and whether the form is registered with the sticky group. The mouse-down
 * handler acts only while bDocked is true. FrmGPS_Load reads the button images from the folder
 * passed to the constructor, so that folder must hold them before the form is shown.
 */
using Win32Imports = Blue.Private.Win32Imports;
using Blue.Windows;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AceWatcher
{
    public class FrmGPS : Form
    {
        /// <summary>
        /// Starts false, matching the undocked images FrmGPS_Load shows; it becomes true only after
        /// the form has been unregistered from the sticky group.
        /// </summary>
        private bool bDocked;
        private FrmMap map;
        /// <summary>
        /// Starts empty, and currPos always contains a comma, so the first reading always differs
        /// and reaches an open map.
        /// </summary>
        private string prevPos = "";
        /// <summary>
        /// Holds "lat,long" of the last reading; it stays null until fillgpsdata runs, which keeps
        /// the map link from opening a map.
        /// </summary>
        private string currPos;

        private StickyWindow sticky;
        private string strImagePath = "";
        public string Skin = "Default";
        // labelcolor runs on every reading, so its fonts are made once.
        private Font labelFont = new Font("Arial", 8f, FontStyle.Bold);
        private Font captionFont = new Font("Arial", 10f, FontStyle.Bold);

        private IContainer components;
        private GroupBox groupBox1;
        private Label LabelEngine;
        private Label lblEngine;
        private Label labelSpeed;
        private Label lblSpeed;
        private Label labelHeading;
        private Label lblHead;
        private PictureBox btnDock;
        private PictureBox btnClose;
        private Label lblCaption;
        private LinkLabel linkLabelmap;
        private Label labelLongitude;
        private Label lblLong;
        private Label labelLatitude;
        private Label lblLat;

        /// <summary>
        /// The image path is kept for FrmGPS_Load; the sticky settings are the same ones
        /// btnDock_Click restores when leaving the docked state.
        /// </summary>
        public FrmGPS(string strImgPath)
        {
            InitializeComponent();
            this.strImagePath = strImgPath;
            sticky = new StickyWindow(this);
            sticky.StickGap = 15;
            sticky.isChild = true;
            sticky.IsSticked = true;
        }

        /// <summary>
        /// Every call reloads both skin images from disk and restyles all labels, even when only
        /// the numbers change. Example: strlat "5212345" and strlong "-412345" give currPos
        /// "5212345,-412345"; Marker receives it only if it differs from prevPos, so repeated
        /// identical readings make no script call.
        /// </summary>
        public void fillgpsdata(string strlat, string strlong, string strheading, string strspeed, string strengine, string strImgPath, string strskin)
        {
            this.Skin = strskin;
            this.strImagePath = strImgPath;
            if (this.bDocked)
            {
                this.ChangeImage(@"/background/bg_docked.bmp", @"/BtnUndock.bmp");
            }
            else
            {
                this.ChangeImage(@"/background/bg_undocked.bmp", @"/BtnDock.bmp");
            }
            this.labelLatitude.Text = strlat;
            this.labelLongitude.Text = strlong;
            this.labelHeading.Text = strheading;
            this.labelSpeed.Text = strspeed;
            this.LabelEngine.Text = strengine;
            currPos = strlat + "," + strlong;

            if (map != null && prevPos != currPos)
            {
                prevPos = currPos;
                map.Marker = currPos;
            }
        }

        /// <summary>
        /// ChangeImage then replaces btnDock's image with the same file again and disposes the one
        /// loaded just before it.
        /// </summary>
        private void FrmGPS_Load(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = Image.FromFile(strImagePath + @"/BtnClose.bmp");
            this.btnDock.BackgroundImage = Image.FromFile(strImagePath + @"/BtnDock.bmp");
            this.ChangeImage(@"/background/bg_undocked.bmp", @"/BtnDock.bmp");
        }

        /// <summary>
        /// ChangeImage always passes true, so this always shows every label; the caption keeps its
        /// own fixed colour and larger font whatever objcolor is.
        /// </summary>
        private void labelcolor(Color objcolor, bool bvisible)
        {
            this.LabelEngine.Visible = bvisible;
            this.LabelEngine.ForeColor = objcolor;
            this.LabelEngine.Font = labelFont;
            this.labelHeading.Visible = bvisible;
            this.labelHeading.ForeColor = objcolor;
            this.labelHeading.Font = labelFont;
            this.labelLatitude.Visible = bvisible;
            this.labelLatitude.ForeColor = objcolor;
            this.labelLatitude.Font = labelFont;
            this.labelLongitude.Visible = bvisible;
            this.labelLongitude.ForeColor = objcolor;
            this.labelLongitude.Font = labelFont;
            this.labelSpeed.Visible = bvisible;
            this.labelSpeed.ForeColor = objcolor;
            this.labelSpeed.Font = labelFont;
            this.lblCaption.Visible = bvisible;
            this.lblCaption.ForeColor = Color.FromArgb(0x9f, 0xd0, 0x39);
            this.lblCaption.Font = captionFont;
            this.lblEngine.Visible = bvisible;
            this.lblEngine.ForeColor = objcolor;
            this.lblEngine.Font = labelFont;
            this.lblHead.Visible = bvisible;
            this.lblHead.ForeColor = objcolor;
            this.lblHead.Font = labelFont;
            this.lblLat.Visible = bvisible;
            this.lblLat.ForeColor = objcolor;
            this.lblLat.Font = labelFont;
            this.lblLong.Visible = bvisible;
            this.lblLong.ForeColor = objcolor;
            this.lblLong.Font = labelFont;
            this.lblSpeed.Visible = bvisible;
            this.lblSpeed.ForeColor = objcolor;
            this.lblSpeed.Font = labelFont;
            this.linkLabelmap.Visible = bvisible;
            this.linkLabelmap.ForeColor = objcolor;
            this.linkLabelmap.LinkColor = objcolor;
            this.linkLabelmap.Font = labelFont;
        }

        /// <summary>
        /// Has no effect while undocked or for buttons other than the left.
        /// </summary>
        private void FrmGPS_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.bDocked && (e.Button == MouseButtons.Left))
            {
                Win32Imports.Win32.ReleaseCapture();
                Win32Imports.Win32.SendMessage(base.Handle, 0xa1, 2, 0);
            }
        }

        /// <summary>
        /// The form is only hidden, not disposed, so fillgpsdata keeps working and the form can be
        /// shown again; the sticky handle is destroyed first.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.sticky.DestroyHandle();
            this.Hide();
        }

        /// <summary>
        /// Both branches end with this form below the last window returned by
        /// StickyWindow.getWindows, at that window's X and at its Y minus 5 plus its height.
        /// Example: a last window at (100, 200) with height 150 puts this form at (100, 345); an
        /// empty list puts it at (0, 0).
        /// </summary>
        private void btnDock_Click(object sender, EventArgs e)
        {
            if (this.bDocked)
            {
                ArrayList windows = StickyWindow.getWindows();
                int x = 0;
                int y = 0;
                int height = 0;
                if (windows.Count >= 1)
                {
                    foreach (Form form in windows)
                    {
                        x = form.Location.X;
                        y = form.Location.Y - 5;
                        height = form.Height;
                    }
                }
                base.Location = new Point(x, y + height);
                // Re-registering and restoring the sticky settings undoes the unregistering done
                // by the other branch.
                StickyWindow.RegisterExternalReferenceForm(this);
                this.sticky.StickGap = 15;
                this.sticky.isChild = true;
                this.sticky.IsSticked = true;
                this.ChangeImage(@"/background/bg_undocked.bmp", @"/BtnDock.bmp");
                this.bDocked = false;
            }
            else
            {
                StickyWindow.UnregisterExternalReferenceForm(this);
                ArrayList windows = StickyWindow.getWindows();
                int x = 0;
                int y = 0;
                int height = 0;
                if (windows.Count >= 1)
                {
                    // Each window except the one named "FrmAceWatcher" is moved under the window
                    // before it, with the same 5-pixel overlap; a window that comes first in the
                    // list is moved to (0, 0).
                    foreach (Form form in windows)
                    {
                        if (form.Name != "FrmAceWatcher")
                        {
                            form.Location = new Point(x, y + height);
                        }
                        x = form.Location.X;
                        y = form.Location.Y - 5;
                        height = form.Height;
                    }
                }
                base.Location = new Point(x, y + height);
                this.ChangeImage(@"/background/bg_docked.bmp", @"/BtnUndock.bmp");
                this.bDocked = true;
            }
        }

        /// <summary>
        /// Both paths are appended to strImagePath, so they must start with a separator, as every
        /// caller's do. The background is copied into a new Bitmap inside the using block so that
        /// the file image can be disposed at once. The old images are disposed only after the new
        /// ones are assigned, so no control holds a disposed image. Skin "Default" gives white
        /// labels, and any other skin gives dark blue.
        /// </summary>
        private void ChangeImage(string strbgimg, string strbtnimg)
        {
            this.BackgroundImageLayout = ImageLayout.Stretch;
            Image oldBackground = this.BackgroundImage, oldButton = this.btnDock.BackgroundImage;
            Bitmap image;
            using (Image file = Image.FromFile(strImagePath + strbgimg)) image = new Bitmap(file);
            this.BackgroundImage = image;
            this.btnDock.BackgroundImage = Image.FromFile(strImagePath + strbtnimg);
            // The images replaced here are released with their files.
            if (oldBackground != null) oldBackground.Dispose();
            if (oldButton != null) oldButton.Dispose();
            if (Skin != "Default")
            {
                labelcolor(Color.FromArgb(28, 35, 103), true);
            }
            else
            {
                labelcolor(Color.White, true);
            }
        }

        /// <summary>
        /// If no map is visible, this opens one at the right edge of the form named "FrmAceWatcher"
        /// (its X plus its width, same Y), or at (0, 0) if no such form is listed. Nothing opens
        /// before the first reading. A visible map is disposed and dropped, so the next click
        /// creates a new one.
        /// </summary>
        private void linkLabelmap_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (map == null || !map.Visible)
            {
                ArrayList windows = StickyWindow.getWindows();
                int x = 0;
                int y = 0;
                int width = 0;
                if (windows.Count >= 1)
                {
                    foreach (Form form in windows)
                    {
                        if (form.Name == "FrmAceWatcher")
                        {
                            x = form.Location.X;
                            y = form.Location.Y;
                            width = form.Width;
                        }
                    }
                }

                if (currPos != null)
                {
                    map = new FrmMap(currPos);
                    map.Location = new Point(x + width, y);
                    map.Show();
                }
            }
            else
            {
                map.Dispose();
                map = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fuchsia is both the BackColor and the TransparencyKey, so pixels of that colour on this
        /// borderless form show what lies behind it; StartPosition Manual lets the code's Location
        /// values take effect.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmGPS));
            this.groupBox1 = new GroupBox();
            this.LabelEngine = new Label();
            this.lblEngine = new Label();
            this.labelSpeed = new Label();
            this.lblSpeed = new Label();
            this.labelHeading = new Label();
            this.lblHead = new Label();
            this.btnDock = new PictureBox();
            this.btnClose = new PictureBox();
            this.lblCaption = new Label();
            this.linkLabelmap = new LinkLabel();
            this.labelLongitude = new Label();
            this.lblLong = new Label();
            this.labelLatitude = new Label();
            this.lblLat = new Label();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.btnDock)).BeginInit();
            ((ISupportInitialize)(this.btnClose)).BeginInit();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.BackColor = Color.Transparent;
            this.groupBox1.Controls.Add(this.LabelEngine);
            this.groupBox1.Controls.Add(this.lblEngine);
            this.groupBox1.Controls.Add(this.labelSpeed);
            this.groupBox1.Controls.Add(this.lblSpeed);
            this.groupBox1.Controls.Add(this.labelHeading);
            this.groupBox1.Controls.Add(this.lblHead);
            this.groupBox1.Font = new Font("Arial", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = SystemColors.ControlText;
            this.groupBox1.Location = new Point(26, 100);
            this.groupBox1.Margin = new Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(2);
            this.groupBox1.Size = new Size(241, 45);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            //
            // LabelEngine
            //
            this.LabelEngine.AutoSize = true;
            this.LabelEngine.BackColor = Color.Transparent;
            this.LabelEngine.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LabelEngine.ForeColor = SystemColors.ControlText;
            this.LabelEngine.Location = new Point(163, 28);
            this.LabelEngine.Margin = new Padding(2, 0, 2, 0);
            this.LabelEngine.Name = "LabelEngine";
            this.LabelEngine.Size = new Size(13, 13);
            this.LabelEngine.TabIndex = 15;
            this.LabelEngine.Text = "0";
            //
            // lblEngine
            //
            this.lblEngine.AutoSize = true;
            this.lblEngine.BackColor = Color.Transparent;
            this.lblEngine.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblEngine.ForeColor = SystemColors.ControlText;
            this.lblEngine.Location = new Point(159, 15);
            this.lblEngine.Margin = new Padding(2, 0, 2, 0);
            this.lblEngine.Name = "lblEngine";
            this.lblEngine.Size = new Size(74, 13);
            this.lblEngine.TabIndex = 14;
            this.lblEngine.Text = "Engine Hours:";
            //
            // labelSpeed
            //
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.BackColor = Color.Transparent;
            this.labelSpeed.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelSpeed.ForeColor = SystemColors.ControlText;
            this.labelSpeed.Location = new Point(98, 28);
            this.labelSpeed.Margin = new Padding(2, 0, 2, 0);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new Size(13, 13);
            this.labelSpeed.TabIndex = 13;
            this.labelSpeed.Text = "0";
            //
            // lblSpeed
            //
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.BackColor = Color.Transparent;
            this.lblSpeed.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblSpeed.ForeColor = SystemColors.ControlText;
            this.lblSpeed.Location = new Point(89, 15);
            this.lblSpeed.Margin = new Padding(2, 0, 2, 0);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new Size(41, 13);
            this.lblSpeed.TabIndex = 12;
            this.lblSpeed.Text = "Speed:";
            //
            // labelHeading
            //
            this.labelHeading.AutoSize = true;
            this.labelHeading.BackColor = Color.Transparent;
            this.labelHeading.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelHeading.ForeColor = SystemColors.ControlText;
            this.labelHeading.Location = new Point(11, 28);
            this.labelHeading.Margin = new Padding(2, 0, 2, 0);
            this.labelHeading.Name = "labelHeading";
            this.labelHeading.Size = new Size(13, 13);
            this.labelHeading.TabIndex = 11;
            this.labelHeading.Text = "0";
            //
            // lblHead
            //
            this.lblHead.AutoSize = true;
            this.lblHead.BackColor = Color.Transparent;
            this.lblHead.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblHead.ForeColor = SystemColors.ControlText;
            this.lblHead.Location = new Point(4, 15);
            this.lblHead.Margin = new Padding(2, 0, 2, 0);
            this.lblHead.Name = "lblHead";
            this.lblHead.Size = new Size(50, 13);
            this.lblHead.TabIndex = 10;
            this.lblHead.Text = "Heading:";
            //
            // btnDock
            //
            this.btnDock.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnDock.BackColor = Color.Transparent;
            this.btnDock.InitialImage = ((Image)(resources.GetObject("btnDock.InitialImage")));
            this.btnDock.Location = new Point(251, 9);
            this.btnDock.Margin = new Padding(2);
            this.btnDock.Name = "btnDock";
            this.btnDock.Size = new Size(15, 15);
            this.btnDock.TabIndex = 22;
            this.btnDock.TabStop = false;
            this.btnDock.Click += new EventHandler(this.btnDock_Click);
            //
            // btnClose
            //
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.InitialImage = ((Image)(resources.GetObject("btnClose.InitialImage")));
            this.btnClose.Location = new Point(265, 9);
            this.btnClose.Margin = new Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(15, 15);
            this.btnClose.TabIndex = 21;
            this.btnClose.TabStop = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // lblCaption
            //
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = Color.Transparent;
            this.lblCaption.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.ForeColor = SystemColors.ControlText;
            this.lblCaption.Location = new Point(27, 36);
            this.lblCaption.Margin = new Padding(2, 0, 2, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(126, 17);
            this.lblCaption.TabIndex = 20;
            this.lblCaption.Text = "GPS Information";
            //
            // linkLabelmap
            //
            this.linkLabelmap.AutoSize = true;
            this.linkLabelmap.BackColor = Color.Transparent;
            this.linkLabelmap.ForeColor = SystemColors.ControlText;
            this.linkLabelmap.Location = new Point(231, 80);
            this.linkLabelmap.Margin = new Padding(2, 0, 2, 0);
            this.linkLabelmap.Name = "linkLabelmap";
            this.linkLabelmap.Size = new Size(28, 13);
            this.linkLabelmap.TabIndex = 19;
            this.linkLabelmap.TabStop = true;
            this.linkLabelmap.Text = "Map";
            this.linkLabelmap.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelmap_LinkClicked);
            //
            // labelLongitude
            //
            this.labelLongitude.AutoSize = true;
            this.labelLongitude.BackColor = Color.Transparent;
            this.labelLongitude.ForeColor = SystemColors.ControlText;
            this.labelLongitude.Location = new Point(109, 80);
            this.labelLongitude.Margin = new Padding(2, 0, 2, 0);
            this.labelLongitude.Name = "labelLongitude";
            this.labelLongitude.Size = new Size(43, 13);
            this.labelLongitude.TabIndex = 18;
            this.labelLongitude.Text = "000000";
            //
            // lblLong
            //
            this.lblLong.AutoSize = true;
            this.lblLong.BackColor = Color.Transparent;
            this.lblLong.ForeColor = SystemColors.ControlText;
            this.lblLong.Location = new Point(31, 80);
            this.lblLong.Margin = new Padding(2, 0, 2, 0);
            this.lblLong.Name = "lblLong";
            this.lblLong.Size = new Size(57, 13);
            this.lblLong.TabIndex = 17;
            this.lblLong.Text = "Longitude:";
            //
            // labelLatitude
            //
            this.labelLatitude.AutoSize = true;
            this.labelLatitude.BackColor = Color.Transparent;
            this.labelLatitude.ForeColor = SystemColors.ControlText;
            this.labelLatitude.Location = new Point(109, 60);
            this.labelLatitude.Margin = new Padding(2, 0, 2, 0);
            this.labelLatitude.Name = "labelLatitude";
            this.labelLatitude.Size = new Size(43, 13);
            this.labelLatitude.TabIndex = 16;
            this.labelLatitude.Text = "000000";
            //
            // lblLat
            //
            this.lblLat.AutoSize = true;
            this.lblLat.BackColor = Color.Transparent;
            this.lblLat.ForeColor = SystemColors.ControlText;
            this.lblLat.Location = new Point(31, 60);
            this.lblLat.Margin = new Padding(2, 0, 2, 0);
            this.lblLat.Name = "lblLat";
            this.lblLat.Size = new Size(48, 13);
            this.lblLat.TabIndex = 15;
            this.lblLat.Text = "Latitude:";
            //
            // FrmGPS
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Fuchsia;
            this.ClientSize = new Size(291, 179);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnDock);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.linkLabelmap);
            this.Controls.Add(this.labelLongitude);
            this.Controls.Add(this.lblLong);
            this.Controls.Add(this.labelLatitude);
            this.Controls.Add(this.lblLat);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2);
            this.Name = "FrmGPS";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "FrmGPS";
            this.TransparencyKey = Color.Fuchsia;
            this.Load += new EventHandler(this.FrmGPS_Load);
            this.MouseDown += new MouseEventHandler(this.FrmGPS_MouseDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.btnDock)).EndInit();
            ((ISupportInitialize)(this.btnClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
