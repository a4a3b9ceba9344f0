/*
 * Downloads PRL definition and PRL files, and a firmware manifest with its images, from fixed web
 * folders into folders under the working directory. A click on Download starts workerDownload on a
 * new thread. That thread runs PRLWebDownload on a further thread and waits for it before
 * reporting completion; CheckUpdateWorker holds the firmware path. Every file written to disk
 * comes through webfiledownload, which keeps the target inside its folder with
 * ResolveInsideFolder. Worker threads reach the controls only through UpdateStatus, UpdateProgress
 * and UpdateButton, which marshal onto the UI thread with Invoke. The progress bar's Maximum is
 * set before the worker starts, so the worker's additive steps fit within it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Xml;
using System.Threading;

namespace AceWatcher
{
    public class FrmDownload : System.Windows.Forms.Form
    {
        // Web downloads
        private XmlDocument manifest;
        /// <summary>
        /// Web folder for the firmware manifest and images; file names are appended directly, so
        /// the trailing slash is required.
        /// </summary>
        const string FWweb_base = "https://www.modemvendor.example/support/firmware/current/";
        /// <summary>
        /// Web folder for prldef.xml and the PRL files it lists, joined to file names the same way.
        /// </summary>
        const string PRLweb_base = "https://www.modemvendor.example/support/PRLs/current/";

        // bin files will be stored inside subdirectory "firmware" of current working directory
        const string FWlocal_base = "firmware/";
        /// <summary>
        /// Local PRL folder, relative to the working directory; PRLWebDownload also derives the
        /// prldef.xml folder from it by replacing PRL with XSL, giving XSL/.
        /// </summary>
        const string PRLlocal_base = "PRL/";
        public String[] modemSpec;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.CheckBox checkBoxPRL;
        private System.Windows.Forms.CheckBox checkBoxFW;
        private System.Windows.Forms.Label labelPRL;
        private System.Windows.Forms.Label labelFW;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.ProgressBar pbrDLUpdate;
        private string strCurFW = "";
        private string hwstring = "";

        public FrmDownload(string strCurFWver, string hwstring)
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Hex hardware string that CheckUpdateWorker later splits into product, technology and
            // PCB fields.
            this.hwstring = hwstring;
        }

        private void FrmDownload_Load(object sender, System.EventArgs e)
        {

        }

        private void buttonDownload_Click(object sender, System.EventArgs e)
        {
            // Stays disabled until workerDownload re-enables it through UpdateButton, so a second
            // click cannot start an overlapping run.
            buttonDownload.Enabled = false;
            // Maximum counts 50 for the PRL part and must be set before the worker adds its
            // increments; with PRL unchecked it stays 0 and nothing is downloaded.
            pbrDLUpdate.Maximum = 0;
            if (checkBoxPRL.Checked)
                pbrDLUpdate.Maximum += 50;

            // A separate thread keeps the form handling messages while the network calls block.
            System.Threading.Thread WorkerThread = new Thread(new ThreadStart(workerDownload));
            WorkerThread.Start();
        }

        private void workerDownload()
        {
            if (checkBoxPRL.Checked)
            {
                    // PRL work runs on its own thread, and Join blocks until it finishes, so the
                    // completion status below follows it.
                    Thread PRLWebThread = new Thread(new ThreadStart(PRLWebDownload));
                    PRLWebThread.Start();
                    // Waits for Thread to completed the processing.
                    PRLWebThread.Join();
            }
            UpdateStatus("Download done");
            // 100 acts as a marker: SetProgress snaps the bar to 50 per checked box, e.g. 50 with
            // only PRL checked, which covers what integer division left out of the per-file steps.
            UpdateProgress(100);
            UpdateButton(true);
        }

        /// <summary>
        /// Firmware path: fetches manifest.xml, picks the images that match the hardware string and
        /// downloads any not yet in the firmware folder; progress gets 25 after the manifest, plus
        /// up to 25 split across the files.
        /// </summary>
        private void CheckUpdateWorker()
        {
            try
            {
                // generate file list from supplied spec
                ArrayList files = new ArrayList();
                string strNewFW = "";
                string prodType = strCurFW;
                // The first six characters are three two-digit hex fields; e.g. "010203" gives
                // product 1, tech 2, pcb 3.
                int product = Convert.ToInt32(this.hwstring.Substring(0, 2), 16);
                int tech = Convert.ToInt32(this.hwstring.Substring(2, 2), 16);
                int pcb = Convert.ToInt32(this.hwstring.Substring(4, 2), 16);
                // Overwrites the local manifest on each run; any failure throws out to the catch
                // below, which only reports a status.
                webfiledownload(FWweb_base, FWlocal_base, "manifest.xml", "manifest.xml");
                UpdateProgress(25);
                manifest = new XmlDocument();
                // A null resolver stops the parser from fetching external entities or DTDs that
                // the downloaded XML references.
                manifest.XmlResolver = null;
                manifest.Load("firmware/manifest.xml");

                // Attributes are compared with the decimal values, not with the hex text.
                string xpath = "//image[@prod='" + product + "' and @tech='" + tech + "']";
                foreach (XmlNode image in manifest.SelectNodes(xpath))
                {
                    // pcb is a comma-separated list, e.g. pcb="3,5" matches pcb 3; every match
                    // adds its file, and the last match sets strNewFW.
                    if (Array.IndexOf<string>(image.Attributes["pcb"].Value.Split(','), pcb.ToString()) >= 0)
                    {
                        strNewFW = image.SelectSingleNode("version").InnerText;
                        files.Add(image.SelectSingleNode("filename").InnerText);//filename
                    }
                }
                UpdateStatus("Prepared Firmware file list.");
                // go download the supplied files
                if (files != null)
                {
                    if (files.Count > 0)
                    {
                        // Integer division: with 3 files each step is 8, which adds up to 24 of
                        // the 25.
                        int progress = 25 / files.Count;
                        foreach (string file in files)
                        {
                            // The listing is read again for each file; GetFiles returns paths
                            // prefixed with FWlocal_base, so an entry equals FWlocal_base + file
                            // only when the name matches exactly, case included.
                            string[] localFileNames = System.IO.Directory.GetFiles(FWlocal_base, "*.bin");
                            System.Collections.ArrayList localFilesList = new System.Collections.ArrayList();
                            localFilesList.AddRange(localFileNames);
                            string localFile = FWlocal_base + file;
                            if (!(localFilesList.Contains(localFile)))
                            {
                                UpdateStatus("Bin file " + file + "not found in directory " + FWlocal_base + ".");
                                UpdateStatus("Started downloading Bin File " + file + " from " + FWweb_base);
                                webfiledownload(FWweb_base, FWlocal_base, file, file);
                                UpdateStatus("Downloaded Bin File " + file + " into " + FWlocal_base + " directory.");
                            }
                            // Added whether the file was downloaded or was already present.
                            UpdateProgress(progress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateStatus("Failed to download the firmware files.");
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// These delegates let worker threads pass the Set methods to Invoke.
        /// </summary>
        delegate void SetLabelCallback(string text);
        delegate void SetProgressCallback(int value);
        delegate void SetButtonCallback(bool bEnable);
        private void SetLabel(string text)
        {
            this.labelStatus.Text = text;
        }

        private void SetProgress(int value)
        {
            // Only calls marshalled through Invoke reach here, and they add to the bar; the value
            // 100 sets the final total instead.
            if (value == 100)
                this.pbrDLUpdate.Value = (checkBoxPRL.Checked == true ? 50 : 0) + (checkBoxFW.Checked == true ? 50 : 0);
            else
                this.pbrDLUpdate.Value += value;
        }

        private void SetButton(bool bEnable)
        {
            this.buttonDownload.Enabled = bEnable;
        }

        private void UpdateStatus(string message)
        {
            // From a worker thread the update is marshalled to the UI thread, and the worker waits
            // for it; on the UI thread the label is set directly.
            if (labelStatus.InvokeRequired)
            {
                SetLabelCallback d = new SetLabelCallback(SetLabel);
                this.Invoke(d, new object[] { message });
            }
            else
                labelStatus.Text = message;
            // Every message also goes to the console, so the whole sequence stays visible after
            // the single-line label is overwritten.
            Console.WriteLine(message);

        }

        private void UpdateProgress(int ival)
        {
            // Marshalled calls add ival through SetProgress, while a call on the UI thread assigns
            // it outright.
            if (pbrDLUpdate.InvokeRequired)
            {
                SetProgressCallback d = new SetProgressCallback(SetProgress);
                this.Invoke(d, new object[] { ival });
            }
            else
                pbrDLUpdate.Value = ival;
        }
        private void UpdateButton(bool bEnable)
        {
            if (buttonDownload.InvokeRequired)
            {
                SetButtonCallback d = new SetButtonCallback(SetButton);
                this.Invoke(d, new object[] { bEnable });
            }
            else
                buttonDownload.Enabled = bEnable;
        }
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Hides rather than closes, so the instance and any running worker stay alive.
            this.Hide();
        }

        /// <summary>
        /// Makes sure XSL/prldef.xml is current, then downloads each PRL file it lists that is
        /// absent from PRL/. If the XSL folder does not exist, nothing is fetched. Progress adds 10
        /// after a prldef download and 40 split across the PRL files.
        /// </summary>
        private void PRLWebDownload()
        {
            try
            {
                
                //prldef.xml
                string destPath = PRLlocal_base;
                ArrayList prlFileNames = new ArrayList();
                // "PRL/" becomes "XSL/"; both cases are replaced, so a lowercase base maps the
                // same way.
                string parentDirectory = destPath.Replace("PRL", "XSL").Replace("prl", "XSL");
                string newFileName = parentDirectory + "/" + "prldef.xml";
                string fileNameBak = parentDirectory + "/" + "prldef.xml.bak";

                UpdateStatus("Checking " + parentDirectory + " directory exist");
                if (System.IO.Directory.Exists(parentDirectory))
                {
                    // Starts true, so a missing local prldef.xml is always downloaded.
                    bool isNew=true;
                    UpdateStatus(parentDirectory + " directory found.");
                    UpdateStatus("Checking for " + newFileName + " file exist in " + parentDirectory + " directory.");
                    string xmldefPath ="";
                    if (System.IO.File.Exists(newFileName))
                    {
                        // Reads the version of the remote copy; returns true only when its major
                        // number is higher than the local one.
                        isNew = ComparePrlDefs(parentDirectory,PRLweb_base, "prldef.xml");
                        UpdateStatus(newFileName + " file found in " + parentDirectory + " directory.");
                        xmldefPath = newFileName;
                        if (isNew)
                        {
                            //move the src to bak
                            if (System.IO.File.Exists(fileNameBak))
                            {
                                System.IO.File.Delete(fileNameBak);
                            }
                            // The old copy is kept as .bak before the download; if webfiledownload
                            // then fails, it deletes its partial file and only the backup remains.
                            System.IO.File.Move(newFileName, fileNameBak);
                            UpdateStatus("Renamed the " + newFileName + " file into  " + fileNameBak + " file.");
                        }
                        else
                        {
                            UpdateStatus("Latest prldef.xml file Found in " + parentDirectory + " directory.");

                        }
                    }
                    if (isNew)
                    {
                        
                        //download new file.
                        UpdateStatus("Downloading the prldef.xml file into  " + parentDirectory + " directory from " + PRLweb_base + ".");
                        webfiledownload(PRLweb_base, parentDirectory, "prldef.xml", "prldef.xml");
                        UpdateStatus("Downloaded the prldef.xml file from " + PRLweb_base + ".");
                        UpdateProgress(10);
                        // Parsing uses the freshly downloaded copy; when the local copy was
                        // current, xmldefPath was already set above.
                        xmldefPath = parentDirectory + "\\prldef.xml";
                    }
                    
                    
                    UpdateStatus("Parsing the prldef.xml file to find the list of PRL file to be downloaded.");
                    XmlDocument manifest = new XmlDocument();
                    manifest.XmlResolver = null;
                    manifest.Load(xmldefPath);
                    // Each prlFile element anywhere in the document supplies one file name, its
                    // text.
                    string xpath = "//prlFile";
                     foreach (XmlNode image in manifest.SelectNodes(xpath))
                    {
                        prlFileNames.Add(image.InnerText);

                    }
                    UpdateStatus("Prepared PRL file list.");
                    //go download the supplied files
                    if (prlFileNames != null)
                    {
                        if (prlFileNames.Count > 0)
                        {
                            // Integer division: with 3 files each step is 13, so 39 plus the
                            // earlier 10 gives 49, and the final 100 marker lifts the bar to 50.
                            int progress = 40 / prlFileNames.Count;
                            foreach (string prlFile in prlFileNames)
                            {
                                // Listed again for each file; a match requires the exact "PRL/" +
                                // name path that GetFiles produces.
                                string[] localFileNames = System.IO.Directory.GetFiles(destPath, "*.prl");
                                System.Collections.ArrayList localFilesList = new System.Collections.ArrayList();
                                localFilesList.AddRange(localFileNames);
                                string localFile = destPath + prlFile;
                                if (!(localFilesList.Contains(localFile)))
                                {
                                    UpdateStatus("PRL file " + prlFile + "not found in directory " + destPath + ".");
                                    UpdateStatus("Started downloading PRL File " + prlFile + " from " + PRLweb_base);
                                    webfiledownload(PRLweb_base, destPath, prlFile, prlFile);
                                    UpdateStatus("Downloaded PRL File " + prlFile + " into " + destPath + " directory.");
                                }
                                UpdateProgress(progress);
                            }
                        }
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // An aborted thread arrives here as an exception; its message text is compared so
                // that only other failures reach the user.
                if (ex.Message != "Thread was being aborted.")
                {
                    UpdateStatus(ex.Message + " " + ex.Source);
                    System.Windows.Forms.MessageBox.Show(ex.Message, "PRL Downloader");
                }
            }
        }
        private void webfiledownload(string webUrl, string localDirectory, string srcFile, string destFile)
        {
            // Declared outside the try so the catch can release whatever was opened before a
            // failure.
            string targetPath = null;
            HttpWebResponse response = null;
            BinaryReader binary = null;
            FileStream fileToSave = null;
            try
            {
                // Throws before any network call if destFile would land outside localDirectory.
                targetPath = ResolveInsideFolder(localDirectory, destFile);
                UpdateStatus("start downloading " + srcFile + " file from " + webUrl);
                HttpWebRequest reqweb = (HttpWebRequest)WebRequest.Create(webUrl + srcFile );
                // Gives the request 20 seconds to get a response.
                reqweb.Timeout = 20000;
                // An empty WebProxy has no address, so the request goes direct instead of through
                // the system proxy.
                reqweb.Proxy = new WebProxy();
                response = (HttpWebResponse)reqweb.GetResponse();
                UpdateStatus("downloading " + srcFile + " file from " + webUrl);
                binary = new BinaryReader(response.GetResponseStream());
                UpdateStatus("Creating " + srcFile + " file in " + localDirectory + " directory...");
                // FileMode.Create replaces an existing file, so a new download overwrites the
                // local copy.
                fileToSave = new FileStream(targetPath, FileMode.Create);
                byte[] bBuffer;

                // ReadBytes returns fewer than 64 KB only at the end of the stream, so a short
                // chunk ends the loop; e.g. 150 KB arrives as 64, 64 and 22 KB, and exactly 128 KB
                // needs a third, empty read.
                do
                {
                    bBuffer = binary.ReadBytes(0x10000);              // read in chunks of 64KB
                    fileToSave.Write(bBuffer, 0, bBuffer.Length);     // write to file handle 
                }
                while (bBuffer.Length == 0x10000);

                // Closed and nulled before the reader and the response, so a failure after this
                // point does not delete a complete file.
                fileToSave.Close();
                UpdateStatus("Created " + srcFile + " file in " + localDirectory + " directory...");
                fileToSave = null;
                binary.Close();
                binary = null;
                response.Close();

                UpdateStatus("Downloaded " + srcFile + " file into " + localDirectory + " directory.");
            }
            catch (Exception ex)
            {
                // A file left open here is half-written, so it is closed and removed.
                if (fileToSave != null) { fileToSave.Close(); File.Delete(targetPath); }
                if (binary != null) binary.Close();
                if (response != null) response.Close();
                // Callers rely on this exception to stop their sequence and report the failure.
                throw ex;
            }
        }

        private static string ResolveInsideFolder(string baseDirectory, string fileName)
        {
            // An empty base means the working directory.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // The trailing separator keeps a sibling folder such as "PRL2" from passing the prefix
            // test for "PRL".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // GetFullPath resolves "..", so "PRL/" with "../x.prl" ends up outside the folder and
            // is refused; the comparison ignores case.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new IOException("File name " + fileName + " is outside of directory " + baseDirectory + ".");
            return fullPath;
        }

        /// <summary>
        /// Compares the major attribute of the version element in the remote file at webUrl +
        /// srcFile with the one in the local copy in srcXslDir.
        /// </summary>
        private bool ComparePrlDefs(string srcXslDir, string webUrl, string srcFile)
        {
            // XmlTextReader fetches the URL itself, so the remote file is read without being
            // saved.
            System.Xml.XmlTextReader xrNewXsl = new System.Xml.XmlTextReader(webUrl + srcFile);
            System.Xml.XmlTextReader xrExistingXsl = null;
            try
            {
                xrNewXsl.DtdProcessing = DtdProcessing.Ignore;
                string strMajorNew = "";
                while (xrNewXsl.Read())
                {
                    switch (xrNewXsl.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            // When there are several version elements, the last one that carries
                            // attributes sets the value.
                            if (xrNewXsl.Name == "version")
                                if (xrNewXsl.HasAttributes)
                                    strMajorNew = xrNewXsl.GetAttribute("major");
                            break;
                    }
                }
                xrExistingXsl = new System.Xml.XmlTextReader(srcXslDir + "\\" + srcFile);
                xrExistingXsl.DtdProcessing = DtdProcessing.Ignore;
                string strMajorExisting = "";
                while (xrExistingXsl.Read())
                {
                    switch (xrExistingXsl.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            if (xrExistingXsl.Name == "version")
                                if (xrExistingXsl.HasAttributes)
                                    strMajorExisting = xrExistingXsl.GetAttribute("major");
                            break;
                    }
                }
                xrExistingXsl.Close();
                xrExistingXsl = null;
                xrNewXsl.Close();
                xrNewXsl = null;
                // The values are parsed as invariant-culture doubles, so "2.10" equals "2.1" and
                // the result is false; a missing major attribute makes the parse throw out to the
                // catch in PRLWebDownload.
                if (double.Parse(strMajorExisting, System.Globalization.CultureInfo.InvariantCulture) < double.Parse(strMajorNew, System.Globalization.CultureInfo.InvariantCulture))
                    return true;
                else
                    return false;
            }
            finally
            {
                // Closes readers left open when an exception skipped the closes above.
                if (xrExistingXsl != null) xrExistingXsl.Close();
                if (xrNewXsl != null) xrNewXsl.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDownload));
            this.checkBoxPRL = new System.Windows.Forms.CheckBox();
            this.checkBoxFW = new System.Windows.Forms.CheckBox();
            this.labelPRL = new System.Windows.Forms.Label();
            this.labelFW = new System.Windows.Forms.Label();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.pbrDLUpdate = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // checkBoxPRL
            // 
            this.checkBoxPRL.AutoSize = true;
            this.checkBoxPRL.Location = new System.Drawing.Point(9, 20);
            this.checkBoxPRL.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxPRL.Name = "checkBoxPRL";
            this.checkBoxPRL.Size = new System.Drawing.Size(71, 17);
            this.checkBoxPRL.TabIndex = 0;
            this.checkBoxPRL.Text = "PRL Files";
            this.checkBoxPRL.UseVisualStyleBackColor = true;
            // 
            // checkBoxFW
            // 
            this.checkBoxFW.AutoSize = true;
            this.checkBoxFW.Location = new System.Drawing.Point(8, 20);
            this.checkBoxFW.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxFW.Name = "checkBoxFW";
            this.checkBoxFW.Size = new System.Drawing.Size(92, 17);
            this.checkBoxFW.TabIndex = 1;
            this.checkBoxFW.Text = "Firmware Files";
            this.checkBoxFW.UseVisualStyleBackColor = true;
            this.checkBoxFW.Visible = false;
            // 
            // labelPRL
            // 
            this.labelPRL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPRL.Location = new System.Drawing.Point(104, 20);
            this.labelPRL.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPRL.Name = "labelPRL";
            this.labelPRL.Size = new System.Drawing.Size(167, 66);
            this.labelPRL.TabIndex = 2;
            this.labelPRL.Text = "Check \'PRL Files\'  and Click on \'Download to communicate with Contoso serv" +
                "ers to check && download for new PRLs.";
            // 
            // labelFW
            // 
            this.labelFW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelFW.Location = new System.Drawing.Point(103, 20);
            this.labelFW.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelFW.Name = "labelFW";
            this.labelFW.Size = new System.Drawing.Size(167, 77);
            this.labelFW.TabIndex = 3;
            this.labelFW.Text = "Check \'Firmware Files\'  and Click on \'Download to communicate with Contoso" +
                " servers to check && download for new Firmwares.";
            this.labelFW.Visible = false;
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new System.Drawing.Point(145, 158);
            this.buttonDownload.Margin = new System.Windows.Forms.Padding(2);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(66, 19);
            this.buttonDownload.TabIndex = 4;
            this.buttonDownload.Text = "Download";
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(215, 158);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(56, 19);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            
            // labelStatus
            // 
            this.labelStatus.Location =new System.Drawing.Point(10, 110);
            this.labelStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(261, 15);
            this.labelStatus.TabIndex = 9;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbrDLUpdate
            // 
            this.pbrDLUpdate.Location = new System.Drawing.Point(12, 128);
            this.pbrDLUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.pbrDLUpdate.Name = "pbrDLUpdate";
            this.pbrDLUpdate.Size = new System.Drawing.Size(259, 19);
            this.pbrDLUpdate.TabIndex = 10;
            // 
            // FrmDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 185);
            this.Controls.Add(this.pbrDLUpdate);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDownload);
            this.Controls.Add(this.labelPRL);
            this.Controls.Add(this.checkBoxPRL);
            this.Controls.Add(this.labelFW);
            this.Controls.Add(this.checkBoxFW);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDownload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Latest Files";
            this.Load += new System.EventHandler(this.FrmDownload_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
