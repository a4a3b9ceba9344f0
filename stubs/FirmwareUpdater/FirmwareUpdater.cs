// Stand-in for the modem maker's .NET firmware updater component: it reads the modem's identity,
// asks its Init2 handler for the firmware image, and sends the image to the modem in parts,
// raising Progress with "NN%" after each. It talks to the modem through stubs/AlvaLioServer.
using System;
using System.Xml;
using AlvaLioServer;

namespace AlvaLio
{
    public delegate object Init2EventHandler(object sender, string productStr, string modemRev, string hardwareRev, string softwareRev, string codeAddr);
    public delegate void ProgressEventHandler(object sender, string msg);

    public class FirmwareUpdater
    {
        private const int PartSize = 4096;
        // Product, modem revision, hardware revision, software revision and code address ids.
        private static readonly string[] IdentityIds = { "5", "6", "8", "7", "12" };

        public event Init2EventHandler Init2;
        public event ProgressEventHandler Progress;

        /// <summary>Runs one update against the modem; false when Init2 gives no image.</summary>
        public bool Update(string address, string password)
        {
            ModemAccessorServer accessor = new ModemAccessorServer();
            accessor.InitUDP("Direct UDP", address, "user", password);
            try
            {
                string request = "<body><read>";
                foreach (string id in IdentityIds) request += "<data id=\"" + id + "\"/>";
                XmlDocument reply = new XmlDocument();
                reply.LoadXml(accessor.Post("msci", request + "</read></body>"));
                string[] identity = new string[IdentityIds.Length];
                for (int i = 0; i < identity.Length; i++)
                    identity[i] = reply.SelectSingleNode("//sts[@id='" + IdentityIds[i] + "']").InnerText;
                byte[] image = Init2(this, identity[0], identity[1], identity[2], identity[3], identity[4]) as byte[];
                if (image == null) return false;
                for (int offset = 0; offset < image.Length; offset += PartSize)
                {
                    int length = Math.Min(PartSize, image.Length - offset);
                    accessor.SendPart("firmware", image, offset, length);
                    Progress(this, ((offset + length) * 100L / image.Length) + "%");
                }
                return true;
            }
            finally
            {
                accessor.Shutdown();
            }
        }
    }
}
