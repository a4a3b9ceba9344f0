/*
 * Keeps one session with a modem, reads a fixed set of ids from it every five seconds and shows
 * the firmware, carrier and PRL version from the last answer that arrived. The same reading feeds
 * the GPS and Wi-Fi panels while they are visible, and the PRL, firmware and download dialogs when
 * they open. Settings are read into the window in the constructor and written back through
 * PersistentStorage as the user changes them. buttonConnect_Click must run before any poll,
 * because it creates the accessor, sets modemSpec and starts the timer. Load calls it once at
 * startup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using Blue.Windows;

namespace AceWatcher
{
    /// <summary>
    /// Main window: watches the modem at the stored address, keeps the settings, and opens the GPS
    /// and Wi-Fi panels and the PRL, firmware and download dialogs. The dialogs are shown modeless:
    /// they close with Hide(), which under Mono leaves the owner of a modal dialog disabled.
    /// </summary>
    public class FrmAceWatcher : Form
    {
        // Modem ids read on every poll.
        private const string IdFirmware = "7";
        private const string IdHardware = "8";
        private const string IdCarrier = "9";
        private const string IdPrlVersion = "642";
        private const string IdPrlStatus = "646";
        private const string IdLatitude = "900";
        private const string IdLongitude = "901";
        private const string IdHeading = "902";
        private const string IdSpeed = "903";
        private const string IdEngineHours = "904";
        private const string IdWiFiAvailableAP = "10451";
        private const string IdWiFiStatus = "10452";
        /// <summary>
        /// A single read request asks for every id listed here, and Value looks answers up by id,
        /// so their order does not matter. A new id needs both a constant and an entry here before
        /// Value can return it.
        /// </summary>
        private static readonly string[] PolledIds = { IdFirmware, IdHardware, IdCarrier, IdPrlVersion, IdPrlStatus,
            IdLatitude, IdLongitude, IdHeading, IdSpeed, IdEngineHours, IdWiFiAvailableAP, IdWiFiStatus };

        // Paths are relative to the working folder, the program's own.
        private const string SettingsFile = "settings.xml";
        private const string SkinsFolder = "Skins";
        private const string PrlFolder = "PRL/";
        private const string PrlDefinitions = "XSL/prldef.xml";

        /// <summary>
        /// Replaced on every connect, after the previous one is shut down, and shut down again when
        /// the form closes.
        /// </summary>
        private PersistentStorage storage;
        private AlvaLio.ModemAccessor accessor = null;
        /// <summary>
        /// The four arguments given to InitUDP: type, address, user and password. The same array is
        /// handed to the Wi-Fi panel and the PRL and firmware dialogs.
        /// </summary>
        private string[] modemSpec;
        /// <summary>
        /// The last answer that parsed. It is replaced only when a poll succeeds, so a failed poll
        /// leaves the earlier values in place.
        /// </summary>
        private XmlDocument reading = null;
        /// <summary>
        /// Both panels are created on first use and kept afterwards. Menu clicks show the same
        /// instance again.
        /// </summary>
        private FrmGPS gps = null;
        private FrmWiFi wifi = null;

        private IContainer components;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem menuExit;
        private ToolStripMenuItem menuView;
        private ToolStripMenuItem menuGPS;
        private ToolStripMenuItem menuWiFi;
        private ToolStripMenuItem menuSkin;
        private ToolStripMenuItem menuAlwaysOnTop;
        private ToolStripMenuItem menuShowInTaskbar;
        private ToolStripMenuItem menuTools;
        private ToolStripMenuItem menuUpdatePRL;
        private ToolStripMenuItem menuUpdateFirmware;
        private ToolStripMenuItem menuDownload;
        private Label labelAddress;
        private ComboBox comboAddress;
        private Label labelPassword;
        private TextBox textPassword;
        private Button buttonConnect;
        private Label labelState;
        private Label labelFirmwareCaption;
        private Label labelFirmware;
        private Label labelCarrierCaption;
        private Label labelCarrier;
        private Label labelPrlCaption;
        private Label labelPrl;
        private Timer timerPoll;

        public FrmAceWatcher()
        {
            InitializeComponent();
            storage = new PersistentStorage(Path.GetFullPath(SettingsFile));
            // StartPosition is Manual, so this stored location is used. The Move that it raises
            // finds the same value and does not write it back.
            this.Location = storage.WindowLocation;
            // CheckedChanged is already wired by InitializeComponent. Setting Checked to a
            // different value runs the handler, which applies TopMost or ShowInTaskbar, and the
            // handler's comparison stops it from writing the same value back.
            this.menuAlwaysOnTop.Checked = storage.AlwaysOnTop;
            this.menuShowInTaskbar.Checked = storage.ShowInTaskbar;
            if (storage.Minimized) this.WindowState = FormWindowState.Minimized;
            foreach (string folder in Directory.GetDirectories(SkinsFolder))
            {
                ToolStripMenuItem item = new ToolStripMenuItem(Path.GetFileName(folder));
                // Only the folder whose name equals the stored skin starts checked. If no folder
                // matches, no item is checked.
                item.Checked = (item.Text == storage.Skin);
                item.Click += new EventHandler(this.menuSkinItem_Click);
                this.menuSkin.DropDownItems.Add(item);
            }
            this.comboAddress.Items.AddRange(storage.MRUList.ToArray());
            this.comboAddress.Text = storage.ModemAddress;
            this.textPassword.Text = storage.ModemPassword;
        }

        private string ImagePath
        {
            // For example, with skin "Blue" this is the full path of Skins\Blue under the working
            // folder.
            get { return Path.GetFullPath(Path.Combine(SkinsFolder, storage.Skin)); }
        }

        private void FrmAceWatcher_Load(object sender, EventArgs e)
        {
            // Registers the main form first, so ShowPanel later finds it in getWindows and can
            // place a panel under it.
            StickyWindow.RegisterExternalReferenceForm(this);
            // Connects at startup with the stored address. If that address is empty, the warning
            // box appears at startup.
            buttonConnect_Click(sender, e);
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            string address = comboAddress.Text.Trim();
            if (address == "")
            {
                MessageBox.Show("Please enter the modem address.", "AceWatcher", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Most recent first, no repeats.
            ArrayList mru = storage.MRUList;
            // Example: with [b, a, c], connecting to a gives [b, c] and then [a, b, c]. A new
            // address is simply put in front.
            mru.Remove(address);
            mru.Insert(0, address);
            storage.MRUList = mru;
            comboAddress.Items.Clear();
            comboAddress.Items.AddRange(mru.ToArray());
            comboAddress.Text = address;
            storage.ModemAddress = address;
            storage.ModemPassword = textPassword.Text;

            // The address is trimmed here, but the password is stored and sent exactly as typed.
            modemSpec = new string[] { "Direct UDP", address, "user", textPassword.Text };
            if (accessor != null) accessor.Shutdown();
            accessor = new AlvaLio.ModemAccessorClass();
            accessor.InitUDP(modemSpec[0], modemSpec[1], modemSpec[2], modemSpec[3]);
            timerPoll.Start();
            // Polls at once, so the labels fill without waiting the 5000 ms interval.
            timerPoll_Tick(sender, e);
        }

        private void timerPoll_Tick(object sender, EventArgs e)
        {
            string request = "<body><read>";
            foreach (string id in PolledIds) request += "<data id=\"" + id + "\"/>";
            try
            {
                XmlDocument doc = new XmlDocument();
                // Both a failed post and an answer that is not XML land in the catch block, so
                // reading keeps its earlier value and the labels are left as they were.
                doc.LoadXml(accessor.Post("msci", request + "</read></body>"));
                reading = doc;
                labelState.Text = "Modem answers";
                labelState.ForeColor = Color.Green;
            }
            catch (Exception)
            {
                labelState.Text = "Modem does not answer";
                labelState.ForeColor = Color.Red;
                return;
            }
            labelFirmware.Text = Value(IdFirmware);
            labelCarrier.Text = Value(IdCarrier);
            labelPrl.Text = Value(IdPrlVersion);
            FillPanels();
        }

        /// <summary>The last reading of an id, or "" before the modem has answered.</summary>
        private string Value(string id)
        {
            // Finds the first sts element with that id anywhere in the answer. An id that is
            // missing returns "" just as it does before the first answer.
            XmlNode node = (reading == null) ? null : reading.SelectSingleNode("//sts[@id='" + id + "']");
            return (node == null) ? "" : node.InnerText;
        }

        /// <summary>Feeds the open panels with the last reading and the chosen skin.</summary>
        private void FillPanels()
        {
            // With no answer yet, the panels are left as they are.
            if (reading == null) return;
            if (gps != null && gps.Visible)
                gps.fillgpsdata(Value(IdLatitude), Value(IdLongitude), Value(IdHeading), Value(IdSpeed), Value(IdEngineHours), ImagePath, storage.Skin);
            if (wifi != null && wifi.Visible)
            {
                // This is refreshed on every fill because a reconnect assigns a new modemSpec
                // array.
                wifi.modemSpec = modemSpec;
                wifi.fillwifidata(Value(IdWiFiAvailableAP), Value(IdWiFiStatus), ImagePath, storage.Skin);
            }
        }

        /// <summary>Puts a panel under the last sticky window and registers it, as its btnDock_Click does.</summary>
        private void ShowPanel(Form panel)
        {
            if (panel.Visible) return;
            // The loop leaves x, y and height from the last registered form. Example: a form at
            // (100, 200) that is 182 high puts the panel at (100, 377). With no registered form,
            // the panel goes to (0, 0).
            int x = 0, y = 0, height = 0;
            foreach (Form form in StickyWindow.getWindows())
            {
                x = form.Location.X;
                y = form.Location.Y - 5;
                height = form.Height;
            }
            panel.Location = new Point(x, y + height);
            StickyWindow.RegisterExternalReferenceForm(panel);
            panel.Show();
            // Fills the panel at once instead of waiting for the next poll.
            FillPanels();
        }

        private void menuGPS_Click(object sender, EventArgs e)
        {
            // The image path is taken only when the panel is created. After that, FillPanels
            // passes the current skin on every fill.
            if (gps == null) gps = new FrmGPS(ImagePath);
            ShowPanel(gps);
        }

        private void menuWiFi_Click(object sender, EventArgs e)
        {
            if (wifi == null) wifi = new FrmWiFi(ImagePath);
            wifi.modemSpec = modemSpec;
            ShowPanel(wifi);
        }

        private void menuSkinItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem chosen = (ToolStripMenuItem)sender;
            storage.Skin = chosen.Text;
            // Leaves exactly one skin checked. FillPanels then redraws the open panels with it.
            foreach (ToolStripMenuItem item in menuSkin.DropDownItems) item.Checked = (item == chosen);
            FillPanels();
        }

        /// <summary>
        /// Builds FrmPRL's spec from XSL/prldef.xml's entry for the modem's carrier: its PRL file
        /// (none for a carrier updated over the air) and whether it needs an MSL.
        /// </summary>
        private void menuUpdatePRL_Click(object sender, EventArgs e)
        {
            XmlDocument prldef = new XmlDocument();
            try
            {
                prldef.Load(PrlDefinitions);
            }
            catch (Exception)
            {
                MessageBox.Show(PrlDefinitions + " was not found: download the latest files first.", "Update PRL");
                return;
            }
            // Before the modem has answered, this is "", so unless prldef.xml has a carrier with
            // an empty name, the user sees the no-entry message.
            string carrierName = Value(IdCarrier);
            XmlElement carrier = null;
            foreach (XmlElement node in prldef.SelectNodes("//carrier"))
                if (node.GetAttribute("name") == carrierName) carrier = node;
            if (carrier == null)
            {
                MessageBox.Show(PrlDefinitions + " has no entry for the carrier '" + carrierName + "'.", "Update PRL");
                return;
            }
            XmlNode prlFile = carrier.SelectSingleNode("prlFile");
            string prl = (prlFile == null) ? "" : prlFile.InnerText;
            // ONLINE stays only when the carrier has no prlFile. A file that cannot be read, or
            // that is shorter than four bytes, leaves newVersion as "".
            string newVersion = "ONLINE";
            if (prl != "")
            {
                // The PRL version is held big endian in bytes 2 and 3 of the file.
                newVersion = "";
                try
                {
                    byte[] b = File.ReadAllBytes(PrlFolder + prl);
                    // Example: bytes 0x12 and 0x34 give (0x12 << 8) | 0x34 = 4660.
                    newVersion = ((b[2] << 8) | b[3]).ToString();
                }
                catch (Exception) { }
            }
            XmlDocument spec = new XmlDocument();
            // Text from the modem and from prldef.xml is escaped so that a character such as &
            // cannot break LoadXml. newVersion is only digits, ONLINE or "".
            spec.LoadXml("<body><prl>" + SecurityElement.Escape(prl) + "</prl><carrier>" + SecurityElement.Escape(carrierName)
                + "</carrier><curVersion>" + SecurityElement.Escape(Value(IdPrlVersion)) + "</curVersion><newVersion>" + newVersion
                + "</newVersion>" + (carrier.GetAttribute("needMSL") == "true" ? "<needMSL/>" : "") + "</body>");
            FrmPRL frm = new FrmPRL(PrlFolder, spec, Value(IdPrlStatus));
            frm.modemSpec = modemSpec;
            frm.Show(this);
        }

        private void menuUpdateFirmware_Click(object sender, EventArgs e)
        {
            // Both ids are "" if the modem has not answered yet.
            FrmFirmware frm = new FrmFirmware(Value(IdFirmware), Value(IdHardware));
            frm.modemSpec = modemSpec;
            frm.Show(this);
        }

        private void menuDownload_Click(object sender, EventArgs e)
        {
            new FrmDownload(Value(IdFirmware), Value(IdHardware)).Show(this);
        }

        private void menuAlwaysOnTop_CheckedChanged(object sender, EventArgs e)
        {
            this.TopMost = menuAlwaysOnTop.Checked;
            // The comparison avoids writing to storage when the change came from the constructor
            // loading that same value.
            if (storage.AlwaysOnTop != menuAlwaysOnTop.Checked) storage.AlwaysOnTop = menuAlwaysOnTop.Checked;
        }

        private void menuShowInTaskbar_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowInTaskbar = menuShowInTaskbar.Checked;
            if (storage.ShowInTaskbar != menuShowInTaskbar.Checked) storage.ShowInTaskbar = menuShowInTaskbar.Checked;
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmAceWatcher_Move(object sender, EventArgs e)
        {
            // storage is null while InitializeComponent runs. Only a Normal window's position is
            // kept, so the position of a minimized or maximized window is never stored.
            if (storage != null && WindowState == FormWindowState.Normal && storage.WindowLocation != Location) storage.WindowLocation = Location;
        }

        private void FrmAceWatcher_Resize(object sender, EventArgs e)
        {
            bool minimized = (WindowState == FormWindowState.Minimized);
            // Saved only when the state actually changes between minimized and not minimized.
            if (storage != null && storage.Minimized != minimized) storage.Minimized = minimized;
        }

        private void FrmAceWatcher_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopped first, so no tick uses the accessor after it has been shut down.
            timerPoll.Stop();
            if (accessor != null) accessor.Shutdown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns timerPoll, so the timer is disposed of here as well.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires the handlers. timerPoll repeats every 5000 ms once it is
        /// started, and the window has a fixed border and no maximize box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmAceWatcher));
            this.menuStrip = new MenuStrip();
            this.menuFile = new ToolStripMenuItem();
            this.menuExit = new ToolStripMenuItem();
            this.menuView = new ToolStripMenuItem();
            this.menuGPS = new ToolStripMenuItem();
            this.menuWiFi = new ToolStripMenuItem();
            this.menuSkin = new ToolStripMenuItem();
            this.menuAlwaysOnTop = new ToolStripMenuItem();
            this.menuShowInTaskbar = new ToolStripMenuItem();
            this.menuTools = new ToolStripMenuItem();
            this.menuUpdatePRL = new ToolStripMenuItem();
            this.menuUpdateFirmware = new ToolStripMenuItem();
            this.menuDownload = new ToolStripMenuItem();
            this.labelAddress = new Label();
            this.comboAddress = new ComboBox();
            this.labelPassword = new Label();
            this.textPassword = new TextBox();
            this.buttonConnect = new Button();
            this.labelState = new Label();
            this.labelFirmwareCaption = new Label();
            this.labelFirmware = new Label();
            this.labelCarrierCaption = new Label();
            this.labelCarrier = new Label();
            this.labelPrlCaption = new Label();
            this.labelPrl = new Label();
            this.timerPoll = new Timer(this.components);
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip
            //
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.menuFile, this.menuView, this.menuTools });
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(291, 24);
            this.menuStrip.TabIndex = 0;
            //
            // menuFile
            //
            this.menuFile.DropDownItems.AddRange(new ToolStripItem[] { this.menuExit });
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            this.menuExit.Name = "menuExit";
            this.menuExit.Text = "E&xit";
            this.menuExit.Click += new EventHandler(this.menuExit_Click);
            //
            // menuView
            //
            this.menuView.DropDownItems.AddRange(new ToolStripItem[] { this.menuGPS, this.menuWiFi, this.menuSkin, this.menuAlwaysOnTop, this.menuShowInTaskbar });
            this.menuView.Name = "menuView";
            this.menuView.Text = "&View";
            this.menuGPS.Name = "menuGPS";
            this.menuGPS.Text = "&GPS panel";
            this.menuGPS.Click += new EventHandler(this.menuGPS_Click);
            this.menuWiFi.Name = "menuWiFi";
            this.menuWiFi.Text = "&Wi-Fi panel";
            this.menuWiFi.Click += new EventHandler(this.menuWiFi_Click);
            this.menuSkin.Name = "menuSkin";
            this.menuSkin.Text = "&Skin";
            this.menuAlwaysOnTop.CheckOnClick = true;
            this.menuAlwaysOnTop.Name = "menuAlwaysOnTop";
            this.menuAlwaysOnTop.Text = "Always on &top";
            this.menuAlwaysOnTop.CheckedChanged += new EventHandler(this.menuAlwaysOnTop_CheckedChanged);
            this.menuShowInTaskbar.CheckOnClick = true;
            this.menuShowInTaskbar.Name = "menuShowInTaskbar";
            this.menuShowInTaskbar.Text = "Show in task&bar";
            this.menuShowInTaskbar.CheckedChanged += new EventHandler(this.menuShowInTaskbar_CheckedChanged);
            //
            // menuTools
            //
            this.menuTools.DropDownItems.AddRange(new ToolStripItem[] { this.menuUpdatePRL, this.menuUpdateFirmware, this.menuDownload });
            this.menuTools.Name = "menuTools";
            this.menuTools.Text = "&Tools";
            this.menuUpdatePRL.Name = "menuUpdatePRL";
            this.menuUpdatePRL.Text = "Update &PRL...";
            this.menuUpdatePRL.Click += new EventHandler(this.menuUpdatePRL_Click);
            this.menuUpdateFirmware.Name = "menuUpdateFirmware";
            this.menuUpdateFirmware.Text = "Update &Firmware...";
            this.menuUpdateFirmware.Click += new EventHandler(this.menuUpdateFirmware_Click);
            this.menuDownload.Name = "menuDownload";
            this.menuDownload.Text = "&Download latest files...";
            this.menuDownload.Click += new EventHandler(this.menuDownload_Click);
            //
            // labelAddress
            //
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new Point(9, 35);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Text = "Modem address:";
            //
            // comboAddress
            //
            this.comboAddress.Location = new Point(110, 32);
            this.comboAddress.Name = "comboAddress";
            this.comboAddress.Size = new Size(170, 21);
            this.comboAddress.TabIndex = 1;
            //
            // labelPassword
            //
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(9, 62);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";
            //
            // textPassword
            //
            this.textPassword.Location = new Point(110, 59);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new Size(170, 20);
            this.textPassword.TabIndex = 2;
            //
            // buttonConnect
            //
            this.buttonConnect.Location = new Point(205, 85);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new Size(75, 23);
            this.buttonConnect.TabIndex = 3;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new EventHandler(this.buttonConnect_Click);
            //
            // labelState
            //
            this.labelState.AutoSize = true;
            this.labelState.Font = new Font("Arial", 8.25f, FontStyle.Bold);
            this.labelState.Location = new Point(9, 90);
            this.labelState.Name = "labelState";
            this.labelState.Text = "Not connected";
            //
            // labelFirmwareCaption, labelFirmware
            //
            this.labelFirmwareCaption.AutoSize = true;
            this.labelFirmwareCaption.Location = new Point(9, 118);
            this.labelFirmwareCaption.Name = "labelFirmwareCaption";
            this.labelFirmwareCaption.Text = "Firmware:";
            this.labelFirmware.AutoSize = true;
            this.labelFirmware.Location = new Point(110, 118);
            this.labelFirmware.Name = "labelFirmware";
            //
            // labelCarrierCaption, labelCarrier
            //
            this.labelCarrierCaption.AutoSize = true;
            this.labelCarrierCaption.Location = new Point(9, 138);
            this.labelCarrierCaption.Name = "labelCarrierCaption";
            this.labelCarrierCaption.Text = "Carrier:";
            this.labelCarrier.AutoSize = true;
            this.labelCarrier.Location = new Point(110, 138);
            this.labelCarrier.Name = "labelCarrier";
            //
            // labelPrlCaption, labelPrl
            //
            this.labelPrlCaption.AutoSize = true;
            this.labelPrlCaption.Location = new Point(9, 158);
            this.labelPrlCaption.Name = "labelPrlCaption";
            this.labelPrlCaption.Text = "PRL version:";
            this.labelPrl.AutoSize = true;
            this.labelPrl.Location = new Point(110, 158);
            this.labelPrl.Name = "labelPrl";
            //
            // timerPoll
            //
            this.timerPoll.Interval = 5000;
            this.timerPoll.Tick += new EventHandler(this.timerPoll_Tick);
            //
            // FrmAceWatcher
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(291, 182);
            this.Controls.Add(this.labelPrl);
            this.Controls.Add(this.labelPrlCaption);
            this.Controls.Add(this.labelCarrier);
            this.Controls.Add(this.labelCarrierCaption);
            this.Controls.Add(this.labelFirmware);
            this.Controls.Add(this.labelFirmwareCaption);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.comboAddress);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.Name = "FrmAceWatcher";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "AceWatcher";
            this.Load += new EventHandler(this.FrmAceWatcher_Load);
            this.Move += new EventHandler(this.FrmAceWatcher_Move);
            this.Resize += new EventHandler(this.FrmAceWatcher_Resize);
            this.FormClosing += new FormClosingEventHandler(this.FrmAceWatcher_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
