/*
 * Tests the vehicle parts of the add-on by typing command scripts into a run and checking both the
 * printed output and the database rows. Each test builds its own AddOnRun from Ready and passes
 * Type a script assembled by Cmds, in which Add supplies the commands that save a new vehicle.
 * Text checks cover messages, form modes and grid rows. SQL checks read stored columns through
 * Scalar, often joined with '||' so several fields are compared as one string.
 */
using System.Collections.Generic;
using Xunit;
using static CALLAZA.AUTOMOBILY.Tests.AddOnRun;

namespace CALLAZA.AUTOMOBILY.Tests
{
	/// <summary>Jobs 6-11: the vehicle cards, the client's pickers, insurance, repairs and assets.</summary>
	public class VehicleTests
	{
		/// <summary>The commands that add a vehicle in two steps (add menu, then "1") on the open vehicle card.</summary>
		static string[] Add(string plate, string make) { return new[] { "menu 1282", "set CALLAZA_EECV " + plate, "set CALLAZA_ETZN " + make, "click 1" }; }

		/// <summary>
		/// Two vehicles are added, the records are browsed to both ends, the second is edited, and
		/// the first is found in find mode and then deleted.
		/// </summary>
		[Fact]
		public void VehicleOAddEditBrowseFindAndDelete()
		{
			AddOnRun run = AddOnRun.Ready();
			// Searching "zet" lands on the Zetor record, which the last show confirms. The final
			// "answer 1" accepts the delete question.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("BA-123 AB", "Zetor"), Add("KE-999 XY", "Audi"),
				"menu 1290", "menu 1289", "menu 1291", "menu 1288", "set CALLAZA_ETZN Audi A4", "click 1",
				"menu 1281", "set CALLAZA_CFIND 2", "show", "set CALLAZA_EFIND zet", "key CALLAZA_EFIND enter", "click CALLAZA_BFIND",
				"click CALLAZA_FUC", "show", "answer 1", "click 5"));
			// The plate typed as "BA-123 AB" is stored in U_CALLAZA_ECVZ without its dash and
			// space, as BA123AB. On this card, U_CALLAZA_KNS is saved as O.
			Assert.Equal("Zetor|O|Y|BA123AB", run.Scalar("SELECT U_CALLAZA_TZN || '|' || U_CALLAZA_KNS || '|' || U_CALLAZA_KS || '|' || U_CALLAZA_ECVZ FROM [@CALLAZA_AZUV] WHERE U_CALLAZA_ZUV = 1"));
			Assert.Equal("Audi A4", run.Scalar("SELECT U_CALLAZA_TZN FROM [@CALLAZA_AZUV] WHERE U_CALLAZA_ZUV = 2"));
			Assert.Contains("First record reached", output);
			Assert.Contains("Last record reached", output);
			// re-sorted by make: Audi first
			Assert.Contains("row 1: Col0=\"\" Col1=\"2\" Col2=\"KE-999 XY\" Col3=\"Audi A4\"", output);
			Assert.Contains("CALLAZA_EECV edit = \"BA-123 AB\"", output.Substring(output.LastIndexOf("[show]")));
			// The pane number is taken after clicking CALLAZA_FUC.
			Assert.Contains("mode=fm_OK_MODE pane=3", output);
			Assert.Contains("Delete the vehicle?", output);
			// The accepted delete is checked through the error that names the procedure it calls,
			// and the test expects that error text.
			Assert.Contains("Could not find stored procedure 'sp_CALLAZA_AU_DeleteUdajeVozidla'", output);
			Assert.DoesNotContain("Unhandled", output);
		}

		/// <summary>
		/// The same add, find and delete flow runs on the other vehicle card, which stores
		/// U_CALLAZA_KNS as N.
		/// </summary>
		[Fact]
		public void VehicleNAddFindAndDelete()
		{
			AddOnRun run = AddOnRun.Ready();
			// The first vehicle fills the code-list combos. The second comes from Add and leaves
			// them untouched. The lowercase search "nr-2" then finds NR-200 BB for editing.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidlaN", "menu 1282", "set CALLAZA_EECV NR-100 AA", "set CALLAZA_ETZN Tatra",
				"set CALLAZA_CXDV TRK", "set CALLAZA_CXPAL DSL", "set CALLAZA_CXVOD DRV2", "click 1", Add("NR-200 BB", "Avia"),
				"menu 1290", "menu 1289", "menu 1281", "set CALLAZA_EFIND nr-2", "key CALLAZA_EFIND enter", "click CALLAZA_BFIND",
				"set CALLAZA_ETZN Avia D120", "click 1", "show", "answer 1", "click 5"));
			// Both rows count, including the one added without a fuel card setting, so on this
			// card both flags come out as N.
			Assert.Equal(2L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_AZUV] WHERE U_CALLAZA_KNS = 'N' AND U_CALLAZA_KS = 'N'"));
			Assert.Equal("Avia D120", run.Scalar("SELECT U_CALLAZA_TZN FROM [@CALLAZA_AZUV] WHERE U_CALLAZA_ZUV = 2"));
			// the code-list combos offer the code lists' rows
			Assert.Equal("TRK|DSL|DRV2", run.Scalar("SELECT U_CALLAZA_XDV || '|' || U_CALLAZA_XPAL || '|' || U_CALLAZA_XVOD FROM [@CALLAZA_AZUV] WHERE U_CALLAZA_ZUV = 1"));
			Assert.Contains("First record reached", output);
			Assert.Contains("CALLAZA_CKNS combo_box = \"N\"", output);
			Assert.Contains("Could not find stored procedure 'sp_CALLAZA_AU_DeleteUdajeVozidla'", output);
		}

		/// <summary>
		/// Both pickers open client forms, and each choice is taken with button 1.
		/// </summary>
		[Fact]
		public void ItemAndAccountPickedFromTheClientFormsAreSavedWithTheVehicle()
		{
			AddOnRun run = AddOnRun.Ready();
			// settings prefix "PHM-" + plate "LPG" names the demo item PHM-LPG: its card opens and "1" takes it
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("LPG", "Skoda"), "click CALLAZA_FLE", "click CALLAZA_BSK", "forms", "click 1",
				"click CALLAZA_FUC", "click CALLAZA_BUD", "menu 1291", "click 1", "click 1"));
			// Only one Item Master Data form (type 150) is open, and it is the active one.
			Assert.Contains("type=150 count=1 \"Item Master Data\" fm_OK_MODE (active)", output);
			// The account value is whatever the second picker returned; the script never types it.
			Assert.Equal("PHM-LPG|548000", run.Scalar("SELECT U_CALLAZA_SK || '|' || U_CALLAZA_UD FROM [@CALLAZA_AZUV]"));
		}

		[Fact]
		public void InsuranceListAddEditAndDelete()
		{
			AddOnRun run = AddOnRun.Ready();
			// Editing row 1 in Col3 reopens the policy. Pressing CALLAZA_BP and then button 2
			// starts a second add that is never saved.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("BA-1", "Skoda"), "click CALLAZA_BPO", "click CALLAZA_BP",
				"set CALLAZA_CDP P", "set CALLAZA_ECIS POL-1", "set CALLAZA_EDOD 01.01.2024", "set CALLAZA_ESUMA 350.5", "click 1",
				"click CALLAZA_MPO Col3 1", "set CALLAZA_ENAZ Kooperativa", "click 1", "click CALLAZA_BP", "click 2", "show",
				"click CALLAZA_MPO Col0 1", "answer 1", "click CALLAZA_BV"));
			// The date typed as 01.01.2024 shows as 20240101, and kind P is listed as Liability.
			Assert.Contains("row 1: Col0=\"\" Col1=\"1\" Col2=\"Liability\" Col3=\"POL-1\" Col4=\"Kooperativa\" Col5=\"20240101\"", output);
			// The count of 1 proves the second add stored nothing. The currency EUR is stored even
			// though the script never sets it.
			Assert.Equal("1|POL-1|Kooperativa|20240101|EUR", run.Scalar("SELECT COUNT(*) || '|' || MAX(U_CALLAZA_CIS) || '|' || MAX(U_CALLAZA_NAZ) || '|' || MAX(U_CALLAZA_DOD) || '|' || MAX(U_CALLAZA_MEN) FROM [@CALLAZA_APOI]"));
			Assert.Contains("Delete the insurance record?", output);
			Assert.Contains("Could not find stored procedure 'sp_CALLAZA_AU_DeletePoist'", output);
		}

		[Fact]
		public void RepairsListAddEditAndDelete()
		{
			AddOnRun run = AddOnRun.Ready();
			// The first repair is saved at 99 and edited to 120. A second repair is then added
			// with decimals, and row 1 is deleted.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("BA-1", "Skoda"), "click CALLAZA_BUO", "click CALLAZA_BP",
				"set CALLAZA_EDAT 15.03.2024", "set CALLAZA_CXUO TYR", "set CALLAZA_CXVOD DRV2", "set CALLAZA_EKM 12000", "set CALLAZA_ESUMA 99", "click 1",
				"click CALLAZA_MUO Col2 1", "set CALLAZA_ESUMA 120", "click 1",
				"click CALLAZA_BP", "set CALLAZA_EDAT 16.03.2024", "set CALLAZA_EKM 12500", "set CALLAZA_ESUMA 340.75", "click 1",
				"show", "click CALLAZA_MUO Col0 1", "answer 1", "click CALLAZA_BV"));
			Assert.Contains("row 1: Col0=\"\" Col1=\"1\" Col2=\"20240315\"", output);
			// a whole amount in the first row keeps the decimals of the next
			Assert.Contains("row 2: Col0=\"\" Col1=\"2\" Col2=\"20240316\" Col3=\"\" Col4=\"\" Col5=\"12500\" Col6=\"340.75\"", output);
			// the kind and driver combos offer the code lists' rows
			Assert.Equal("1|20240315|TYR|DRV2|12000|120", run.Scalar("SELECT COUNT(*) || '|' || MAX(U_CALLAZA_DAT) || '|' || MAX(U_CALLAZA_XUO) || '|' || MAX(U_CALLAZA_XVOD) || '|' || MAX(U_CALLAZA_KM) || '|' || MAX(U_CALLAZA_SUMA) FROM [@CALLAZA_AUO] WHERE U_CALLAZA_KM = 12000"));
			Assert.Contains("Could not find stored procedure 'sp_CALLAZA_AU_DeleteOprava'", output);
		}

		[Fact]
		public void AssetBrowsedFoundAndWrittenIntoTheVehicle()
		{
			AddOnRun run = AddOnRun.Ready();
			// The asset list is browsed, searched for DM-0003 with search option 1, and confirmed
			// twice. Clicking CALLAZA_NICM and showing then reads back the vehicle field.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("BA-1", "Skoda"), "click CALLAZA_BICM", "menu 1291", "menu 1288",
				"menu 1281", "set CALLAZA_CFIND 1", "set CALLAZA_EFIND DM-0003", "key CALLAZA_EFIND enter", "click CALLAZA_BFIND", "click 1", "click 1",
				"click CALLAZA_NICM", "show"));
			Assert.Contains("Last record reached", output);
			Assert.Equal("DM-0003", run.Scalar("SELECT U_CALLAZA_ICM FROM [@CALLAZA_AZUV]"));
			// Only the last show is searched. The asset field is read-only and holds the chosen
			// asset.
			Assert.Contains("CALLAZA_EIC edit disabled = \"DM-0003\"", output.Substring(output.LastIndexOf("[show]")));
		}

		/// <summary>Fuel-card rule, refused delete of a vehicle with trips, duplicate plate, cancelled add.</summary>
		[Fact]
		public void VehicleRulesRefuseDuplicatesFuelCardChangesAndKeepRowsOnCancel()
		{
			AddOnRun run = AddOnRun.Ready();
			run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("BA-123 AB", "Skoda")));
			// This trip row for vehicle 1 is written straight into the table, so the vehicle
			// counts as having trips.
			run.Scalar("INSERT INTO [@CALLAZA_AKJ] (Code, Name, U_CALLAZA_KJ, U_CALLAZA_ZUV, U_CALLAZA_KS, U_CALLAZA_UCT) VALUES ('00000001', '00000001', 1, 1, 'K', 'N')");
			// Changing the fuel card to N and saving is refused, and answering 2 declines deleting
			// the trips. The plate "ba 123ab" differs from BA-123 AB only in case and separators,
			// and button 2 then closes that add.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", "set CALLAZA_CKS N", "show", "click 1", "answer 2", "click 5",
				Add("ba 123ab", "Dup"), "forms", "click 2"));
			Assert.Contains("The fuel card setting cannot be changed", output);
			Assert.Contains("CALLAZA_CKS combo_box = \"Y\"", output);
			Assert.Contains("The vehicle has trips. Delete them too?", output);
			// Because of answer 2, no delete procedure is ever reached.
			Assert.DoesNotContain("stored procedure", output);
			Assert.Contains("A vehicle with this plate already exists.", output);
			// After the cancel, the card is still in add mode.
			Assert.Contains("\"Vehicles\" fm_ADD_MODE", output);
			// One vehicle remains, and its fuel card setting is still Y.
			Assert.Equal("1|Y", run.Scalar("SELECT COUNT(*) || '|' || MAX(U_CALLAZA_KS) FROM [@CALLAZA_AZUV]"));
		}

		[Fact]
		public void DemoLimitStopsTheSixthVehicle()
		{
			AddOnRun run = AddOnRun.Ready();
			// Four vehicles are added on one card and a fifth on the other. The add menu is then
			// tried on both cards.
			string output = run.Type(Cmds("menu CALLAZA_AU_UdajeVozidla", Add("A1", "X"), Add("A2", "X"), Add("A3", "X"), Add("A4", "X"),
				"menu CALLAZA_AU_UdajeVozidlaN", Add("N5", "X"), "menu 1282", "activate CALLAZA_FDZUV_2", "menu 1282", "forms"));
			// Once five vehicles exist, the add menu on the second card is disabled.
			Assert.Contains("menu 1282 is disabled on form CALLAZA_FDZUVN", output);
			Assert.Contains("Demo version: at most 5 vehicles can be entered.", output);
			// The _2 suffix identifies a form instance, yet the count shows only one form of that
			// type is open.
			Assert.Contains("CALLAZA_FDZUV_2 type=CALLAZA_FDZUV count=1 \"Vehicles\" fm_OK_MODE (active)", output);
			Assert.Equal(5L, run.Scalar("SELECT COUNT(*) FROM [@CALLAZA_AZUV]"));
		}
	}
}
