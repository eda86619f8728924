using Xunit;
using static CALLAZA.AUTOMOBILY.Tests.AddOnRun;

namespace CALLAZA.AUTOMOBILY.Tests
{
	/// <summary>
	/// Travel orders (CALLAZA_FDHKN, job 17) and their drives (CALLAZA_FDZUVKN, job 18) of a category N vehicle, and
	/// the forms they open: opening state, postings, purchase link, posting dialog and quick-add (jobs 13-16, 20).
	/// </summary>
	public class TravelTests
	{
		private static readonly object callaza_i_Lock = new object();
		private static AddOnRun callaza_i_Drives;

		private static readonly string[] Orders = { "menu CALLAZA_AU_UdajeVozidlaN", "click CALLAZA_BKJ" };
		private static readonly string[] Drives = { "menu CALLAZA_AU_UdajeVozidlaN", "click CALLAZA_BKJ", "click CALLAZA_BKJ" };

		/// <summary>A Ready() company with the period December 2026 and a truck NAFTA typed into the category N card (tank
		/// 50 l, norms P 7.5 and R 9.5 per 100 km, its item and accounts picked), its opening state (10000 km, 40 l) entered
		/// from the drives form, travel order ZP-1 (5.-6.12., BA-KE, drivers DRV1/DRV2) and two drives in it: 5.12.
		/// 08:00-17:45 10000-10450 km ending with 25 l, 6.12. 09:30-10:00 10450-10500 km ending with 20 l.</summary>
		private static AddOnRun OrderWithDrives()
		{
			lock( callaza_i_Lock)
			{
				if( callaza_i_Drives == null)
				{
					AddOnRun run = AddOnRun.Ready();
					run.Type( "menu CALLAZA_AU_Nastavenia", "set CALLAZA_EDOD 20261201", "set CALLAZA_EDDO 20261231", "set CALLAZA_CNSN N", "click 1",
						"menu CALLAZA_AU_UdajeVozidlaN", "menu 1282", "set CALLAZA_EECV NAFTA", "set CALLAZA_ETZN Tatra", "click 1",
						"set CALLAZA_EON 50", "set CALLAZA_EPHP 7.5", "set CALLAZA_EPHR 9.5", "click 1", "click CALLAZA_FLE", "click CALLAZA_BSK", "click 1", "click CALLAZA_FUC",
						"click CALLAZA_BUM", "menu 1281", "set 12 501100", "click 1", "click 1", "click CALLAZA_BUD", "menu 1281", "set 12 112000", "click 1", "click 1",
						"click CALLAZA_BUMN", "menu 1281", "set 12 501200", "click 1", "click 1", "click CALLAZA_BUM3", "menu 1281", "set 12 501300", "click 1", "click 1", "click 1");
					run.Type( Cmds( Drives, "click CALLAZA_BVS", "set CALLAZA_EKM1 10000", "set CALLAZA_EPL 40", "set CALLAZA_EPSK 60", "click 1", "click 2", "click 2",
						"menu 1282", "set CALLAZA_EZPV ZP-1", "set CALLAZA_EDOD 20261205", "set CALLAZA_EDDO 20261206", "set CALLAZA_CMOD BA", "set CALLAZA_CMDO KE",
						"set CALLAZA_CVOD DRV1", "set CALLAZA_CVO2 DRV2", "click 1",
						"click CALLAZA_BKJ", "click CALLAZA_BNJ", "set CALLAZA_ECOD 800", "set CALLAZA_ECDO 1745", "set CALLAZA_CMDO KE", "set CALLAZA_CUJ BUS",
						"set CALLAZA_CKS P", "set CALLAZA_EKM2 10450", "set CALLAZA_ELT2 25", "click 1",
						"click CALLAZA_BNJ", "set CALLAZA_EDJ 20261206", "set CALLAZA_ECOD 0930", "set CALLAZA_ECDO 1000", "set CALLAZA_CMDO BA", "set CALLAZA_CKS R",
						"set CALLAZA_EKM2 10500", "set CALLAZA_ELT2 20", "click 1"));
					callaza_i_Drives = run;
				}
				return callaza_i_Drives.Copy();
			}
		}

		private static string Drive( AddOnRun run, int drive, string columns)
		{
			return System.Convert.ToString( run.Scalar( "SELECT " + columns + " FROM [@CALLAZA_AKJ] WHERE U_CALLAZA_KJ = " + drive), System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void Job17TravelOrderIsAddedBrowsedFoundAndItsAddCancelled()
		{
			AddOnRun run = OrderWithDrives();
			Assert.Equal( "1|1|ZP-1|20261205|20261206|10000|40|N|N", run.Scalar( "SELECT GROUP_CONCAT(U_CALLAZA_ZUV || '|' || U_CALLAZA_POR || '|' || U_CALLAZA_ZPV || '|' || U_CALLAZA_DOD || '|' || U_CALLAZA_DDO"
				+ " || '|' || U_CALLAZA_KM1 || '|' || U_CALLAZA_LT1 || '|' || U_CALLAZA_KON || '|' || U_CALLAZA_UCT) FROM [@CALLAZA_AHKJ]"));
			string output = run.Type( Cmds( Orders, "menu 1282", "set CALLAZA_EZPV ZP-1", "set CALLAZA_EDOD 20261204", "set CALLAZA_EDDO 20261204", "set CALLAZA_CVOD DRV1", "set CALLAZA_CVO2 DRV1", "click 1",
				"set CALLAZA_EZPV ZP-2", "set CALLAZA_EDOD 20261207", "set CALLAZA_EDDO 20261208", "set CALLAZA_CVO2 DRV2", "click 1",
				"menu 1288", "set CALLAZA_CMDO VIE", "answer 2", "menu 1290", "menu 1290", "show",
				"menu 1281", "set CALLAZA_CFIND 1", "set CALLAZA_EFIND ZP-2", "key CALLAZA_EFIND enter", "click CALLAZA_BFIND", "show",
				"menu 1282", "click 2"));
			Assert.Contains( "Check these fields: Date from: Driver 2: Order No. already used: ", output);
			Assert.Contains( "Last record reached", output);
			Assert.Contains( "[msgbox] [1:OK] [2:Cancel] -> 2", output);
			Assert.Contains( "[msgbox] [1:OK] [2:Cancel] -> 1", output);
			string first = output.Substring( output.IndexOf( "[show]"));
			Assert.Contains( "CALLAZA_EZPV edit = \"ZP-1\"", first.Substring( 0, first.IndexOf( "> menu 1281")));
			string found = output.Substring( output.LastIndexOf( "[show]"));
			Assert.Contains( "CALLAZA_EZPV edit = \"ZP-2\"", found);
			Assert.Contains( "row 2*: Col0=\"2\" Col1=\"ZP-2\" Col2=\"20261207\" Col3=\"20261208\"", found);
			Assert.DoesNotContain( "row 3", found);
			// ZP-2 is saved with its vehicle and number; the order established by the cancelled add is deleted again.
			Assert.Equal( "1|2|20261207|20261208|DRV2", run.Scalar( "SELECT U_CALLAZA_ZUV || '|' || U_CALLAZA_POR || '|' || U_CALLAZA_DOD || '|' || U_CALLAZA_DDO || '|' || U_CALLAZA_VO2 FROM [@CALLAZA_AHKJ] WHERE U_CALLAZA_ZPV = 'ZP-2'"));
			Assert.Equal( 2L, run.Scalar( "SELECT COUNT(*) FROM [@CALLAZA_AHKJ]"));
		}

		[Fact]
		public void Job17DeleteCloseAndReopenAskAndReportTheDatabase()
		{
			AddOnRun run = OrderWithDrives();
			string output = run.Type( Cmds( Orders, "click CALLAZA_BKON2", "click CALLAZA_BKON", "answer 1", "click 5"));
			Assert.Contains( "The travel order is not closed.", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_UpdateZPV'", output);
			Assert.Contains( "Delete the travel order?", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_DeleteZPV'", output);
			run.Scalar( "UPDATE [@CALLAZA_AHKJ] SET U_CALLAZA_KON = 'Y'");
			output = run.Type( Cmds( Orders, "click CALLAZA_BKON", "click CALLAZA_BKON2"));
			Assert.Contains( "The travel order is already closed.", output);
			Assert.Equal( 2, output.Split( new[] { "Could not find stored procedure 'sp_CALLAZA_AU_UpdateZPV'" }, System.StringSplitOptions.None).Length - 1);
			Assert.DoesNotContain( "Unhandled", output);
		}

		/// <summary>The neighbour rules of a new drive (travel.md 7.1): date, time format, order and overlap with the
		/// previous drive on the same day, odometer, tank size; time normalisation and km derivation.</summary>
		[Fact]
		public void Job18DriveIsAddedInTwoStepsWithItsNeighbourRules()
		{
			AddOnRun run = OrderWithDrives();
			string output = run.Type( Cmds( Drives, "click CALLAZA_BNJ", "show",
				"set CALLAZA_EDJ 20261205", "set CALLAZA_ECOD 2500", "set CALLAZA_ECDO 7", "set CALLAZA_EKM2 10400", "set CALLAZA_ELT2 60", "click 1",
				"set CALLAZA_EDJ 20261206", "set CALLAZA_ECOD 930", "set CALLAZA_ECDO 9:15", "set CALLAZA_EKM2 10600", "set CALLAZA_ELT2 30", "click 1",
				"set CALLAZA_ECDO 0945", "click 1", "set CALLAZA_ECOD 1030", "set CALLAZA_ECDO 1100", "click 1", "show"));
			string prefill = output.Substring( output.IndexOf( "[show]"));
			Assert.Contains( "CALLAZA_EDJ edit = \"20261206\"", prefill);
			Assert.Contains( "CALLAZA_EKM1 edit = \"10500\"", prefill);
			Assert.Contains( "CALLAZA_ELT1 edit = \"20\"", prefill);
			Assert.Contains( "CALLAZA_CMOD combo_box = \"BA\"", prefill);
			Assert.Contains( "Check these fields: Date:(06.12.2026)Time from:Time to:Km end:Fuel end:", output);
			Assert.Contains( "Check these fields: Time to:\n", output.Replace( "\r", ""));
			Assert.Contains( "Check these fields: Time from:(10:00)", output);
			Assert.Contains( "CALLAZA_EKM edit disabled = \"100\"", output.Substring( output.LastIndexOf( "[show]")));
			Assert.Equal( "1|4|20261206|10:30|11:00|10500|10600|100|30|N", Drive( run, 4, "U_CALLAZA_HKJ || '|' || U_CALLAZA_POR || '|' || U_CALLAZA_DJ || '|' || U_CALLAZA_COD || '|' || U_CALLAZA_CDO"
				+ " || '|' || U_CALLAZA_KM1 || '|' || U_CALLAZA_KM2 || '|' || U_CALLAZA_KM || '|' || U_CALLAZA_LT2 || '|' || U_CALLAZA_UCT"));
			Assert.Equal( "0.075", Drive( run, 2, "U_CALLAZA_HS"));
		}

		/// <summary>Modify rules of an open order's drives (7.2): an earlier drive takes only the allowed fields, the next
		/// drive bounds its time; the last drive is free: fuel by norm, clear purchase, odometer replacement, delete.</summary>
		[Fact]
		public void Job18DrivesAreModifiedUnderTheEditRulesAndTheirDeleteReportsTheDatabase()
		{
			AddOnRun run = OrderWithDrives();
			string output = run.Type( Cmds( Drives, "click CALLAZA_MKJ Col0 1", "set CALLAZA_EKM2 10460", "click 1", "set CALLAZA_CUJ CUST", "set CALLAZA_TTXT note", "click 1",
				"click CALLAZA_MKJ Col0 1", "set CALLAZA_EDJ 20261206", "set CALLAZA_ECDO 1000", "click 1", "set CALLAZA_ECDO 0900", "click 1",
				"click CALLAZA_MKJ Col0 2", "answer 1", "click CALLAZA_BLT2", "click 1", "click CALLAZA_BDEL", "forms", "click 1",
				"answer 1", "click CALLAZA_BTACH", "set CALLAZA_EKM2 200", "set CALLAZA_EKM 60", "click 1", "answer 1", "click CALLAZA_BZJ"));
			Assert.Contains( "This change is not allowed on an earlier drive.", output);
			Assert.Equal( "10450|CUST|note|20261206|09:00", Drive( run, 2, "U_CALLAZA_KM2 || '|' || U_CALLAZA_UJ || '|' || U_CALLAZA_TTXT || '|' || U_CALLAZA_DJ || '|' || U_CALLAZA_CDO"));
			Assert.Contains( "Check these fields: Time to:(09:30)", output);
			Assert.Contains( "By norm: 20.25", output);
			Assert.Contains( "\"Drives of the travel order\" fm_UPDATE_MODE (active)", output);
			Assert.Contains( "Start an odometer change on this drive?", output);
			Assert.Equal( "20.25|200|60|Y|0|", Drive( run, 3, "U_CALLAZA_LT2 || '|' || U_CALLAZA_KM2 || '|' || U_CALLAZA_KM || '|' || U_CALLAZA_TACH || '|' || U_CALLAZA_PL || '|' || U_CALLAZA_POT"));
			Assert.Contains( "Delete the drive?", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_DeleteKnihaJazd'", output);
			Assert.Equal( 3L, run.Scalar( "SELECT COUNT(*) FROM [@CALLAZA_AKJ]"));
		}

		/// <summary>A closed order (7.3) takes only its allowed changes; its drives can be neither added nor deleted and
		/// take only the document link and remarks. Closing an empty new drive form deletes its established row.</summary>
		[Fact]
		public void ClosedOrderAndItsDrivesRefuseChanges()
		{
			AddOnRun run = OrderWithDrives();
			run.Scalar( "UPDATE [@CALLAZA_AHKJ] SET U_CALLAZA_KON = 'Y'");
			string output = run.Type( Cmds( Orders, "set CALLAZA_EDDO 20261207", "click 1", "show",
				"click CALLAZA_BKJ", "click CALLAZA_BNJ", "click CALLAZA_MKJ Col0 2", "set CALLAZA_EKM2 10650", "click 1", "set CALLAZA_TTXT closed", "click 1", "click CALLAZA_BZJ"));
			Assert.Contains( "The travel order cannot be changed or deleted in its state.", output);
			Assert.Contains( "CALLAZA_EDDO edit = \"20261206\"", output);
			Assert.Contains( "The travel order is closed.", output);
			Assert.Contains( "This change is not allowed on this drive.", output);
			Assert.Contains( "Drives of a closed travel order cannot be deleted.", output);
			Assert.Equal( "10500|closed", Drive( run, 3, "U_CALLAZA_KM2 || '|' || U_CALLAZA_TTXT"));
			Assert.Equal( "20261206", run.Scalar( "SELECT U_CALLAZA_DDO FROM [@CALLAZA_AHKJ]"));
			run.Scalar( "UPDATE [@CALLAZA_AHKJ] SET U_CALLAZA_KON = 'N'");
			run.Type( Cmds( Drives, "click CALLAZA_BNJ", "click 2"));
			Assert.Equal( 3L, run.Scalar( "SELECT COUNT(*) FROM [@CALLAZA_AKJ]"));
		}

		/// <summary>Posted orders show only in the posted view within its date range, refuse changes and open their
		/// postings (job 14); the next order's first drive starts from the order; posting (job 16) needs every order of
		/// the period closed, then the dialog opens and reports its recalculation.</summary>
		[Fact]
		public void PostedViewPostingsListAndPostingDialog()
		{
			AddOnRun run = OrderWithDrives();
			run.Type( Cmds( Orders, "menu 1282", "set CALLAZA_EZPV ZP-2", "set CALLAZA_EDOD 20261207", "set CALLAZA_EDDO 20261208", "set CALLAZA_CVOD DRV1", "set CALLAZA_CVO2 DRV2", "click 1"));
			run.Scalar( "UPDATE [@CALLAZA_AHKJ] SET U_CALLAZA_KON = 'Y', U_CALLAZA_UCT = 'Y' WHERE U_CALLAZA_POR = 1");
			run.Scalar( "UPDATE [@CALLAZA_AKJ] SET U_CALLAZA_UCT = 'Y'");
			run.Scalar( "INSERT INTO [@CALLAZA_AUKJ] (Code, Name, U_CALLAZA_UKJ, U_CALLAZA_ZUV, U_CALLAZA_DOD, U_CALLAZA_DDO, U_CALLAZA_KM, U_CALLAZA_KOD, U_CALLAZA_NS)"
				+ " VALUES ('00000001', '00000001', 1, 1, '20261201', '20261206', 500, 'Y', 'N')");
			string output = run.Type( Cmds( Orders, "click CALLAZA_BUCT", "click CALLAZA_FU", "set CALLAZA_EDOD 20261204", "click 1", "show",
				"click CALLAZA_BUO", "show", "click 2", "set CALLAZA_ED1 20261207", "click CALLAZA_BD", "show",
				"click CALLAZA_FN", "click CALLAZA_BKJ", "click CALLAZA_BNJ", "show"));
			Assert.Contains( "Some travel orders in the posting period are not closed.", output);
			Assert.Contains( "The travel order cannot be changed or deleted in its state.", output);
			string posted = output.Substring( output.IndexOf( "[show]"));
			Assert.Contains( "row 1*: Col0=\"1\" Col1=\"ZP-1\"", posted);
			Assert.Contains( "5 button disabled \"Delete\"", posted);
			Assert.Contains( "CALLAZA_MHKJ matrix rows=0", output.Substring( output.IndexOf( "> click CALLAZA_BD")));
			Assert.Contains( "\"Bookings\"", output);
			Assert.Contains( "row 1: Col0=\"\" Col1=\"1\" Col2=\"20261201\" Col3=\"20261206\" Col4=\"500\"", output.Replace( "row 1*", "row 1"));
			string drive = output.Substring( output.LastIndexOf( "[show]"));
			Assert.Contains( "CALLAZA_EZPV edit disabled = \"ZP-2\"", drive);
			Assert.Contains( "CALLAZA_EDJ edit = \"20261207\"", drive);
			run.Scalar( "UPDATE [@CALLAZA_AHKJ] SET U_CALLAZA_KON = 'Y'");
			output = run.Type( Cmds( Orders, "click CALLAZA_BUCT", "show", "click 2", "forms"));
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_PrepocetKnihaJazdN'", output);
			Assert.Contains( "\"Post fuel consumption\"", output);
			Assert.Contains( "CALLAZA_EON edit disabled = \"50\"", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_UnPrepocetKnihaJazdN'", output);
		}

		/// <summary>From the N side: places quick-added to the order and the drive (job 20), a purchase line linked to a drive
		/// (job 15, its save ends in the host limit) and the vehicle's opening state (job 13).</summary>
		[Fact]
		public void QuickAddPurchaseLinkAndOpeningStateOpenFromTheTravelForms()
		{
			AddOnRun run = OrderWithDrives();
			string output = run.Type( Cmds( Orders, "click CALLAZA_BMOD", "set CALLAZA_EKOD5 nr", "set CALLAZA_ENAZ5 Nitra", "click 1", "click 1",
				"click CALLAZA_BKJ", "click CALLAZA_BVS", "show", "click 2", "click CALLAZA_MKJ Col0 2", "click CALLAZA_BMDO", "set CALLAZA_EKOD5 zv", "set CALLAZA_ENAZ5 Zvolen", "click 1", "click 1",
				"click CALLAZA_BDOK", "show", "click CALLAZA_MDOK Col0 2", "click 1", "show", "click 1"));
			Assert.Equal( "NR", run.Scalar( "SELECT U_CALLAZA_MOD FROM [@CALLAZA_AHKJ]"));
			Assert.Equal( "ZV", Drive( run, 3, "U_CALLAZA_MDO"));
			Assert.Contains( "\"Opening state\"", output);
			Assert.Contains( "CALLAZA_EKM1 edit = \"10000\"", output);
			Assert.Contains( "row 2: Col0=\"\" Col1=\"A/P invoice\" Col2=\"2\" Col3=\"18\" Col4=\"20261202\" Col5=\"PHM-NAFTA\"", output);
			Assert.Contains( "CALLAZA_EPL edit = \"45.5\"", output);
			Assert.Contains( "Value must be a Com object.", output);
			Assert.Equal( 0L, run.Scalar( "SELECT COUNT(*) FROM PCH1 WHERE U_CALLAZA_NKJ = 'Y'"));
		}
	}
}
