using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static AceWatcher.Tests.ProgramFolder;

namespace AceWatcher.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Source PRL folder of the vendor site in the build output. StartSite serves a copy of it,
        /// so this folder stays as shipped and serves as the reference in the download asserts,
        /// even after a test edits the served prldef.xml.
        /// </summary>
        private static readonly string Site = Path.Combine(Bin, "vendorsite", "support", "PRLs", "current");

        /// <summary>
        /// Builds the PRL description that FrmPRL takes: file, carrier, current version 10001 and
        /// new version 51234. It holds an empty needMSL element only when needMSL is true. The
        /// tests below pass it with a last status code as the third argument.
        /// </summary>
        private static XmlDocument Spec(bool needMSL)
        {
            XmlDocument spec = new XmlDocument();
            spec.LoadXml("<body><prl>contoso.prl</prl><carrier>Contoso Wireless</carrier><curVersion>10001</curVersion>"
                + "<newVersion>51234</newVersion>" + (needMSL ? "<needMSL/>" : "") + "</body>");
            return spec;
        }

        [Fact]
        public void PrlUpdateUploadsTheFileAndShowsTheNewVersion()
        {
            using (new ProgramFolder())
            {
                // Puts the site's definitions and PRL file in the same places a download writes
                // them (compare DownloadBringsPrlDefinitionsAndEveryListedFile).
                File.Copy(Path.Combine(Site, "prldef.xml"), "XSL/prldef.xml");
                File.Copy(Path.Combine(Site, "contoso.prl"), "PRL/contoso.prl");
                FrmAceWatcher main = StartMain();
                Get<ToolStripMenuItem>(main, "menuUpdatePRL").PerformClick();
                FrmPRL prl = OpenForm<FrmPRL>();
                // The new version comes from the copied definitions. The current one starts at the
                // modem's 10001 and is expected to read 51234 once the update has ended.
                Assert.Equal("51234", Get<TextBox>(prl, "textBoxNewPRL").Text);
                Get<TextBox>(prl, "textBoxMSL").Text = "123456";
                Get<Button>(prl, "buttonUpdate").PerformClick();
                // These asserts follow the click directly, so the click is expected to return only
                // after the update has ended.
                Assert.Equal("Update complete", Get<Label>(prl, "labelStatus").Text);
                Assert.Equal("51234", Get<TextBox>(prl, "textBoxCurPRL").Text);
            }
        }

        [Fact]
        public void PrlUpdateNeedsSixDigitsOfMslOnlyWhenTheCarrierDoes()
        {
            using (new ProgramFolder())
            {
                FrmPRL prl = new FrmPRL("PRL/", Spec(true), "2");
                TextBox msl = Get<TextBox>(prl, "textBoxMSL");
                Label status = Get<Label>(prl, "labelStatus");
                Button update = Get<Button>(prl, "buttonUpdate");
                // With needMSL the dialog opens asking for the MSL. Each Text change is checked at
                // once: a letter (12a456) or only five digits keep Update disabled, and six digits
                // enable it.
                Assert.Equal("Need MSL", status.Text);
                msl.Text = "12a456";
                Assert.Equal("Need MSL", status.Text);
                Assert.False(update.Enabled);
                msl.Text = "12345";
                Assert.False(update.Enabled);
                msl.Text = "123456";
                Assert.Equal("Ready to update", status.Text);
                Assert.True(update.Enabled);

                // Without needMSL the same form is ready at once, and no MSL is asked for.
                prl = new FrmPRL("PRL/", Spec(false), "2");
                Assert.Equal("Ready to update", Get<Label>(prl, "labelStatus").Text);
                Assert.True(Get<Button>(prl, "buttonUpdate").Enabled);
            }
        }

        [Fact]
        public void LastPrlStatusCodesShowTheirTexts()
        {
            using (new ProgramFolder())
            {
                Func<string, string> text = code => Get<TextBox>(new FrmPRL("PRL/", Spec(false), code), "textBoxPRLStatus").Text;
                Assert.Equal("Success", text("2"));
                Assert.Equal("Invalid MSL", text("130"));
                Assert.Equal("Uploaded PRL has invalid version", text("165"));
                Assert.Equal("CnS error 10", text("140"));
                Assert.Equal("Timed out waiting for ALEOS to finish", text("4"));
            }
        }

        /// <summary>
        /// Opens the firmware dialog from the menu, starts the update and waits until the status
        /// shows one of the three end texts. The caller then asserts which one came.
        /// </summary>
        private static FrmFirmware StartFirmwareUpdate(FrmAceWatcher main)
        {
            Get<ToolStripMenuItem>(main, "menuUpdateFirmware").PerformClick();
            FrmFirmware firmware = OpenForm<FrmFirmware>();
            Get<Button>(firmware, "buttonUpdate").PerformClick();
            Label status = Get<Label>(firmware, "labelStatus");
            Assert.True(WaitFor(() => status.Text == "Update complete" || status.Text.StartsWith("Error") || status.Text == "Update failed!", 20));
            return firmware;
        }

        [Fact]
        public void FirmwareUpdateSendsTheImageToTheModem()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                FrmFirmware firmware = StartFirmwareUpdate(StartMain());
                // The image the modem stored under the state file's name plus .firmware must equal
                // ace_4_1_0.bin byte for byte.
                Assert.Equal("4.1.0", Get<TextBox>(firmware, "textBoxNewFW").Text);
                Assert.Equal("Update complete", Get<Label>(firmware, "labelStatus").Text);
                Assert.Equal(100, Get<ProgressBar>(firmware, "pbrFWUpdate").Value);
                Assert.Equal(File.ReadAllBytes("firmware/ace_4_1_0.bin"), File.ReadAllBytes(folder.StatePath + ".firmware"));
            }
        }

        [Fact]
        public void FirmwareOfTwoImagesForTheHardwareIsTheOneAtTheModemsCodeAddress()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                // Both images match the same prod, tech and pcb and differ only in addr. The
                // modem's id 12, which the updater reads as the code address, is set to the low
                // one, so only ace_low.bin with its four bytes may arrive.
                File.WriteAllText("firmware/manifest.xml", "<manifest>"
                    + "<image prod='3' tech='4' pcb='26' addr='0x00020000'><version>4.1.0</version><filename>ace_high.bin</filename></image>"
                    + "<image prod='3' tech='4' pcb='26' addr='0x00010000'><version>4.1.0</version><filename>ace_low.bin</filename></image>"
                    + "</manifest>");
                File.WriteAllBytes("firmware/ace_high.bin", new byte[] { 1, 2, 3 });
                File.WriteAllBytes("firmware/ace_low.bin", new byte[] { 4, 5, 6, 7 });
                folder.SetState("12", "0x00010000");
                StartFirmwareUpdate(StartMain());
                Assert.Equal(new byte[] { 4, 5, 6, 7 }, File.ReadAllBytes(folder.StatePath + ".firmware"));
            }
        }

        [Fact]
        public void FirmwareFileMissingEndsInItsError()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                // Without the image file, the update must end in the error text. The modem writes
                // the .firmware file only once an upload reaches its total length, so its absence
                // shows no complete image arrived.
                File.Delete("firmware/ace_4_1_0.bin");
                FrmFirmware firmware = StartFirmwareUpdate(StartMain());
                Assert.Equal("Error: ace_4_1_0.bin not found", Get<Label>(firmware, "labelStatus").Text);
                Assert.False(File.Exists(folder.StatePath + ".firmware"));
            }
        }

        /// <summary>The vendor site stand-in on port 80, serving a copy of stubs/vendorsite.</summary>
        private static string StartSite(ProgramFolder folder)
        {
            // The site serves a copy under the program folder, so tests can edit it without
            // touching Site.
            string root = Path.Combine(folder.Root, "site");
            Copy(Path.Combine(Bin, "vendorsite"), root);
            folder.Start("python3", "\"" + Bin + "vendorsite.py\" \"" + root + "\" \"" + Environment.GetEnvironmentVariable("VENDORSITE_PEM") + "\"");
            // Ready once a TCP connection to port 443 on the loopback succeeds; a SocketException
            // means not yet.
            Assert.True(WaitFor(() => { try { new TcpClient("127.0.0.1", 443).Close(); return true; } catch (SocketException) { return false; } }, 10));
            // Returned so the caller can edit the served prldef.xml.
            return Path.Combine(root, "support", "PRLs", "current");
        }

        private static FrmDownload Download()
        {
            FrmDownload download = new FrmDownload("4.0.1", "03041A");
            download.Show();
            // Each call repeats the whole download with PRL checked, against whatever the site
            // serves at that moment.
            Get<CheckBox>(download, "checkBoxPRL").Checked = true;
            Button button = Get<Button>(download, "buttonDownload");
            button.PerformClick();
            // The worker enables the button again as its last step.
            Assert.True(WaitFor(() => button.Enabled, 20));
            Assert.Equal("Download done", Get<Label>(download, "labelStatus").Text);
            return download;
        }

        [Fact]
        public void DownloadBringsPrlDefinitionsAndEveryListedFile()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                StartSite(folder);
                FrmDownload download = Download();
                Assert.Equal(50, Get<ProgressBar>(download, "pbrDLUpdate").Value);
                // Each fetched file must match the shipped copy: prldef.xml lands in XSL, and each
                // listed PRL lands in PRL.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Site, "prldef.xml")), File.ReadAllBytes("XSL/prldef.xml"));
                Assert.Equal(File.ReadAllBytes(Path.Combine(Site, "contoso.prl")), File.ReadAllBytes("PRL/contoso.prl"));
                Assert.Equal(File.ReadAllBytes(Path.Combine(Site, "northwind.prl")), File.ReadAllBytes("PRL/northwind.prl"));
            }
        }

        [Fact]
        public void DownloadReplacesPrlDefinitionsOnlyForAHigherMajorVersion()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                string site = StartSite(folder);
                Download();
                // Between downloads one PRL is changed and another deleted. The second download,
                // with the same major version, must leave prldef.xml alone (no .bak), keep the
                // changed file and fetch only the missing one.
                File.WriteAllText("PRL/contoso.prl", "kept");
                File.Delete("PRL/northwind.prl");
                Download();
                Assert.False(File.Exists("XSL/prldef.xml.bak"));
                Assert.Equal("kept", File.ReadAllText("PRL/contoso.prl"));
                Assert.True(File.Exists("PRL/northwind.prl"));

                // Raising major from 2 to 3 in the served copy makes the third download keep the
                // old definitions as prldef.xml.bak, still equal to the shipped Site copy, and
                // install the new text.
                string newer = File.ReadAllText(Path.Combine(site, "prldef.xml")).Replace("major=\"2\"", "major=\"3\"");
                File.WriteAllText(Path.Combine(site, "prldef.xml"), newer);
                Download();
                Assert.Equal(File.ReadAllBytes(Path.Combine(Site, "prldef.xml")), File.ReadAllBytes("XSL/prldef.xml.bak"));
                Assert.Equal(newer, File.ReadAllText("XSL/prldef.xml"));
            }
        }
    }
}
