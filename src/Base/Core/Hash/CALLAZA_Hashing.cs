using System;
using System.Security.Cryptography;
using System.Text;

namespace CALLAZA.Base.Hash
{
	/// <summary>
	/// Keyed hash (HMAC-SHA256) of a text, returned as one line of Base64.
	/// </summary>
	public class CALLAZA_Hashing
	{
		private byte[] callaza_i_abKey;
		private Encoding callaza_i_Encoding;

		public CALLAZA_Hashing( byte[] callaza_a_abKey, Encoding callaza_a_Encoding)
		{
			callaza_i_abKey = callaza_a_abKey;
			callaza_i_Encoding = callaza_a_Encoding;
		}

		/// <summary>HMAC-SHA256 of the text in the given encoding, as Base64.</summary>
		public string CALLAZA_m_ComputeHash( string callaza_a_sText)
		{
			using( HMACSHA256 callaza_l_Hmac = new HMACSHA256( callaza_i_abKey))
			{
				return Convert.ToBase64String( callaza_l_Hmac.ComputeHash( callaza_i_Encoding.GetBytes( callaza_a_sText ?? string.Empty)));
			}
		}
	}
}
