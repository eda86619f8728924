/*
 * Imports code-list rows from an XML file into user tables through the DI API, and deletes
 * code-list rows that have a given field value. Both public methods first check the file against
 * the XSD given to the constructor with CALLAZA_m_TestFile. They then load a DataSet shaped by
 * that XSD through CALLAZA_m_ReadFile, and each DataTable name other than Info is used as a user
 * table name without "@". The insert compares the file's language with the one read by
 * CALLAZA_p_SelectVERLanguage and adds only rows whose Code is not stored yet, reporting progress
 * through callaza_Inserting. On success it builds, but does not store, CALLAZA_p_UpdateVERRecord.
 * Insert errors go to the status bar, while delete errors throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using CALLAZA.Base.DBGenerSql;
using CALLAZA.Base.ProgressBar;

namespace CALLAZA.Base.CodeListSql
{
	/// <summary>
	/// Import kodoveho zoznamu: subor XML (podla XSD) s tabulkou Info (version, lngspec) a tabulkami pomenovanymi podla
	/// pouzivatelskych tabuliek (Code, Name, U_ polia); riadky sa zapisuju cez DI pouzivatelske tabulky
	/// </summary>
	public class CALLAZA_CodeListSQL
	{
		/// <summary>
		/// Supplies the status-bar application for CALLAZA_m_Error and the prefix namespace used to
		/// name the version table.
		/// </summary>
		private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
		private SAPbobsCOM.Company callaza_i_sboCompany;
		/// <summary>
		/// One XSD serves both purposes: it validates the file and gives the DataSet its tables and
		/// columns.
		/// </summary>
		private string callaza_i_sXsdPath;

		/// <summary>
		/// Udalost pri vkladani riadku
		/// </summary>
		public event callaza_InsertingEventHandler callaza_Inserting;

		/// <summary>
		/// Udalost pri mazani riadku
		/// </summary>
		public event callaza_DeletingEventHandler callaza_Deleting;

		/// <summary>
		/// SELECT jazyka a kluca (stlpce ln, code) posledneho zaznamu verzii doplnku
		/// </summary>
		public string CALLAZA_p_SelectVERLanguage { get; set; }

		/// <summary>
		/// Vysledok importu
		/// </summary>
		public bool CALLAZA_p_InsertCodeListOK { get; private set; }

		/// <summary>
		/// Jazyk importovaneho kodoveho zoznamu
		/// </summary>
		public string CALLAZA_p_ImportedCodeListLng { get; private set; }

		/// <summary>
		/// Zaznam verzii s novou verziou kodoveho zoznamu (U_CALLAZA_VRCL), null ak zaznam verzii neexistuje
		/// </summary>
		public CALLAZA.Base.Record.CALLAZA_Record CALLAZA_p_UpdateVERRecord { get; private set; }

		/// <summary>
		/// Konstruktor
		/// </summary>
		public CALLAZA_CodeListSQL( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, SAPbobsCOM.Company callaza_a_sboCompany, string callaza_a_sXsdPath )
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			callaza_i_sboCompany = callaza_a_sboCompany;
			callaza_i_sXsdPath = callaza_a_sXsdPath;
			// Empty rather than null, because the insert compares both properties with "" to
			// decide whether the language check and the version record apply.
			CALLAZA_p_ImportedCodeListLng = "";
			CALLAZA_p_SelectVERLanguage = "";
		}

		/// <summary>
		/// Zmaze dodane riadky (pole callaza_a_sField = callaza_a_sValue) z tabuliek kodoveho zoznamu podla XSD; ak
		/// subor callaza_a_sXmlPath nezodpoveda XSD, nezmaze nic (jeho import potom zlyha)
		/// </summary>
		public void CALLAZA_m_DeleteCodeListFromSQL( string callaza_a_sField, string callaza_a_sValue, string callaza_a_sXmlPath )
		{
			// Any validation message stops the delete quietly, with no status-bar message and no
			// exception.
			if( CALLAZA_m_TestFile( callaza_a_sXmlPath ) != "" )
			{
				return;
			}
			// With a null path only the schema is loaded, so every table is empty and only its
			// name and columns are used, to pick which user tables to scan.
			foreach( DataTable callaza_l_dtTable in CALLAZA_m_ReadFile( null ).Tables )
			{
				// Tables whose schema lacks the field are skipped, for example Info unless the XSD
				// gives it that column.
				if( !callaza_l_dtTable.Columns.Contains( callaza_a_sField ) )
				{
					continue;
				}
				List<string> callaza_l_lCodes = new List<string>();
				// The value is compared in C#, not in SQL, as exact text; CALLAZA_m_Query turns
				// null into "", so a value of "" also matches rows where the field is null.
				foreach( DataRow callaza_l_sRow in CALLAZA_MetaData.CALLAZA_m_Query( callaza_i_sboCompany, "SELECT Code, " + callaza_a_sField + " FROM [@" + callaza_l_dtTable.TableName + "]" ).Rows )
				{
					if( callaza_l_sRow[1].ToString() == callaza_a_sValue )
					{
						callaza_l_lCodes.Add( callaza_l_sRow[0].ToString() );
					}
				}
				for( int i = 0; i < callaza_l_lCodes.Count; i++ )
				{
					// A new UserTable object for each Code, so state from the previous removal
					// does not carry over.
					SAPbobsCOM.UserTable callaza_l_sboTable = callaza_i_sboCompany.UserTables.Item( callaza_l_dtTable.TableName );
					// A Code that can no longer be found, or a non-zero Remove, throws with the DI
					// error text; rows already removed stay removed, and later tables are not
					// touched.
					if( !callaza_l_sboTable.GetByKey( callaza_l_lCodes[i] ) || callaza_l_sboTable.Remove() != 0 )
					{
						throw new Exception( "@" + callaza_l_dtTable.TableName + " " + callaza_l_lCodes[i] + " : " + CALLAZA_MetaData.CALLAZA_m_LastError( callaza_i_sboCompany ) );
					}
					// Progress is per table: with 3 matches in a table the handler sees 1/3, 2/3,
					// 3/3, and the count restarts for the next table.
					if( callaza_Deleting != null )
					{
						CALLAZA_DeletingEventArgs callaza_l_clsArgs = new CALLAZA_DeletingEventArgs();
						callaza_l_clsArgs.CALLAZA_p_DeletingCurrentTable = callaza_l_dtTable.TableName;
						callaza_l_clsArgs.CALLAZA_p_DeletingProgressMaxValue = callaza_l_lCodes.Count;
						callaza_l_clsArgs.CALLAZA_p_DeletingProgressCurrentValue = i + 1;
						callaza_Deleting( this, callaza_l_clsArgs );
					}
				}
			}
		}

		/// <summary>
		/// Vlozi riadky kodoveho zoznamu do ich pouzivatelskych tabuliek (riadok s existujucim Code sa preskoci)
		/// </summary>
		public void CALLAZA_m_InsertCodeListToSQL( string callaza_a_sXmlPath )
		{
			// Cleared first, so every early return leaves it false; only the last line sets it
			// true.
			CALLAZA_p_InsertCodeListOK = false;
			string callaza_l_sFileError = CALLAZA_m_TestFile( callaza_a_sXmlPath );
			if( callaza_l_sFileError != "" )
			{
				CALLAZA_m_Error( callaza_a_sXmlPath + " : " + callaza_l_sFileError );
				return;
			}
			// IgnoreSchema keeps the layout already loaded from the XSD and ignores any schema
			// inside the file.
			DataSet callaza_l_dsCodeList = CALLAZA_m_ReadFile( callaza_a_sXmlPath );
			string callaza_l_sVersion = "";
			// With an empty Info table the version stays "" and the language keeps its previous
			// value.
			if( callaza_l_dsCodeList.Tables["Info"].Rows.Count > 0 )
			{
				callaza_l_sVersion = callaza_l_dsCodeList.Tables["Info"].Rows[0]["version"].ToString();
				CALLAZA_p_ImportedCodeListLng = callaza_l_dsCodeList.Tables["Info"].Rows[0]["lngspec"].ToString();
			}

			// jazyk a kluc posledneho zaznamu verzii doplnku
			string callaza_l_sVerCode = "";
			// An empty query skips both the language check and the version record.
			if( CALLAZA_p_SelectVERLanguage != "" )
			{
				DataTable callaza_l_dtVer = CALLAZA_MetaData.CALLAZA_m_Query( callaza_i_sboCompany, CALLAZA_p_SelectVERLanguage );
				if( callaza_l_dtVer.Rows.Count > 0 )
				{
					// Only the first row is used, and "SVK" and "CZE" are shortened, so a stored
					// "SVK" compares equal to a file language of "SK".
					string callaza_l_sLng = callaza_l_dtVer.Rows[0]["ln"].ToString().Replace( "SVK", "SK" ).Replace( "CZE", "CZ" );
					callaza_l_sVerCode = callaza_l_dtVer.Rows[0]["code"].ToString();
					// The check runs only when both languages are known; a mismatch returns before
					// any row is written.
					if( callaza_l_sLng != "" && CALLAZA_p_ImportedCodeListLng != "" && callaza_l_sLng != CALLAZA_p_ImportedCodeListLng )
					{
						CALLAZA_m_Error( "Language " + CALLAZA_p_ImportedCodeListLng + " <> " + callaza_l_sLng );
						return;
					}
				}
			}

			// The total counts every row in every non-Info table, including rows that will be
			// skipped, so two tables of 4 and 6 rows give 10, and the counter reaches it after the
			// last row.
			int callaza_l_iMax = 0, callaza_l_iCurrent = 0;
			foreach( DataTable callaza_l_dtTable in callaza_l_dsCodeList.Tables )
			{
				callaza_l_iMax += callaza_l_dtTable.TableName == "Info" ? 0 : callaza_l_dtTable.Rows.Count;
			}
			foreach( DataTable callaza_l_dtTable in callaza_l_dsCodeList.Tables )
			{
				if( callaza_l_dtTable.TableName == "Info" )
				{
					continue;
				}
				// Stored Codes are read once per table. Codes added in this loop are not put in
				// the set, so a Code repeated in the file goes to Add a second time, and if that
				// Add fails the import stops.
				HashSet<string> callaza_l_hsCodes = new HashSet<string>();
				foreach( DataRow callaza_l_sRow in CALLAZA_MetaData.CALLAZA_m_Query( callaza_i_sboCompany, "SELECT Code FROM [@" + callaza_l_dtTable.TableName + "]" ).Rows )
				{
					callaza_l_hsCodes.Add( callaza_l_sRow[0].ToString() );
				}
				for( int i = 0; i < callaza_l_dtTable.Rows.Count; i++ )
				{
					DataRow callaza_l_drRow = callaza_l_dtTable.Rows[i];
					string callaza_l_sCode = callaza_l_drRow["Code"].ToString();
					if( !callaza_l_hsCodes.Contains( callaza_l_sCode ) )
					{
						// A new object for each row, so field values from the previous row are not
						// left on it.
						SAPbobsCOM.UserTable callaza_l_sboTable = callaza_i_sboCompany.UserTables.Item( callaza_l_dtTable.TableName );
						callaza_l_sboTable.Code = callaza_l_sCode;
						// Without a Name column in the schema, Name repeats the Code.
						callaza_l_sboTable.Name = callaza_l_dtTable.Columns.Contains( "Name" ) ? callaza_l_drRow["Name"].ToString() : callaza_l_sCode;
						foreach( DataColumn callaza_l_dcColumn in callaza_l_dtTable.Columns )
						{
							// Only U_ columns are written, and null cells are left out, so the DI
							// object keeps its own value for them; values are passed as text.
							if( callaza_l_dcColumn.ColumnName.StartsWith( "U_" ) && !callaza_l_drRow.IsNull( callaza_l_dcColumn ) )
							{
								callaza_l_sboTable.UserFields.Fields.Item( callaza_l_dcColumn.ColumnName ).Value = callaza_l_drRow[callaza_l_dcColumn].ToString();
							}
						}
						// The first failed Add ends the whole import: earlier rows stay added, the
						// result stays false, and no version record is built.
						if( callaza_l_sboTable.Add() != 0 )
						{
							CALLAZA_m_Error( "@" + callaza_l_dtTable.TableName + " " + callaza_l_sCode + " : " + CALLAZA_MetaData.CALLAZA_m_LastError( callaza_i_sboCompany ) );
							return;
						}
					}
					// Skipped rows advance the counter too, so the progress still reaches the
					// total.
					callaza_l_iCurrent++;
					CALLAZA_m_Report( callaza_l_iMax, callaza_l_iCurrent, callaza_l_dtTable.TableName, callaza_l_dtTable.Rows.Count, i + 1, "@" + callaza_l_dtTable.TableName + " " + callaza_l_sCode );
				}
			}

			// Built only when the version query returned a row; the caller decides whether to save
			// the new version with CALLAZA_m_Update.
			if( callaza_l_sVerCode != "" )
			{
				CALLAZA_p_UpdateVERRecord = new CALLAZA.Base.Record.CALLAZA_Record( callaza_i_sboCompany, callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace + "VER" );
				CALLAZA_p_UpdateVERRecord.CALLAZA_p_Code = callaza_l_sVerCode;
				CALLAZA_p_UpdateVERRecord.CALLAZA_m_SetUserFieldAndValue( "U_CALLAZA_VRCL", callaza_l_sVersion );
			}
			CALLAZA_p_InsertCodeListOK = true;
		}

		/// <summary>
		/// The schema always comes from the XSD; a null path returns empty tables with that schema.
		/// </summary>
		private DataSet CALLAZA_m_ReadFile( string callaza_a_sXmlPath )
		{
			DataSet callaza_l_dsCodeList = new DataSet();
			callaza_l_dsCodeList.ReadXmlSchema( callaza_i_sXsdPath );
			if( callaza_a_sXmlPath != null )
			{
				callaza_l_dsCodeList.ReadXml( callaza_a_sXmlPath, XmlReadMode.IgnoreSchema );
			}
			return callaza_l_dsCodeList;
		}

		/// <summary>
		/// Chyba suboru voci XSD (aj prvok ci atribut, ktory XSD nepozna), prazdny text ak subor XSD zodpoveda
		/// </summary>
		private string CALLAZA_m_TestFile( string callaza_a_sXmlPath )
		{
			// Only the first validation message is kept; later ones are ignored.
			string callaza_l_sError = "";
			XmlReaderSettings callaza_l_Settings = new XmlReaderSettings();
			callaza_l_Settings.ValidationType = ValidationType.Schema;
			// Warnings reach the handler as well as errors, and any message makes the file fail.
			callaza_l_Settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
			callaza_l_Settings.ValidationEventHandler += delegate( object callaza_a_Sender, ValidationEventArgs callaza_a_Args )
			{
				if( callaza_l_sError == "" ) callaza_l_sError = callaza_a_Args.Message;
			};
			try
			{
				using( Stream callaza_l_Xsd = File.OpenRead( callaza_i_sXsdPath ) )
				{
					// The XSD stream is closed right after its schema has been added to the
					// settings.
					callaza_l_Settings.Schemas.Add( null, XmlReader.Create( callaza_l_Xsd ) );
				}
				using( Stream callaza_l_Xml = File.OpenRead( callaza_a_sXmlPath ) )
				using( XmlReader callaza_l_Reader = XmlReader.Create( callaza_l_Xml, callaza_l_Settings ) )
				{
					// Reading to the end drives the validation, and the handler records any
					// message.
					while( callaza_l_Reader.Read() ) { }
				}
			}
			catch( XmlException ex )
			{
				// Only XmlException, from malformed XML, becomes a message; other exceptions, such
				// as a missing file, leave the method.
				return ex.Message;
			}
			return callaza_l_sError;
		}

		/// <summary>
		/// Shows the message on the status bar as a short error.
		/// </summary>
		private void CALLAZA_m_Error( string callaza_a_sMessage )
		{
			callaza_i_clsAddOn.CALLAZA_p_SboApplication.SetStatusBarMessage( callaza_a_sMessage, SAPbouiCOM.BoMessageTime.bmt_Short, true );
		}

		/// <summary>
		/// Raises callaza_Inserting with the overall count and the position within the current
		/// table; the object type is always "Row".
		/// </summary>
		private void CALLAZA_m_Report( int callaza_a_iMax, int callaza_a_iCurrent, string callaza_a_sTable, int callaza_a_iRows, int callaza_a_iRow, string callaza_a_sMessage )
		{
			if( callaza_Inserting != null )
			{
				CALLAZA_InsertingEventArgs callaza_l_clsArgs = new CALLAZA_InsertingEventArgs();
				callaza_l_clsArgs.CALLAZA_p_InsertingProgressMaxValue = callaza_a_iMax;
				callaza_l_clsArgs.CALLAZA_p_InsertingProgressCurrentValue = callaza_a_iCurrent;
				callaza_l_clsArgs.CALLAZA_p_InsertingCurrentObject = "Row";
				callaza_l_clsArgs.CALLAZA_p_InsertingCurrentMessage = callaza_a_sMessage;
				callaza_l_clsArgs.CALLAZA_p_InsertingCurrentTable = callaza_a_sTable;
				callaza_l_clsArgs.CALLAZA_p_InsertingTableRowsCount = callaza_a_iRows;
				callaza_l_clsArgs.CALLAZA_p_InsertingTableCurrentRow = callaza_a_iRow;
				callaza_Inserting( this, callaza_l_clsArgs );
			}
		}
	}
}
