/*
 * Drives the add-on through scripted client sessions from AddOnRun and checks both the typed
 * transcript and the company database through Scalar queries. Most tests start from
 * AddOnRun.Ready(), while the code-list test starts from Fresh() and first generates the
 * structure. The licence-request test pairs the session with a one-message SMTP listener on
 * loopback. That listener runs on its own thread and appends to a StringBuilder the test reads
 * after joining the thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

namespace CALLAZA.AUTOMOBILY.Tests
{
	public class SetupTests
	{
		/// <summary>
		/// Resolved under the CodeList folder of AddOnRun.ExeDir; the import test types this path
		/// into CALLAZA_EC.
		/// </summary>
		private static readonly string CodeListFile = Path.Combine(AddOnRun.ExeDir, "CodeList", "CALLAZA_CodeList.xml");

		[Fact]
		public void CodeListImportFillsTheTablesShowsTheMissingProcedureAndOpensTheCheckedMenus()
		{
			AddOnRun run = AddOnRun.Fresh();
			// This is the same answer-and-wait sequence that generates the database structure in
			// StartTests, so the import has tables to fill.
			run.Type("answer 1", "menu CALLAZA_AU_Info", "click 1", "wait 20000");
			// Only the text printed by this Type call is kept, so the generation output above
			// cannot satisfy the asserts below.
			string output = run.Type("menu CALLAZA_AU_Nastavenia", "menu CALLAZA_AU_ImportCL", "set CALLAZA_EC " + CodeListFile, "click 3", "wait 10000", "show");
			Assert.Contains("the code lists are not imported", output);
			Assert.Contains("CALLAZA_AXDV  ..... 3", output);
			Assert.Contains("CALLAZA_ECPZ edit disabled = \"24\"", output);
			Assert.Contains("Could not find stored procedure 'sp_CALLAZA_AU_DefaultSetup'", output);
			string wrongFile = Path.Combine(AddOnRun.ExeDir, "CodeList", "CALLAZA_ComboUdf.xml");
			// The combo-UDF file is fed to the same import. "forms" lists the open forms, which is
			// where the CALLAZA_FDNAS_2 entry checked below comes from.
			output = run.Type("menu CALLAZA_AU_Nastavenia", "forms", "menu CALLAZA_AU_ImportCL", "set CALLAZA_EC " + wrongFile, "click 3", "wait 5000", "show");
			Assert.DoesNotContain("not imported", output);
			Assert.Contains("CALLAZA_FDNAS_2 type=CALLAZA_FDNAS", output);
			// a file that does not match the code-list schema is refused before the delivered rows are deleted
			Assert.Contains("[status:Error] " + wrongFile + " : ", output);
			Assert.Contains("CALLAZA_LPSS static \"The import of the code lists failed.\"", output);
			// Three rows still in the table show that the refused second import left the rows of
			// the first import in place.
			Assert.Equal(3L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_AXDV]"));
			// The code-list version stays at the value written by the first import.
			Assert.Equal("1.00.00", run.Scalar("SELECT U_CALLAZA_VRCL FROM [@CALLAZA_VER]"));
		}

		[Fact]
		public void SettingsAreSavedShownAgainAndOpenTheClientSettingsAndFolderDialog()
		{
			AddOnRun run = AddOnRun.Ready();
			// Click 1 saves and click 2 closes, so the reopened form must show the value read back
			// from the table. CALLAZA_BSAP opens the client's General Settings (form type 138).
			// CALLAZA_BOUT opens a folder dialog, which "windows" lists and "close-window"
			// dismisses.
			string output = run.Type("menu CALLAZA_AU_Nastavenia", "set CALLAZA_ESUPE help@example.test", "click 1", "click 2",
				"menu CALLAZA_AU_Nastavenia", "show", "click CALLAZA_BSAP", "forms", "click 2", "click CALLAZA_BOUT", "wait 1500", "windows", "close-window", "wait 500");
			Assert.Equal("help@example.test", run.Scalar("SELECT U_CALLAZA_SUPE FROM [@CALLAZA_ANAS]"));
			Assert.Contains("CALLAZA_ESUPE edit = \"help@example.test\"", output);
			Assert.Contains("type=138 count=1 \"General Settings\"", output);
			// Searching only after the CALLAZA_BOUT command makes sure the window line was
			// produced by that button and not by earlier steps.
			Assert.Contains("[window] 0: ", output.Substring(output.IndexOf("> click CALLAZA_BOUT")));
		}

		[Fact]
		public void SettingsRefuseMissingMandatoryItemsAndTooLongItemCodes()
		{
			AddOnRun run = AddOnRun.Ready();
			// Emptying the settings table leaves no saved values, so the first save must report
			// every missing mandatory field.
			run.Scalar("DELETE FROM [@CALLAZA_ANAS]");
			string output = run.Type("menu CALLAZA_AU_Nastavenia", "set CALLAZA_ESK1 ABCDEFGH", "click 1",
				"set CALLAZA_CKSPV 1", "set CALLAZA_CKSL Y", "set CALLAZA_EDOD 20260101", "set CALLAZA_EDDO 20261231", "set CALLAZA_ESK2 XYZ", "click 1",
				"set CALLAZA_ESK2 XY", "click 1");
			// Carriage returns are stripped so the four consecutive message-box lines match
			// regardless of the line-ending style.
			Assert.Contains("[msgbox] Trip km entered as:\n[msgbox] Fuel tank rule:\n[msgbox] Posting period from:\n[msgbox] Posting period to:", output.Replace("\r", ""));
			Assert.Contains("may have at most 20 characters", output);
			// Only the final value XY is stored. Together with the single row counted next, this
			// shows that the refused saves wrote nothing and the accepted save inserted exactly
			// one record.
			Assert.Equal("XY", run.Scalar("SELECT U_CALLAZA_SK2 FROM [@CALLAZA_ANAS]"));
			Assert.Equal(1L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_ANAS]"));
		}

		[Fact]
		public void GeneralSettingsAreSavedAndThePasswordButtonsEndAtTheMissingProcedure()
		{
			AddOnRun run = AddOnRun.Ready();
			// The password steps run in this order: a wrong current password, then a new password
			// whose confirmation differs (a vs b), then a matching pair that reaches the
			// stored-procedure call.
			string output = run.Type("menu CALLAZA_AU_NastaveniaX", "set CALLAZA_ERPTN rptuser", "click 1", "click 2", "menu CALLAZA_AU_NastaveniaX", "show",
				"key CALLAZA_ERPT0 x", "click CALLAZA_BRPTP1", "key CALLAZA_ERPT1 a", "key CALLAZA_ERPT2 b", "click CALLAZA_BRPTP1",
				"key CALLAZA_ERPT1 a", "key CALLAZA_ERPT2 a", "click CALLAZA_BRPTP", "click CALLAZA_HRPTIS", "show");
			Assert.Equal("rptuser", run.Scalar("SELECT U_CALLAZA_RPTN FROM [@CALLAZA_NAS]"));
			Assert.Contains("CALLAZA_ERPTN edit = \"rptuser\"", output);
			Assert.Contains("The current password is wrong.", output);
			Assert.Contains("The new password and its confirmation differ.", output);
			Assert.Contains("[msgbox] sp_CALLAZA_AU_VerifyDbUser: Could not find stored procedure", output);
			// After the verification attempt the user-name field is shown disabled.
			Assert.Contains("CALLAZA_ERPTN edit disabled = \"rptuser\"", output);
			// IFNULL makes a NULL column compare equal to the empty string, so the assert holds
			// whether the password was never written or written empty.
			Assert.Equal("", run.Scalar("SELECT IFNULL(U_CALLAZA_RPTP, '') FROM [@CALLAZA_NAS]"));
		}

		[Fact]
		public void LicenceFileIsHashedAndRefusedAndAMissingFileIsRefused()
		{
			// the general settings were never saved: registering creates their record
			AddOnRun run = AddOnRun.Ready();
			string dfl = Path.Combine(run.DataDir, "lic.DFL");
			// Validity runs from 20260101 to 20301231 with code AU and the number 35123456. These
			// four values are what the hash below is computed over.
			File.WriteAllText(dfl, "<dfl><licence version=\"1\" from=\"20260101\" to=\"20301231\" acod=\"AU\" ico=\"35123456\"/></dfl>");
			Assert.Equal(0L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_NAS]"));
			// The first attempt points at a path with an extra ".x" that does not exist. The
			// second attempt uses the real file.
			string output = run.Type("menu CALLAZA_AU_Licencia", "show", "set CALLAZA_ELF " + dfl + ".x", "click 1", "set CALLAZA_ELF " + dfl, "click 1");
			Assert.Contains("CALLAZA_EVAD edit disabled = \"1.00.00\"", output);
			Assert.Contains("CALLAZA_EPAR edit disabled = \"CALLAZA\"", output);
			Assert.Contains("The licence file does not exist.", output);
			Assert.Contains("The licence is not registered. The add-on stays in demo mode.", output);
			// The expected U_CALLAZA_LICF is recomputed here as Base64 of an HMAC-SHA256 keyed
			// with the fixed ASCII key. The message is from, to, code and number concatenated:
			// "20260101" + "20301231" + "AU" + "35123456".
			using (HMACSHA256 hmac = new HMACSHA256(Encoding.ASCII.GetBytes("ACALLAZA AUTOMOBILYU")))
				Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes("2026010120301231AU35123456"))), run.Scalar("SELECT U_CALLAZA_LICF FROM [@CALLAZA_NAS]"));
			// U_CALLAZA_LIC stays empty, matching the "not registered" message, even though the
			// hash was stored.
			Assert.Equal("", run.Scalar("SELECT IFNULL(U_CALLAZA_LIC, '') FROM [@CALLAZA_NAS]"));
			Assert.Empty(Directory.GetFiles(AddOnRun.ExeDir, "*.lic"));
		}

		[Fact]
		public void LicenceRequestIsWrittenAndMailedToTheSmtpServerWhichMayRefuseIt()
		{
			StringBuilder mail = new StringBuilder();
			AddOnRun run = AddOnRun.Ready();
			string output = RequestMailedTo(run, mail, false);
			Assert.Contains("item CALLAZA_BOBJ is disabled", output);
			Assert.Contains("item CALLAZA_HYES is disabled", output);
			Assert.Contains("The licence request was sent to", output);
			// Takes the first .dflr file written into the req folder that RequestMailedTo created.
			string request = File.ReadAllText(Directory.GetFiles(Path.Combine(run.DataDir, "req"), "*.dflr")[0]);
			Assert.Contains("<PartnerN>Partner</PartnerN>", request);
			Assert.Contains("<LStop>20301231</LStop>", request);
			// The recipient typed into CALLAZA_EEMP appears in the SMTP transcript that Serve
			// captured.
			Assert.Contains("RCPT TO:<support@example.test>", mail.ToString());
			Assert.Contains("filename=\"CALLAZA AUTOMOBILY_", mail.ToString());

			// the server refuses the recipient: the sender's error text is shown, then how to send the file yourself
			output = RequestMailedTo(AddOnRun.Ready(), new StringBuilder(), true);
			Assert.Contains("[msgbox] failed recipients", output);
			Assert.Contains("Send the licence request file to", output);
			Assert.DoesNotContain("The licence request was sent to", output);
		}

		/// <summary>Fills the licence request, ticks own SMTP pointed at a listener on loopback and sends it.</summary>
		private static string RequestMailedTo(AddOnRun run, StringBuilder mail, bool refuse)
		{
			// The folder is typed with a trailing "/".
			string folder = Path.Combine(run.DataDir, "req") + "/";
			Directory.CreateDirectory(folder);
			// Port 0 lets the operating system choose a free port. The chosen port is read back
			// from LocalEndpoint when CALLAZA_ESMPO is filled.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// AcceptTcpClient blocks, so the listener runs on its own thread while the session is
			// typed on this one.
			Thread server = new Thread(() => Serve(listener, mail, refuse));
			server.Start();
			string output = run.Type("menu CALLAZA_AU_Licencia", "click CALLAZA_BLR", "click CALLAZA_BMOD", "set CALLAZA_EPARN Partner", "set CALLAZA_EOD 20260101",
				"set CALLAZA_EDO 20301231", "set CALLAZA_EEMP support@example.test", "set CALLAZA_EODIR " + folder, "click CALLAZA_BOBJ", "click CALLAZA_HYES",
				"click CALLAZA_HSMYN", "set CALLAZA_ESMHO 127.0.0.1", "set CALLAZA_ESMPO " + ((IPEndPoint)listener.LocalEndpoint).Port, "click CALLAZA_HSMDC",
				"set CALLAZA_ESMUS user", "key CALLAZA_ESMPA p", "click CALLAZA_BDFLR", "wait 5000");
			// The join is bounded at ten seconds so a session that never connects cannot hang the
			// test. Stopping the listener afterwards makes a still-pending accept throw, and Serve
			// swallows that exception.
			server.Join(10000);
			listener.Stop();
			return output;
		}

		[Fact]
		public void LicenceRequestRefusesMissingAndWrongInput()
		{
			AddOnRun run = AddOnRun.Ready();
			// Each "click CALLAZA_BDFLR" is made with one more gap closed: first an empty form,
			// then reversed dates (20300101 to 20290101), then own SMTP without a host, then a
			// host without user and password.
			string output = run.Type("menu CALLAZA_AU_Licencia", "click CALLAZA_BLR", "set CALLAZA_EODIR " + run.DataDir + "/", "click CALLAZA_BDFLR", "wait 1000",
				"set CALLAZA_EPARN Partner", "set CALLAZA_EEMP support@example.test", "set CALLAZA_EOD 20300101", "set CALLAZA_EDO 20290101", "click CALLAZA_BDFLR", "wait 1000",
				"set CALLAZA_EDO 20301231", "click CALLAZA_HSMYN", "click CALLAZA_BDFLR", "wait 1000",
				"set CALLAZA_ESMHO 127.0.0.1", "click CALLAZA_HSMDC", "click CALLAZA_BDFLR", "wait 1000");
			Assert.Contains("Fill in the licence dates, partner, phones, sender and both e-mails.", output);
			Assert.Contains("The licence dates are wrong", output);
			Assert.Contains("Enter the SMTP host.", output);
			Assert.Contains("Enter the SMTP user and password.", output);
			// No request file exists because every attempt was refused.
			Assert.Empty(Directory.GetFiles(run.DataDir, "*.dflr"));
		}

		[Fact]
		public void CompanyChangeLanguageChangeAndShutdown()
		{
			AddOnRun run = AddOnRun.Ready();
			// The language is switched first, then the company is switched twice, with the
			// settings menu opened after each switch.
			string output = run.Type("language 27", "company SBODEMOCZ", "menu CALLAZA_AU_Nastavenia", "company SBODEMOSK", "menu CALLAZA_AU_Nastavenia", "forms");
			// Slovak has no message file: the add-on rebuilds its menu and reads the English texts again
			string language = output.Substring(output.IndexOf("> language 27"));
			// The check is limited to the text between the language command and the first company
			// command.
			Assert.Contains("the menu is not built", language.Substring(0, language.IndexOf("> company")));
			Assert.Contains("the code lists of this company are missing", output.Substring(output.IndexOf("> company SBODEMOCZ")));
			Assert.Contains("CALLAZA_FDNAS_2 type=CALLAZA_FDNAS", output);
			// the add-on's own exit ended the program: the client did not have to end it
			Assert.Contains("[client] ended", output);
			Assert.DoesNotContain("the client ends it", output);
			// Exit code 0 together with "[client] ended" shows the add-on ended on its own exit
			// path.
			Assert.Equal(0, run.ExitCode);
			Assert.DoesNotContain("Unhandled", output);
		}

		/// <summary>A minimal SMTP server for one message: answers every command and keeps what it received.</summary>
		private static void Serve(TcpListener listener, StringBuilder mail, bool refuse)
		{
			try
			{
				// Only one client is accepted, which matches the single message each test sends.
				using (TcpClient client = listener.AcceptTcpClient())
				using (NetworkStream stream = client.GetStream())
				using (StreamReader reader = new StreamReader(stream))
				using (StreamWriter writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" })
				{
					// The server sends the 220 greeting first because the client waits for it
					// before sending any command.
					writer.WriteLine("220 test");
					bool data = false;
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						// Every received line is kept, including the message body, under a lock on
						// the shared builder.
						lock (mail) mail.AppendLine(line);
						// In data mode only a lone "." ends the message and gets a 250 reply.
						// Every other line is body text and gets no reply.
						if (data) { if (line == ".") { data = false; writer.WriteLine("250 ok"); } continue; }
						// Commands are matched case-insensitively. QUIT ends the loop. With refuse
						// set, every RCPT gets a 550 reply; any other command gets 250.
						if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase)) { data = true; writer.WriteLine("354 go"); }
						else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase)) { writer.WriteLine("221 bye"); break; }
						else if (refuse && line.StartsWith("RCPT", StringComparison.OrdinalIgnoreCase)) writer.WriteLine("550 mailbox refused");
						else writer.WriteLine("250 ok");
					}
				}
			}
			catch (Exception) { }
		}
	}
}
