// Stand-in for the SAP Business One DI API (SAPbobsCOM): the enumerations the add-on and its base use,
// with the SDK's member names and numbers.
namespace SAPbobsCOM
{
	public enum BoObjectTypes
	{
		oChartOfAccounts = 1, oBusinessPartners = 2, oItems = 4, oUsers = 12, oPurchaseInvoices = 18,
		oPurchaseDeliveryNotes = 20, oJournalEntries = 30, oCurrencyCodes = 37, oCurrencies = 37, oItemGroups = 52,
		oInventoryGenEntry = 59, oInventoryGenExit = 60, oWarehouses = 64, oUserFields = 152, oUserTables = 153,
		oEmployeesInfo = 171, oUserObjectsMD = 206, BoRecordset = 300
	}
	public enum BoYesNoEnum { tNO = 0, tYES = 1 }
	public enum BoWfTransOpt { wf_Commit = 0, wf_RollBack = 1 }
	public enum BoDataServerTypes { dst_MSSQL = 1, dst_DB_2 = 2, dst_SYBASE = 3, dst_MSSQL2005 = 4, dst_MAXDB = 5, dst_MSSQL2008 = 6, dst_MSSQL2012 = 7, dst_MSSQL2014 = 8, dst_HANADB = 9, dst_MSSQL2016 = 10, dst_MSSQL2017 = 11, dst_MSSQL2019 = 15 }
	public enum BoFieldTypes { db_Alpha = 0, db_Memo = 1, db_Numeric = 2, db_Date = 3, db_Float = 4 }
	public enum BoFldSubTypes { st_None = 0, st_Phone = 35, st_Percentage = 37, st_Address = 63, st_Link = 66, st_Checkbox = 67, st_Image = 73, st_Measurement = 77, st_Price = 80, st_Quantity = 81, st_Rate = 82, st_Sum = 83, st_Time = 84 }
	public enum BoUDOObjType { boud_MasterData = 1, boud_Document = 3 }
	public enum BoUTBTableType { bott_NoObject = 0, bott_MasterData = 1, bott_MasterDataLines = 2, bott_Document = 3, bott_DocumentLines = 4, bott_NoObjectAutoIncrement = 5 }
	public enum RoundingSysEnum { rsNoRounding = 0, rsRoundToTenHundredth = 1, rsRoundToOne = 2, rsRoundToTen = 3, rsRoundToFiveHundredth = 4 }
}
