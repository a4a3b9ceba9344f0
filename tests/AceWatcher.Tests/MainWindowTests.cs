using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static AceWatcher.Tests.ProgramFolder;

namespace AceWatcher.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsWhatTheModemAnswersAndNoticesWhenItStops()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                Assert.Equal("4.0.1", Get<Label>(main, "labelFirmware").Text);
                Assert.Equal("Contoso Wireless", Get<Label>(main, "labelCarrier").Text);
                Assert.Equal("10001", Get<Label>(main, "labelPrl").Text);

                // The modem reloads its state file whenever the file's write time changes, so the
                // next poll sees 10002.
                folder.SetState("642", "10002");
                Raise(main, "timerPoll_Tick");
                Assert.Equal("10002", Get<Label>(main, "labelPrl").Text);

                // With the modem stopped, the next poll must end in this status text.
                folder.StopModem();
                Raise(main, "timerPoll_Tick");
                Assert.Equal("Modem does not answer", Get<Label>(main, "labelState").Text);
            }
        }

        [Fact]
        public void SettingsComeBackAtTheNextStart()
        {
            using (new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                // Connecting to a second address is expected to put it at the front of the address
                // list, before 127.0.0.1.
                Get<ComboBox>(main, "comboAddress").Text = "127.0.0.2";
                Get<TextBox>(main, "textPassword").Text = "secret";
                Get<Button>(main, "buttonConnect").PerformClick();
                main.Location = new Point(123, 45);
                Get<ToolStripMenuItem>(main, "menuAlwaysOnTop").PerformClick();
                Get<ToolStripMenuItem>(main, "menuShowInTaskbar").PerformClick();
                Get<ToolStripMenuItem>(main, "menuSkin").DropDownItems[1].PerformClick();
                main.Close();
                // Mono under Xvfb never reports a minimized window, so that setting is stored by hand.
                File.WriteAllText("settings.xml", File.ReadAllText("settings.xml").Replace("<minimized>False", "<minimized>True"));

                // The new window is not shown, so every asserted value must already be applied by
                // its constructor from settings.xml.
                FrmAceWatcher again = new FrmAceWatcher();
                ComboBox address = Get<ComboBox>(again, "comboAddress");
                Assert.Equal("127.0.0.2", address.Text);
                Assert.Equal(new object[] { "127.0.0.2", "127.0.0.1" }, new ArrayList(address.Items).ToArray());
                Assert.Equal("secret", Get<TextBox>(again, "textPassword").Text);
                Assert.Equal(new Point(123, 45), again.Location);
                Assert.True(again.TopMost);
                Assert.True(again.ShowInTaskbar);
                Assert.Equal(FormWindowState.Minimized, again.WindowState);
                Assert.True(((ToolStripMenuItem)Get<ToolStripMenuItem>(again, "menuSkin").DropDownItems[1]).Checked);
                Assert.Contains("<Skin>Silver</Skin>", File.ReadAllText("settings.xml"));
            }
        }

        [Fact]
        public void ChosenSkinRepaintsAnOpenPanel()
        {
            using (new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                Get<ToolStripMenuItem>(main, "menuGPS").PerformClick();
                Label latitude = Get<Label>(Get<FrmGPS>(main, "gps"), "labelLatitude");
                // Colors are compared by ARGB because Color equality also compares names, so
                // Color.White would not equal the same value made by FromArgb.
                Assert.Equal(Color.White.ToArgb(), latitude.ForeColor.ToArgb());

                ToolStripItemCollection skins = Get<ToolStripMenuItem>(main, "menuSkin").DropDownItems;
                // Switching to Silver recolors the already open panel's labels to 28, 35, 103, and
                // switching back to Default restores white.
                skins[1].PerformClick();
                Assert.Equal(Color.FromArgb(28, 35, 103).ToArgb(), latitude.ForeColor.ToArgb());
                skins[0].PerformClick();
                Assert.Equal(Color.White.ToArgb(), latitude.ForeColor.ToArgb());
            }
        }

        [Fact]
        public void FileWithoutMainWindowKeepsTheDefaultsOfTheFieldsAfterIt()
        {
            using (new ProgramFolder())
            {
                // modemAddress and MRU come before the absent main window entry and are read.
                // alwaysOnTop and Skin come after it and, though present, are expected to keep
                // their defaults, False and Default.
                File.WriteAllText("settings.xml", "<body><modemAddress>127.0.0.9</modemAddress><MRU><address>127.0.0.9</address></MRU>"
                    + "<alwaysOnTop>True</alwaysOnTop><Skin>Silver</Skin></body>");
                PersistentStorage storage = new PersistentStorage("settings.xml");
                Assert.Equal("127.0.0.9", storage.ModemAddress);
                Assert.Equal(new object[] { "127.0.0.9" }, storage.MRUList.ToArray());
                Assert.False(storage.AlwaysOnTop);
                Assert.Equal("Default", storage.Skin);
            }
        }
    }
}
