/*
 * Shows one modem's WiFi access point and connection state in a borderless, skinned window that
 * snaps to other sticky windows, and lets the user ask the modem to connect or disconnect. Outside
 * code pushes each refresh through fillwifidata, which reloads the skin images through ChangeImage
 * and labelcolor and then switches the Connect and Disconnect buttons by status text. The button
 * handlers store the current status in connClick and then go through checkaccessor, which builds
 * or rebuilds the modem accessor from modemSpec. modemSpec must therefore hold at least four
 * entries before either button is clicked. bDocked, toggled by btnDock, picks the skin images and
 * decides whether the form can be dragged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UsbApi;
using Blue.Private.Win32Imports;
using System.Drawing.Drawing2D;
using Blue.Windows;

namespace AceWatcher
{
    public class FrmWiFi : System.Windows.Forms.Form
    {
        /// <summary>
        /// False until btnDock is first clicked. While true, the form uses the docked images, is
        /// unregistered from the sticky group and can be dragged by its background.
        /// </summary>
        private bool bDocked;
        private FrmMap map;
        private Blue.Windows.StickyWindow sticky;
        private string strImagePath = "";
        public string Skin = "Default";
        /// <summary>
        /// Created on the first connect or disconnect click and rebuilt when the address or
        /// password in modemSpec changes. It is shut down in Dispose.
        /// </summary>
        private AlvaLio.ModemAccessor accessor = null;
        private AlvaLio.ModemUtility util = new AlvaLio.ModemUtilityClass();
        /// <summary>
        /// Read by index only: entry 1 is the modem address and entry 3 the password passed to
        /// InitUDP.
        /// </summary>
        public string[] modemSpec;
        public string username = "user";
        public string newPassword = "";
        private string wifiStatus = "0";
        /// <summary>
        /// Status text captured at the last button click, or null once a refresh reports a
        /// different status.
        /// </summary>
        private string connClick;
        // labelcolor runs on every refresh, so its fonts are made once.
        private Font labelFont = new Font("Arial", 8.0f, FontStyle.Bold);
        private Font captionFont = new Font("Arial", 10.0f, FontStyle.Bold);

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox btnDock;
        private System.Windows.Forms.PictureBox btnClose;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label labelAvailableAP;
        private System.Windows.Forms.Label lblAvailableAP;
        private System.Windows.Forms.Label lblAPStatus;
        private System.Windows.Forms.Label labelAPStatus;
        private System.Windows.Forms.Button butConnect;
        private System.Windows.Forms.Button btnDisconnect;

        /// <summary>
        /// strImgPath is the folder that every skin image name is appended to. The images
        /// themselves are loaded in FrmWiFi_Load, not here.
        /// </summary>
        public FrmWiFi(string strImgPath)
        {
            InitializeComponent();

            strImagePath = strImgPath;

            //Making this form Magnetic
            this.sticky = new Blue.Windows.StickyWindow(this);

            //Gap within which the form snaps to other forms
            this.sticky.StickGap = 15;

            // If isChild = True, then this Form moves with the main form.
            this.sticky.isChild = true;

            //Wether Form is Sticked Or Not
            this.sticky.IsSticked = true;

        }

        /// <summary>
        /// Skin images are reloaded on every call, so new strImgPath and strskin values take effect
        /// on each refresh. When no access point is available, Connect is disabled and Disconnect
        /// hidden, and connClick is left untouched.
        /// </summary>
        public void fillwifidata(string strWiFiAvailAP, string strWiFiStatus, string strImgPath, string strskin)
        {
            Skin = strskin;
            strImagePath = strImgPath;
            if (bDocked == true)
            {
                ChangeImage("/background/bg_docked.bmp", "/BtnUndock.bmp");
            }
            else
            {
                ChangeImage("/background/bg_undocked.bmp", "/BtnDock.bmp");
            }
            this.labelAvailableAP.Text = strWiFiAvailAP;
            this.labelAPStatus.Text = strWiFiStatus;
            wifiStatus =  strWiFiStatus;
            if (strWiFiAvailAP == "None")
            {
                this.butConnect.Enabled = false;
                btnDisconnect.Visible = false;
            }
            else
            {
                // connClick holds the status seen when a button was clicked, so refreshes that
                // still report that status leave the buttons alone. Example: Connect clicked at
                // "Not Connected" keeps Connect disabled until a different status such as
                // "Connecting..." arrives; then it is cleared, so a later return to that status
                // switches the buttons again.
                if(connClick != wifiStatus)
                {
                    connClick = null;
                    // Statuses other than these five leave both buttons exactly as they were.
                    switch (wifiStatus)
                    {
                        case "Not Connected":
                        case "Associated":
                        case "Associating":
                            this.btnDisconnect.Visible = false;
                            this.butConnect.Visible = true;
                            this.butConnect.Text = "Connect";
                            this.butConnect.Enabled = true;
                            break;
                        case "Connecting...":
                        case "Connected":
                            this.btnDisconnect.Text = "Disconnect";
                            this.btnDisconnect.Enabled = true;
                            this.btnDisconnect.Visible = true;
                            this.butConnect.Visible = false;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void FrmWiFi_Load(object sender, EventArgs e)
        {
            // Image names start with a slash, so strImagePath is expected without a trailing
            // separator.
            btnClose.BackgroundImage = Image.FromFile(strImagePath + "/BtnClose.bmp");
            btnDock.BackgroundImage = Image.FromFile(strImagePath + "/BtnDock.bmp");

            ChangeImage("/background/bg_undocked.bmp", "/BtnDock.bmp");

        }
        private void labelcolor(Color objcolor,bool bvisible)
        {
            this.labelAvailableAP.Visible = bvisible;
            this.labelAvailableAP.ForeColor = objcolor;
            this.labelAvailableAP.Font = labelFont;

            this.labelAPStatus.Visible = bvisible;
            this.labelAPStatus.ForeColor = objcolor;
            this.labelAPStatus.Font = labelFont;

            this.lblCaption.Visible = bvisible;
            this.lblCaption.ForeColor = Color.FromArgb(159,208,57);
            this.lblCaption.Font = captionFont;

            this.lblAvailableAP.Visible = bvisible;
            this.lblAvailableAP.ForeColor = objcolor;
            this.lblAvailableAP.Font = labelFont;

            this.lblAPStatus.Visible = bvisible;
            this.lblAPStatus.ForeColor = objcolor;
            this.lblAPStatus.Font = labelFont;

        }

        private void FrmWiFi_MouseDown(object sender, MouseEventArgs e)
        {
            if (bDocked == true)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Releasing capture and then sending the non-client left-button-down message
                    // with the caption hit-test code makes Windows drag the borderless form as if
                    // its title bar were grabbed. This happens only while docked.
                    Win32.ReleaseCapture();
                    Win32.SendMessage(this.Handle, 0xA1, 0x02, 0);
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // delegateClose repeats these same two steps for callers outside the form.
            sticky.DestroyHandle();
            this.Hide();
        }
        public void delegateClose()
        {
            sticky.DestroyHandle();
            this.Hide();
        }

        private void btnDock_Click(object sender, EventArgs e)
        {
            if (bDocked == true)  //Undock From FrmAceWatcher
            {
                // The form is placed below the last window in the sticky list, 5 pixels higher so
                // the edges overlap. Example: a last window at (100, 200) with height 300 puts
                // this form at (100, 495). With no windows in the list it goes to (0, 0).
                ArrayList arrFrm = StickyWindow.getWindows();
                int x = 0, y = 0, height = 0;

                if (arrFrm.Count >= 1)
                {
                    foreach (Form f in arrFrm)
                    {
                        x = f.Location.X;
                        y = f.Location.Y - 5;
                        height = f.Height;
                    }
                }
                this.Location = new System.Drawing.Point(x, y + height);
                StickyWindow.RegisterExternalReferenceForm(this);

                this.sticky.StickGap = 15;
                this.sticky.isChild = true;
                this.sticky.IsSticked = true;

                ChangeImage("/background/bg_undocked.bmp", "/BtnDock.bmp");
                bDocked = false;
            }
            else  //Dock FrmAceWatcher
            {
                // Unregistering first keeps this form out of the list that is restacked below.
                StickyWindow.UnregisterExternalReferenceForm(this);

                ArrayList arrFrm = StickyWindow.getWindows();
                int x = 0, y = 0, height = 0;

                if (arrFrm.Count >= 1)
                {
                    foreach (Form f in arrFrm)
                    {
                        // Every window except the one named FrmAceWatcher is moved under the one
                        // before it, so the group forms a column. A first window that is not
                        // FrmAceWatcher goes to (0, 0), because x, y and height start at zero.
                        // This form then goes under the last window.
                        if (f.Name != "FrmAceWatcher")
                        {
                            f.Location = new System.Drawing.Point(x, y + height);
                        }
                        x = f.Location.X;
                        y = f.Location.Y - 5;
                        height = f.Height;
                    }
                }
                this.Location = new System.Drawing.Point(x, y + height);

                ChangeImage("/background/bg_docked.bmp", "/BtnUndock.bmp");

                bDocked = true;
            }


        }
       
        //change initial image
        private void ChangeImage(string strbgimg, string strbtnimg)
        {
            //Set Background Image
            this.BackgroundImageLayout = ImageLayout.Stretch;
            Image oldBackground = this.BackgroundImage, oldButton = btnDock.BackgroundImage;
            Bitmap bmi;
            // Copying into a new Bitmap and disposing the loaded image leaves no open handle on
            // the background file. The button image in the next step is loaded directly instead.
            using (Image file = Image.FromFile(strImagePath + strbgimg)) bmi = new Bitmap(file);
            this.BackgroundImage = bmi;

            //Set button image
            btnDock.BackgroundImage = Image.FromFile(strImagePath + strbtnimg);

            // The images replaced here are released with their files.
            if (oldBackground != null) oldBackground.Dispose();
            if (oldButton != null) oldButton.Dispose();

            // Any skin other than "Default" gets dark blue labels, and Default gets white.
            // labelcolor also fixes the caption at its own green whatever colour is passed.
            if (Skin != "Default")
            {
                labelcolor(System.Drawing.Color.FromArgb(28, 35, 103), true);
            }
            else
            {
                labelcolor(System.Drawing.Color.White, true);
            }
        }

        /// <summary>
        /// Toggles the map window. It opens at the FrmAceWatcher window's x plus its width, at the
        /// same y, or at (0, 0) if no window has that name. A click while the map is shown disposes
        /// it.
        /// </summary>
        private void linkLabelmap_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (map == null || map.Visible == false)
            {
                string s = "";

                ArrayList arrFrm = StickyWindow.getWindows();
                int x = 0, y = 0, width = 0;
                if (arrFrm.Count >= 1)
                {
                    foreach (Form f in arrFrm)
                    {
                        if (f.Name == "FrmAceWatcher")
                        {
                            x = f.Location.X;
                            y = f.Location.Y;
                            width = f.Width;
                        }
                    }
                }
                this.map = new FrmMap(s);
                this.map.Location = new Point(x + width, y);
                this.map.Show();
            }
            else
            {
                this.map.Dispose();
                this.map = null;
            }
        }

        /// <summary>
        /// The first call builds a UDP accessor. Later calls compare its address and password with
        /// modemSpec entries 1 and 3, and if either differs they shut the old accessor down and
        /// start a new one, so edits to modemSpec take effect on the next click.
        /// </summary>
        private void checkaccessor()
        {
            if (accessor == null)
            {
                accessor = new AlvaLio.ModemAccessorClass();
                accessor.InitUDP("Direct UDP", modemSpec[1], "user", modemSpec[3]);
            }

            if (accessor.address != modemSpec[1] || accessor.password != modemSpec[3])
            {
                if (accessor != null)
                {
                    accessor.Shutdown();
                    accessor = new AlvaLio.ModemAccessorClass();
                    if (accessor != null)
                    {
                        accessor.InitUDP("Direct UDP", modemSpec[1], "user", modemSpec[3]);
                    }
                }
            }
        }

        private void butConnect_Click(object sender, EventArgs e)
        {
            this.butConnect.Text = "Connect";
            this.butConnect.Enabled = false;
            this.btnDisconnect.Enabled = true;
            // Storing the current status keeps refreshes that still report it from re-enabling
            // Connect before the modem reports a change.
            connClick = wifiStatus;
            // Both buttons post the same write shape to "msci", differing only in the cfg id.
            string stransmitData = "<body><write><cfg id=\"10453\">1</cfg></write></body>";
            try
            {
                checkaccessor();
                if (accessor != null)
                {
                    accessor.Post("msci", stransmitData);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            this.btnDisconnect.Text = "Connect";
            this.btnDisconnect.Enabled = false;
            this.butConnect.Enabled = true;
            // As with Connect, the status is stored so that refreshes leave the buttons alone
            // until the status changes.
            connClick = wifiStatus;

            string stransmitData = "<body><write><cfg id=\"10454\">1</cfg></write></body>";
            //Post Message To Modem
            try
            {
                checkaccessor();
                if (accessor != null)
                {
                    accessor.Post("msci", stransmitData);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The accessor made by a connect or disconnect ends its modem session with the form.
            if (disposing && (accessor != null))
            {
                accessor.Shutdown();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form is borderless and uses Fuchsia as both its back colour and its transparency
        /// key, so only the skin image and controls show. Both buttons sit at nearly the same spot
        /// in groupBox1, and fillwifidata shows one at a time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWiFi));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butConnect = new System.Windows.Forms.Button();
            this.btnDock = new System.Windows.Forms.PictureBox();
            this.btnClose = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.labelAvailableAP = new System.Windows.Forms.Label();
            this.lblAvailableAP = new System.Windows.Forms.Label();
            this.lblAPStatus = new System.Windows.Forms.Label();
            this.labelAPStatus = new System.Windows.Forms.Label();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnDock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.btnDisconnect);
            this.groupBox1.Controls.Add(this.butConnect);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(26, 100);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(254, 44);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            // 
            // butConnect
            // 
            this.butConnect.AutoSize = true;
            this.butConnect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butConnect.BackgroundImage")));
            this.butConnect.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.butConnect.Location = new System.Drawing.Point(127, 16);
            this.butConnect.Name = "butConnect";
            this.butConnect.Size = new System.Drawing.Size(84, 24);
            this.butConnect.TabIndex = 20;
            this.butConnect.Text = "Connect";
            this.butConnect.UseVisualStyleBackColor = true;
            this.butConnect.Click += new System.EventHandler(this.butConnect_Click);
            // 
            // btnDock
            // 
            this.btnDock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDock.BackColor = System.Drawing.Color.Transparent;
            this.btnDock.InitialImage = ((System.Drawing.Image)(resources.GetObject("btnDock.InitialImage")));
            this.btnDock.Location = new System.Drawing.Point(251, 9);
            this.btnDock.Margin = new System.Windows.Forms.Padding(2);
            this.btnDock.Name = "btnDock";
            this.btnDock.Size = new System.Drawing.Size(15, 15);
            this.btnDock.TabIndex = 22;
            this.btnDock.TabStop = false;
            this.btnDock.Click += new System.EventHandler(this.btnDock_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.InitialImage = ((System.Drawing.Image)(resources.GetObject("btnClose.InitialImage")));
            this.btnClose.Location = new System.Drawing.Point(265, 9);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(15, 15);
            this.btnClose.TabIndex = 21;
            this.btnClose.TabStop = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCaption.Location = new System.Drawing.Point(27, 33);
            this.lblCaption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(125, 17);
            this.lblCaption.TabIndex = 20;
            this.lblCaption.Text = "WiFi Information";
            // 
            // labelAvailableAP
            // 
            this.labelAvailableAP.AutoSize = true;
            this.labelAvailableAP.BackColor = System.Drawing.Color.Transparent;
            this.labelAvailableAP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelAvailableAP.Location = new System.Drawing.Point(150, 60);
            this.labelAvailableAP.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAvailableAP.Name = "labelAvailableAP";
            this.labelAvailableAP.Size = new System.Drawing.Size(38, 13);
            this.labelAvailableAP.TabIndex = 16;
            this.labelAvailableAP.Text = "None";
            // 
            // lblAvailableAP
            // 
            this.lblAvailableAP.AutoSize = true;
            this.lblAvailableAP.BackColor = System.Drawing.Color.Transparent;
            this.lblAvailableAP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAvailableAP.Location = new System.Drawing.Point(31, 60);
            this.lblAvailableAP.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAvailableAP.Name = "lblAvailableAP";
            this.lblAvailableAP.Size = new System.Drawing.Size(70, 13);
            this.lblAvailableAP.TabIndex = 15;
            this.lblAvailableAP.Text = "Available AP:";
            // 
            // lblAPStatus
            // 
            this.lblAPStatus.AutoSize = true;
            this.lblAPStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblAPStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAPStatus.Location = new System.Drawing.Point(31, 85);
            this.lblAPStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAPStatus.Name = "lblAPStatus";
            this.lblAPStatus.Size = new System.Drawing.Size(95, 13);
            this.lblAPStatus.TabIndex = 24;
            this.lblAPStatus.Text = "Connected Status:";
            // 
            // labelAPStatus
            // 
            this.labelAPStatus.AutoSize = true;
            this.labelAPStatus.BackColor = System.Drawing.Color.Transparent;
            this.labelAPStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelAPStatus.Location = new System.Drawing.Point(150, 85);
            this.labelAPStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAPStatus.Name = "labelAPStatus";
            this.labelAPStatus.Size = new System.Drawing.Size(100, 13);
            this.labelAPStatus.TabIndex = 25;
            this.labelAPStatus.Text = "NOT CONNECTED";
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.AutoSize = true;
            this.btnDisconnect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDisconnect.BackgroundImage")));
            this.btnDisconnect.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnDisconnect.Location = new System.Drawing.Point(127, 15);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(84, 24);
            this.btnDisconnect.TabIndex = 21;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Visible = false;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // FrmWiFi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.ClientSize = new System.Drawing.Size(291, 179);
            this.ControlBox = false;
            this.Controls.Add(this.labelAPStatus);
            this.Controls.Add(this.lblAPStatus);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnDock);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.labelAvailableAP);
            this.Controls.Add(this.lblAvailableAP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmWiFi";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FrmWiFi";
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Load += new System.EventHandler(this.FrmWiFi_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmWiFi_MouseDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnDock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
