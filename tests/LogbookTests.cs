/*
 * Tests the trip logbook on company copies built in two cached steps: Vehicle() adds a vehicle to
 * a Ready() company, and Trips() adds an opening state and two trips on top of a Vehicle() copy.
 * Each step is typed at most once per test process under one lock, and every caller then gets its
 * own copy, which it may change freely. The tests type commands into the logbook, check the
 * printed messages and field values, and read trip rows back through Trip.
 */
using Xunit;
using static CALLAZA.AUTOMOBILY.Tests.AddOnRun;

namespace CALLAZA.AUTOMOBILY.Tests
{
	/// <summary>
	/// The trip logbook of a category O vehicle (jobs 12-16): CALLAZA_FDZUVK with its opening state (CALLAZA_FZZUVKI),
	/// booking runs (CALLAZA_FZZUVKU), purchase link (CALLAZA_FZNAK) and posting dialog (CALLAZA_FDUCS).
	/// </summary>
	public class LogbookTests
	{
		/// <summary>
		/// One lock guards both snapshots; Trips() calls Vehicle() while already holding it, which
		/// works because a C# lock can be taken again by the thread that holds it.
		/// </summary>
		private static readonly object callaza_i_Lock = new object();
		private static AddOnRun callaza_i_Vehicle, callaza_i_Trips;

		/// <summary>
		/// Opens the vehicle card and from it the logbook; most tests prepend these commands with
		/// Cmds.
		/// </summary>
		private static readonly string[] Logbook = { "menu CALLAZA_AU_UdajeVozidla", "click CALLAZA_BKJ" };

		/// <summary>A Ready() company (km by odometer end, fuel end used) with the period December 2026 and a vehicle of
		/// category O typed into the vehicle card: plate NAFTA (so its item is the prefix "PHM-" + plate, PHM-NAFTA), tank
		/// 50 l, norms 5.5/7.5/6.5 per 100 km, its accounts picked from the client's account form.</summary>
		private static AddOnRun Vehicle()
		{
			lock( callaza_i_Lock)
			{
				if( callaza_i_Vehicle == null)
				{
					AddOnRun run = AddOnRun.Ready();
					// Dates are typed here as yyyyMMdd, setting the period to 1 to 31 December
					// 2026. The commands after the norms pick the vehicle's accounts 501100,
					// 112000, 501200 and 501300 one after another.
					run.Type( "menu CALLAZA_AU_Nastavenia", "set CALLAZA_EDOD 20261201", "set CALLAZA_EDDO 20261231", "set CALLAZA_CNSN N", "click 1",
						"menu CALLAZA_AU_UdajeVozidla", "menu 1282", "set CALLAZA_EECV NAFTA", "set CALLAZA_ETZN Skoda Octavia", "click 1",
						"set CALLAZA_EON 50", "set CALLAZA_CKS N", "set CALLAZA_EPHM 5.5", "set CALLAZA_EPHI 7.5", "set CALLAZA_EPHK 6.5", "click 1",
						"click CALLAZA_FLE", "click CALLAZA_BSK", "click 1", "click CALLAZA_FUC",
						"click CALLAZA_BUM", "menu 1281", "set 12 501100", "click 1", "click 1", "click CALLAZA_BUD", "menu 1281", "set 12 112000", "click 1", "click 1",
						"click CALLAZA_BUMN", "menu 1281", "set 12 501200", "click 1", "click 1", "click CALLAZA_BUM3", "menu 1281", "set 12 501300", "click 1", "click 1", "click 1");
					// The field is set only after Type returns, so if Type throws, it stays null
					// and the next caller builds the snapshot again.
					callaza_i_Vehicle = run;
				}
				return callaza_i_Vehicle.Copy();
			}
		}

		/// <summary>Vehicle() with its opening state (10000 km, 40 l for 60) and two trips: 5.12. Bratislava-Kosice
		/// 10000-10450 km ending with 25 l, 6.12. 10450-10500 km ending with 20 l.</summary>
		private static AddOnRun Trips()
		{
			lock( callaza_i_Lock)
			{
				if( callaza_i_Trips == null)
				{
					AddOnRun run = Vehicle();
					// The opening state becomes logbook record 1 and the trips become records 2
					// and 3 (U_CALLAZA_KJ), the numbers the tests pass to Trip. Start and end
					// times are typed in two forms, 800 and 09:30.
					run.Type( Cmds( Logbook, "click CALLAZA_BVS", "set CALLAZA_EKM1 10000", "set CALLAZA_EPL 40", "set CALLAZA_EPSK 60", "click 1", "click 2",
						"click CALLAZA_BNJ", "set CALLAZA_EDJ 20261205", "set CALLAZA_CUJ BUS", "set CALLAZA_ECOD 800", "set CALLAZA_ECDO 1745", "set CALLAZA_CMOD BA", "set CALLAZA_CMDO KE",
						"set CALLAZA_EKM2 10450", "click CALLAZA_BKS", "set CALLAZA_ELT2 25", "click 1",
						"click CALLAZA_BNJ", "set CALLAZA_EDJ 20261206", "set CALLAZA_ECOD 09:30", "set CALLAZA_ECDO 10:00", "set CALLAZA_EKM2 10500", "click CALLAZA_BKS", "set CALLAZA_ELT2 20", "click 1"));
					callaza_i_Trips = run;
				}
				return callaza_i_Trips.Copy();
			}
		}

		/// <summary>
		/// Reads one column of the logbook record whose number (U_CALLAZA_KJ) is trip; the column
		/// name is pasted into the SQL as it is.
		/// </summary>
		private static object Trip( AddOnRun run, int trip, string column)
		{
			object value = run.Scalar( "SELECT " + column + " FROM [@CALLAZA_AKJ] WHERE U_CALLAZA_KJ = " + trip);
			// A number may come back as an integer or a real, so every number becomes a double and
			// tests compare with 2.0, 10450.0 and so on; strings, null and DBNull come back
			// unchanged.
			return value is string || value == null || value is System.DBNull ? value : (object)System.Convert.ToDouble( value);
		}

		[Fact]
		public void Job13OpeningStateIsCreatedModifiedAndItsDeleteReportsTheDatabase()
		{
			AddOnRun run = Vehicle();
			// A new trip before any opening state is refused. The opening state is then saved with
			// 10000 km, 40 l and a price of 60, changed to a price of 80, and deleted after
			// confirming.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_BNJ",
				"click CALLAZA_BVS", "set CALLAZA_EKM1 10000", "set CALLAZA_EPL 40", "click 1", "set CALLAZA_EPSK 60", "click 1", "show", "click 2",
				"click CALLAZA_BVS", "set CALLAZA_EPSK 80", "click 1", "click 2",
				"click CALLAZA_BVS", "answer 1", "click 5", "forms"));
			Assert.Contains( "Enter the opening state of the vehicle first.", output);
			Assert.Contains( "The opening state was saved.", output);
			// The unit price shown is 60 / 40 = 1.5; after the price becomes 80 the stored one is
			// 80 / 40 = 2.
			Assert.Contains( "CALLAZA_EJC edit disabled = \"1.5\"", output);
			Assert.Equal( 1L, run.Scalar( "SELECT COUNT(*) FROM [@CALLAZA_AKJ] WHERE U_CALLAZA_POR = 1 AND U_CALLAZA_UCT = 'Y' AND U_CALLAZA_LC = 'EUR' AND U_CALLAZA_KM2 = 10000 AND U_CALLAZA_LT2 = 40"));
			Assert.Equal( 2.0, Trip( run, 1, "U_CALLAZA_JC"));
			Assert.Contains( "Delete the opening state?", output);
			// The company database has no such stored procedure, as the printed error says, so the
			// delete fails and the single row stays.
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_DeleteKnihaJazd'", output);
			Assert.Equal( 1L, run.Scalar( "SELECT COUNT(*) FROM [@CALLAZA_AKJ]"));
		}

		[Fact]
		public void Job12TripIsAddedInTwoStepsWithItsValidation()
		{
			AddOnRun run = Trips();
			// A save with empty fields comes first, then a try with five wrong values, then a try
			// with only the end time wrong, and finally the corrected save.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_BNJ", "show", "click 1",
				"set CALLAZA_EDJ 20261204", "set CALLAZA_ECOD 2500", "set CALLAZA_ECDO 7", "set CALLAZA_EKM2 10400", "click CALLAZA_BKS", "set CALLAZA_ELT2 60", "click 1",
				"set CALLAZA_EDJ 20261206", "set CALLAZA_ECOD 930", "set CALLAZA_ECDO 9:15", "set CALLAZA_EKM2 10600", "set CALLAZA_ELT2 50", "click 1",
				"set CALLAZA_ECDO 1000", "click 1", "show"));
			// A new trip starts at the km end of the last one, 10500.
			Assert.Contains( "CALLAZA_EKM1 edit = \"10500\"", output);
			Assert.Contains( "[msgbox] Date:\n[msgbox] Time from:\n[msgbox] Time to:", output.Replace( "\r", ""));
			// The second try lists all five refused fields in one message.
			Assert.Contains( "Check the values:Date:Time from:Time to: Km end: Fuel end:", output);
			Assert.Contains( "Check the values:Time to:", output);
			// In the third try only the end time, 9:15, which lies before the start 9:30, is
			// refused.
			Assert.DoesNotContain( "Check the values:Time to: Km end", output);
			Assert.Equal( 4.0, Trip( run, 4, "U_CALLAZA_POR"));
			Assert.Equal( "09:30", Trip( run, 4, "U_CALLAZA_COD"));
			// The trip is saved as record 4 with 10600 - 10500 = 100 km and its start time
			// normalised from 930 to 09:30, and it is not booked.
			Assert.Equal( 100.0, Trip( run, 4, "U_CALLAZA_KM"));
			Assert.Equal( 50.0, Trip( run, 4, "U_CALLAZA_LT2"));
			Assert.Equal( "N", Trip( run, 4, "U_CALLAZA_UCT"));
			Assert.Equal( "I", Trip( run, 2, "U_CALLAZA_KS"));
			Assert.Equal( "BA", Trip( run, 2, "U_CALLAZA_MOD"));
		}

		[Fact]
		public void Job12PanesBrowseFindAndDelete()
		{
			AddOnRun run = Trips();
			// Marks trip 2 as booked before the logbook opens.
			run.Scalar( "UPDATE [@CALLAZA_AKJ] SET U_CALLAZA_UCT = 'Y' WHERE U_CALLAZA_KJ = 2");
			// The commands browse the records, find through the first row of the search matrix,
			// list two date ranges in the CALLAZA_FU pane, then delete on CALLAZA_FN after
			// confirming.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_FN", "menu 1290", "menu 1289", "menu 1291",
				"menu 1281", "click CALLAZA_MFIND V_0 1", "click CALLAZA_BFIND", "show",
				"click CALLAZA_FU", "set CALLAZA_ED1 20261101", "set CALLAZA_ED2 20261130", "click CALLAZA_BD", "show", "set CALLAZA_ED2 20261231", "click CALLAZA_BD", "show",
				"click CALLAZA_FN", "answer 1", "click 5"));
			Assert.Contains( "First record reached", output);
			// Splitting on [show] makes shows[1] to shows[3] the three listings in typed order;
			// shows[0] is the output before the first one.
			string[] shows = output.Split( new[] { "[show]" }, System.StringSplitOptions.None);
			Assert.Contains( "CALLAZA_EKJ@ edit = \"3\"", shows[1]);
			// November 2026 holds no trips, so that list is empty; extended to 31.12 it lists trip
			// 2 of 5.12 on row 1.
			Assert.Contains( "CALLAZA_MBJ matrix rows=0", shows[2]);
			Assert.Contains( "row 1*: Col0=\"\" Col1=\"2\" Col2=\"20261205\"", shows[3]);
			Assert.Contains( "Delete the trip?", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_DeleteKnihaJazd'", output);
			// The delete also hits the absent stored procedure, so all three rows stay.
			Assert.Equal( 3L, run.Scalar( "SELECT COUNT(*) FROM [@CALLAZA_AKJ]"));
		}

		[Fact]
		public void Job14BookingRunsAreListedAndShown()
		{
			AddOnRun run = Trips();
			// A November booking run of 450 km and 33.75 l is written straight to its table so
			// that the list has a row to show.
			run.Scalar( "INSERT INTO [@CALLAZA_AUKJ] (Code, Name, U_CALLAZA_UKJ, U_CALLAZA_ZUV, U_CALLAZA_DOD, U_CALLAZA_DDO, U_CALLAZA_KM, U_CALLAZA_LT, U_CALLAZA_SK, U_CALLAZA_LC, U_CALLAZA_DE, U_CALLAZA_KOD)"
				+ " VALUES ('00000001', '00000001', 1, 1, '20261101', '20261130', 450, 33.75, 50.63, 'EUR', 1, 'Y')");
			// Selecting that row fills the detail fields, and the link CALLAZA_NDE opens a client
			// form of type 720.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_BUO", "click CALLAZA_MUCT Col0 1", "show", "click CALLAZA_NDE", "forms"));
			Assert.Contains( "row 1*: Col0=\"\" Col1=\"1\" Col2=\"20261101\" Col3=\"20261130\" Col4=\"450\" Col5=\"1\" Col6=\"50.63\" Col7=\"33.75\"", output);
			Assert.Contains( "CALLAZA_EPS edit disabled = \"33.75\"", output);
			Assert.Contains( "type=720", output);
		}

		[Fact]
		public void Job15PurchaseLineIsLinkedAndTheSaveEndsInTheHostLimit()
		{
			AddOnRun run = Trips();
			// Opens the last trip's purchase list, takes over its second line (an A/P invoice line
			// of 18 dated 2.12 for the vehicle's item PHM-NAFTA), then saves the trip.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_FN", "menu 1291", "click CALLAZA_BDOK", "show", "click CALLAZA_MDOK Col0 2", "click 1", "show", "click 1"));
			Assert.Contains( "row 2: Col0=\"\" Col1=\"A/P invoice\" Col2=\"2\" Col3=\"18\" Col4=\"20261202\" Col5=\"PHM-NAFTA\"", output);
			Assert.DoesNotContain( "20261210", output);
			// After the link the trip shows 45.5 l bought and 2 in EPDE; the save then stops with
			// the printed COM error.
			Assert.Contains( "CALLAZA_EPL edit = \"45.5\"", output);
			Assert.Contains( "CALLAZA_EPDE edit disabled = \"2\"", output);
			Assert.Contains( "Value must be a Com object.", output);
			// The release is refused after the flag was set: the code rolls the save's transaction back.
			Assert.Equal( 0L, run.Scalar( "SELECT COUNT(*) FROM PCH1 WHERE U_CALLAZA_NKJ = 'Y'"));
			// The trip row also keeps 0 bought litres, so nothing from the link is stored.
			Assert.Equal( 0.0, Trip( run, 3, "U_CALLAZA_PL"));
		}

		[Fact]
		public void Job16PostingDialogOpensAndReportsTheRecalculation()
		{
			AddOnRun run = Trips();
			// Opening the posting dialog runs a recalculation procedure that is not in the
			// database, so the dialog opens without posting data but with the vehicle's tank and
			// account. Closing it calls the reverse procedure, which is not there either.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_FN", "click CALLAZA_BUCT", "show", "click 2", "forms"));
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_PrepocetKnihaJazd'", output);
			Assert.Contains( "The data for the posting are missing.", output);
			Assert.Contains( "CALLAZA_EON edit disabled = \"50\"", output);
			Assert.Contains( "CALLAZA_EUM edit disabled = \"501100\"", output);
			// With no posting data the button BZAU stays disabled.
			Assert.Contains( "CALLAZA_BZAU button disabled", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_UnPrepocetKnihaJazd'", output);
		}

		[Fact]
		public void BookingNeedsUnbookedTripsInThePeriodAndTheExcessVariantOpensTheDialog()
		{
			AddOnRun run = Trips();
			// A November booking run already marked done (KOD 'Y', NS 'N') is inserted, and the
			// settings move the booking period to November with the excess variant switched on.
			run.Scalar( "INSERT INTO [@CALLAZA_AUKJ] (Code, Name, U_CALLAZA_UKJ, U_CALLAZA_ZUV, U_CALLAZA_DOD, U_CALLAZA_DDO, U_CALLAZA_KOD, U_CALLAZA_NS)"
				+ " VALUES ('00000001', '00000001', 1, 1, '20261101', '20261130', 'Y', 'N')");
			string output = run.Type( Cmds( new[] { "menu CALLAZA_AU_Nastavenia", "set CALLAZA_EDOD 20261101", "set CALLAZA_EDDO 20261130", "set CALLAZA_CNSN Y",
				"set CALLAZA_EDODN 20261101", "set CALLAZA_EDDON 20261130", "click 1" }, Cmds( Logbook, "click CALLAZA_FN", "click CALLAZA_BUCT", "forms", "click CALLAZA_BUCTN", "forms")));
			// All trips lie in December, so the plain booking finds none in November, while the
			// excess variant runs its own procedure.
			Assert.Contains( "There are no unbooked trips in the booking period.", output);
			Assert.Contains( "Could not find stored procedure 'sp_CALLAZA_AU_PrepocetNadspotreba'", output);
			// The dialog appears only in the forms listing taken after the excess variant was
			// clicked.
			Assert.Contains( "type=CALLAZA_FDUCS", output.Substring( output.LastIndexOf( "> forms")));
			Assert.DoesNotContain( "type=CALLAZA_FDUCS", output.Substring( 0, output.LastIndexOf( "> forms")));
		}

		[Fact]
		public void EditRulesOfOlderLastAndBookedTrips()
		{
			AddOnRun run = Trips();
			// Row 1 of the trip list is an older trip: its km end is refused but its note is
			// saved. Then the last trip's km end is set to 10520.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_FN",
				"click CALLAZA_MBJ Col0 1", "set CALLAZA_EKM2 10460", "click 1",
				"set CALLAZA_TTXT older note", "click 1",
				"menu 1291", "set CALLAZA_EKM2 10520", "click 1"));
			Assert.Contains( "Only the last trip can be changed.", output);
			Assert.Equal( 10450.0, Trip( run, 2, "U_CALLAZA_KM2"));
			Assert.Equal( "older note", Trip( run, 2, "U_CALLAZA_TTXT"));
			// Trip 3 now covers 10520 - 10450 = 70 km.
			Assert.Equal( 70.0, Trip( run, 3, "U_CALLAZA_KM"));

			// Books every row to test the rules for booked trips.
			run.Scalar( "UPDATE [@CALLAZA_AKJ] SET U_CALLAZA_UCT = 'Y'");
			output = run.Type( Cmds( Logbook, "click CALLAZA_FU", "set CALLAZA_EKM2 10530", "click 1", "set CALLAZA_TTXT booked note", "click 1",
				"click CALLAZA_MBJ Col0 1", "set CALLAZA_EKM2 10440", "click 1"));
			Assert.Contains( "The trip is booked; only the note can be changed.", output);
			Assert.Contains( "Only the last trip can be changed.", output);
			// The booked last trip keeps its km end of 10520 and takes only the note.
			Assert.Equal( 10520.0, Trip( run, 3, "U_CALLAZA_KM2"));
			Assert.Equal( "booked note", Trip( run, 3, "U_CALLAZA_TTXT"));
			Assert.Equal( 10450.0, Trip( run, 2, "U_CALLAZA_KM2"));
		}

		[Fact]
		public void EntryHelpersTimeKmPlaceNormFuelReachAndOdometer()
		{
			AddOnRun run = Trips();
			// On the last trip the commands type the times and places, then ask for the km, the
			// fuel by the norm and the odometer replacement, confirming each, and save 120 typed
			// km.
			string output = run.Type( Cmds( Logbook, "click CALLAZA_FN", "menu 1291",
				"set CALLAZA_ECOD 830", "set CALLAZA_ECDO 9:45", "set CALLAZA_EKM2 10530", "set CALLAZA_CMOD BA", "set CALLAZA_CMDO BA", "show",
				"click CALLAZA_BKM", "answer 1", "click CALLAZA_BLT2", "show",
				"answer 1", "click CALLAZA_BTACH", "show", "set CALLAZA_EKM 120", "click 1"));
			string[] shows = output.Split( new[] { "[show]" }, System.StringSplitOptions.None);
			Assert.Contains( "CALLAZA_ECOD edit = \"08:30\"", shows[1]);
			Assert.Contains( "CALLAZA_ECDO edit = \"09:45\"", shows[1]);
			// 10530 - 10450 = 80 km, and the same start and end place, BA, sets the trip kind to
			// M.
			Assert.Contains( "CALLAZA_EKM edit disabled = \"80\"", shows[1]);
			Assert.Contains( "CALLAZA_CKS combo_box = \"M\"", shows[1]);
			// Reach: EKM1 + (25 l before + 0 bought - tank 50 / 2) / 0.055 l per km (city norm 5.5 per 100 km) = 10450 + 0.
			Assert.Contains( "By the norm the vehicle can drive up to odometer 10450 km.", output);
			// Fuel end by the norm: 25 l before + 0 bought - 80 km * 0.055 = 20.6 l.
			Assert.Contains( "Fuel end 20.00 l, by the norm 20.60 l.", output);
			// The accepted norm value is written with three decimals, and the field is locked.
			Assert.Contains( "CALLAZA_ELT2 edit disabled = \"20.600\"", shows[2]);
			Assert.Contains( "Was the odometer replaced on this trip?", output);
			Assert.Contains( "CALLAZA_ETACH edit disabled = \"Y\"", shows[3]);
			Assert.Contains( "CALLAZA_EKM edit = ", shows[3]);
			// With the odometer replaced the km are typed, not derived; the save keeps every helper's value.
			Assert.Equal( "Y|120|10530|20.6|08:30|09:45|M|0.055", run.Scalar( "SELECT U_CALLAZA_TACH || '|' || U_CALLAZA_KM || '|' || U_CALLAZA_KM2 || '|' || U_CALLAZA_LT2 || '|' || U_CALLAZA_COD || '|' || U_CALLAZA_CDO || '|' || U_CALLAZA_KS || '|' || U_CALLAZA_HS FROM [@CALLAZA_AKJ] WHERE U_CALLAZA_KJ = 3"));
		}
	}
}
