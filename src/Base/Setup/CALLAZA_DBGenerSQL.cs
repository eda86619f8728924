/*
 * Creates the add-on's database structure through DI metadata objects and SQL texts, and logs each
 * step. The constructor fixes the log path from the reports directory and the company database,
 * then writes a header line. CALLAZA_m_DBGenerCompany adds missing user tables and fields,
 * CALLAZA_m_DBGenerStoredProcedures runs function, procedure and index texts, and
 * CALLAZA_m_DBGenerObjects adds missing user objects. All three take a progress counter from the
 * caller by ref, check CALLAZA_p_Storno before each item, and report through CALLAZA_m_Report,
 * which appends to the log and raises callaza_Inserting. CALLAZA_MetaData supplies the Recordset
 * reading and the DI error text used here and by the code-list import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using CALLAZA.Base.ProgressBar;

namespace CALLAZA.Base.DBGenerSql
{
	/// <summary>
	/// Generator struktury databazy doplnku: pouzivatelske tabulky a polia (CALLAZA_Company.xml) cez meta-data objekty DI,
	/// procedury a objekty z ich zdrojov, priebeh cez udalost callaza_Inserting, zaznam do log suboru
	/// </summary>
	public class CALLAZA_DBGenerSQL
	{
		private SAPbobsCOM.Company callaza_i_sboCompany;
		/// <summary>
		/// Each log line is appended to this file; the path is fixed once by the constructor.
		/// </summary>
		private string callaza_i_sLogFile;

		/// <summary>
		/// Udalost pri spracovani kazdeho prvku
		/// </summary>
		public event callaza_InsertingEventHandler callaza_Inserting;

		/// <summary>
		/// Poziadavka na prerusenie generovania
		/// </summary>
		public bool CALLAZA_p_Storno { get; set; }

		/// <summary>
		/// Sirka riadku spravy o priebehu (pocet znakov)
		/// </summary>
		public int CALLAZA_p_ProcessMessageWidth { get; set; }

		/// <summary>
		/// Konstruktor; vrati cestu k log suboru a zapise don verzie (databaza / subor)
		/// </summary>
		public CALLAZA_DBGenerSQL( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, SAPbobsCOM.Company callaza_a_sboCompany, ref string callaza_a_sLogFile, ArrayList callaza_a_alVersions )
		{
			callaza_i_sboCompany = callaza_a_sboCompany;
			// Creating an existing directory does nothing. The file path is built by plain
			// concatenation, so the directory path needs a trailing separator for the log file to
			// land inside it.
			Directory.CreateDirectory( callaza_a_clsAddOn.CALLAZA_p_ReportsDirectoryPath );
			callaza_i_sLogFile = callaza_a_clsAddOn.CALLAZA_p_ReportsDirectoryPath + "CALLAZA_DBGENER_" + callaza_a_sboCompany.CompanyDB + ".log";
			// Hands the log path back to the caller through the ref parameter.
			callaza_a_sLogFile = callaza_i_sLogFile;

			string[] callaza_l_sNames = { "AD", "DB", "SP", "OB", "CL" };
			StringBuilder callaza_l_sbLine = new StringBuilder( DateTime.Now.ToString( "yyyy.MM.dd HH:mm:ss" ) + "\t" + callaza_a_sboCompany.CompanyDB );
			// Entries 0 to 4 are paired with entries 5 to 9 and written as "old -> new", but only
			// while the second entry exists: with 7 entries only two pairs are written, and with
			// null only the time and database are.
			for( int i = 0; callaza_a_alVersions != null && i < 5 && i + 5 < callaza_a_alVersions.Count; i++ )
			{
				callaza_l_sbLine.Append( "\t" + callaza_l_sNames[i] + " " + callaza_a_alVersions[i] + " -> " + callaza_a_alVersions[i + 5] );
			}
			CALLAZA_m_Log( callaza_l_sbLine.ToString() );
		}

		/// <summary>
		/// Vytvori chybajuce pouzivatelske tabulky a polia podla CALLAZA_Company.xml
		/// </summary>
		public bool CALLAZA_m_DBGenerCompany( DataSet callaza_a_dsCompany, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount )
		{
			bool callaza_l_bResult = true;
			// Both sets ignore case and are filled once, so tables and fields created during this
			// run are not added to them.
			HashSet<string> callaza_l_hsTables = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
			HashSet<string> callaza_l_hsFields = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
			foreach( DataRow callaza_l_sRow in CALLAZA_MetaData.CALLAZA_m_Query( callaza_i_sboCompany, "SELECT TableName FROM OUTB" ).Rows )
			{
				callaza_l_hsTables.Add( callaza_l_sRow[0].ToString() );
			}
			foreach( DataRow callaza_l_sRow in CALLAZA_MetaData.CALLAZA_m_Query( callaza_i_sboCompany, "SELECT TableID, AliasID FROM CUFD" ).Rows )
			{
				// Keys have the form TableID.AliasID and are matched later against the table ID
				// (with "@" for user tables) and the field name as written in the file.
				callaza_l_hsFields.Add( callaza_l_sRow[0] + "." + callaza_l_sRow[1] );
			}

			foreach( DataRow callaza_l_drTable in callaza_a_dsCompany.Tables["Table"].Rows )
			{
				string callaza_l_sTable = callaza_l_drTable["name"].ToString();
				// A table marked system is never created; only its fields are added, keyed by its
				// name without "@".
				bool callaza_l_bSystem = CALLAZA_m_Attr( callaza_l_drTable, "system" ) == "Y";
				string callaza_l_sTableID = callaza_l_bSystem ? callaza_l_sTable : "@" + callaza_l_sTable;
				// Storno is checked before each table and each field; it returns false, leaving
				// what was already created in place.
				if( CALLAZA_p_Storno )
				{
					CALLAZA_m_Report( callaza_a_iMaxCounter, callaza_a_iIncrementCount, "Storno", "Storno", callaza_l_sTable );
					return false;
				}

				string callaza_l_sResult = "OK";
				if( !callaza_l_bSystem && !callaza_l_hsTables.Contains( callaza_l_sTable ) )
				{
					SAPbobsCOM.UserTablesMD callaza_l_sboTable = (SAPbobsCOM.UserTablesMD)callaza_i_sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.oUserTables );
					callaza_l_sboTable.TableName = callaza_l_sTable;
					// The DI description is limited to 30 characters, so longer texts are cut.
					callaza_l_sboTable.TableDescription = CALLAZA_m_Cut( CALLAZA_m_Attr( callaza_l_drTable, "description" ), 30 );
					if( CALLAZA_m_Attr( callaza_l_drTable, "type" ) != "" )
					{
						// Enum.Parse takes the attribute text as an enum member name; an unknown
						// name throws out of the method.
						callaza_l_sboTable.TableType = (SAPbobsCOM.BoUTBTableType)Enum.Parse( typeof( SAPbobsCOM.BoUTBTableType ), CALLAZA_m_Attr( callaza_l_drTable, "type" ) );
					}
					callaza_l_sResult = callaza_l_sboTable.Add() == 0 ? "OK" : CALLAZA_MetaData.CALLAZA_m_LastError( callaza_i_sboCompany );
				}
				else
				{
					callaza_l_sResult = "exists";
				}
				// A failed table makes the result false, but its fields are still tried.
				callaza_l_bResult &= callaza_l_sResult == "OK" || callaza_l_sResult == "exists";
				// The counter advances once per table and once per field, so 2 tables with 3
				// fields each move it by 8.
				callaza_a_iIncrementCount++;
				CALLAZA_m_Report( callaza_a_iMaxCounter, callaza_a_iIncrementCount, "Table", callaza_l_sTableID + " : " + callaza_l_sResult, callaza_l_sTable );

				foreach( DataRow callaza_l_drColumn in callaza_l_drTable.GetChildRows( "Table_Column" ) )
				{
					string callaza_l_sField = callaza_l_drColumn["name"].ToString();
					if( CALLAZA_p_Storno )
					{
						CALLAZA_m_Report( callaza_a_iMaxCounter, callaza_a_iIncrementCount, "Storno", "Storno", callaza_l_sTable );
						return false;
					}
					if( callaza_l_hsFields.Contains( callaza_l_sTableID + "." + callaza_l_sField ) )
					{
						// An existing field does not affect the result; only a failed Add does.
						callaza_l_sResult = "exists";
					}
					else
					{
						callaza_l_sResult = CALLAZA_m_AddField( callaza_l_sTableID, callaza_l_drColumn );
						callaza_l_bResult &= callaza_l_sResult == "OK";
					}
					callaza_a_iIncrementCount++;
					// The log line adds U_ to the name, while the lookup key uses the name as
					// written in the file.
					CALLAZA_m_Report( callaza_a_iMaxCounter, callaza_a_iIncrementCount, "Column", callaza_l_sTableID + ".U_" + callaza_l_sField + " : " + callaza_l_sResult, callaza_l_sTable );
				}
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Vytvori procedury, funkcie a indexy zo zdroja (tabulky procedure/function/index: name, text)
		/// </summary>
		public bool CALLAZA_m_DBGenerStoredProcedures( DataSet callaza_a_dsSP, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount, ref string callaza_a_sStepInfo )
		{
			// One Recordset runs every text in turn.
			SAPbobsCOM.Recordset callaza_l_sboRecordset = (SAPbobsCOM.Recordset)callaza_i_sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset );
			// Functions run first, then procedures, then indexes; kinds missing from the DataSet
			// are skipped.
			foreach( string callaza_l_sKind in new string[] { "function", "procedure", "index" } )
			{
				if( !callaza_a_dsSP.Tables.Contains( callaza_l_sKind ) )
				{
					continue;
				}
				DataTable callaza_l_dtKind = callaza_a_dsSP.Tables[callaza_l_sKind];
				// The SQL text comes from the column "<kind>_Text" if the table has one, otherwise
				// from "text".
				string callaza_l_sTextColumn = callaza_l_dtKind.Columns.Contains( callaza_l_sKind + "_Text" ) ? callaza_l_sKind + "_Text" : "text";
				foreach( DataRow callaza_l_drObject in callaza_l_dtKind.Rows )
				{
					if( CALLAZA_p_Storno )
					{
						return false;
					}
					// Set before the query runs, so if DoQuery throws, the ref value still names
					// the object being run.
					callaza_a_sStepInfo = callaza_l_sKind + " " + callaza_l_drObject["name"];
					callaza_l_sboRecordset.DoQuery( callaza_l_drObject[callaza_l_sTextColumn].ToString() );
					callaza_a_iIncrementCount++;
					// Every text that runs without an exception is reported as OK; nothing else is
					// checked.
					CALLAZA_m_Report( callaza_a_iMaxCounter, callaza_a_iIncrementCount, callaza_l_sKind, callaza_a_sStepInfo + " : OK", "" );
				}
			}
			return true;
		}

		/// <summary>
		/// Vytvori pouzivatelske objekty zo zdroja (tabulka Object: code, name, table, type)
		/// </summary>
		public bool CALLAZA_m_DBGenerObjects( DataSet callaza_a_dsOB, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount )
		{
			bool callaza_l_bResult = true;
			foreach( DataRow callaza_l_drObject in callaza_a_dsOB.Tables["Object"].Rows )
			{
				if( CALLAZA_p_Storno )
				{
					return false;
				}
				// A new object for each row. A Code that GetByKey finds is reported as "exists"
				// and does not count as a failure.
				SAPbobsCOM.UserObjectsMD callaza_l_sboObject = (SAPbobsCOM.UserObjectsMD)callaza_i_sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.oUserObjectsMD );
				string callaza_l_sCode = callaza_l_drObject["code"].ToString();
				string callaza_l_sResult = "exists";
				if( !callaza_l_sboObject.GetByKey( callaza_l_sCode ) )
				{
					callaza_l_sboObject.Code = callaza_l_sCode;
					callaza_l_sboObject.Name = CALLAZA_m_Attr( callaza_l_drObject, "name" );
					callaza_l_sboObject.TableName = CALLAZA_m_Attr( callaza_l_drObject, "table" );
					callaza_l_sboObject.ObjectType = (SAPbobsCOM.BoUDOObjType)Enum.Parse( typeof( SAPbobsCOM.BoUDOObjType ), CALLAZA_m_Attr( callaza_l_drObject, "type" ) );
					callaza_l_sResult = callaza_l_sboObject.Add() == 0 ? "OK" : CALLAZA_MetaData.CALLAZA_m_LastError( callaza_i_sboCompany );
					callaza_l_bResult &= callaza_l_sResult == "OK";
				}
				callaza_a_iIncrementCount++;
				CALLAZA_m_Report( callaza_a_iMaxCounter, callaza_a_iIncrementCount, "Object", callaza_l_sCode + " : " + callaza_l_sResult, "" );
			}
			return callaza_l_bResult;
		}

		/// <summary>
		/// Adds one field and returns "OK" or the DI error text; the description is cut to 30
		/// characters, as for tables.
		/// </summary>
		private string CALLAZA_m_AddField( string callaza_a_sTableID, DataRow callaza_a_drColumn )
		{
			SAPbobsCOM.UserFieldsMD callaza_l_sboField = (SAPbobsCOM.UserFieldsMD)callaza_i_sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.oUserFields );
			callaza_l_sboField.TableName = callaza_a_sTableID;
			callaza_l_sboField.Name = callaza_a_drColumn["name"].ToString();
			callaza_l_sboField.Description = CALLAZA_m_Cut( CALLAZA_m_Attr( callaza_a_drColumn, "description" ), 30 );
			// The type attribute is required: if it is empty or unknown, Enum.Parse throws.
			callaza_l_sboField.Type = (SAPbobsCOM.BoFieldTypes)Enum.Parse( typeof( SAPbobsCOM.BoFieldTypes ), CALLAZA_m_Attr( callaza_a_drColumn, "type" ) );
			if( CALLAZA_m_Attr( callaza_a_drColumn, "subtype" ) != "" )
			{
				callaza_l_sboField.SubType = (SAPbobsCOM.BoFldSubTypes)Enum.Parse( typeof( SAPbobsCOM.BoFldSubTypes ), CALLAZA_m_Attr( callaza_a_drColumn, "subtype" ) );
			}
			int callaza_l_iSize;
			// The size is used only when it is an integer and the type is neither float nor memo.
			if( int.TryParse( CALLAZA_m_Attr( callaza_a_drColumn, "size" ), out callaza_l_iSize ) && callaza_l_sboField.Type != SAPbobsCOM.BoFieldTypes.db_Float && callaza_l_sboField.Type != SAPbobsCOM.BoFieldTypes.db_Memo )
			{
				callaza_l_sboField.EditSize = callaza_l_iSize;
			}
			if( CALLAZA_m_Attr( callaza_a_drColumn, "default" ) != "" )
			{
				callaza_l_sboField.DefaultValue = CALLAZA_m_Attr( callaza_a_drColumn, "default" );
			}
			// Only "Y" makes the field mandatory; any other value or a missing attribute gives
			// tNO.
			callaza_l_sboField.Mandatory = CALLAZA_m_Attr( callaza_a_drColumn, "mandatory" ) == "Y" ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;
			return callaza_l_sboField.Add() == 0 ? "OK" : CALLAZA_MetaData.CALLAZA_m_LastError( callaza_i_sboCompany );
		}

		/// <summary>
		/// The log always gets the full message. The event gets it cut to
		/// CALLAZA_p_ProcessMessageWidth when that is above 3, so a width of 20 shows the first 20
		/// characters, and the default of 0 shows the whole message.
		/// </summary>
		private void CALLAZA_m_Report( int callaza_a_iMax, int callaza_a_iCurrent, string callaza_a_sObject, string callaza_a_sMessage, string callaza_a_sTable )
		{
			CALLAZA_m_Log( callaza_a_sMessage );
			if( callaza_Inserting != null )
			{
				CALLAZA_InsertingEventArgs callaza_l_clsArgs = new CALLAZA_InsertingEventArgs();
				callaza_l_clsArgs.CALLAZA_p_InsertingProgressMaxValue = callaza_a_iMax;
				callaza_l_clsArgs.CALLAZA_p_InsertingProgressCurrentValue = callaza_a_iCurrent;
				callaza_l_clsArgs.CALLAZA_p_InsertingCurrentObject = callaza_a_sObject;
				callaza_l_clsArgs.CALLAZA_p_InsertingCurrentMessage = CALLAZA_p_ProcessMessageWidth > 3 ? CALLAZA_m_Cut( callaza_a_sMessage, CALLAZA_p_ProcessMessageWidth ) : callaza_a_sMessage;
				callaza_l_clsArgs.CALLAZA_p_InsertingCurrentTable = callaza_a_sTable;
				callaza_Inserting( this, callaza_l_clsArgs );
			}
		}

		private void CALLAZA_m_Log( string callaza_a_sText )
		{
			// The file is opened for appending and closed again for each line, in UTF-8.
			using( StreamWriter callaza_l_swLog = new StreamWriter( callaza_i_sLogFile, true, Encoding.UTF8 ) )
			{
				callaza_l_swLog.WriteLine( callaza_a_sText );
			}
		}

		private static string CALLAZA_m_Attr( DataRow callaza_a_drRow, string callaza_a_sColumn )
		{
			// A missing column gives "", and so does a DBNull cell, because its ToString is empty.
			return callaza_a_drRow.Table.Columns.Contains( callaza_a_sColumn ) ? callaza_a_drRow[callaza_a_sColumn].ToString() : "";
		}

		private static string CALLAZA_m_Cut( string callaza_a_sText, int callaza_a_iLength )
		{
			// Texts at or under the length are returned unchanged.
			return callaza_a_sText.Length > callaza_a_iLength ? callaza_a_sText.Substring( 0, callaza_a_iLength ) : callaza_a_sText;
		}
	}

	/// <summary>
	/// Citanie cez DI Recordset (SQL bez hodnot) a chyby DI, spolocne pre generator, kodove zoznamy a UDF
	/// </summary>
	internal static class CALLAZA_MetaData
	{
		/// <summary>
		/// Vysledok SQL ako tabulka textov so stlpcami pomenovanymi podla vysledku
		/// </summary>
		internal static DataTable CALLAZA_m_Query( SAPbobsCOM.Company callaza_a_sboCompany, string callaza_a_sSql )
		{
			// Columns take the result's field names, and every value is stored as text, with null
			// stored as "".
			DataTable callaza_l_dtResult = new DataTable();
			SAPbobsCOM.Recordset callaza_l_sboRecordset = (SAPbobsCOM.Recordset)callaza_a_sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset );
			callaza_l_sboRecordset.DoQuery( callaza_a_sSql );
			for( int i = 0; i < callaza_l_sboRecordset.Fields.Count; i++ )
			{
				callaza_l_dtResult.Columns.Add( callaza_l_sboRecordset.Fields.Item( i ).Name );
			}
			// Rows are copied one by one until EoF; an empty result gives a table with columns but
			// no rows.
			while( !callaza_l_sboRecordset.EoF )
			{
				object[] callaza_l_oRow = new object[callaza_l_dtResult.Columns.Count];
				for( int i = 0; i < callaza_l_oRow.Length; i++ )
				{
					object callaza_l_oValue = callaza_l_sboRecordset.Fields.Item( i ).Value;
					callaza_l_oRow[i] = callaza_l_oValue == null ? "" : callaza_l_oValue.ToString();
				}
				callaza_l_dtResult.Rows.Add( callaza_l_oRow );
				callaza_l_sboRecordset.MoveNext();
			}
			return callaza_l_dtResult;
		}

		/// <summary>
		/// Posledna chyba DI ako text
		/// </summary>
		internal static string CALLAZA_m_LastError( SAPbobsCOM.Company callaza_a_sboCompany )
		{
			int callaza_l_iCode;
			string callaza_l_sText;
			// Reads the last DI error code and text and joins them into one message.
			callaza_a_sboCompany.GetLastError( out callaza_l_iCode, out callaza_l_sText );
			return "ErrorCode: " + callaza_l_iCode + "; Description: " + callaza_l_sText;
		}
	}
}
