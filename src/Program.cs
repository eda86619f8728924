using System;

[assembly: System.Reflection.AssemblyCompany( "CALLAZA")]

namespace CALLAZA.AUTOMOBILY
{
	/// <summary>
	/// The start: connects the add-on to the client whose connection string is the first argument,
	/// then runs the WinForms message loop on which the client's events arrive.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			string callaza_l_sPath = AppDomain.CurrentDomain.BaseDirectory;
			if( !callaza_l_sPath.EndsWith( System.IO.Path.DirectorySeparatorChar.ToString())) callaza_l_sPath += System.IO.Path.DirectorySeparatorChar;
			string callaza_l_sSep = System.IO.Path.DirectorySeparatorChar.ToString();
			CALLAZA_AddOn callaza_l_AddOn = new CALLAZA_AddOn( "CALLAZA AUTOMOBILY", "AU", args.Length > 0 ? args[0] : string.Empty, callaza_l_sPath,
				"Forms" + callaza_l_sSep, "Menu" + callaza_l_sSep, "CodeList" + callaza_l_sSep, "Help" + callaza_l_sSep, "Messages" + callaza_l_sSep,
				"Reports" + callaza_l_sSep, "Rpt" + callaza_l_sSep, "Schema" + callaza_l_sSep, "Sql" + callaza_l_sSep, "Images" + callaza_l_sSep,
				"Templates" + callaza_l_sSep, "CALLAZA_", "AU", 2);
			System.Windows.Forms.Application.Run();
		}
	}
}
