using System;
using System.IO;

namespace CALLAZA.Base.Tools
{
	/// <summary>
	/// The add-on's global crypting. Encrypted resources and stored encrypted values cannot be read here: nothing is
	/// decoded and nothing is encoded. Empty text stays empty; anything else is refused with a clear exception.
	/// </summary>
	public class CALLAZA_GlobalCrypting
	{
		private const string callaza_c_sRefused = "encrypted resource cannot be read here";

		private static string CALLAZA_m_Refuse( string callaza_a_sData, string callaza_a_sAction)
		{
			if( string.IsNullOrEmpty( callaza_a_sData)) return string.Empty;
			throw new NotSupportedException( callaza_a_sAction + ": " + callaza_c_sRefused);
		}

		public string CALLAZA_m_DecryptDataG( string callaza_a_sKey, Stream callaza_a_Stream)
		{
			string callaza_l_sData = new StreamReader( callaza_a_Stream).ReadToEnd();
			return CALLAZA_m_Refuse( callaza_l_sData.Trim(), "Decrypt");
		}

		public string CALLAZA_m_DecryptDataG( string callaza_a_sKey, string callaza_a_sData)
		{
			return CALLAZA_m_Refuse( callaza_a_sData, "Decrypt");
		}

		public string CALLAZA_m_DecryptDataG( string callaza_a_sKey, string callaza_a_sData, string callaza_a_sVersion)
		{
			return CALLAZA_m_Refuse( callaza_a_sData, "Decrypt");
		}

		public string CALLAZA_m_EncryptDataG( string callaza_a_sKey, string callaza_a_sData)
		{
			return CALLAZA_m_Refuse( callaza_a_sData, "Encrypt");
		}
	}
}
