using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CALLAZA.Base.Messages
{
	/// <summary>
	/// One message file: &lt;messages&gt;&lt;form name="F"&gt;&lt;message key="K"&gt;text&lt;/message&gt;&lt;/form&gt;&lt;/messages&gt;.
	/// A missing file gives no texts.
	/// </summary>
	public class CALLAZA_MessageFile
	{
		private Dictionary<string, string> callaza_i_dMessages = new Dictionary<string, string>();

		public CALLAZA_MessageFile( string callaza_a_sPath)
		{
			if( !File.Exists( callaza_a_sPath)) return;
			XmlDocument callaza_l_Doc = new XmlDocument();
			callaza_l_Doc.Load( callaza_a_sPath);
			foreach( XmlElement callaza_l_Form in callaza_l_Doc.SelectNodes( "/messages/form"))
			{
				foreach( XmlElement callaza_l_Msg in callaza_l_Form.SelectNodes( "message"))
				{
					callaza_i_dMessages[callaza_l_Form.GetAttribute( "name") + "\n" + callaza_l_Msg.GetAttribute( "key")] = callaza_l_Msg.InnerText;
				}
			}
		}

		/// <summary>The text of form + key, or null when there is none.</summary>
		public string CALLAZA_m_GetMessage( string callaza_a_sFormName, string callaza_a_sKey)
		{
			string callaza_l_sText;
			return callaza_i_dMessages.TryGetValue( callaza_a_sFormName + "\n" + callaza_a_sKey, out callaza_l_sText) ? callaza_l_sText : null;
		}
	}
}
