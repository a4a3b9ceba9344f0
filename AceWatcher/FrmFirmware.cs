/*
 * Shows the modem's current firmware version beside the matching version in the local
 * firmware/manifest.xml, and flashes the chosen image through FirmwareUpdater on a worker thread.
 * The constructor runs getAvailableFirmware, which loads the manifest into the manifest field and
 * enables Update only when a match exists. updater_Init2 later reads that same document, so the
 * load must come first. UpdateWorker wires the updater's Init2 and Progress events, and Init2
 * answers with the image bytes read from disk. Status and progress reach the controls through
 * Invoke, and SetLabel re-enables the buttons when a final status arrives.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using AlvaLio;
using System.Threading;

namespace AceWatcher
{
	public partial class FrmFirmware : System.Windows.Forms.Form
	{
		// Web downloads
        const string web_base = "http://www.modemvendor.example/support/firmware/current/";
        /// <summary>
        /// Loaded by getAvailableFirmware and queried again by updater_Init2, whose catch turns a
        /// missing or empty document into a null result.
        /// </summary>
        XmlDocument manifest;
		
		// bin files will be stored inside subdirectory "firmware" of current working directory
        const string local_base = "firmware/";

        /// <summary>
        /// Entries 1 and 3 are passed to FirmwareUpdater.Update, so the array must be set before
        /// Update is clicked.
        /// </summary>
        public String[] modemSpec;
		
		/// <summary>
		/// Worker thread of the running update, kept so that FormClosing can abort it.
		/// </summary>
		private System.Threading.Thread t = null;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.ProgressBar pbrFWUpdate;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.TextBox textBoxNewFW;
		private System.Windows.Forms.Label labelNewFW;
		private System.Windows.Forms.TextBox textBoxCurFW;
		private System.Windows.Forms.Label labelCurFW;
        private string hwstring = "";

		public FrmFirmware(string curFirmware, string strHardware)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            hwstring = strHardware;
			textBoxCurFW.Text = curFirmware;  
			buttonCancel.Enabled = true;
			// Stays disabled until getAvailableFirmware finds a matching image.
			buttonUpdate.Enabled = false;
            // Runs on the UI thread during construction, before the form is shown, so the label is
            // set directly.
            getAvailableFirmware();
		}

        private void FrmFirmware_Load(object sender, System.EventArgs e)
        {

        }

        private void getAvailableFirmware()
        {
            try
            {
                // Get current running firmware version (from textbox where it was stored)
                string prodType = textBoxCurFW.Text;

                // An empty current version means nothing was read from the modem, and the manifest
                // is not consulted.
                if (prodType != "")
                {
                    // extract modem specifics out of platform string  M_P T_T hh, where hh: 2-hex-digit PCB substream
                    //  M: manufacturer: 3=CalriTra
                    //  P: product family: 1=CalriTra
                    //  T: substream technology Code: 1=IS-707A; 2=1xRTT; 3=EVDO 3xRTT; 4=EVDO DO; 5=UMTS WCDMA; 6=EDGE; 7=UMTS HSDPA APAC; 8=UMTS HSDPA EMEA (incl EDGE fallback); 9=UMTS HSDPA USA (incl EDGE fallback)
                    //  hh: 2-hex-digit PCB substream  26=Ace EVDO PC Card, 28=Ace EVDO minicard.
                    int product = Convert.ToInt32(this.hwstring.Substring(0, 2), 16);
                    int tech = Convert.ToInt32(this.hwstring.Substring(2, 2), 16);
                    int pcb = Convert.ToInt32(this.hwstring.Substring(4, 2), 16);

                    // Extract latest available firmware version (from XML file) supporting the base and variant
                    manifest = new XmlDocument();
                    // With a null resolver, no external entities or DTDs are fetched during the
                    // load.
                    manifest.XmlResolver = null;
                    // A missing folder means nothing has been downloaded yet, so the status points
                    // to downloading.
                    if (System.IO.Directory.Exists(local_base))
                    {
                        manifest.Load("firmware/manifest.xml");

                        bool fwFound = false;
                        string xpath = "//image[@prod='" + product + "' and @tech='" + tech + "']";
                        foreach (XmlNode image in manifest.SelectNodes(xpath))
                        {
                            // pcb holds a comma-separated decimal list, so pcb="3,5" matches pcb
                            // 3; when several images match, the text box ends up showing the last
                            // one.
                            if (Array.IndexOf<string>(image.Attributes["pcb"].Value.Split(','), pcb.ToString()) >= 0)
                            {
                                fwFound = true;
                                string strNewFW = image.SelectSingleNode("version").InnerText;
                                string strFilename = image.SelectSingleNode("filename").InnerText;
                                textBoxNewFW.Text = strNewFW;
                                int elements_diff = String.Compare(strNewFW.PadRight(40, ' '), prodType.PadRight(40, ' '));
                                
                                // Only a different version whose image is not on disk prompts a
                                // download; an equal version leaves the status unchanged.
                                if (strNewFW != prodType)
                                {

                                    if (!System.IO.File.Exists(local_base + strFilename))
                                    {
                                        UpdateFWStatus("Please download the firmware files.");
                                    }
                                }
                            }
                        }
                        if (!fwFound)
                        {
                            UpdateFWStatus("No matching firmware found for product= '" + product + "' and technology='" + tech + " in the manifest.xml.");
                            buttonCancel.Enabled = true;
                        }
                        // Update is enabled whenever a matching version is shown, even when it
                        // equals the current one or its file is absent; updater_Init2 reports a
                        // missing file later.
                        if (textBoxNewFW.Text != "")
                            buttonUpdate.Enabled = true;
                        else
                            buttonUpdate.Enabled = false;
                    }
                    else
                    {
                        UpdateFWStatus("Please download the firmware files.");
                    }
                }
                else
                {
                    UpdateFWStatus("No Firmware found in the modem.");
                }
            }
            catch (Exception ex)
            {
                UpdateFWStatus("Please download the firmware files.");
                Console.WriteLine(ex.Message);
            }
        }

		private void buttonUpdate_Click(object sender, System.EventArgs e)
		{
            // Both buttons stay off until SetLabel sees a final status.
            if (textBoxNewFW.Text != "")
            {
                // Firmware update.
                buttonCancel.Enabled = false;
                buttonUpdate.Enabled = false;
                pbrFWUpdate.Visible = true;
                // Lets the progress bar appear before the worker starts.
                Application.DoEvents();

                t = new Thread(new ThreadStart(UpdateWorker));
                t.Start();
            }
		}

        /// <summary>
        /// Thread of buttonUpdate_Click: runs the updater against the modem of modemSpec.
        /// </summary>
        private void UpdateWorker()
        {
            FirmwareUpdater updater = new FirmwareUpdater();
            updater.Init2 += new Init2EventHandler(updater_Init2);
            updater.Progress += new ProgressEventHandler(updater_Progress);
            // Default result both for a false return and for an exception.
            string result = "Update failed!";
            try
            {
                // Blocks this thread for the whole flash; the Init2 and Progress handlers fire
                // while it runs.
                if (updater.Update(modemSpec[1], modemSpec[3])) result = "Update complete";
                // updater_Init2 has already shown its own error text.
                else if (labelStatus.Text.StartsWith("Error")) return;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            UpdateFWStatus(result);
        }

        /// <summary>
        /// Init2 callback: picks the image for the reported hardware and code address from the
        /// loaded manifest and returns its bytes, or null when no image resolves or its file is
        /// missing.
        /// </summary>
        private object updater_Init2(object sender, string productStr, string modemRev, string hardwareRev, string softwareRev, string codeAddr)
        {
            if (!System.IO.Directory.Exists("firmware"))
            {
                System.Console.WriteLine("Creating firmware directory.");
                System.Console.WriteLine(System.IO.Directory.CreateDirectory("firmware").FullName + " directory created.");
            }
            // Given modem hardware revision and address in which the firmware will be written in the flash memory find the corresponding firmware file based on data in manifest.xml
            string filename = null;
            
            // extract modem specifics out of platform string  M_P T_T hh, where hh: 2-hex-digit PCB substream
            //  M: manufacturer: 3=CalriTra
            //  P: product family: 1=CalriTra
            //  T: substream technology Code: 1=IS-707A; 2=1xRTT; 3=EVDO 3xRTT; 4=EVDO DO; 5=UMTS WCDMA; 6=EDGE; 7=UMTS HSDPA APAC; 8=UMTS HSDPA EMEA (incl EDGE fallback); 9=UMTS HSDPA USA (incl EDGE fallback)
            //  hh: 2-hex-digit PCB substream  26=Ace EVDO PC Card, 28=Ace EVDO minicard.
            try
            {
                // Uses the same three hex fields as getAvailableFirmware, taken here from the
                // hardwareRev that the modem reports.
                int product = Convert.ToInt32(hardwareRev.Substring(0, 2), 16);
                int tech = Convert.ToInt32(hardwareRev.Substring(2, 2), 16);
                int pcb = Convert.ToInt32(hardwareRev.Substring(4, 2), 16);

                string xpath = "//image[@prod='" + product + "' and @tech='" + tech + "']";
                XmlNodeList images  = this.manifest.SelectNodes(xpath);
                ArrayList versions = new ArrayList();
                foreach (XmlNode image in images)
                {
                    if (Array.IndexOf<string>(image.Attributes["pcb"].Value.Split(','), pcb.ToString()) >= 0)
                    {
                        // if modem listed as compatible store version info for later processing
                        versions.Add(image);

                    }
                }
                // A single match is used as it is; several matches are told apart by their addr
                // attribute.
                switch (versions.Count) 
                {
                    // Thrown only to reach the catch below, which logs it and returns null.
                    case 0:
                        // no compatible version found -> cannot update
                        throw new Exception("No firmware found with hardwareRev " + hardwareRev);
                    case 1:
                        // only one candidate, go with it
                        filename = ((XmlNode)versions[0]).SelectSingleNode("filename").InnerText;
                        break;
                    default:
                        // multiple candidates
                        // filename based on modem word size determined by modem's sourceFile address
                        filename = "";
                        // codeAddr is always read as hex; e.g. "10000" is 65536.
                        uint srcAddr = Convert.ToUInt32(codeAddr, 16);
                        foreach (XmlNode image in versions)
                        {
                            string addr = image.SelectSingleNode("@addr").InnerText;
                            // addr may be hex with a 0x prefix or decimal, so "0x10000" and
                            // "65536" both match 65536.
                            uint imageAddr = addr.StartsWith("0x") ? Convert.ToUInt32(addr.Substring(2),16) : Convert.ToUInt32(addr);
                            if (imageAddr == srcAddr)
                            {
                                filename = image.SelectSingleNode("filename").InnerText;
                                break; // match found, abort for loop
                            }
                        }
                        if (filename == "") 
                        {
                            throw new Exception("No firmware found with hardwareRev " + hardwareRev + ", codeAddr " + codeAddr);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while resolving firmware filename: " + ex.ToString());
                return null;
            }
            
            // The file name taken from the manifest must stay inside firmware/, which is checked
            // before the file's existence; the Error prefix lets UpdateWorker keep this text on
            // the label.
            if (!IsInsideFolder(local_base, filename) || !System.IO.File.Exists(local_base + filename))
            {
                UpdateFWStatus("Error: " + filename + " not found");
                return null;
            }
            // open the file and read it all in
            using (BinaryReader firmware = new BinaryReader(new FileStream(local_base + filename, FileMode.Open, FileAccess.Read)))
            {
                FileInfo fi = new FileInfo(local_base + filename);
                UpdateFWStatus("Applying " + filename + " (" + fi.Length.ToString() + " bytes)");
                // The whole image is returned as one array for the updater.
                byte[] buffer = firmware.ReadBytes((int)fi.Length);
                firmware.Close();
                return buffer;
            }
        }

        /// <summary>
        /// The same containment test as in path resolution, but it returns false instead of
        /// throwing, including for names that GetFullPath rejects.
        /// </summary>
        private static bool IsInsideFolder(string baseDirectory, string fileName)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void updater_Progress(object sender, string msg)
        {
            // Only messages that end in "%" move the bar, e.g. "42%" gives 42; the empty catch
            // swallows numbers that cannot be parsed and values the bar rejects.
            if (msg.EndsWith("%"))
            {
                try
                {
                    int ival = int.Parse(msg.Substring(0, msg.IndexOf("%")));
                    if (this.pbrFWUpdate.InvokeRequired)
                    {
                        SetProgressCallback d = new SetProgressCallback(SetProgress);
                        this.Invoke(d, new object[] { ival });
                    }
                    else
                        this.pbrFWUpdate.Value = ival;
                    this.UpdateFWStatus("Completed " + msg);
                    Console.WriteLine("{0}%...", ival);
                    Application.DoEvents();
                }
                catch
                {
                }
            }
        }
        delegate void SetLabelCallback(string text);
        delegate void SetProgressCallback(int value);
        private void SetLabel(string text)
        {
            this.labelStatus.Text = text;
            // Final statuses re-enable both buttons; only calls marshalled from a worker thread
            // pass through here.
            if (text == "Update complete" || text=="Update failed!" || text.StartsWith("Error") )
            {
                this.buttonCancel.Enabled = true;
                this.buttonUpdate.Enabled = true;
            }
        }

        private void SetProgress(int value)
        {
            this.pbrFWUpdate.Value = value;
        }

        private void UpdateFWStatus(string message)
        {
            if (this.labelStatus.InvokeRequired)
            {
                SetLabelCallback d = new SetLabelCallback(SetLabel);
                this.Invoke(d, new object[] { message });
            }
            else
                this.labelStatus.Text = message;
            Console.WriteLine(message);
        }
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}
        private void FrmFirmware_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stops an update still running when the form closes.
			if (t != null && t.IsAlive)
			{
				// kill the worker thread
				t.Abort();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFirmware));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.pbrFWUpdate = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.textBoxNewFW = new System.Windows.Forms.TextBox();
            this.labelNewFW = new System.Windows.Forms.Label();
            this.textBoxCurFW = new System.Windows.Forms.TextBox();
            this.labelCurFW = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(299, 123);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(56, 23);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(238, 123);
            this.buttonUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(56, 23);
            this.buttonUpdate.TabIndex = 18;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // pbrFWUpdate
            // 
            this.pbrFWUpdate.Location = new System.Drawing.Point(11, 100);
            this.pbrFWUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.pbrFWUpdate.Name = "pbrFWUpdate";
            this.pbrFWUpdate.Size = new System.Drawing.Size(345, 19);
            this.pbrFWUpdate.TabIndex = 17;
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(8, 77);
            this.labelStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(347, 21);
            this.labelStatus.TabIndex = 16;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxNewFW
            // 
            this.textBoxNewFW.Location = new System.Drawing.Point(143, 46);
            this.textBoxNewFW.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxNewFW.Name = "textBoxNewFW";
            this.textBoxNewFW.ReadOnly = true;
            this.textBoxNewFW.Size = new System.Drawing.Size(212, 20);
            this.textBoxNewFW.TabIndex = 15;
            // 
            // labelNewFW
            // 
            this.labelNewFW.AutoSize = true;
            this.labelNewFW.Location = new System.Drawing.Point(9, 49);
            this.labelNewFW.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelNewFW.Name = "labelNewFW";
            this.labelNewFW.Size = new System.Drawing.Size(129, 13);
            this.labelNewFW.TabIndex = 14;
            this.labelNewFW.Text = "Firmware version to apply:";
            // 
            // textBoxCurFW
            // 
            this.textBoxCurFW.Location = new System.Drawing.Point(143, 15);
            this.textBoxCurFW.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCurFW.Name = "textBoxCurFW";
            this.textBoxCurFW.ReadOnly = true;
            this.textBoxCurFW.Size = new System.Drawing.Size(213, 20);
            this.textBoxCurFW.TabIndex = 13;
            // 
            // labelCurFW
            // 
            this.labelCurFW.AutoSize = true;
            this.labelCurFW.Location = new System.Drawing.Point(9, 17);
            this.labelCurFW.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCurFW.Name = "labelCurFW";
            this.labelCurFW.Size = new System.Drawing.Size(138, 13);
            this.labelCurFW.TabIndex = 12;
            this.labelCurFW.Text = "Firmware version in Modem:";
            // 
            // FrmFirmware
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 152);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.pbrFWUpdate);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.textBoxNewFW);
            this.Controls.Add(this.labelNewFW);
            this.Controls.Add(this.textBoxCurFW);
            this.Controls.Add(this.labelCurFW);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFirmware";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Firmware";
            this.Load += new System.EventHandler(this.FrmFirmware_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmFirmware_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
