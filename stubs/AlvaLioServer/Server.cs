// Stand-in for the modem maker's native AlvaLio library (a COM server). The interop classes of
// AlvaLio reach these managed objects through stubs/ole32 (CoCreateInstance). It talks to a
// modem over UDP on loopback addresses only; members that no code calls throw NotSupportedException.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using AlvaLio;

namespace AlvaLioServer
{
    public static class ServerFactory
    {
        /// <summary>Called by CoCreateInstance: the IUnknown of a new server object for the CLSID, or zero.</summary>
        public static IntPtr Create(string clsid)
        {
            Guid id = new Guid(clsid);
            if (id == typeof(ModemUtilityClass).GUID) return Marshal.GetIUnknownForObject(new ModemUtilityServer());
            if (id == typeof(ModemAccessorClass).GUID) return Marshal.GetIUnknownForObject(new ModemAccessorServer());
            return IntPtr.Zero;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ModemUtilityServer : IModemUtility
    {
        /// <summary>AES with the MD5 of the key as its key; the text is base64 of IV and cipher.</summary>
        public string EncryptAESMD5(string key, string plaintext)
        {
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plaintext);
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>The reverse of EncryptAESMD5; throws on a wrong key or a damaged text.</summary>
        public static string DecryptAESMD5(string key, string text)
        {
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[16];
                Array.Copy(all, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(all, 16, all.Length - 16));
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (MD5 md5 = MD5.Create()) aes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            return aes;
        }

        public string LoadTemplate(ref string filename) { throw new NotSupportedException(); }
        public void SaveTemplate(string data) { throw new NotSupportedException(); }
        public bool ResetPasswordAuthCheck(string auth) { throw new NotSupportedException(); }
        public string GetCommPortList() { throw new NotSupportedException(); }
        public string GetSMSCarrierList() { throw new NotSupportedException(); }
        public string EventLogToXML(object raw) { throw new NotSupportedException(); }
        public string EthernetDiscover() { throw new NotSupportedException(); }
    }

    /// <summary>
    /// One modem session. A datagram is a header line and its payload: "POST type" with the XML
    /// request, or "PUT type offset total" with one part of an upload; the modem answers each.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ModemAccessorServer : IModemAccessor
    {
        public const int DefaultPort = 17011;
        public const int PartSize = 32000;
        private const int ReplyTimeout = 3000;
        private string modemAddress;
        private string modemPassword;
        private UdpClient client;

        public string address { get { return modemAddress; } }
        public string password { get { return modemPassword; } }

        /// <summary>The port is ACEWATCHER_MODEM_PORT, or DefaultPort.</summary>
        public static int Port
        {
            get
            {
                string port = Environment.GetEnvironmentVariable("ACEWATCHER_MODEM_PORT");
                return string.IsNullOrEmpty(port) ? DefaultPort : int.Parse(port);
            }
        }

        public void InitUDP(string type, string address, string user, string password)
        {
            Shutdown();
            modemAddress = address;
            modemPassword = password;
        }

        public string Post(string type, string xml)
        {
            return Encoding.UTF8.GetString(Send(Encoding.UTF8.GetBytes("POST " + type + "\n" + xml)));
        }

        public void Put(string type, object data)
        {
            byte[] bytes = (byte[])data;
            int offset = 0;
            do
            {
                int length = Math.Min(PartSize, bytes.Length - offset);
                SendPart(type, bytes, offset, length);
                offset += length;
            }
            while (offset < bytes.Length);
        }

        /// <summary>Sends bytes[offset, offset + length) as the part at offset of an upload of bytes.Length.</summary>
        public void SendPart(string type, byte[] bytes, int offset, int length)
        {
            byte[] header = Encoding.UTF8.GetBytes("PUT " + type + " " + offset + " " + bytes.Length + "\n");
            byte[] datagram = new byte[header.Length + length];
            header.CopyTo(datagram, 0);
            Array.Copy(bytes, offset, datagram, header.Length, length);
            string reply = Encoding.UTF8.GetString(Send(datagram));
            if (reply != "OK") throw new COMException("Upload refused: " + reply, unchecked((int)0x80004005));
        }

        public void Cancel()
        {
            if (client != null) client.Close();
            client = null;
        }

        public void Shutdown()
        {
            Cancel();
        }

        /// <summary>Sends one datagram and waits for the answer; anything but a loopback address is unreachable.</summary>
        private byte[] Send(byte[] datagram)
        {
            IPAddress ip;
            if (modemAddress == "localhost") ip = IPAddress.Loopback;
            else if (!IPAddress.TryParse(modemAddress ?? "", out ip) || !IPAddress.IsLoopback(ip))
                throw new COMException("Modem " + modemAddress + " is unreachable", unchecked((int)0x800704C9));
            try
            {
                if (client == null)
                {
                    client = new UdpClient(ip.AddressFamily);
                    client.Client.ReceiveTimeout = ReplyTimeout;
                    client.Connect(ip, Port);
                }
                client.Send(datagram, datagram.Length);
                IPEndPoint from = null;
                return client.Receive(ref from);
            }
            catch (SocketException ex)
            {
                Cancel();
                throw new COMException("Modem " + modemAddress + " does not answer: " + ex.Message, unchecked((int)0x80004005));
            }
        }
    }
}
