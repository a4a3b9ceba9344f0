/*
 * Keeps the application's settings in memory and mirrors them to an XML file at the path given to
 * the constructor. The constructor loads the file once. After that, every property setter stores
 * its value and then rewrites the whole file through Save. Reads come from the fields and not from
 * disk. If the file is missing or unreadable, Load leaves the remaining fields at their defaults.
 */
using System;
using System.Xml;

namespace AceWatcher
{
    public class PersistentStorage
    {
        /// <summary>
        /// File location used by both Load and Save. It is set once, in the constructor.
        /// </summary>
        private string path;

        private string modemAddress = "192.168.13.31";
        private string modemPassword = "12345";
        private bool autoStartDUN = false;
        private string dunConnection = "";
        private bool maintainConnection = false;

        private System.Collections.ArrayList mruList = new System.Collections.ArrayList();
        private System.Drawing.Point mainWindowLoc = new System.Drawing.Point(600, 400);
        private System.Drawing.Rectangle mapWindowLoc = new System.Drawing.Rectangle(600, 0, 400, 400);

        private bool alwaysOnTop = false;
        private bool minimized = false;
        private bool showInTaskbar = false;
        private string skin = "Default";

        #region Construction
        public PersistentStorage(string path)
        {
            // The path must be assigned before Load runs, because Load reads it.
            this.path = path;
            Load();
        }
        #endregion

        #region Data Persistence

        private void Load()
        {
            //read from file
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(path);
                if (xdoc.SelectSingleNode("/body/modemAddress") != null) modemAddress = xdoc.SelectSingleNode("/body/modemAddress").InnerText;
                if (xdoc.SelectSingleNode("/body/modemPassword") != null) modemPassword = xdoc.SelectSingleNode("/body/modemPassword").InnerText;
                // Save writes booleans as "True" or "False", and Convert.ToBoolean parses these
                // back without regard to case.
                if (xdoc.SelectSingleNode("/body/autoStartDUN") != null) autoStartDUN = Convert.ToBoolean(xdoc.SelectSingleNode("/body/autoStartDUN").InnerText);
                if (xdoc.SelectSingleNode("/body/dunConnection") != null) dunConnection = xdoc.SelectSingleNode("/body/dunConnection").InnerText;
                if (xdoc.SelectSingleNode("/body/maintainConnection") != null) maintainConnection = Convert.ToBoolean(xdoc.SelectSingleNode("/body/maintainConnection").InnerText);

                //MRU
                mruList.Clear();
                // The list is cleared first so that loading replaces entries instead of appending
                // them. Each address element becomes one string, in file order.
                foreach (XmlNode node in xdoc.SelectNodes("/body/MRU/address"))
                {
                    mruList.Add(node.InnerText);
                }

                // X and Y are read without a presence check. If mainWindow is absent, the
                // exception ends the load, so alwaysOnTop, showInTaskbar, minimized and Skin stay
                // at their defaults.
                mainWindowLoc.X = Convert.ToInt32(xdoc.SelectSingleNode("/body/mainWindow/X").InnerText);
                mainWindowLoc.Y = Convert.ToInt32(xdoc.SelectSingleNode("/body/mainWindow/Y").InnerText);
                if (xdoc.SelectSingleNode("/body/alwaysOnTop") != null) alwaysOnTop = Convert.ToBoolean(xdoc.SelectSingleNode("/body/alwaysOnTop").InnerText);
                if (xdoc.SelectSingleNode("/body/showInTaskbar") != null) showInTaskbar = Convert.ToBoolean(xdoc.SelectSingleNode("/body/showInTaskbar").InnerText);
                if (xdoc.SelectSingleNode("/body/minimized") != null) minimized = Convert.ToBoolean(xdoc.SelectSingleNode("/body/minimized").InnerText);

                //Skin
                if (xdoc.SelectSingleNode("/body/Skin") != null) skin = xdoc.SelectSingleNode("/body/Skin").InnerText;
            }
            catch (Exception) { }
        }

        private void Save()
        {
            // The writer is opened outside the try, so a path that cannot be opened throws
            // straight to the caller. For a setter, the field has already changed in memory by
            // then.
            XmlTextWriter writer = new XmlTextWriter(new System.IO.StreamWriter(path));
            try
            {
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 4;
                writer.WriteStartDocument();

                // Element names and nesting must match the XPath strings in Load, for example
                // body/mainWindow/X, or the value is not read back.
                writer.WriteStartElement("body");
                writer.WriteElementString("modemAddress", modemAddress);
                writer.WriteElementString("modemPassword", modemPassword);
                writer.WriteElementString("autoStartDUN", autoStartDUN.ToString());
                writer.WriteElementString("dunConnection", dunConnection);
                writer.WriteElementString("maintainConnection", maintainConnection.ToString());

                writer.WriteStartElement("MRU");
                // Each entry is cast to string, so a non-string item throws here, and the finally
                // block closes a partly written file.
                foreach (string s in mruList)
                {
                    writer.WriteElementString("address", s);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("mainWindow");
                writer.WriteElementString("X", mainWindowLoc.X.ToString());
                writer.WriteElementString("Y", mainWindowLoc.Y.ToString());
                writer.WriteEndElement();
                writer.WriteElementString("alwaysOnTop", alwaysOnTop.ToString());
                writer.WriteElementString("showInTaskbar", showInTaskbar.ToString());
                writer.WriteElementString("minimized", minimized.ToString());

                //Skin
                writer.WriteElementString("Skin", skin);

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            finally
            {
                // Closing flushes the output and releases the file even if writing failed.
                writer.Close();
            }
        }
        #endregion

        public string ModemAddress
        {
            get { return modemAddress; }
            set { modemAddress = value; Save(); }
        }

        public string ModemPassword
        {
            get { return modemPassword; }
            set { modemPassword = value; Save(); }
        }

        public bool AutoStartDUN
        {
            get { return autoStartDUN; }
            set { autoStartDUN = value; Save(); }
        }

        public string DunConnection
        {
            get { return dunConnection; }
            set { dunConnection = value; Save(); }
        }

        public bool MaintainConnection
        {
            get { return maintainConnection; }
            set { maintainConnection = value; Save(); }
        }

        public System.Collections.ArrayList MRUList
        {
            // The getter returns the stored list itself. Edits made through it change the
            // in-memory settings but reach the file only at the next setter call. Assigning a new
            // list saves immediately.
            get { return mruList; }
            set { mruList = value; Save(); }
        }

        public System.Drawing.Point WindowLocation
        {
            // Point is a value type, so changing X or Y on the returned value leaves the stored
            // location unchanged. To update and save, assign a whole Point.
            get { return mainWindowLoc; }
            set { mainWindowLoc = value; Save(); }
        }

        public bool AlwaysOnTop
        {
            get { return alwaysOnTop; }
            set { alwaysOnTop = value; Save(); }
        }

        public bool ShowInTaskbar
        {
            get { return showInTaskbar; }
            set { showInTaskbar = value; Save(); }
        }

        public bool Minimized
        {
            get { return minimized; }
            set { minimized = value; Save(); }
        }


        public string Skin
        {
            get { return skin; }
            set { skin = value; Save(); }
        }
    }
}
