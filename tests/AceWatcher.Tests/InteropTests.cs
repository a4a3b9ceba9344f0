using System.Threading;
using System.Xml;
using Xunit;

namespace AceWatcher.Tests
{
    public class InteropTests
    {
        /// <summary>
        /// Reads one id and returns the text of its sts answer.
        /// </summary>
        private static string Read(AlvaLio.ModemAccessor accessor, string id)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(accessor.Post("msci", "<body><read><data id=\"" + id + "\"/></read></body>"));
            return doc.SelectSingleNode("//sts[@id='" + id + "']").InnerText;
        }

        private static void WriteMsl(AlvaLio.ModemAccessor accessor, string msl)
        {
            AlvaLio.ModemUtility util = new AlvaLio.ModemUtility();
            // The modem decrypts aesmd5 values with its own password entry and stores an empty MSL
            // when that fails, so the accessor's password must match that entry.
            accessor.Post("msci", "<body><write><cfg id=\"1539\" enc=\"aesmd5\">" + util.EncryptAESMD5(accessor.password, msl) + "</cfg></write></body>");
        }

        [Fact]
        public void ReadsWritesAndPrlUploadReachTheModemThroughTheInterop()
        {
            using (new ProgramFolder())
            {
                AlvaLio.ModemAccessor accessor = new AlvaLio.ModemAccessorClass();
                accessor.InitUDP("Direct UDP", "127.0.0.1", "user", "12345");
                Assert.Equal("10001", Read(accessor, "642"));
                accessor.Post("msci", "<body><write><cfg id=\"903\">55</cfg></write></body>");
                Assert.Equal("55", Read(accessor, "903"));

                WriteMsl(accessor, "123456");
                // The modem takes the new version from bytes 2 and 3: 0x12 << 8 | 0x34 = 4660.
                accessor.Put("prlupdate", new byte[] { 0, 16, 0x12, 0x34, 1, 2, 3, 4 });
                Assert.Equal("4", Read(accessor, "646"));
                // Delayed changes run at the start of the next request once they are due, so after
                // 5.5 seconds the following read completes the five-second update.
                Thread.Sleep(5500);
                Assert.Equal("2", Read(accessor, "646"));
                Assert.Equal("4660", Read(accessor, "642"));

                // A different MSL ends in 130 and keeps 4660, which also means the modem's stored
                // MSL is 123456.
                WriteMsl(accessor, "654321");
                accessor.Put("prlupdate", new byte[] { 0, 16, 0x12, 0x35, 1, 2, 3, 4 });
                Thread.Sleep(5500);
                Assert.Equal("130", Read(accessor, "646"));
                Assert.Equal("4660", Read(accessor, "642"));
            }
        }
    }
}
