using System;
using System.Collections.Generic;
using System.Globalization;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.Base.Data
{
	/// <summary>Value conversions between the client's item text and the add-on's neutral text (invariant numbers, yyyyMMdd).</summary>
	public static class CALLAZA_Convert
	{
		private static readonly string[] callaza_c_asDates = { "yyyyMMdd", "yyyy-MM-dd", "yyyy.MM.dd", "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "yyyy-MM-dd HH:mm:ss", "yyyyMMdd HH:mm:ss", "MM/dd/yyyy"};

		/// <summary>A number with '.' or ',' as decimal point; empty or unreadable text gives false.</summary>
		public static bool CALLAZA_m_TryDecimal( string callaza_a_sValue, out decimal callaza_a_dValue)
		{
			string callaza_l_s = (callaza_a_sValue ?? string.Empty).Trim().Replace( " ", "");
			callaza_l_s = callaza_l_s.IndexOf( ',') >= 0 && callaza_l_s.IndexOf( '.') < 0 ? callaza_l_s.Replace( ',', '.') : callaza_l_s.Replace( ",", "");
			return decimal.TryParse( callaza_l_s, NumberStyles.Float, CultureInfo.InvariantCulture, out callaza_a_dValue);
		}

		public static decimal CALLAZA_m_ParseDecimal( string callaza_a_sValue)
		{
			decimal callaza_l_d;
			return CALLAZA_m_TryDecimal( callaza_a_sValue, out callaza_l_d) ? callaza_l_d : 0m;
		}

		/// <summary>Whole part of a number ("12", "12.000000"); 0 for empty or unreadable text.</summary>
		public static int CALLAZA_m_ParseInt( string callaza_a_sValue)
		{
			decimal callaza_l_d = CALLAZA_m_ParseDecimal( callaza_a_sValue);
			return callaza_l_d > int.MaxValue || callaza_l_d < int.MinValue ? 0 : (int)decimal.Truncate( callaza_l_d);
		}

		/// <summary>A date in one of the add-on's forms (yyyyMMdd, yyyy-MM-dd, dd.MM.yyyy …); DateTime.MinValue when unreadable.</summary>
		public static DateTime CALLAZA_m_ParseDateTime( string callaza_a_sValue)
		{
			DateTime callaza_l_dt;
			string callaza_l_s = (callaza_a_sValue ?? string.Empty).Trim();
			if( DateTime.TryParseExact( callaza_l_s, callaza_c_asDates, CultureInfo.InvariantCulture, DateTimeStyles.None, out callaza_l_dt)) return callaza_l_dt;
			return DateTime.TryParse( callaza_l_s, CultureInfo.InvariantCulture, DateTimeStyles.None, out callaza_l_dt) ? callaza_l_dt : DateTime.MinValue;
		}

		/// <summary>The neutral text of a value of the given client data type.</summary>
		public static string CALLAZA_m_ToNeutral( string callaza_a_sValue, SAPbouiCOM.BoDataType callaza_a_Type)
		{
			string callaza_l_s = callaza_a_sValue ?? string.Empty;
			if( callaza_l_s.Trim() == string.Empty) return string.Empty;
			switch( callaza_a_Type)
			{
				case SAPbouiCOM.BoDataType.dt_DATE:
					DateTime callaza_l_dt = CALLAZA_m_ParseDateTime( callaza_l_s);
					return callaza_l_dt == DateTime.MinValue ? callaza_l_s : callaza_l_dt.ToString( "yyyyMMdd", CultureInfo.InvariantCulture);
				case SAPbouiCOM.BoDataType.dt_SHORT_TEXT: case SAPbouiCOM.BoDataType.dt_LONG_TEXT:
					return callaza_l_s;
				default:
					decimal callaza_l_d;
					return CALLAZA_m_TryDecimal( callaza_l_s, out callaza_l_d) ? callaza_l_d.ToString( CultureInfo.InvariantCulture) : callaza_l_s;
			}
		}
	}
}

namespace CALLAZA.Base.Struct
{
	/// <summary>Where an item keeps its value: its client item kind and its binding (data-source table and alias).</summary>
	public struct CALLAZA_ItemInfo
	{
		public string CALLAZA_p_ItemUID;
		public SAPbouiCOM.BoFormItemTypes CALLAZA_p_Type;
		public bool CALLAZA_p_DataBound;
		/// <summary>DB data-source table ("@NAME"), empty for a user data source.</summary>
		public string CALLAZA_p_TableName;
		/// <summary>Field of the table, or UID of the user data source.</summary>
		public string CALLAZA_p_Alias;

		public CALLAZA_ItemInfo( SAPbouiCOM.Item callaza_a_SboItem)
		{
			CALLAZA_p_ItemUID = callaza_a_SboItem.UniqueID;
			CALLAZA_p_Type = callaza_a_SboItem.Type;
			CALLAZA_p_DataBound = false;
			CALLAZA_p_TableName = string.Empty;
			CALLAZA_p_Alias = string.Empty;
			SAPbouiCOM.DataBind callaza_l_Bind = null;
			object callaza_l_Specific = callaza_a_SboItem.Specific;
			if( callaza_l_Specific is SAPbouiCOM.EditText) callaza_l_Bind = ((SAPbouiCOM.EditText)callaza_l_Specific).DataBind;
			else if( callaza_l_Specific is SAPbouiCOM.ComboBox) callaza_l_Bind = ((SAPbouiCOM.ComboBox)callaza_l_Specific).DataBind;
			else if( callaza_l_Specific is SAPbouiCOM.CheckBox) callaza_l_Bind = ((SAPbouiCOM.CheckBox)callaza_l_Specific).DataBind;
			else if( callaza_l_Specific is SAPbouiCOM.OptionBtn) callaza_l_Bind = ((SAPbouiCOM.OptionBtn)callaza_l_Specific).DataBind;
			if( callaza_l_Bind != null && callaza_l_Bind.DataBound)
			{
				CALLAZA_p_DataBound = true;
				CALLAZA_p_TableName = callaza_l_Bind.TableName ?? string.Empty;
				CALLAZA_p_Alias = callaza_l_Bind.Alias ?? string.Empty;
			}
		}

		public bool CALLAZA_m_IsBoundTo( string callaza_a_sTable)
		{
			return CALLAZA_p_DataBound && CALLAZA_p_TableName != string.Empty
				&& string.Equals( CALLAZA_p_TableName.TrimStart( '@'), callaza_a_sTable.TrimStart( '@'), StringComparison.OrdinalIgnoreCase);
		}
	}
}

namespace CALLAZA.Base.Component
{
	using CALLAZA.Base.Struct;

	/// <summary>
	/// Reads and writes the value of a client item by its kind: a bound item through its DB or user data source, an
	/// unbound one through its specific (edit, combo, check box, option button, static text).
	/// </summary>
	public static class CALLAZA_Component
	{
		public static string CALLAZA_m_GetValue( SAPbouiCOM.Form callaza_a_SboForm, CALLAZA_ItemInfo callaza_a_Info)
		{
			if( callaza_a_Info.CALLAZA_p_DataBound)
			{
				if( callaza_a_Info.CALLAZA_p_TableName != string.Empty)
				{
					SAPbouiCOM.DBDataSource callaza_l_DB = callaza_a_SboForm.DataSources.DBDataSources.Item( callaza_a_Info.CALLAZA_p_TableName);
					if( callaza_l_DB.Size == 0) return string.Empty;
					return callaza_l_DB.GetValue( callaza_a_Info.CALLAZA_p_Alias, Math.Min( callaza_l_DB.Offset, callaza_l_DB.Size - 1)).TrimEnd();
				}
				return callaza_a_SboForm.DataSources.UserDataSources.Item( callaza_a_Info.CALLAZA_p_Alias).ValueEx;
			}
			object callaza_l_Specific = callaza_a_SboForm.Items.Item( callaza_a_Info.CALLAZA_p_ItemUID).Specific;
			if( callaza_l_Specific is SAPbouiCOM.EditText) return ((SAPbouiCOM.EditText)callaza_l_Specific).Value;
			if( callaza_l_Specific is SAPbouiCOM.ComboBox)
			{
				SAPbouiCOM.ValidValue callaza_l_Selected = ((SAPbouiCOM.ComboBox)callaza_l_Specific).Selected;
				return callaza_l_Selected == null ? string.Empty : callaza_l_Selected.Value;
			}
			if( callaza_l_Specific is SAPbouiCOM.CheckBox)
			{
				SAPbouiCOM.CheckBox callaza_l_Check = (SAPbouiCOM.CheckBox)callaza_l_Specific;
				return callaza_l_Check.Checked ? callaza_l_Check.ValOn : callaza_l_Check.ValOff;
			}
			if( callaza_l_Specific is SAPbouiCOM.OptionBtn)
			{
				SAPbouiCOM.OptionBtn callaza_l_Option = (SAPbouiCOM.OptionBtn)callaza_l_Specific;
				return callaza_l_Option.Selected ? callaza_l_Option.ValOn : callaza_l_Option.ValOff;
			}
			if( callaza_l_Specific is SAPbouiCOM.StaticText) return ((SAPbouiCOM.StaticText)callaza_l_Specific).Caption;
			return string.Empty;
		}

		/// <summary>Writes a value; items that hold none (labels, buttons, folders, matrices…) are left as they are.</summary>
		public static void CALLAZA_m_SetValue( SAPbouiCOM.Form callaza_a_SboForm, CALLAZA_ItemInfo callaza_a_Info, string callaza_a_sValue)
		{
			string callaza_l_sValue = callaza_a_sValue ?? string.Empty;
			if( callaza_a_Info.CALLAZA_p_DataBound)
			{
				if( callaza_a_Info.CALLAZA_p_TableName != string.Empty)
				{
					SAPbouiCOM.DBDataSource callaza_l_DB = callaza_a_SboForm.DataSources.DBDataSources.Item( callaza_a_Info.CALLAZA_p_TableName);
					if( callaza_l_DB.Size == 0) callaza_l_DB.InsertRecord( 0);
					callaza_l_DB.SetValue( callaza_a_Info.CALLAZA_p_Alias, Math.Min( callaza_l_DB.Offset, callaza_l_DB.Size - 1), callaza_l_sValue);
				}
				else callaza_a_SboForm.DataSources.UserDataSources.Item( callaza_a_Info.CALLAZA_p_Alias).ValueEx = callaza_l_sValue;
				return;
			}
			object callaza_l_Specific = callaza_a_SboForm.Items.Item( callaza_a_Info.CALLAZA_p_ItemUID).Specific;
			if( callaza_l_Specific is SAPbouiCOM.EditText) ((SAPbouiCOM.EditText)callaza_l_Specific).Value = callaza_l_sValue;
			else if( callaza_l_Specific is SAPbouiCOM.ComboBox)
			{
				SAPbouiCOM.ComboBox callaza_l_Combo = (SAPbouiCOM.ComboBox)callaza_l_Specific;
				foreach( SAPbouiCOM.ValidValue callaza_l_VV in callaza_l_Combo.ValidValues)
				{
					if( callaza_l_VV.Value == callaza_l_sValue) { callaza_l_Combo.Select( callaza_l_sValue, SAPbouiCOM.BoSearchKey.psk_ByValue); break;}
				}
			}
			else if( callaza_l_Specific is SAPbouiCOM.CheckBox)
			{
				SAPbouiCOM.CheckBox callaza_l_Check = (SAPbouiCOM.CheckBox)callaza_l_Specific;
				callaza_l_Check.Checked = callaza_l_sValue == callaza_l_Check.ValOn || string.Equals( callaza_l_sValue, bool.TrueString, StringComparison.OrdinalIgnoreCase);
			}
			else if( callaza_l_Specific is SAPbouiCOM.OptionBtn)
			{
				if( callaza_l_sValue == ((SAPbouiCOM.OptionBtn)callaza_l_Specific).ValOn) ((SAPbouiCOM.OptionBtn)callaza_l_Specific).Select();
			}
		}
	}
}

namespace CALLAZA.Base.User
{
	/// <summary>
	/// The company's user fields as the DI meta data lists them (CUFD, read once): each user table's fields in their
	/// order, its first field being the table's key field (U_CALLAZA_ZUV of @CALLAZA_AZUV...).
	/// </summary>
	public static class CALLAZA_UserTables
	{
		private static Dictionary<string, List<string>> callaza_i_dFields;

		/// <summary>Fields ("U_…") of a user table (name with or without "@"), in their order; empty when unknown.</summary>
		public static List<string> CALLAZA_m_GetFields( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sTable)
		{
			string callaza_l_sTable = callaza_a_sTable.TrimStart( '@');
			// Read again when the table is not known yet: its fields may have been generated since.
			if( callaza_i_dFields == null || !callaza_i_dFields.ContainsKey( callaza_l_sTable))
			{
				Dictionary<string, List<string>> callaza_l_dFields = new Dictionary<string, List<string>>( StringComparer.OrdinalIgnoreCase);
				try
				{
					using( CALLAZA_DataSupply callaza_l_Data = new CALLAZA_DataSupply( callaza_a_SboCompany, "SELECT TableID, AliasID, FieldID FROM CUFD ORDER BY TableID, FieldID"))
					{
						foreach( CALLAZA_Row callaza_l_Row in callaza_l_Data.CALLAZA_p_Rows)
						{
							string callaza_l_sTableID = callaza_l_Row.CALLAZA_p_Columns[0].CALLAZA_p_Value.TrimStart( '@');
							if( !callaza_l_dFields.ContainsKey( callaza_l_sTableID)) callaza_l_dFields[callaza_l_sTableID] = new List<string>();
							callaza_l_dFields[callaza_l_sTableID].Add( "U_" + callaza_l_Row.CALLAZA_p_Columns[1].CALLAZA_p_Value);
						}
					}
				}
				catch( Exception)
				{
					// No meta data readable: the forms work without keys found by field.
				}
				callaza_i_dFields = callaza_l_dFields;
			}
			List<string> callaza_l_lFields;
			return callaza_i_dFields.TryGetValue( callaza_l_sTable, out callaza_l_lFields) ? callaza_l_lFields : new List<string>();
		}

		/// <summary>The key field of a user table; empty when the table is unknown.</summary>
		public static string CALLAZA_m_GetKeyField( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sTable)
		{
			List<string> callaza_l_lFields = CALLAZA_m_GetFields( callaza_a_SboCompany, callaza_a_sTable);
			return callaza_l_lFields.Count > 0 ? callaza_l_lFields[0] : string.Empty;
		}

		/// <summary>True when the field is the key field of a user table other than the given one.</summary>
		public static bool CALLAZA_m_IsForeignKey( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sTable, string callaza_a_sField)
		{
			CALLAZA_m_GetFields( callaza_a_SboCompany, callaza_a_sTable);
			if( callaza_i_dFields == null) return false;
			foreach( KeyValuePair<string, List<string>> callaza_l_Entry in callaza_i_dFields)
			{
				if( string.Equals( callaza_l_Entry.Key, callaza_a_sTable.TrimStart( '@'), StringComparison.OrdinalIgnoreCase)) continue;
				if( callaza_l_Entry.Value.Count > 0 && string.Equals( callaza_l_Entry.Value[0], callaza_a_sField, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}
	}
}

namespace CALLAZA.DODB
{
	/// <summary>Keys of user-table records: the next key of a table and its Code (the key zero-padded to 8 digits).</summary>
	public static class CALLAZA_Keys
	{
		public static string CALLAZA_m_Code( string callaza_a_sKey)
		{
			string callaza_l_s = (callaza_a_sKey ?? string.Empty).Trim();
			return callaza_l_s.Length < 8 ? callaza_l_s.PadLeft( 8, '0') : callaza_l_s;
		}

		/// <summary>Highest key of the table plus one (the query names only the table and its key field).</summary>
		public static string CALLAZA_m_NextKey( SAPbobsCOM.Company callaza_a_SboCompany, string callaza_a_sTable, string callaza_a_sKeyField)
		{
			using( CALLAZA_DataSupply callaza_l_Data = new CALLAZA_DataSupply( callaza_a_SboCompany,
				"SELECT MAX(" + callaza_a_sKeyField + ") FROM [@" + callaza_a_sTable.TrimStart( '@') + "]"))
			{
				int callaza_l_iMax = callaza_l_Data.CALLAZA_p_Rows.Count == 0 ? 0 : CALLAZA.Base.Data.CALLAZA_Convert.CALLAZA_m_ParseInt( callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
				return (callaza_l_iMax + 1).ToString( CultureInfo.InvariantCulture);
			}
		}
	}
}
