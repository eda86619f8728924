/*
 * Checks the first start on a Fresh() company. Without an answer, the add-on reports that the
 * database is not ready and the session ends. Answering 1 to the generation prompt creates the
 * user tables, fields and the version row, which the second test verifies through OUTB, CUFD and
 * [@CALLAZA_VER].
 */
using Xunit;

namespace CALLAZA.AUTOMOBILY.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartOnNewCompanyChecksItAndEndsOnQuit()
		{
			AddOnRun run = AddOnRun.Fresh();
			string output = run.Type("forms");
			Assert.Contains("the company database is not ready", output);
			Assert.Contains("CALLAZA_SAPFORM", output);
			Assert.Contains("[client] ended", output);
			Assert.DoesNotContain("Unhandled", output);
		}

		[Fact]
		public void GenerationCreatesTheUserTablesAndTheVersionRow()
		{
			AddOnRun run = AddOnRun.Fresh();
			string output = run.Type("answer 1", "menu CALLAZA_AU_Info", "click 1", "wait 20000");
			Assert.Contains("Generate the database structure now?", output);
			Assert.Equal(1L, run.Scalar("SELECT COUNT(*) FROM OUTB WHERE TableName = 'CALLAZA_AZUV'"));
			Assert.Equal(1L, run.Scalar("SELECT COUNT(*) FROM CUFD WHERE TableID = '@CALLAZA_VER' AND AliasID = 'CALLAZA_LNGM'"));
			Assert.Equal("1.00.00", run.Scalar("SELECT U_CALLAZA_VRAD FROM [@CALLAZA_VER]"));
		}
	}
}
