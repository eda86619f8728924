// Stand-in for the SAP Business One DI API (SAPbobsCOM): the enumerations the add-on and its base use,
// with the SDK's member names and numbers (the values they or the company definition name).
namespace SAPbobsCOM
{
	public enum BoObjectTypes { oItems = 4, oCurrencies = 37, oInventoryGenExit = 60, oUserFields = 152, oUserTables = 153, oUserObjectsMD = 206, BoRecordset = 300 }
	public enum BoYesNoEnum { tNO = 0, tYES = 1 }
	public enum BoWfTransOpt { wf_Commit = 0, wf_RollBack = 1 }
	public enum BoDataServerTypes { dst_MSSQL = 1, dst_DB_2 = 2, dst_SYBASE = 3, dst_MSSQL2005 = 4, dst_MAXDB = 5, dst_MSSQL2008 = 6 }
	public enum BoFieldTypes { db_Alpha = 0, db_Memo = 1, db_Numeric = 2, db_Date = 3, db_Float = 4 }
	public enum BoFldSubTypes { st_None = 0, st_Percentage = 37, st_Price = 80, st_Quantity = 81, st_Sum = 83 }
	public enum BoUDOObjType { boud_MasterData = 1 }
	public enum BoUTBTableType { bott_NoObject = 0 }
	public enum RoundingSysEnum { rsNoRounding = 0 }
}
