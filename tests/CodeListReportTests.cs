/*
 * Runs the add-on on copies of the company prepared by AddOnRun.Ready() and types commands into
 * the client for the code-list forms, the allowance and driver lists, the report forms and the
 * logbook. Each test checks both the printed output and rows read back with Scalar. Every test
 * gets its own copy of the company, so the rows one test writes are not seen by another.
 */
using System;
using Xunit;

namespace CALLAZA.AUTOMOBILY.Tests
{
	/// <summary>Jobs 19 (code lists), 20 (quick-add from the logbook) and 21 (reports).</summary>
	public class CodeListReportTests
	{
		[Fact]
		public void CodeListAddsEditsAndDeletesUnderItsRules()
		{
			AddOnRun run = AddOnRun.Ready();
			// The commands try an add with nothing typed, add bus, then try pc, a code that
			// already exists. They rename the entry on row 4 through a double-click, delete rows 1
			// and 2 of the list after confirming each, and finally add trk again.
			string output = run.Type("menu CALLAZA_AU_UserCLDruhVozidla", "show",
				"click 6", "click 1",
				"set CALLAZA_EKOD1 bus", "set CALLAZA_ENAZ1 Bus", "set CALLAZA_CKAT1 N", "click 1",
				"click 6", "set CALLAZA_EKOD1 pc", "set CALLAZA_CKAT1 O", "click 1", "click 2",
				"dblclick CALLAZA_MXDV Col0 4", "set CALLAZA_ENAZ1 Minibus", "click 1",
				"click CALLAZA_MXDV Col0 1", "answer 1", "click 5",
				"click CALLAZA_MXDV Col0 2", "answer 1", "click 5", "show",
				"click 6", "set CALLAZA_EKOD1 trk", "set CALLAZA_CKAT1 N", "click 1");
			// The first show lists the delivered VAN entry with its name Van.
			Assert.Contains("Col2=\"VAN\" Col3=\"Van\"", output);
			// An add with no field filled names both missing fields, Code and Category, on
			// separate message lines; carriage returns are dropped so the check holds with either
			// line ending.
			Assert.Contains("[msgbox] Code\n[msgbox] Category", output.Replace("\r", ""));
			// pc clashes with an entry that is already in the list.
			Assert.Contains("An entry with this code already exists.", output);
			// The name typed after the double-click on row 4 is read back under code VAN.
			Assert.Equal("Minibus", run.Scalar("SELECT U_CALLAZA_NAZ FROM [@CALLAZA_AXDV] WHERE U_CALLAZA_KOD = 'VAN'"));
			// The user's row is deleted, the delivered one only flagged and listed no more; adding its code again revives it.
			Assert.Equal(0L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_AXDV] WHERE U_CALLAZA_KOD IN ('BUS', 'bus')"));
			// Everything from the last show on covers the listing taken after both deletes and the
			// adding of trk; no quoted TRK may appear in it.
			string afterDelete = output.Substring(output.LastIndexOf("[show]"));
			Assert.DoesNotContain("\"TRK\"", afterDelete);
			// The revived row keeps its delivered flag and is not duplicated: one TRK row exists.
			Assert.Equal("CALLAZA", run.Scalar("SELECT U_CALLAZA_CALLAZA FROM [@CALLAZA_AXDV] WHERE U_CALLAZA_KOD = 'TRK'"));
			Assert.Equal(1L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_AXDV] WHERE U_CALLAZA_KOD = 'TRK'"));
		}

		[Fact]
		public void AllowanceDefaultsDateKeysAndDriverEmployee()
		{
			AddOnRun run = AddOnRun.Ready();
			// Choosing SK shows the currency EUR and 18 in ESO39. A CZ entry is then saved with 40
			// and 10 typed, and a second CZ entry with the same start date is refused as a
			// duplicate.
			string output = run.Type("menu CALLAZA_AU_UserCLNahrVod", "click 6",
				"set CALLAZA_CSTA9 SK", "show",
				"set CALLAZA_CSTA9 CZ", "set CALLAZA_ESZS9 40", "set CALLAZA_EVPS9 10", "set CALLAZA_EDOD9 01.01.2025", "click 1",
				"click 6", "set CALLAZA_CSTA9 CZ", "set CALLAZA_CSME9 EUR", "set CALLAZA_EDOD9 01.01.2025", "click 1", "click 2",
				"menu CALLAZA_AU_UserCLVodici", "click 6", "click CALLAZA_BEMP4", "set 33 1", "click 1", "click 2",
				"set CALLAZA_EKOD4 drv3", "click 1");
			Assert.Contains("CALLAZA_CSME9 combo_box = \"EUR\"", output);
			Assert.Contains("CALLAZA_ESO39 edit = \"18\"", output);
			// The CZ figures 12, 20 and 2 are the ones the add-on stored for the entry where 40
			// and 10 were typed.
			Assert.Equal(12.0, Convert.ToDouble(run.Scalar("SELECT U_CALLAZA_SO3 FROM [@CALLAZA_AXNA] WHERE U_CALLAZA_STA = 'CZ'")));
			Assert.Equal(20.0, Convert.ToDouble(run.Scalar("SELECT U_CALLAZA_SS2 FROM [@CALLAZA_AXNA] WHERE U_CALLAZA_STA = 'CZ'")));
			Assert.Equal(2.0, Convert.ToDouble(run.Scalar("SELECT U_CALLAZA_VS2 FROM [@CALLAZA_AXNA] WHERE U_CALLAZA_STA = 'CZ'")));
			Assert.Contains("An entry with this code already exists.", output);
			// The date typed as 01.01.2025 is stored as 20250101, and the refused duplicate leaves
			// only one row with it.
			Assert.Equal(1L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_AXNA] WHERE U_CALLAZA_STA = 'CZ' AND U_CALLAZA_DOD = '20250101'"));
			// The driver saved under the upper-cased code DRV3 carries employee 1 and that
			// employee's surname, Kovac.
			Assert.Equal("Kovac", run.Scalar("SELECT U_CALLAZA_PRZ FROM [@CALLAZA_AXVOD] WHERE U_CALLAZA_KOD = 'DRV3'"));
			Assert.Equal(1L, Convert.ToInt64(run.Scalar("SELECT U_CALLAZA_EMP FROM [@CALLAZA_AXVOD] WHERE U_CALLAZA_KOD = 'DRV3'")));
		}

		[Fact]
		public void ReportsCheckDatesAndLoginAndOpenTheViewer()
		{
			AddOnRun run = AddOnRun.Ready();
			// The first report form shows today's date and is printed while the report login is
			// still empty. Then the login sa is saved. The consumption report is tried with an
			// empty date and with a reversed range, and the pay basis report is run for November
			// 2026 with mode N and then closed.
			string output = run.Type("menu CALLAZA_AU_TlDenDispN", "show", "click 3", "click 2",
				"menu CALLAZA_AU_NastaveniaX", "set CALLAZA_ERPTN sa", "click 1",
				"menu CALLAZA_AU_TlVyhSpotrN", "set CALLAZA_EDOD2 ", "click 3",
				"set CALLAZA_EDOD2 10.12.2026", "set CALLAZA_EDDO2 01.12.2026", "click 3", "click 2",
				"menu CALLAZA_AU_TlOdmenVodN", "set CALLAZA_EDOD4 01.11.2026", "set CALLAZA_EDDO4 30.11.2026", "set CALLAZA_HVYP4 N", "click 3",
				"wait 2000", "click 2", "forms", "windows", "close-window", "wait 500", "windows");
			// Dates are printed in yyyyMMdd form, so today's date is built in that pattern.
			Assert.Contains("CALLAZA_EDOD3 edit = \"" + DateTime.Today.ToString("yyyyMMdd") + "\"", output);
			Assert.Contains("The database login for reports is not set", output);
			Assert.Contains("[msgbox] Date from", output);
			Assert.Contains("The date range is wrong", output);
			// With a valid range the report opens in a window named PodklMzdyN and gets its dates
			// as yyyy-MM-dd.
			Assert.Contains("[window] 0: \"PodklMzdyN\"", output);
			Assert.Contains("Parameter @p_DOD = 2026-11-01", output);
			Assert.Contains("Parameter @p_DDO = 2026-11-30", output);
			Assert.Contains("Parameter @p_Mode = N", output);
			Assert.Contains("[window] closing \"PodklMzdyN\"", output);
			// Cutting the output at the final quit leaves the last windows listing at its end,
			// which must show no window after close-window.
			Assert.EndsWith("[window] none", output.Substring(0, output.LastIndexOf("> quit")).TrimEnd());
			// The form is not closed while its report window is open.
			Assert.Contains("\"Driver pay basis\"", output.Substring(output.LastIndexOf("> forms")));
		}

		[Fact]
		public void LogbookPrintsAndQuickAddsATripPurpose()
		{
			AddOnRun run = AddOnRun.Ready();
			// The vehicle row is written straight into its table with internal number 1
			// (U_CALLAZA_ZUV), the value the logbook report later receives as IDVozidlo.
			run.Scalar("INSERT INTO [@CALLAZA_AZUV] (Code, Name, U_CALLAZA_ZUV, U_CALLAZA_ECV, U_CALLAZA_TZN, U_CALLAZA_KNS, U_CALLAZA_KS, U_CALLAZA_XDV, U_CALLAZA_XPAL, U_CALLAZA_XVOD, U_CALLAZA_SK, U_CALLAZA_UM, U_CALLAZA_UD, U_CALLAZA_UMN, U_CALLAZA_ON, U_CALLAZA_PHM, U_CALLAZA_PHI, U_CALLAZA_PHK) "
				+ "VALUES ('00000001', '00000001', 1, 'BA123AA', 'Skoda', 'O', 'N', 'PC', 'PET', 'DRV1', 'PHM-BA95', '501100', '112000', '501200', 50, 6.5, 5.5, 7.5)");
			// The commands save the report login, open the vehicle card and its logbook, print it
			// and close the report window. Then the purpose meet is quick-added from the logbook.
			string output = run.Type("menu CALLAZA_AU_NastaveniaX", "set CALLAZA_ERPTN sa", "click 1",
				"menu CALLAZA_AU_UdajeVozidla", "menu 1290", "click CALLAZA_BKJ",
				"click CALLAZA_BTLC", "wait 2000", "windows", "close-window", "wait 500",
				"click CALLAZA_BUJ", "set CALLAZA_EKOD6 meet", "set CALLAZA_ENAZ6 Meeting", "click 1", "show");
			Assert.Contains("Report: KnihaJazd", output);
			Assert.Contains("Parameter IDVozidlo = 1", output);
			// The quick-added code is upper-cased and put into the logbook's purpose combo box
			// with its name, and that change moves the logbook to update mode.
			Assert.Contains("CALLAZA_CUJ combo_box = \"MEET\" (Meeting)", output);
			Assert.Contains("\"Trip logbook\" mode=fm_UPDATE_MODE", output);
			Assert.Equal("Meeting", run.Scalar("SELECT U_CALLAZA_NAZ FROM [@CALLAZA_AXUJ] WHERE U_CALLAZA_KOD = 'MEET'"));
		}
	}
}
