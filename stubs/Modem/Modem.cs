// Stand-in for the cellular modem (a device): serves the AlvaLio UDP requests of
// stubs/AlvaLioServer on 127.0.0.1, with values by numeric id from a state file of "key=value"
// lines (ids, plus "password" and "msl", the MSL that a PRL update needs; empty for none).
// The file is read again when it changes; writes live in memory. A firmware upload is stored
// beside the state file as <state>.firmware.
// Usage: mono Modem.exe STATE_FILE [PORT]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using AlvaLioServer;

namespace Modem
{
    public static class Program
    {
        const string PrlVersion = "642", PrlStatus = "646", Msl = "1539", PrlDial = "1540";
        const string WiFiStatus = "10452", WiFiConnect = "10453", WiFiDisconnect = "10454";
        const int PrlSeconds = 5, WiFiSeconds = 3;

        static string statePath;
        static DateTime stateTime;
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static List<KeyValuePair<DateTime, Action>> pending = new List<KeyValuePair<DateTime, Action>>();
        static MemoryStream upload = new MemoryStream();

        public static void Main(string[] args)
        {
            statePath = args[0];
            int port = args.Length > 1 ? int.Parse(args[1]) : ModemAccessorServer.Port;
            UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Console.WriteLine("Modem stand-in on 127.0.0.1:" + port + " with " + statePath);
            while (true)
            {
                IPEndPoint from = null;
                byte[] request = server.Receive(ref from);
                byte[] reply;
                try { reply = Handle(request); }
                catch (Exception ex) { reply = Encoding.UTF8.GetBytes("ERROR " + ex.Message); }
                server.Send(reply, reply.Length, from);
            }
        }

        static byte[] Handle(byte[] request)
        {
            if (File.GetLastWriteTimeUtc(statePath) != stateTime) Load();
            foreach (KeyValuePair<DateTime, Action> change in pending.ToArray())
            {
                if (change.Key > DateTime.Now) continue;
                pending.Remove(change);
                change.Value();
            }
            int end = Array.IndexOf(request, (byte)'\n');
            string[] header = Encoding.UTF8.GetString(request, 0, end).Split(' ');
            if (header[0] == "POST")
                return Encoding.UTF8.GetBytes(Post(Encoding.UTF8.GetString(request, end + 1, request.Length - end - 1)));
            int offset = int.Parse(header[2]), total = int.Parse(header[3]);
            if (offset == 0) upload.SetLength(0);
            upload.Write(request, end + 1, request.Length - end - 1);
            if (upload.Length == total) Uploaded(header[1], upload.ToArray());
            return Encoding.UTF8.GetBytes("OK");
        }

        static void Load()
        {
            stateTime = File.GetLastWriteTimeUtc(statePath);
            values.Clear();
            foreach (string line in File.ReadAllLines(statePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        static string Value(string id)
        {
            string value;
            return values.TryGetValue(id, out value) ? value : "";
        }

        static string Post(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlElement cfg in doc.SelectNodes("/body/write/cfg"))
                Write(cfg.GetAttribute("id"), cfg.GetAttribute("enc") == "aesmd5" ? Decrypt(cfg.InnerText) : cfg.InnerText);
            XmlDocument reply = new XmlDocument();
            XmlElement read = (XmlElement)reply.AppendChild(reply.CreateElement("body")).AppendChild(reply.CreateElement("read"));
            foreach (XmlElement data in doc.SelectNodes("/body/read/data"))
            {
                XmlElement sts = (XmlElement)read.AppendChild(reply.CreateElement("sts"));
                sts.SetAttribute("id", data.GetAttribute("id"));
                sts.InnerText = Value(data.GetAttribute("id"));
            }
            return reply.OuterXml;
        }

        static string Decrypt(string text)
        {
            try { return ModemUtilityServer.DecryptAESMD5(Value("password"), text); }
            catch (Exception) { return ""; }
        }

        static void Write(string id, string value)
        {
            values[id] = value;
            if (id == PrlDial) StartPrlUpdate(Convert.ToInt32(Value(PrlVersion) == "" ? "0" : Value(PrlVersion)) + 1);
            else if (id == WiFiConnect)
            {
                values[WiFiStatus] = "Connecting...";
                Later(WiFiSeconds, delegate { values[WiFiStatus] = "Connected"; });
            }
            else if (id == WiFiDisconnect) values[WiFiStatus] = "Not Connected";
        }

        static void Uploaded(string type, byte[] data)
        {
            if (type == "prlupdate") StartPrlUpdate((data[2] << 8) | data[3]);
            else File.WriteAllBytes(statePath + "." + type, data);
            Console.WriteLine("Took a " + type + " upload of " + data.Length + " bytes");
        }

        /// <summary>646 is 4 while the update runs, then 2 with the new version, or 130 for a wrong MSL.</summary>
        static void StartPrlUpdate(int version)
        {
            values[PrlStatus] = "4";
            Later(PrlSeconds, delegate
            {
                if (Value("msl") != "" && Value(Msl) != Value("msl")) values[PrlStatus] = "130";
                else
                {
                    values[PrlStatus] = "2";
                    values[PrlVersion] = version.ToString();
                }
            });
        }

        static void Later(int seconds, Action change)
        {
            pending.Add(new KeyValuePair<DateTime, Action>(DateTime.Now.AddSeconds(seconds), change));
        }
    }
}
