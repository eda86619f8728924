// Stand-in for the SAP Business One DI API (SAPbobsCOM): the registration of a user-defined object (OUDO) on a
// user table that exists.
namespace SAPbobsCOM
{
	/// <summary>A user-defined object's definition (OUDO).</summary>
	public partial class UserObjectsMD
	{
		private readonly Company co;
		internal UserObjectsMD(Company company) { co = company; }

		public string Code { get; set; } = "";
		public string Name { get; set; } = "";
		public string TableName { get; set; } = "";
		public BoUDOObjType ObjectType { get; set; } = BoUDOObjType.boud_MasterData;

		public bool GetByKey(string Code)
		{
			co.Clear();
			var r = co.Rows("SELECT * FROM OUDO WHERE Code=@p0", Code);
			if (r.Count == 0) { co.Fail(-2028, "No matching records found (OUDO)"); return false; }
			this.Code = (string)r[0]["Code"];
			Name = System.Convert.ToString(r[0]["Name"]);
			TableName = System.Convert.ToString(r[0]["TableName"]);
			ObjectType = (BoUDOObjType)System.Convert.ToInt32(r[0]["TYPE"]);
			return true;
		}

		public int Add()
		{
			return co.Atomic(() =>
			{
				if (!co.Exists("SELECT 1 FROM OUTB WHERE TableName=@p0", (TableName ?? "").TrimStart('@')))
					return co.Fail(-5002, "Invalid table name '" + TableName + "'");
				if (co.Exists("SELECT 1 FROM OUDO WHERE Code=@p0", Code))
					return co.Fail(-2035, "This entry already exists in the following tables: (OUDO)");
				// Only Code, Name, table and type are stored here; the real DI API also stores the
				// object's other settings, such as CanFind.
				co.Exec("INSERT INTO OUDO (Code, Name, TableName, TYPE) VALUES (@p0, @p1, @p2, @p3)", Code, Name, TableName.TrimStart('@'), (int)ObjectType);
				return 0;
			});
		}
	}
}
