/*
 * Shows a position on the page map_gm.htm, loaded from the application folder into an embedded
 * browser, and moves its marker as new readings arrive. The constructor inserts a decimal point
 * into the reading and passes it as the query string. Later positions go through Marker, which
 * divides by 100000 and calls the page's SetMarker script, but only after Load has run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Blue.Windows;


namespace AceWatcher
{
    public class FrmMap : Form
    {
        private StickyWindow sticky;
        private IContainer components;
        private WebBrowser webBrowser;

        public FrmMap(string pos)
        {
            InitializeComponent();
            sticky = new StickyWindow(this);
            sticky.StickGap = 15;

            //assume map_gm.htm is in the same folder
            if (pos != null)
            {
                // pos must contain a comma, and each part must be at least as long as its point
                // position, or Split and Substring throw. The point goes after 2 latitude
                // characters (3 with a sign) and after 3 longitude characters (4 with a sign).
                // Example: "+5212345,-0412345" becomes "+52.12345,-041.2345".
                string[] ll = pos.Split(",".ToCharArray());
                int spos = 3;
                if (ll[0].IndexOfAny(new char[] { '+', '-' }) == -1)
                    spos = 2;
                ll[0] = ll[0].Substring(0, spos) + "." + ll[0].Substring(spos, ll[0].Length - spos);
                spos = 4;
                if (ll[1].IndexOfAny(new char[] { '+', '-' }) == -1)
                    spos = 3;
                ll[1] = ll[1].Substring(0, spos) + "." + ll[1].Substring(spos, ll[1].Length - spos);
                pos = string.Join(",", ll);
                string reqStr = @"map_gm.htm" + "?" + pos;
                webBrowser.Navigate(Application.StartupPath + @"\" + reqStr);
            }
        }

        /// <summary>
        /// Set by FrmMap_Load; values assigned before then are dropped, not queued.
        /// </summary>
        bool ready = false;
        public string Marker
        {
            set
            {
                if (ready)
                {
                    try
                    {
                        HtmlDocument doc = webBrowser.Document;
                        if (doc != null)
                        {
                            string[] ll = value.Split(new char[] { ',' });
                            double d1 = Convert.ToDouble(ll[0]);
                            double d2 = Convert.ToDouble(ll[1]);
                            // Example: "5212345,-412345" gives "52.12345,-4.12345". Parsing uses
                            // the current culture, while the output uses the invariant culture so
                            // the script always gets a dot.
                            string newPos = Convert.ToString(d1 / 100000, CultureInfo.InvariantCulture) + "," + Convert.ToString(d2 / 100000, CultureInfo.InvariantCulture);
                            doc.InvokeScript("SetMarker", new object[] { newPos });
                        }
                    }
                    catch (ObjectDisposedException e)
                    {
                        Debug.WriteLine("Caught: {0}", e.Message);
                    }
                }
            }
        }
        private void FrmMap_Load(object sender, EventArgs e)
        {
            ready = true;
        }

        private void FrmMap_FormClosing(object sender, FormClosingEventArgs e)
        {
            sticky.DestroyHandle();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMap));
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            //
            // webBrowser
            //
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.Margin = new Padding(2);
            this.webBrowser.MinimumSize = new Size(15, 16);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(406, 363);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.ScriptErrorsSuppressed = true;
            //
            // FrmMap
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(406, 363);
            this.Controls.Add(this.webBrowser);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2);
            this.Name = "FrmMap";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "JalleTro ACEview Map";
            this.Load += new EventHandler(this.FrmMap_Load);
            this.FormClosing += new FormClosingEventHandler(this.FrmMap_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
