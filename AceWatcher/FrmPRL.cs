/*
 * Runs a PRL update on a modem over a UDP link, with the progress and the result shown in this
 * dialog. The constructor fills the fields from an XML spec and from the status of the last
 * update. When the MSL box is enabled, the Update button stays off until a valid MSL is typed. The
 * Update handler can write the MSL first. It then either sends a dial command or uploads the PRL
 * file, polls status id 646 during a countdown, and checks ids 642 and 646 at the end. Work runs
 * on the UI thread, and Application.DoEvents keeps the window responsive. The methods share
 * accessor, status_code and cancel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using AlvaLio;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace AceWatcher
{
	public partial class FrmPRL : Form
	{
		private ModemUtility util = null;
		/// <summary>
		/// Connection to the modem; it is set to null after every Update run, and ConnectModem
		/// creates it again on demand.
		/// </summary>
		private ModemAccessor accessor = null;
		/// <summary>
		/// Made by joining prl_path and the text of the spec's /body/prl node; no separator is
		/// added between them.
		/// </summary>
		private string prl_file;
		/// <summary>
		/// Set by buttonCancel_Click and checked on each pass of the wait loop in
		/// buttonUpdate_Click.
		/// </summary>
		private bool cancel = false;
		/// <summary>
		/// Must be assigned before Update is clicked; index 1 is used as the modem address and
		/// index 3 as its password.
		/// </summary>
		public string[] modemSpec;
		public string username = "user";
		public string newPassword = "";
		/// <summary>
		/// The last value read from status id 646; getStatusCode writes it and buttonUpdate_Click
		/// reads it.
		/// </summary>
		private int status_code = 0;

		public FrmPRL(string prl_path, XmlDocument spec, string LastPRLStatus)
		{
			util = new AlvaLio.ModemUtility();

			InitializeComponent();
			try
			{
				// Known codes are checked before the range tests; for example, 135 shows "CnS
				// error 5", and 50 falls through to the timed-out text.
				int lastStatusCode = int.Parse(LastPRLStatus);
				if (lastStatusCode == 2) textBoxPRLStatus.Text = "Success";
				else if (lastStatusCode == 128) textBoxPRLStatus.Text = "Unknown error occurred, likely interrupted by system reset";
				else if (lastStatusCode == 129) textBoxPRLStatus.Text = "Max retries hit while programming a PRL value";
				else if (lastStatusCode == 130) textBoxPRLStatus.Text = "Invalid MSL";
				else if (lastStatusCode == 160) textBoxPRLStatus.Text = "Error preparing flash sector to upload PRL into";
				else if (lastStatusCode == 161) textBoxPRLStatus.Text = "Error write PRL while being uploaded";
				else if (lastStatusCode == 162) textBoxPRLStatus.Text = "Error reading PRL stored in flash (once uploaded)";
				else if (lastStatusCode == 163) textBoxPRLStatus.Text = "PRL update process failed";
				else if (lastStatusCode == 164) textBoxPRLStatus.Text = "Uploaded PRL has invalid CRC";
				else if (lastStatusCode == 165) textBoxPRLStatus.Text = "Uploaded PRL has invalid version";
				else if (lastStatusCode > 130) textBoxPRLStatus.Text = "CnS error " + (lastStatusCode - 130).ToString();
				else textBoxPRLStatus.Text = "Timed out waiting for ALEOS to finish";

				// If any node is missing, InnerText on the null result throws; the empty catch
				// below swallows it, and the remaining fields stay blank.
				prl_file = prl_path + spec.SelectSingleNode("/body/prl").InnerText;
				textBoxCarrier.Text = spec.SelectSingleNode("/body/carrier").InnerText;
				textBoxCurPRL.Text = spec.SelectSingleNode("/body/curVersion").InnerText;
				textBoxNewPRL.Text = spec.SelectSingleNode("/body/newVersion").InnerText;
				// The presence of a needMSL node, whatever its content, turns on MSL entry.
				textBoxMSL.Enabled = (spec.SelectSingleNode("/body/needMSL") != null);
				if (textBoxMSL.Enabled) buttonUpdate.Enabled = false;
				// Calling the handler directly sets the first status text and the Update button's
				// state.
				textBoxMSL_TextChanged(null, null);

				labelStatus.BringToFront();
			}
			catch {}
		}

		private void FrmPRL_Load(object sender, EventArgs e)
		{}

		private void buttonUpdate_Click(object sender, EventArgs e)
		{
			// 260 steps: the wait loop of about 180 seconds plus room for the sleeps that come
			// before and after it.
			pbrPRLUpdate.Maximum = 180 + 60 + 20;
			pbrPRLUpdate.Value = 1;

			bool wasEnabled = textBoxMSL.Enabled;
			textBoxMSL.Enabled = false;
			buttonUpdate.Enabled = false;
			buttonCancel.Enabled = false;
			cancel = false;
			labelStatus.ForeColor = Color.Brown;
			try
			{
				XmlDocument xmlDoc;
				xmlDoc = new XmlDocument();

				// Builds a new connection when there is none, or when the modem address or
				// password has changed since the last run.
				if ((accessor == null) || (accessor.address != modemSpec[1]) || (accessor.password != modemSpec[3]))
				{
					if (accessor != null) accessor.Shutdown();
					accessor = new AlvaLio.ModemAccessorClass();
					accessor.InitUDP("Direct UDP", modemSpec[1], "user", modemSpec[3]);
				}
				if (accessor != null) accessor.InitUDP("Direct UDP", modemSpec[1], "user", modemSpec[3]);

				if (textBoxMSL.Text.Length > 0)
				{
					try
					{
						labelStatus.Text = "Writing MSL...";
						Application.DoEvents();
						// The MSL is encrypted with the modem password and written to config id
						// 1539; any failure is rethrown with a firmware hint.
						accessor.Post("msci", "<body><write><cfg id=\"1539\" enc=\"aesmd5\">" + util.EncryptAESMD5(accessor.password, textBoxMSL.Text) + "</cfg></write></body>");
						putSleep(1);
					}
					catch
					{
						throw new System.Exception("Cannot access modem via MSCI, ensure the latest ALEOS firmware is installed");
					}
				}
				// The file name is empty when prl_file ends in a separator (for example, an empty
				// <prl> node), so the modem is told to dial for its PRL instead of receiving an
				// upload.
				if (Path.GetFileName(prl_file) == String.Empty)
				{
					try
					{
						labelStatus.Text = "Sending PRL dial command...";
						Application.DoEvents();
						accessor.Post("msci", "<body><write><cfg id=\"1540\">1</cfg></write></body>");
						putSleep(1);
					}
					catch
					{
						throw new System.Exception("Failed to send PRL dial command, ensure you can still access the modem");
					}
				}
				else
				{
					byte[] b;
					try
					{
						labelStatus.Text = "Loading PRL file...";
						Application.DoEvents();
						BinaryReader br = new BinaryReader(new FileStream(prl_file, FileMode.Open, FileAccess.Read));
						// Reads at most 10,485,760 bytes; anything past that is not sent.
						b = br.ReadBytes(10 * 1024 * 1024);
						br.Close();
					}
					catch
					{
						throw new System.Exception("Cannot load PRL file, prldef.xml may be out-of-date.");
					}
					try
					{
						labelStatus.Text = "Sending PRL update...";
						Application.DoEvents();
						accessor.Put("prlupdate", b);
						putSleep(1);
					}
					catch
					{
						throw new System.Exception("Failed to upload PRL, ensure the latest ALEOS firmware is installed");
					}
				}

				// The loop counts j down from 180 to 0. At j = 120, 90, 60 and 30 it reconnects
				// and reads the status again. Codes 4 and 1 keep it waiting, and any other code
				// ends it early.
				ArrayList times = new ArrayList(4);
				times.Add(120); times.Add(90); times.Add(60); times.Add(30);
				status_code = 0;
				int j;
				for (j = 180; j >= 0; j--)
				{
					if (cancel) break;
					labelStatus.Text = "Waiting for ALEOS...";
					Application.DoEvents();
					if (pbrPRLUpdate.Value < pbrPRLUpdate.Maximum) pbrPRLUpdate.Value++;
					putSleep(1);
					if (times.Contains(j))
					{
						DisconnectModem();
						getStatusCode(xmlDoc);
						if ((status_code != 4) && (status_code != 1)) break;
					}
				}
				// Moves the bar to a fixed point, whether the loop ran out or stopped early.
				pbrPRLUpdate.Value = 180;
				putSleep(5);

				labelStatus.Text = "Checking update result...";
				Application.DoEvents();
				// On code 2, it makes up to five reads, 10 seconds apart. It stops once id 642
				// reports a non-zero version that differs from the one shown, or once the status
				// stops being 2.
				if (status_code == 2)
				{
					putSleep(10);
					DisconnectModem();
					putSleep(10);
					Application.DoEvents();
					for (int i = 0; i <= 4; i++)
					{
						Application.DoEvents();
						getStatusCode(xmlDoc);
						if (status_code != 2) break;	// error detected
						else if ((textBoxCurPRL.Text != xmlDoc.SelectSingleNode("//sts[@id='642']").InnerText)
						         && (xmlDoc.SelectSingleNode("//sts[@id='642']").InnerText != "0"))
						{
							textBoxCurPRL.Text = xmlDoc.SelectSingleNode("//sts[@id='642']").InnerText;
							break;
						}
						Application.DoEvents();
						putSleep(10);
						Application.DoEvents();
					}
				}
				Application.DoEvents();
				// The final read decides the outcome; if a field is missing, the parse below
				// throws.
				xmlDoc.LoadXml(accessor.Post("msci", "<body><read><data id=\"642\"/><data id=\"646\"/></read></body>"));
				try
				{
					status_code = Convert.ToInt32(xmlDoc.SelectSingleNode("//sts[@id='646']").InnerText);
					textBoxCurPRL.Text = xmlDoc.SelectSingleNode("//sts[@id='642']").InnerText;
				}
				catch { throw new System.Exception("Required values unsupported, ensure the latest ALEOS firmware is installed"); }
				// Codes 2 and 5 count as success. Unless the expected version is "ONLINE", the
				// version the modem reports must also match it.
				if ((status_code == 2) || (status_code == 5))
				{
					if ((textBoxNewPRL.Text != "ONLINE") && (textBoxCurPRL.Text != textBoxNewPRL.Text)) throw new System.Exception("New PRL didn't stick, ensure the latest ALEOS firmware is installed");
				}
				else
				{
					// Same mapping as in the constructor, except that a cancel is reported before
					// a timeout.
					if (status_code == 128) throw new System.Exception("Unknown error occurred, likely interrupted by system reset");
					else if (status_code == 129) throw new System.Exception("Max retries hit while programming a PRL value");
					else if (status_code == 130) throw new System.Exception("Invalid MSL");
					else if (status_code == 160) throw new System.Exception("Error preparing flash sector to upload PRL into");
					else if (status_code == 161) throw new System.Exception("Error write PRL while being uploaded");
					else if (status_code == 162) throw new System.Exception("Error reading PRL stored in flash (once uploaded)");
					else if (status_code == 163) throw new System.Exception("PRL update process failed");
					else if (status_code == 164) throw new System.Exception("Uploaded PRL has invalid CRC");
					else if (status_code == 165) throw new System.Exception("Uploaded PRL has invalid version");
					else if (status_code > 130) throw new System.Exception("CnS error " + (status_code - 130));
					else if (cancel) throw new System.Exception("Update cancelled");
					else throw new System.Exception("Timed out waiting for ALEOS to finish");
				}
				labelStatus.Text = "Update complete";
				labelStatus.ForeColor = Color.Green;
				pbrPRLUpdate.Value = 180 + 60 + 20;
			}
			catch (System.Exception ex)
			{
				// Every failure, including the rethrown step messages, shows up here in red, and
				// the connection is dropped.
				labelStatus.Text = ex.Message;
				labelStatus.ForeColor = Color.Red;
				pbrPRLUpdate.Value = 180 + 60 + 20;
				if (accessor != null)
				{
					accessor.Cancel();
					accessor = null;
				}
			}
			textBoxMSL.Enabled = wasEnabled;
			buttonUpdate.Enabled = true;
			buttonCancel.Enabled = true;
			// The connection is always released, so the next Update starts a fresh one.
			if (accessor != null)
			{
				accessor.Cancel();
				accessor = null;
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if (accessor != null)
			{
				accessor.Cancel();
				accessor = null;
			}
			cancel = true;
			// The dialog is hidden rather than closed, so the same instance can be shown again.
			Hide();
		}

		private void textBoxMSL_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Valid only when the text is exactly 6 characters and parses as a non-negative
				// Int32: "012345" passes, "-12345" fails the sign test, and "12a456" throws and
				// lands in the catch.
				if ((!textBoxMSL.Enabled) || ((textBoxMSL.Text.Length == 6) && (Convert.ToInt32(textBoxMSL.Text) >= 0)))
				{
					labelStatus.Text = "Ready to update";
					labelStatus.ForeColor = Color.Green;
					buttonUpdate.Enabled = true;
					return;
				}
				buttonUpdate.Enabled = false;
			}
			catch { buttonUpdate.Enabled = false; }
			labelStatus.Text = "Need MSL";
			labelStatus.ForeColor = Color.Brown;
		}

		private void ModemAccessor_Progress2(object sender, string msg)
		{
			labelStatus.Text = msg;
		}

		private void ConnectModem()
		{
			// Does nothing if a connection already exists.
			if (accessor != null) return;
			accessor = new AlvaLio.ModemAccessorClass();
			accessor.InitUDP("Direct UDP", modemSpec[1], "user", modemSpec[3]);
		}

		/// <summary>
		/// Expects accessor to be non-null; dropping it makes the next getStatusCode reconnect.
		/// </summary>
		private void DisconnectModem()
		{
			accessor.Cancel();
			accessor.Shutdown();
			accessor = null;
		}

		/// <summary>
		/// Blocks for isecs seconds, one second at a time; before each second it advances the bar
		/// and handles pending UI messages.
		/// </summary>
		private void putSleep(int isecs)
		{
			for (int i = 1; i <= isecs; i++)
			{
				if (pbrPRLUpdate.Value < pbrPRLUpdate.Maximum) pbrPRLUpdate.Value++;
				Application.DoEvents();
				System.Threading.Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// Reconnects if needed. The reply to the first read (ids 0 and 16384) is discarded. On any
		/// error, status_code keeps its previous value, and a message starting with "AFTP" adds a
		/// 5-second wait.
		/// </summary>
		private void getStatusCode(XmlDocument doc)
		{
			this.ConnectModem();
			try
			{
				if (accessor != null)
				{
					accessor.Post("msci", "<body><read><data id=\"0\"/><data id=\"16384\"/></read></body>");
					doc.LoadXml(accessor.Post("msci", "<body><read><data id=\"642\"/><data id=\"646\"/></read></body>"));
					status_code = Convert.ToInt32(doc.SelectSingleNode("//sts[@id='646']").InnerText);
				}
			}
			catch (System.Exception ex)
			{
				if (ex.Message.StartsWith("AFTP")) putSleep(5);
			}
		}
	}
}
