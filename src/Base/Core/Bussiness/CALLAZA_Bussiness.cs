using System;
using System.Collections;
using System.IO;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.Base.Bussiness
{
	/// <summary>
	/// Business helper of an add-on: the query part plus the add-on's settings, licence values and modules.
	/// Registers itself as the add-on's business helper.
	/// </summary>
	public class CALLAZA_Bussiness : CALLAZA.Base.DataBase.CALLAZA_Bussiness
	{
		public CALLAZA_Bussiness( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn) : base( callaza_a_clsAddOn)
		{
			callaza_a_clsAddOn.CALLAZA_p_Bussiness = this;
		}

		#region Settings
		/// <summary>Value of a field of the single record of a user table (name without '@'); null when the table lacks it.</summary>
		private string CALLAZA_m_GetSetting( string callaza_a_sTable, string callaza_a_sField)
		{
			CALLAZA_DataSupply callaza_l_Data = CALLAZA_m_GetDataSupply( "SELECT TOP 1 * FROM [@" + callaza_a_sTable + "]");
			if( callaza_l_Data.CALLAZA_p_Rows.Count == 0) return null;
			CALLAZA_Columns callaza_l_Cols = callaza_l_Data.CALLAZA_p_Rows[0].CALLAZA_p_Columns;
			return callaza_l_Cols.Contains( callaza_a_sField) ? callaza_l_Cols[callaza_a_sField].CALLAZA_p_Value : null;
		}

		/// <summary>A setting of the add-on (its own settings table, else the framework's); "" when not set.</summary>
		public string CALLAZA_m_GetNastavenia( string callaza_a_sField)
		{
			string callaza_l_sValue = null;
			try{ callaza_l_sValue = CALLAZA_m_GetSetting( CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + "ANAS", callaza_a_sField);}
			catch( Exception) { callaza_l_sValue = null;}
			return callaza_l_sValue ?? ( CALLAZA_m_GetSetting( CALLAZA_p_AddOn.CALLAZA_p_TableNAS, callaza_a_sField) ?? string.Empty);
		}

		/// <summary>A general (framework) setting, e.g. the report login U_CALLAZA_RPTN; "" when not set.</summary>
		public string CALLAZA_m_GetNastaveniaDF( string callaza_a_sField)
		{
			return CALLAZA_m_GetSetting( CALLAZA_p_AddOn.CALLAZA_p_TableNAS, callaza_a_sField) ?? string.Empty;
		}

		/// <summary>Writes a field of a user-table record through the DI user-table object.</summary>
		private void CALLAZA_m_WriteField( string callaza_a_sTable, string callaza_a_sCode, string callaza_a_sField, string callaza_a_sValue)
		{
			SAPbobsCOM.UserTable callaza_l_Table = CALLAZA_p_SboCompany.UserTables.Item( callaza_a_sTable);
			if( !callaza_l_Table.GetByKey( callaza_a_sCode)) throw new Exception( "Record " + callaza_a_sCode + " of " + callaza_a_sTable + " not found");
			callaza_l_Table.UserFields.Fields.Item( callaza_a_sField).Value = callaza_a_sValue;
			if( callaza_l_Table.Update() != 0) throw new Exception( CALLAZA_p_SboCompany.GetLastErrorDescription());
		}

		/// <summary>
		/// Stores a licence value in the framework's settings record; when there is none yet, the record is created with
		/// the value, as the general settings form creates it on its first open (the next key, Code = the key padded).
		/// </summary>
		public void CALLAZA_m_UpdateLic( string callaza_a_sValue, string callaza_a_sField)
		{
			string callaza_l_sTable = CALLAZA_p_AddOn.CALLAZA_p_TableNAS;
			string callaza_l_sCode = CALLAZA_m_GetFirstValueFromRecord( "SELECT TOP 1 Code FROM [@" + callaza_l_sTable + "]");
			if( callaza_l_sCode != string.Empty)
			{
				CALLAZA_m_WriteField( callaza_l_sTable, callaza_l_sCode, callaza_a_sField, callaza_a_sValue);
				return;
			}
			string callaza_l_sKeyField = CALLAZA.Base.User.CALLAZA_UserTables.CALLAZA_m_GetKeyField( CALLAZA_p_SboCompany, callaza_l_sTable);
			string callaza_l_sKey = CALLAZA.DODB.CALLAZA_Keys.CALLAZA_m_NextKey( CALLAZA_p_SboCompany, callaza_l_sTable, callaza_l_sKeyField);
			using( CALLAZA.Base.Record.CALLAZA_Record callaza_l_Record = new CALLAZA.Base.Record.CALLAZA_Record( CALLAZA_p_SboCompany, callaza_l_sTable))
			{
				callaza_l_Record.CALLAZA_p_Code = CALLAZA.DODB.CALLAZA_Keys.CALLAZA_m_Code( callaza_l_sKey);
				callaza_l_Record.CALLAZA_m_SetUserFieldAndValue( callaza_l_sKeyField, callaza_l_sKey);
				callaza_l_Record.CALLAZA_m_SetUserFieldAndValue( callaza_a_sField, callaza_a_sValue);
				CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_Result = callaza_l_Record.CALLAZA_m_Add();
				if( callaza_l_Result.CALLAZA_p_IsError) throw new Exception( callaza_l_Result.CALLAZA_p_ErrorDescription);
			}
		}

		/// <summary>Copies the licence key file to .bak before a new licence is registered.</summary>
		public void CALLAZA_m_BackupOldLicence()
		{
			string callaza_l_sFile = CALLAZA_p_AddOn.CALLAZA_m_GetLicenceKeyFilePath();
			if( File.Exists( callaza_l_sFile)) File.Copy( callaza_l_sFile, callaza_l_sFile + ".bak", true);
		}

		/// <summary>Creation [0] and change [1] date of a database object that is not a user object; MinValue when absent.</summary>
		public DateTime[] CALLAZA_m_GetNonUserObject( string callaza_a_sName)
		{
			DateTime[] callaza_l_adt = new DateTime[] { DateTime.MinValue, DateTime.MinValue};
			try
			{
				foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_GetDataSupply( "SELECT name, crdate, refdate FROM dbo.sysobjects").CALLAZA_p_Rows)
				{
					if( callaza_l_Row.CALLAZA_p_Columns["name"].CALLAZA_p_Value != callaza_a_sName) continue;
					callaza_l_adt[0] = CALLAZA_m_ParseDateTime( callaza_l_Row.CALLAZA_p_Columns["crdate"].CALLAZA_p_Value);
					callaza_l_adt[1] = CALLAZA_m_ParseDateTime( callaza_l_Row.CALLAZA_p_Columns["refdate"].CALLAZA_p_Value);
				}
			}
			catch( Exception)
			{
				// The database lists no such objects: the object is absent.
			}
			return callaza_l_adt;
		}
		#endregion

		#region Modules
		/// <summary>Code of the module record (code, subcode) in the modules table, "" when none.</summary>
		private string CALLAZA_m_FindModul( string callaza_a_sCode, string callaza_a_sSubCode, out CALLAZA_Row callaza_a_Row)
		{
			callaza_a_Row = null;
			foreach( CALLAZA_Row callaza_l_Row in CALLAZA_m_GetDataSupply( "SELECT * FROM [@" + CALLAZA_p_AddOn.CALLAZA_p_TableMODUL + "]").CALLAZA_p_Rows)
			{
				if( callaza_l_Row.CALLAZA_p_Columns["U_CALLAZA_CODE"].CALLAZA_p_Value == ( callaza_a_sCode ?? "") && callaza_l_Row.CALLAZA_p_Columns["U_CALLAZA_SCODE"].CALLAZA_p_Value == ( callaza_a_sSubCode ?? ""))
				{
					callaza_a_Row = callaza_l_Row;
					return callaza_l_Row.CALLAZA_p_Columns["Code"].CALLAZA_p_Value;
				}
			}
			return string.Empty;
		}

		/// <summary>True when the module's stored registration (encrypted) names this module for this company.</summary>
		public bool CALLAZA_m_IsRegisteredModul( string callaza_a_sModul, string callaza_a_sSubModul)
		{
			try
			{
				CALLAZA_Row callaza_l_Row;
				if( CALLAZA_m_FindModul( callaza_a_sModul, callaza_a_sSubModul, out callaza_l_Row) == string.Empty) return false;
				string callaza_l_sReg = CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG( "A", callaza_l_Row.CALLAZA_p_Columns["U_CALLAZA_REG"].CALLAZA_p_Value);
				return callaza_l_sReg != string.Empty && callaza_l_sReg == callaza_a_sModul + ";" + callaza_a_sSubModul + ";" + CALLAZA_p_AddOn.CALLAZA_p_CompanyICO;
			}
			catch( Exception)
			{
				return false;
			}
		}

		/// <summary>Makes sure a module record exists for [code, subcode, module description, submodule description].</summary>
		public void CALLAZA_m_SetModuls( ArrayList callaza_a_alValues)
		{
			CALLAZA_Row callaza_l_Row;
			if( CALLAZA_m_FindModul( callaza_a_alValues[0].ToString(), callaza_a_alValues[1].ToString(), out callaza_l_Row) != string.Empty) return;
			string callaza_l_sMax = CALLAZA_m_GetFirstValueFromRecord( "SELECT MAX(CAST(Code AS INT)) FROM [@" + CALLAZA_p_AddOn.CALLAZA_p_TableMODUL + "]");
			string callaza_l_sCode = CALLAZA_m_DoplnNaPocetZnakov( CALLAZA_m_ParseInt( callaza_l_sMax) + 1, 8);
			SAPbobsCOM.UserTable callaza_l_Table = CALLAZA_p_SboCompany.UserTables.Item( CALLAZA_p_AddOn.CALLAZA_p_TableMODUL);
			callaza_l_Table.Code = callaza_l_sCode;
			// The record's name carries the module and submodule descriptions.
			string callaza_l_sName = ( callaza_a_alValues[2] + " " + callaza_a_alValues[3]).Trim();
			callaza_l_Table.Name = callaza_l_sName == string.Empty ? callaza_l_sCode : callaza_l_sName.Substring( 0, Math.Min( 30, callaza_l_sName.Length));
			callaza_l_Table.UserFields.Fields.Item( "U_CALLAZA_CODE").Value = callaza_a_alValues[0].ToString();
			callaza_l_Table.UserFields.Fields.Item( "U_CALLAZA_SCODE").Value = callaza_a_alValues[1].ToString();
			if( callaza_l_Table.Add() != 0) throw new Exception( CALLAZA_p_SboCompany.GetLastErrorDescription());
		}

		/// <summary>Stores whether a module is used: [code, subcode, "Y"/"N"].</summary>
		public void CALLAZA_m_ActiveModuls( ArrayList callaza_a_alValues)
		{
			CALLAZA_m_SetModulField( callaza_a_alValues, "U_CALLAZA_ENBL");
		}

		/// <summary>Stores the registration value of a licence file for a module: [code, subcode, reg].</summary>
		public void CALLAZA_m_RegistryModuls( ArrayList callaza_a_alValues)
		{
			CALLAZA_m_SetModulField( callaza_a_alValues, "U_CALLAZA_REG");
		}

		private void CALLAZA_m_SetModulField( ArrayList callaza_a_alValues, string callaza_a_sField)
		{
			CALLAZA_Row callaza_l_Row;
			string callaza_l_sCode = CALLAZA_m_FindModul( Convert.ToString( callaza_a_alValues[0]), Convert.ToString( callaza_a_alValues[1]), out callaza_l_Row);
			if( callaza_l_sCode == string.Empty) throw new Exception( "Module " + callaza_a_alValues[0] + ";" + callaza_a_alValues[1] + " is not in " + CALLAZA_p_AddOn.CALLAZA_p_TableMODUL);
			CALLAZA_m_WriteField( CALLAZA_p_AddOn.CALLAZA_p_TableMODUL, callaza_l_sCode, callaza_a_sField, Convert.ToString( callaza_a_alValues[2]));
		}
		#endregion
	}
}
