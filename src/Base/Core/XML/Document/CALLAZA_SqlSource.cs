/*
 * Reads an XML file of numbered select statements and returns the trimmed text of one of them.
 * Each file's id-to-text map is parsed once and cached under its path, so later calls for the same
 * path never touch the disk again. A path whose file was missing is cached as an empty map, so it
 * keeps returning "" for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CALLAZA.Base.XML.Document
{
	/// <summary>
	/// SQL source file: &lt;sql&gt;&lt;select id="n"&gt;text&lt;/select&gt;&lt;/sql&gt;. Files are read once and kept.
	/// </summary>
	public static class CALLAZA_SqlSource
	{
		/// <summary>
		/// Keyed by the path string exactly as passed, so two spellings of the same file are parsed
		/// and cached separately.
		/// </summary>
		private static Dictionary<string, Dictionary<int, string>> callaza_i_dFiles = new Dictionary<string, Dictionary<int, string>>();

		/// <summary>Text of &lt;select id="n"&gt;, "" when the file or the entry is missing.</summary>
		public static string CALLAZA_m_GetSelect( string callaza_a_sFilePath, int callaza_a_iNumber)
		{
			Dictionary<int, string> callaza_l_dSelects;
			// Parsing happens inside the lock, so concurrent first calls for one path load the
			// file only once.
			lock( callaza_i_dFiles)
			{
				if( !callaza_i_dFiles.TryGetValue( callaza_a_sFilePath, out callaza_l_dSelects))
				{
					callaza_l_dSelects = new Dictionary<int, string>();
					if( File.Exists( callaza_a_sFilePath))
					{
						XmlDocument callaza_l_Doc = new XmlDocument();
						callaza_l_Doc.Load( callaza_a_sFilePath);
						foreach( XmlElement callaza_l_Select in callaza_l_Doc.SelectNodes( "/sql/select"))
						{
							int callaza_l_iId;
							// Elements whose id is not an integer are skipped; when an id appears
							// twice, the later element's text wins.
							if( int.TryParse( callaza_l_Select.GetAttribute( "id"), out callaza_l_iId)) callaza_l_dSelects[callaza_l_iId] = callaza_l_Select.InnerText.Trim();
						}
					}
					callaza_i_dFiles[callaza_a_sFilePath] = callaza_l_dSelects;
				}
			}
			string callaza_l_sSelect;
			// The lookup runs outside the lock because a map is never written after it is stored
			// in the cache.
			return callaza_l_dSelects.TryGetValue( callaza_a_iNumber, out callaza_l_sSelect) ? callaza_l_sSelect : string.Empty;
		}
	}
}
