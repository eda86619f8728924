using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.Base.DataBase
{
	/// <summary>
	/// Query part of the business helper: SQL source entries, reads through the DI Recordset, stored procedures,
	/// values of client form items, admin info, and the date and number conversions the forms use.
	/// </summary>
	public class CALLAZA_Bussiness
	{
		private static readonly CultureInfo callaza_c_Inv = CultureInfo.InvariantCulture;

		private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
		private CALLAZA.Base.Tools.CALLAZA_GlobalCrypting callaza_i_clsGlobalCrypting = new CALLAZA.Base.Tools.CALLAZA_GlobalCrypting();

		public CALLAZA_Bussiness( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
		}

		public CALLAZA.Base.AddOn.CALLAZA_AddOn CALLAZA_p_AddOn { get{ return callaza_i_clsAddOn;}}
		/// <summary>The add-on's current DI company.</summary>
		public SAPbobsCOM.Company CALLAZA_p_SboCompany { get{ return callaza_i_clsAddOn.CALLAZA_p_SboCompany;}}
		public SAPbouiCOM.Application CALLAZA_p_SboApplication { get{ return callaza_i_clsAddOn.CALLAZA_p_SboApplication;}}
		public CALLAZA.Base.Tools.CALLAZA_GlobalCrypting CALLAZA_p_GlobalCrypting { get{ return callaza_i_clsGlobalCrypting;}}

		/// <summary>Reads the standard texts of the add-on (overridden by the add-on).</summary>
		public virtual void CALLAZA_m_ReadStandardMessages()
		{
		}

		#region Queries
		/// <summary>Text of entry n of an SQL source file, "" when missing.</summary>
		public string CALLAZA_m_GetSelectFromXml( string callaza_a_sFilePath, int callaza_a_iNumber)
		{
			return CALLAZA.Base.XML.Document.CALLAZA_SqlSource.CALLAZA_m_GetSelect( callaza_a_sFilePath, callaza_a_iNumber);
		}

		public CALLAZA_DataSupply CALLAZA_m_GetDataSupply( string callaza_a_sSelect)
		{
			return new CALLAZA_DataSupply( CALLAZA_p_SboCompany, callaza_a_sSelect);
		}

		/// <summary>First column of the first row as text, "" when there is no row.</summary>
		public string CALLAZA_m_GetFirstValueFromRecord( string callaza_a_sSelect)
		{
			CALLAZA_DataSupply callaza_l_Data = CALLAZA_m_GetDataSupply( callaza_a_sSelect);
			return callaza_l_Data.CALLAZA_p_Rows.Count > 0 && callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns.Count > 0 ? callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value : string.Empty;
		}

		public DataTable CALLAZA_m_GetDataTable( string callaza_a_sSelect)
		{
			SAPbobsCOM.Recordset callaza_l_rs = (SAPbobsCOM.Recordset)CALLAZA_p_SboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset);
			callaza_l_rs.DoQuery( callaza_a_sSelect);
			return CALLAZA_m_RecordsetToTable( callaza_l_rs);
		}

		/// <summary>The rows of a run Recordset as a DataTable; column types from the first row (text when NULL).</summary>
		public static DataTable CALLAZA_m_RecordsetToTable( SAPbobsCOM.Recordset callaza_a_rs)
		{
			DataTable callaza_l_dt = new DataTable( "Result");
			int callaza_l_iFields = callaza_a_rs.Fields.Count;
			for( int i = 0; i < callaza_l_iFields; i++)
			{
				object callaza_l_Val = callaza_a_rs.EoF ? null : callaza_a_rs.Fields.Item( i).Value;
				string callaza_l_sName = callaza_a_rs.Fields.Item( i).Name;
				if( callaza_l_dt.Columns.Contains( callaza_l_sName)) callaza_l_sName += "_" + i;
				callaza_l_dt.Columns.Add( callaza_l_sName, callaza_l_Val == null || callaza_l_Val is DBNull ? typeof(string) : callaza_l_Val.GetType());
			}
			while( !callaza_a_rs.EoF)
			{
				DataRow callaza_l_dr = callaza_l_dt.NewRow();
				for( int i = 0; i < callaza_l_iFields; i++)
				{
					object callaza_l_Val = callaza_a_rs.Fields.Item( i).Value;
					callaza_l_dr[i] = callaza_l_Val == null ? DBNull.Value : ( callaza_l_dt.Columns[i].DataType == typeof(string) && !( callaza_l_Val is DBNull) ? CALLAZA_DataSupply.CALLAZA_m_ToText( callaza_l_Val) : ( callaza_l_Val is DBNull ? DBNull.Value : Convert.ChangeType( callaza_l_Val, callaza_l_dt.Columns[i].DataType, callaza_c_Inv)));
				}
				callaza_l_dt.Rows.Add( callaza_l_dr);
				callaza_a_rs.MoveNext();
			}
			return callaza_l_dt;
		}

		/// <summary>Frees a table got from CALLAZA_m_GetDataTable; null is allowed.</summary>
		public void CALLAZA_m_ReleaseDataTable( DataTable callaza_a_dt)
		{
			if( callaza_a_dt != null)
			{
				callaza_a_dt.Clear();
				callaza_a_dt.Dispose();
			}
		}

		/// <summary>Runs a command; an error is thrown.</summary>
		public void CALLAZA_m_ExecSQLCommand( string callaza_a_sCommand)
		{
			SAPbobsCOM.Recordset callaza_l_rs = (SAPbobsCOM.Recordset)CALLAZA_p_SboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset);
			callaza_l_rs.DoQuery( callaza_a_sCommand);
		}

		/// <summary>Runs a command; false with the database's text when it fails.</summary>
		public bool CALLAZA_m_ExecSQLCommand( string callaza_a_sCommand, out string callaza_a_sErrorMessage)
		{
			callaza_a_sErrorMessage = string.Empty;
			try
			{
				CALLAZA_m_ExecSQLCommand( callaza_a_sCommand);
				return true;
			}
			catch( Exception ex)
			{
				callaza_a_sErrorMessage = ex.Message;
				return false;
			}
		}

		public CALLAZA_ResultSP CALLAZA_m_RunStoredProcedure( string callaza_a_sName, ArrayList callaza_a_alParameters)
		{
			return CALLAZA_m_RunStoredProcedure( callaza_a_sName, callaza_a_alParameters, true);
		}

		/// <summary>Runs a stored procedure; with callaza_a_bTableOnError false a refused call leaves the result table null.</summary>
		public CALLAZA_ResultSP CALLAZA_m_RunStoredProcedure( string callaza_a_sName, ArrayList callaza_a_alParameters, bool callaza_a_bTableOnError)
		{
			return new CALLAZA_StoredProc( callaza_i_clsAddOn, CALLAZA_p_SboCompany).CALLAZA_m_RunSP( callaza_a_sName, callaza_a_alParameters, callaza_a_bTableOnError);
		}

		/// <summary>
		/// A value of the company's administration (AdminInfo property of that name, e.g. LocalCurrency, Country,
		/// DirectIndirectRate, TotalsAccuracy, CompanyName). False when there is no such value.
		/// </summary>
		public virtual bool CALLAZA_m_GetAdminInfo( string callaza_a_sCode, ref string callaza_a_sValue)
		{
			return CALLAZA_m_ReadAdminInfo( CALLAZA_p_SboCompany, callaza_a_sCode, ref callaza_a_sValue);
		}

		/// <summary>The AdminInfo property of that name as text; false when there is none.</summary>
		public static bool CALLAZA_m_ReadAdminInfo( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sCode, ref string callaza_a_sValue)
		{
			SAPbobsCOM.CompanyService callaza_l_Service = (SAPbobsCOM.CompanyService)callaza_a_SboCompany.GetCompanyService();
			SAPbobsCOM.AdminInfo callaza_l_Info = callaza_l_Service.GetAdminInfo();
			PropertyInfo callaza_l_Prop = callaza_l_Info.GetType().GetProperty( callaza_a_sCode);
			if( callaza_l_Prop == null) return false;
			object callaza_l_Val = callaza_l_Prop.GetValue( callaza_l_Info, null);
			callaza_a_sValue = callaza_l_Val is Enum ? callaza_l_Val.ToString() : CALLAZA_DataSupply.CALLAZA_m_ToText( callaza_l_Val);
			return true;
		}
		#endregion

		#region Items of client forms
		private static object CALLAZA_m_GetSpecificValue( SAPbouiCOM.Form callaza_a_Form, string callaza_a_sItemUID)
		{
			object callaza_l_Specific = callaza_a_Form.Items.Item( callaza_a_sItemUID).Specific;
			if( callaza_l_Specific is SAPbouiCOM.EditText) return ((SAPbouiCOM.EditText)callaza_l_Specific).Value;
			if( callaza_l_Specific is SAPbouiCOM.CheckBox) return ((SAPbouiCOM.CheckBox)callaza_l_Specific).Checked;
			if( callaza_l_Specific is SAPbouiCOM.StaticText) return ((SAPbouiCOM.StaticText)callaza_l_Specific).Caption;
			if( callaza_l_Specific is SAPbouiCOM.ComboBox)
			{
				SAPbouiCOM.ValidValue callaza_l_Sel = ((SAPbouiCOM.ComboBox)callaza_l_Specific).Selected;
				return callaza_l_Sel == null ? string.Empty : callaza_l_Sel.Value;
			}
			throw new Exception( "Item " + callaza_a_sItemUID + " holds no value");
		}

		/// <summary>Value of an item: text of an edit, combo (selected value) or static text; bool of a check box.</summary>
		public object CALLAZA_m_GetItemValue( SAPbouiCOM.Form callaza_a_Form, string callaza_a_sItemUID)
		{
			return CALLAZA_m_GetSpecificValue( callaza_a_Form, callaza_a_sItemUID);
		}
		/// <summary>Value of an item on the client form of that type and instance number.</summary>
		public object CALLAZA_m_GetItemValue( int callaza_a_iFormType, int callaza_a_iFormTypeCount, string callaza_a_sItemUID)
		{
			return CALLAZA_m_GetSpecificValue( CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount( callaza_a_iFormType, callaza_a_iFormTypeCount), callaza_a_sItemUID);
		}

		/// <summary>Sets an edit, combo (by value), check box ("Y"/"true") or static text.</summary>
		public void CALLAZA_m_SetItemValue( SAPbouiCOM.Form callaza_a_Form, string callaza_a_sItemUID, string callaza_a_sValue)
		{
			object callaza_l_Specific = callaza_a_Form.Items.Item( callaza_a_sItemUID).Specific;
			// A value set through the client counts as changed on the add-on form (the client validates it as typed).
			CALLAZA.Base.Form.CALLAZA_Form callaza_l_clsForm = callaza_i_clsAddOn.CALLAZA_m_FindForm( callaza_a_Form.UniqueID);
			CALLAZA.Base.Form.CALLAZA_Item callaza_l_clsItem = callaza_l_clsForm == null ? null : callaza_l_clsForm.CALLAZA_p_Items[callaza_a_sItemUID];
			if( callaza_l_clsItem != null && callaza_l_clsItem.CALLAZA_p_Value != (callaza_a_sValue ?? string.Empty)) callaza_l_clsItem.CALLAZA_p_ValueChanged = true;
			if( callaza_l_Specific is SAPbouiCOM.EditText) ((SAPbouiCOM.EditText)callaza_l_Specific).Value = callaza_a_sValue ?? string.Empty;
			else if( callaza_l_Specific is SAPbouiCOM.ComboBox) ((SAPbouiCOM.ComboBox)callaza_l_Specific).Select( callaza_a_sValue ?? string.Empty, SAPbouiCOM.BoSearchKey.psk_ByValue);
			else if( callaza_l_Specific is SAPbouiCOM.CheckBox) ((SAPbouiCOM.CheckBox)callaza_l_Specific).Checked = callaza_a_sValue == "Y" || string.Equals( callaza_a_sValue, "true", StringComparison.OrdinalIgnoreCase);
			else if( callaza_l_Specific is SAPbouiCOM.StaticText) ((SAPbouiCOM.StaticText)callaza_l_Specific).Caption = callaza_a_sValue ?? string.Empty;
			else throw new Exception( "Item " + callaza_a_sItemUID + " holds no value");
		}
		public void CALLAZA_m_SetItemValue( string callaza_a_sFormUID, string callaza_a_sItemUID, string callaza_a_sValue)
		{
			CALLAZA_m_SetItemValue( CALLAZA_p_SboApplication.Forms.Item( callaza_a_sFormUID), callaza_a_sItemUID, callaza_a_sValue);
		}
		public void CALLAZA_m_SetItemValue( int callaza_a_iFormType, int callaza_a_iFormTypeCount, string callaza_a_sItemUID, string callaza_a_sValue)
		{
			CALLAZA_m_SetItemValue( CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount( callaza_a_iFormType, callaza_a_iFormTypeCount), callaza_a_sItemUID, callaza_a_sValue);
		}

		/// <summary>Points a linked button at the business object it opens.</summary>
		public void CALLAZA_m_LinkToBObject( SAPbouiCOM.Form callaza_a_Form, string callaza_a_sItemUID, SAPbouiCOM.BoLinkedObject callaza_a_Object)
		{
			((SAPbouiCOM.LinkedButton)callaza_a_Form.Items.Item( callaza_a_sItemUID).Specific).LinkedObject = callaza_a_Object;
		}

		/// <summary>Numbers (1-based) of the selected rows of a matrix.</summary>
		public ArrayList CALLAZA_m_GetMatrixSelectedRows( SAPbouiCOM.Form callaza_a_Form, SAPbouiCOM.Matrix callaza_a_Matrix)
		{
			ArrayList callaza_l_alRows = new ArrayList();
			for( int i = 1; i <= callaza_a_Matrix.RowCount; i++)
			{
				if( callaza_a_Matrix.IsRowSelected( i)) callaza_l_alRows.Add( i);
			}
			return callaza_l_alRows;
		}

		/// <summary>Fills a matrix with the rows of a query: each column gets the value of the alias equal to its UID.</summary>
		public void CALLAZA_m_SetMatrixFromDataSupply( SAPbouiCOM.Form callaza_a_Form, string callaza_a_sMatrixUID, string callaza_a_sSelect)
		{
			SAPbouiCOM.Matrix callaza_l_Matrix = (SAPbouiCOM.Matrix)callaza_a_Form.Items.Item( callaza_a_sMatrixUID).Specific;
			CALLAZA_DataSupply callaza_l_Data = CALLAZA_m_GetDataSupply( callaza_a_sSelect);
			callaza_l_Matrix.Clear();
			if( callaza_l_Data.CALLAZA_p_Rows.Count > 0) callaza_l_Matrix.AddRow( callaza_l_Data.CALLAZA_p_Rows.Count, -1);
			for( int r = 0; r < callaza_l_Data.CALLAZA_p_Rows.Count; r++)
			{
				for( int c = 0; c < callaza_l_Matrix.Columns.Count; c++)
				{
					SAPbouiCOM.Column callaza_l_Col = callaza_l_Matrix.Columns.Item( c);
					if( !callaza_l_Data.CALLAZA_p_Rows[r].CALLAZA_p_Columns.Contains( callaza_l_Col.UniqueID)) continue;
					string callaza_l_sVal = callaza_l_Data.CALLAZA_p_Rows[r].CALLAZA_p_Columns[callaza_l_Col.UniqueID].CALLAZA_p_Value;
					object callaza_l_Cell = callaza_l_Col.Cells.Item( r + 1).Specific;
					if( callaza_l_Cell is SAPbouiCOM.EditText) ((SAPbouiCOM.EditText)callaza_l_Cell).Value = callaza_l_sVal;
					else if( callaza_l_Cell is SAPbouiCOM.ComboBox) ((SAPbouiCOM.ComboBox)callaza_l_Cell).Select( callaza_l_sVal, SAPbouiCOM.BoSearchKey.psk_ByValue);
					else if( callaza_l_Cell is SAPbouiCOM.CheckBox) ((SAPbouiCOM.CheckBox)callaza_l_Cell).Checked = callaza_l_sVal == "Y";
				}
			}
		}
		#endregion

		#region Conversions
		/// <summary>Whole part of a number; 0 for empty or unreadable text.</summary>
		public int CALLAZA_m_ParseInt( string callaza_a_sValue) { return CALLAZA.Base.Data.CALLAZA_Convert.CALLAZA_m_ParseInt( callaza_a_sValue);}

		/// <summary>A number with '.' or ',' as decimal point; 0 when empty or not a number.</summary>
		public decimal CALLAZA_m_ParseDecimal( string callaza_a_sValue) { return CALLAZA.Base.Data.CALLAZA_Convert.CALLAZA_m_ParseDecimal( callaza_a_sValue);}

		/// <summary>A date in one of the add-on's forms; DateTime.MinValue when none.</summary>
		public DateTime CALLAZA_m_ParseDateTime( string callaza_a_sValue) { return CALLAZA.Base.Data.CALLAZA_Convert.CALLAZA_m_ParseDateTime( callaza_a_sValue);}

		/// <summary>Rounds half away from zero.</summary>
		public decimal CALLAZA_m_ZaokruhliMatematicky( decimal callaza_a_dValue, int callaza_a_iDecimals)
		{
			return Math.Round( callaza_a_dValue, Math.Max( 0, Math.Min( 28, callaza_a_iDecimals)), MidpointRounding.AwayFromZero);
		}

		/// <summary>Number as shown to the user: fixed decimals, with thousands groups when asked.</summary>
		public string CALLAZA_m_TransformNumberToString( decimal callaza_a_dValue, int callaza_a_iDecimals, bool callaza_a_bGroups)
		{
			return CALLAZA_m_ZaokruhliMatematicky( callaza_a_dValue, callaza_a_iDecimals).ToString( ( callaza_a_bGroups ? "N" : "F") + Math.Max( 0, callaza_a_iDecimals), callaza_c_Inv);
		}

		/// <summary>A number text in any culture as the client's edit fields take it ('.' decimal point).</summary>
		public string CALLAZA_m_ConvertNumberSqlToSap( string callaza_a_sValue)
		{
			return CALLAZA_m_ParseDecimal( callaza_a_sValue).ToString( callaza_c_Inv);
		}

		/// <summary>yyyyMMdd → the date as shown (dd.MM.yyyy); "" stays "".</summary>
		public string CALLAZA_m_ConvertDateSqlToSap( string callaza_a_sDate)
		{
			DateTime callaza_l_dt = CALLAZA_m_ParseDateTime( callaza_a_sDate);
			return callaza_l_dt == DateTime.MinValue ? string.Empty : callaza_l_dt.ToString( "dd.MM.yyyy", callaza_c_Inv);
		}

		/// <summary>A date as the client gives it → yyyy-MM-dd (separated) or yyyyMMdd; "" when it is no date.</summary>
		public string CALLAZA_m_ConvertDateSapToSql( string callaza_a_sDate, bool callaza_a_bSeparated, SAPbobsCOM.Company callaza_a_SboCompany)
		{
			DateTime callaza_l_dt = CALLAZA_m_ParseDateTime( callaza_a_sDate);
			return callaza_l_dt == DateTime.MinValue ? string.Empty : callaza_l_dt.ToString( callaza_a_bSeparated ? "yyyy-MM-dd" : "yyyyMMdd", callaza_c_Inv);
		}

		/// <summary>yyyyMMdd → yyyy-MM-dd; "" stays "".</summary>
		public string CALLAZA_m_ConvertDateSqlToSqlSeparated( string callaza_a_sDate)
		{
			DateTime callaza_l_dt = CALLAZA_m_ParseDateTime( callaza_a_sDate);
			return callaza_l_dt == DateTime.MinValue ? string.Empty : callaza_l_dt.ToString( "yyyy-MM-dd", callaza_c_Inv);
		}

		public string CALLAZA_m_ConvertDateTimeToSql( DateTime callaza_a_dtDate)
		{
			return callaza_a_dtDate.ToString( "yyyyMMdd", callaza_c_Inv);
		}

		/// <summary>Today as yyyy-MM-dd (separated) or yyyyMMdd.</summary>
		public string CALLAZA_m_GetCurrentDateForSQL( bool callaza_a_bSeparated)
		{
			return CALLAZA_m_GetCurrentDateForSQL( callaza_a_bSeparated ? "-" : "");
		}
		public string CALLAZA_m_GetCurrentDateForSQL( string callaza_a_sSeparator)
		{
			return DateTime.Today.ToString( "yyyy'" + callaza_a_sSeparator + "'MM'" + callaza_a_sSeparator + "'dd", callaza_c_Inv);
		}

		/// <summary>The number left-padded with zeros to the given length.</summary>
		public string CALLAZA_m_DoplnNaPocetZnakov( int callaza_a_iValue, int callaza_a_iLength)
		{
			return callaza_a_iValue.ToString( callaza_c_Inv).PadLeft( callaza_a_iLength, '0');
		}
		#endregion

		#region Files, users
		/// <summary>Text of a file; an encrypted file goes through the global crypting with the given key.</summary>
		public string CALLAZA_m_GetTextFileContent( string callaza_a_sPath, bool callaza_a_bCrypted, string callaza_a_sKeyId)
		{
			string callaza_l_sText = File.ReadAllText( callaza_a_sPath);
			return callaza_a_bCrypted ? CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG( callaza_a_sKeyId, callaza_l_sText) : callaza_l_sText;
		}

		/// <summary>An attribute of the add-on's assembly by its short name ("Company", "Product", "Title" …), "" if absent.</summary>
		public string CALLAZA_m_GetAssemblyAttribute( string callaza_a_sName)
		{
			Assembly callaza_l_Assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			foreach( object callaza_l_Attr in callaza_l_Assembly.GetCustomAttributes( false))
			{
				if( callaza_l_Attr.GetType().Name != "Assembly" + callaza_a_sName + "Attribute") continue;
				PropertyInfo callaza_l_Prop = callaza_l_Attr.GetType().GetProperty( callaza_a_sName);
				if( callaza_l_Prop != null) return Convert.ToString( callaza_l_Prop.GetValue( callaza_l_Attr, null));
			}
			return string.Empty;
		}

		/// <summary>The OUSR row of the client user (USERID, U_NAME, PortNum, E_Mail), null when none.</summary>
		private CALLAZA_Row CALLAZA_m_GetUser( int callaza_a_iUserSign)
		{
			foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_GetDataSupply( "SELECT USERID, U_NAME, PortNum, E_Mail FROM OUSR").CALLAZA_p_Rows)
			{
				if( callaza_l_Row.CALLAZA_p_Columns["USERID"].CALLAZA_p_Value == callaza_a_iUserSign.ToString( callaza_c_Inv)) return callaza_l_Row;
			}
			return null;
		}

		/// <summary>Name of the client user.</summary>
		public void CALLAZA_m_GetUserName( int callaza_a_iUserSign, ref string callaza_a_sValue)
		{
			CALLAZA_Row callaza_l_User = CALLAZA_m_GetUser( callaza_a_iUserSign);
			callaza_a_sValue = callaza_l_User == null ? string.Empty : callaza_l_User.CALLAZA_p_Columns["U_NAME"].CALLAZA_p_Value;
		}

		/// <summary>"MobilePhoneNumber" and "eMail" of the client user ("" when unknown).</summary>
		public Hashtable CALLAZA_m_GetUserContact( int callaza_a_iUserSign)
		{
			CALLAZA_Row callaza_l_User = CALLAZA_m_GetUser( callaza_a_iUserSign);
			Hashtable callaza_l_ht = new Hashtable();
			callaza_l_ht["MobilePhoneNumber"] = callaza_l_User == null ? string.Empty : callaza_l_User.CALLAZA_p_Columns["PortNum"].CALLAZA_p_Value;
			callaza_l_ht["eMail"] = callaza_l_User == null ? string.Empty : callaza_l_User.CALLAZA_p_Columns["E_Mail"].CALLAZA_p_Value;
			return callaza_l_ht;
		}

		/// <summary>Fills FIRSTNAME, LASTNAME, OFFICETEL, MOBILE, EMAIL of the employee linked to the client user.</summary>
		public void CALLAZA_m_GetEmployeeInfo( int callaza_a_iUserSign, ref Hashtable callaza_a_htValues)
		{
			CALLAZA_DataSupply callaza_l_Data = CALLAZA_m_GetDataSupply( "SELECT userId, firstName, lastName, officeTel, mobile, email FROM OHEM");
			foreach( CALLAZA_Row callaza_l_Row in callaza_l_Data.CALLAZA_p_Rows)
			{
				if( callaza_l_Row.CALLAZA_p_Columns["userId"].CALLAZA_p_Value != callaza_a_iUserSign.ToString( callaza_c_Inv)) continue;
				callaza_a_htValues["FIRSTNAME"] = callaza_l_Row.CALLAZA_p_Columns["firstName"].CALLAZA_p_Value;
				callaza_a_htValues["LASTNAME"] = callaza_l_Row.CALLAZA_p_Columns["lastName"].CALLAZA_p_Value;
				callaza_a_htValues["OFFICETEL"] = callaza_l_Row.CALLAZA_p_Columns["officeTel"].CALLAZA_p_Value;
				callaza_a_htValues["MOBILE"] = callaza_l_Row.CALLAZA_p_Columns["mobile"].CALLAZA_p_Value;
				callaza_a_htValues["EMAIL"] = callaza_l_Row.CALLAZA_p_Columns["email"].CALLAZA_p_Value;
				break;
			}
		}

		/// <summary>
		/// Password typing: the typed character is added to (backspace removes from) the hidden value, and the item
		/// shows as many '*'.
		/// </summary>
		public void CALLAZA_m_CitajHeslo( int callaza_a_iCharPressed, SAPbouiCOM.BoModifiersEnum callaza_a_Modifiers, CALLAZA.Base.Form.CALLAZA_Item callaza_a_clsItem, ref string callaza_a_sValue)
		{
			callaza_a_sValue = callaza_a_sValue ?? string.Empty;
			if( callaza_a_iCharPressed == 8)
			{
				if( callaza_a_sValue.Length > 0) callaza_a_sValue = callaza_a_sValue.Substring( 0, callaza_a_sValue.Length - 1);
			}
			else if( callaza_a_iCharPressed >= 32 && ( callaza_a_Modifiers & SAPbouiCOM.BoModifiersEnum.mt_CTRL) == 0)
			{
				callaza_a_sValue += (char)callaza_a_iCharPressed;
			}
			callaza_a_clsItem.CALLAZA_p_Value = new string( '*', callaza_a_sValue.Length);
		}
		#endregion
	}
}
