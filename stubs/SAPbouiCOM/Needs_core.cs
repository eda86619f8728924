// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the licence numbers of the client's Company object
// that the add-on base reads (part added for the base framework).
namespace SAPbouiCOM
{
	public partial class Company
	{
		/// <summary>Installation number from the client's licence data; the stand-in client runs without licence data.</summary>
		public string InstallationId { get { return string.Empty; } }
		/// <summary>System number (hardware key) from the client's licence data; none in the stand-in client.</summary>
		public string SystemId { get { return string.Empty; } }
	}
}
