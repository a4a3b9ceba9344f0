using System;
using System.Drawing;
using System.Windows.Forms;
using Blue.Windows;
using Xunit;
using static AceWatcher.Tests.ProgramFolder;

namespace AceWatcher.Tests
{
    public class PanelTests
    {
        [Fact]
        public void GpsReadingsReachThePanelOnEachPoll()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                Get<ToolStripMenuItem>(main, "menuGPS").PerformClick();
                FrmGPS gps = Get<FrmGPS>(main, "gps");
                Assert.Equal("-3312345", Get<Label>(gps, "labelLatitude").Text);
                Assert.Equal("15112345", Get<Label>(gps, "labelLongitude").Text);
                Assert.Equal("90", Get<Label>(gps, "labelHeading").Text);
                Assert.Equal("0", Get<Label>(gps, "labelSpeed").Text);
                Assert.Equal("1234", Get<Label>(gps, "LabelEngine").Text);

                // Kept from before the poll to check afterwards that they were disposed: a
                // disposed Image throws ArgumentException on Width.
                Image background = gps.BackgroundImage, dock = Get<PictureBox>(gps, "btnDock").BackgroundImage;
                Font font = Get<Label>(gps, "labelLatitude").Font;
                // 900 is the id the panel shows as latitude.
                folder.SetState("900", "-3300001");
                Raise(main, "timerPoll_Tick");
                Assert.Equal("-3300001", Get<Label>(gps, "labelLatitude").Text);
                // The reading before's images are released; its fonts are used again.
                Assert.Throws<ArgumentException>(() => background.Width);
                Assert.Throws<ArgumentException>(() => dock.Width);
                Assert.Same(font, Get<Label>(gps, "labelLatitude").Font);
            }
        }

        [Fact]
        public void DetachingRestacksTheOthersAndAttachingPutsThePanelUnderTheLast()
        {
            using (new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                Get<ToolStripMenuItem>(main, "menuGPS").PerformClick();
                Get<ToolStripMenuItem>(main, "menuWiFi").PerformClick();
                FrmGPS gps = Get<FrmGPS>(main, "gps");
                FrmWiFi wifi = Get<FrmWiFi>(main, "wifi");
                // Each docked panel sits at the Left of the window above it, 5 pixels above that
                // window's bottom edge, so neighbours overlap by 5. With main at Top 100 and
                // Height 200, gps is at Top 295.
                Assert.Equal(new Point(main.Left, main.Top - 5 + main.Height), gps.Location);
                Assert.Equal(new Point(gps.Left, gps.Top - 5 + gps.Height), wifi.Location);

                // Detaching gps drops it from StickyWindow's list; wifi closes the gap under main,
                // and gps goes under wifi.
                Raise(gps, "btnDock_Click");
                Assert.False(StickyWindow.getWindows().Contains(gps));
                Assert.Equal(new Point(main.Left, main.Top - 5 + main.Height), wifi.Location);
                Assert.Equal(new Point(wifi.Left, wifi.Top - 5 + wifi.Height), gps.Location);

                // Moving main carries the docked wifi with it.
                main.Location = new Point(main.Left + 30, main.Top + 20);
                Assert.Equal(new Point(main.Left, main.Top - 5 + main.Height), wifi.Location);

                // Attaching again puts gps back in the list, under wifi, the last docked panel.
                Raise(gps, "btnDock_Click");
                Assert.True(StickyWindow.getWindows().Contains(gps));
                Assert.Equal(new Point(wifi.Left, wifi.Top - 5 + wifi.Height), gps.Location);
            }
        }

        [Fact]
        public void WiFiConnectReachesTheModemAndThePanelFollows()
        {
            using (new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                Get<ToolStripMenuItem>(main, "menuWiFi").PerformClick();
                FrmWiFi wifi = Get<FrmWiFi>(main, "wifi");
                Button connect = Get<Button>(wifi, "butConnect");
                Button disconnect = Get<Button>(wifi, "btnDisconnect");
                Label status = Get<Label>(wifi, "labelAPStatus");
                Assert.Equal("Not Connected", status.Text);

                // The click writes the connect id. The modem shows Connecting... at once and
                // Connected three seconds later, but applies the change only when a request
                // arrives, so the wait keeps polling.
                connect.PerformClick();
                Raise(main, "timerPoll_Tick");
                Assert.Equal("Connecting...", status.Text);
                Assert.True(disconnect.Visible);
                Assert.True(WaitFor(() => { Raise(main, "timerPoll_Tick"); return status.Text == "Connected"; }, 10));

                // Disconnect sets Not Connected at once, and the panel swaps back to the connect
                // button.
                disconnect.PerformClick();
                Raise(main, "timerPoll_Tick");
                Assert.Equal("Not Connected", status.Text);
                Assert.True(connect.Visible && connect.Enabled);
                Assert.False(disconnect.Visible);
            }
        }

        [Fact]
        public void WiFiRefreshWithTheStatusSeenAtTheClickLeavesTheButtons()
        {
            using (new ProgramFolder())
            {
                FrmAceWatcher main = StartMain();
                Get<ToolStripMenuItem>(main, "menuWiFi").PerformClick();
                FrmWiFi wifi = Get<FrmWiFi>(main, "wifi");
                Button connect = Get<Button>(wifi, "butConnect");
                Image background = wifi.BackgroundImage, dock = Get<PictureBox>(wifi, "btnDock").BackgroundImage;
                Font font = Get<Label>(wifi, "labelAPStatus").Font;
                // Right after the click, a refresh still carrying the status seen at the click
                // leaves connect disabled.
                connect.PerformClick();
                wifi.fillwifidata("AceNet", "Not Connected", Get<string>(wifi, "strImagePath"), "Default");
                Assert.False(connect.Enabled);
                // The refresh before's images are released; its fonts are used again.
                Assert.Throws<ArgumentException>(() => background.Width);
                Assert.Throws<ArgumentException>(() => dock.Width);
                Assert.Same(font, Get<Label>(wifi, "labelAPStatus").Font);

                // Once another status came, a return to the one seen at the click switches again.
                wifi.fillwifidata("AceNet", "Connected", Get<string>(wifi, "strImagePath"), "Default");
                wifi.fillwifidata("AceNet", "Not Connected", Get<string>(wifi, "strImagePath"), "Default");
                Assert.True(connect.Visible && connect.Enabled);
                Assert.False(Get<Button>(wifi, "btnDisconnect").Visible);

                // An SSID of None disables connect without showing disconnect.
                wifi.fillwifidata("None", "Not Connected", Get<string>(wifi, "strImagePath"), "Default");
                Assert.False(connect.Enabled);
                Assert.False(Get<Button>(wifi, "btnDisconnect").Visible);
            }
        }
    }
}
