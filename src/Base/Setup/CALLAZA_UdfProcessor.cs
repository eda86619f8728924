/*
 * Adds missing valid values to existing user-defined fields from an XML file. Each Udf row names a
 * table and a field alias: its field number is looked up in CUFD, the field is loaded through
 * UserFieldsMD, the values it lacks are written from the row's nested Value rows, and the field is
 * saved only when something was added. A field not found in CUFD, or a failed save, throws and
 * stops the run, and fields saved before it keep their new values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CALLAZA.Base.DBGenerSql;

namespace CALLAZA.Base.UdfProcessor
{
	/// <summary>
	/// Doplni platne hodnoty (combo) pouzivatelskych poli podla suboru CALLAZA_ComboUdf:
	/// tabulka Udf (table = TableID, field = AliasID) s vnorenou tabulkou Value (value, description)
	/// </summary>
	public class CALLAZA_UdfProcessor
	{
		private SAPbobsCOM.Company callaza_i_sboCompany;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public CALLAZA_UdfProcessor( CALLAZA.Base.DataBase.CALLAZA_Bussiness callaza_a_clsBussiness )
		{
			callaza_i_sboCompany = callaza_a_clsBussiness.CALLAZA_p_SboCompany;
		}

		/// <summary>
		/// Spracuje subor; chybajuce platne hodnoty prida do poli cez UserFieldsMD
		/// </summary>
		public void CALLAZA_m_StartUdfProcessing( string callaza_a_sXmlPath, string callaza_a_sXsdPath )
		{
			if( !File.Exists( callaza_a_sXmlPath ) )
			{
				return;
			}
			DataSet callaza_l_dsUdf = new DataSet();
			// Without the schema, ReadXml infers the tables from the file, and nested Value
			// elements become the relation Udf_Value used below.
			if( File.Exists( callaza_a_sXsdPath ) )
			{
				callaza_l_dsUdf.ReadXmlSchema( callaza_a_sXsdPath );
			}
			callaza_l_dsUdf.ReadXml( callaza_a_sXmlPath );
			if( !callaza_l_dsUdf.Tables.Contains( "Udf" ) )
			{
				return;
			}

			// The key is TableID.AliasID, matched without regard to case, and it gives the FieldID
			// that GetByKey needs for the file's table and field.
			Dictionary<string, int> callaza_l_dFieldIDs = new Dictionary<string, int>( StringComparer.OrdinalIgnoreCase );
			foreach( DataRow callaza_l_drField in CALLAZA_MetaData.CALLAZA_m_Query( callaza_i_sboCompany, "SELECT TableID, FieldID, AliasID FROM CUFD" ).Rows )
			{
				callaza_l_dFieldIDs[callaza_l_drField[0] + "." + callaza_l_drField[2]] = int.Parse( callaza_l_drField[1].ToString() );
			}

			foreach( DataRow callaza_l_drUdf in callaza_l_dsUdf.Tables["Udf"].Rows )
			{
				int callaza_l_iFieldID;
				if( !callaza_l_dFieldIDs.TryGetValue( callaza_l_drUdf["table"] + "." + callaza_l_drUdf["field"], out callaza_l_iFieldID ) )
				{
					throw new Exception( "CALLAZA_UdfProcessor :: " + callaza_l_drUdf["table"] + ".U_" + callaza_l_drUdf["field"] + " not found" );
				}
				SAPbobsCOM.UserFieldsMD callaza_l_sboField = (SAPbobsCOM.UserFieldsMD)callaza_i_sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.oUserFields );
				callaza_l_sboField.GetByKey( callaza_l_drUdf["table"].ToString(), callaza_l_iFieldID );
				SAPbobsCOM.ValidValuesMD callaza_l_sboValues = callaza_l_sboField.ValidValues;
				// Values are compared with case, so a value already on the field, or repeated in
				// the file, is written only once.
				HashSet<string> callaza_l_hsValues = new HashSet<string>();
				for( int i = 0; i < callaza_l_sboValues.Count; i++ )
				{
					callaza_l_sboValues.SetCurrentLine( i );
					callaza_l_hsValues.Add( callaza_l_sboValues.Value );
				}
				bool callaza_l_bChanged = false;
				foreach( DataRow callaza_l_drValue in callaza_l_drUdf.GetChildRows( "Udf_Value" ) )
				{
					if( callaza_l_hsValues.Add( callaza_l_drValue["value"].ToString() ) )
					{
						// A blank last line is filled rather than followed by a new one, and Add
						// runs only when the last line already holds a value.
						if( callaza_l_sboValues.Count > 0 )
						{
							callaza_l_sboValues.SetCurrentLine( callaza_l_sboValues.Count - 1 );
							if( callaza_l_sboValues.Value != "" )
							{
								callaza_l_sboValues.Add();
								callaza_l_sboValues.SetCurrentLine( callaza_l_sboValues.Count - 1 );
							}
						}
						callaza_l_sboValues.Value = callaza_l_drValue["value"].ToString();
						callaza_l_sboValues.Description = callaza_l_drValue["description"].ToString();
						callaza_l_bChanged = true;
					}
				}
				if( callaza_l_bChanged && callaza_l_sboField.Update() != 0 )
				{
					throw new Exception( "CALLAZA_UdfProcessor :: " + callaza_l_drUdf["table"] + ".U_" + callaza_l_drUdf["field"] + " : " + CALLAZA_MetaData.CALLAZA_m_LastError( callaza_i_sboCompany ) );
				}
			}
		}
	}
}
