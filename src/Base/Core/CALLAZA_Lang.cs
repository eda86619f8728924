using System;
using System.Collections;
using System.IO;
using CALLAZA.Base.Messages;

namespace CALLAZA.Base
{
	/// <summary>
	/// Localized message texts of the add-on: read from &lt;messages dir&gt;&lt;lng&gt;&lt;ext&gt; (format: messages/form/message),
	/// looked up by form name and key. A key that has no text comes back as the key itself, so the user still sees something.
	/// </summary>
	public static class CALLAZA_Lang
	{
		private static Hashtable callaza_i_htFiles = new Hashtable();
		private static string callaza_i_sDefaultAddOnCode = string.Empty;
		private static string callaza_i_sMessagesLng = "EN";

		/// <summary>Language code of the messages (from the client's language), e.g. "EN" for English.</summary>
		public static string CALLAZA_p_MessagesLng
		{
			get{ return callaza_i_sMessagesLng;}
		}

		/// <summary>Client language → message language code ("EN" for every English variant).</summary>
		internal static string CALLAZA_m_GetLngCode( SAPbouiCOM.BoLanguages callaza_a_Language)
		{
			string callaza_l_sName = callaza_a_Language.ToString();
			if( callaza_l_sName.StartsWith( "ln_Slovak")) return "SK";
			if( callaza_l_sName.StartsWith( "ln_Czech")) return "CZ";
			if( callaza_l_sName.StartsWith( "ln_German")) return "DE";
			if( callaza_l_sName.StartsWith( "ln_French")) return "FR";
			return "EN";
		}

		/// <summary>(Re)reads the message file of an add-on for the client's language; the first add-on becomes the default.</summary>
		internal static void CALLAZA_m_LoadMessages( string callaza_a_sAddOnCode, string callaza_a_sMessagesDirectoryPath, string callaza_a_sExtension, SAPbouiCOM.BoLanguages callaza_a_Language)
		{
			callaza_i_sMessagesLng = CALLAZA_m_GetLngCode( callaza_a_Language);
			string callaza_l_sPath = callaza_a_sMessagesDirectoryPath + callaza_i_sMessagesLng + callaza_a_sExtension;
			if( !File.Exists( callaza_l_sPath))
			{
				// No file for this language: the English texts are shown.
				callaza_l_sPath = callaza_a_sMessagesDirectoryPath + "EN" + callaza_a_sExtension;
			}
			callaza_i_htFiles[callaza_a_sAddOnCode] = new CALLAZA_MessageFile( callaza_l_sPath);
			if( callaza_i_sDefaultAddOnCode == string.Empty) callaza_i_sDefaultAddOnCode = callaza_a_sAddOnCode;
		}

		private static string CALLAZA_m_GetText( string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sKey)
		{
			CALLAZA_MessageFile callaza_l_File = (CALLAZA_MessageFile)callaza_i_htFiles[callaza_a_sAddOnCode ?? string.Empty];
			if( callaza_l_File == null) callaza_l_File = (CALLAZA_MessageFile)callaza_i_htFiles[callaza_i_sDefaultAddOnCode];
			string callaza_l_sText = callaza_l_File == null ? null : callaza_l_File.CALLAZA_m_GetMessage( callaza_a_sFormName, callaza_a_sKey);
			return callaza_l_sText ?? callaza_a_sKey;
		}

		/// <summary>Message of a business class (form name = class name).</summary>
		public static string CALLAZA_m_GetErrMsgBusiness( string callaza_a_sFormName, string callaza_a_sKey)
		{
			return CALLAZA_m_GetText( callaza_i_sDefaultAddOnCode, callaza_a_sFormName, callaza_a_sKey);
		}
		/// <summary>Message of a business class of the given add-on.</summary>
		public static string CALLAZA_m_GetErrMsgBusiness( string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sKey)
		{
			return CALLAZA_m_GetText( callaza_a_sAddOnCode, callaza_a_sFormName, callaza_a_sKey);
		}
		/// <summary>Message of the menu class.</summary>
		public static string CALLAZA_m_GetErrMsgMenu( string callaza_a_sFormName, string callaza_a_sKey)
		{
			return CALLAZA_m_GetText( callaza_i_sDefaultAddOnCode, callaza_a_sFormName, callaza_a_sKey);
		}
		/// <summary>Message of a form.</summary>
		public static string CALLAZA_m_GetErrMsgForm( string callaza_a_sFormName, string callaza_a_sKey)
		{
			return CALLAZA_m_GetText( callaza_i_sDefaultAddOnCode, callaza_a_sFormName, callaza_a_sKey);
		}
		/// <summary>Message of a form of the given add-on.</summary>
		public static string CALLAZA_m_GetErrMsgForm( string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sKey)
		{
			return CALLAZA_m_GetText( callaza_a_sAddOnCode, callaza_a_sFormName, callaza_a_sKey);
		}
	}
}
