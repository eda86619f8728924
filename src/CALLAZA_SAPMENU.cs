/*
 * Builds and removes the add-on's entries under the client's module menu from an XML menu
 * description, and sends clicks on those entries to forms. The description is read into
 * callaza_i_htMenus, decrypted first when the add-on's Sec flag is set. Each key there is the UID
 * of a top entry, and each value is a flat ArrayList of ten-slot records for levels 1 to 4 in
 * depth-first order. Creation walks those records and keeps the last item made at each level as
 * the parent of the next record; it filters by info group, licensed module and demo state.
 * CALLAZA_m_SetMenuInfoGroups must fill the group lists before loading, and the delete methods
 * walk the same table the load filled. The menu event handler checks the licence tests and sets a
 * code-list key that the opened form can read back through CALLAZA_p_KodCiselnika.
 */
namespace CALLAZA.AUTOMOBILY
{

	using System;
	using System.Collections;
	using CALLAZA.Base;
	using CALLAZA.Base.AddOn;
	using SAPbouiCOM;
	using System.Data;
	using System.Windows.Forms;
	using System.IO;

	/// <summary>
	/// Menu handler of the add-on, derived from the shared CALLAZA_Menu base, which supplies menu
	/// freezing, the module menu, the menu file paths and event dispatch.
	/// </summary>
	public class CALLAZA_SAPMENU : CALLAZA.Base.Menu.CALLAZA_Menu
	{
		#region "Declaration"

		/// <summary>
		/// Same add-on object the base receives, kept here typed as CALLAZA_AddOn so its company
		/// tests and form factory are reachable.
		/// </summary>
		private CALLAZA_AddOn callaza_i_clsAddOn;

		//Ostatne premenne
		private SAPbouiCOM.MenuItem callaza_i_sboModuleMenuItem;

		/// <summary>
		/// Form name passed to CALLAZA_Lang when looking up the localized messages of this class.
		/// </summary>
		private string callaza_i_sFormName = "CALLAZA_SAPMENU";

		private string callaza_i_sErrMsg = string.Empty;

		/// <summary>
		/// Set to true by CALLAZA_m_CreateMenusExtended whenever it touches an Extended-group
		/// record, and reset by CALLAZA_m_DeleteMenusExtended; it alone decides whether extended
		/// menus count as present.
		/// </summary>
		private bool callaza_i_bMenuUserExtended;

		/// <summary>
		/// Result of the company code-list test, captured once in the constructor;
		/// CALLAZA_m_EnabledMenuItem compares it with the live value.
		/// </summary>
		private bool callaza_i_bAddOnCLOK;

		/// <summary>
		/// Key is the top menu UID chosen in CALLAZA_m_GetMenuDescription, value is that tree's
		/// ArrayList of ten-slot records; it is filled by load and emptied by unload.
		/// </summary>
		private Hashtable callaza_i_htMenus = new Hashtable();
		/// <summary>
		/// Info groups used to filter records: Normal and Licence records are built by the normal
		/// load, Extended and LicenceExtended by the extended load, and Upgrade records by the
		/// upgrade path; all three lists stay empty until CALLAZA_m_SetMenuInfoGroups runs.
		/// </summary>
		private System.Collections.ArrayList callaza_i_alInfoNormal=new System.Collections.ArrayList();
		private System.Collections.ArrayList callaza_i_alInfoExtended=new System.Collections.ArrayList();
		private System.Collections.ArrayList callaza_i_alInfoUpgrade=new System.Collections.ArrayList();

		/// <summary>
		/// Code-list key chosen by the last menu click that opens a code-list form; it stays at its
		/// last value until another such click replaces it.
		/// </summary>
		private string callaza_i_sKodCiselnika="";
		#endregion

		#region "Contructor"

		/// <summary>
		/// Passes the add-on and menu name to the base and snapshots the code-list test result, so
		/// a later change of that test is reported by CALLAZA_m_EnabledMenuItem with a different
		/// message.
		/// </summary>
		public CALLAZA_SAPMENU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMenuName)
			: base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sMenuName)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			callaza_i_bAddOnCLOK = callaza_i_clsAddOn.CALLAZA_p_CompanyCLTestOK;
		}
		#endregion
		
		#region "Properties"
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return callaza_i_clsAddOn; }
		}
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
		/// <summary>
		/// Flag read by CALLAZA_m_ExistMenusExtended; writing true without building the extended
		/// items makes the extended load skip them.
		/// </summary>
		public bool CALLAZA_p_MenuUserExtended
		{
			get { return callaza_i_bMenuUserExtended; }
			set { callaza_i_bMenuUserExtended = value; }
		}
		/// <summary>
		/// Read-only view of the code-list key set just before a code-list form is created with
		/// this object as its owner.
		/// </summary>
		public string CALLAZA_p_KodCiselnika
		{
			get{ return callaza_i_sKodCiselnika;}
		}
		#endregion

		#region "CallazaMenu"
		/// <summary>
		/// Fills the three info-group lists that every create and delete filter uses. Each call
		/// appends again, so a second call only adds duplicate entries, which Contains ignores.
		/// </summary>
		public override void CALLAZA_m_SetMenuInfoGroups()
		{
			try
			{
				callaza_i_alInfoNormal.Add(CALLAZA_e_MenuInfo.Normal);
				callaza_i_alInfoNormal.Add(CALLAZA_e_MenuInfo.Licence);

				callaza_i_alInfoExtended.Add(CALLAZA_e_MenuInfo.Extended);
				callaza_i_alInfoExtended.Add(CALLAZA_e_MenuInfo.LicenceExtended);

				callaza_i_alInfoUpgrade.Add(CALLAZA_e_MenuInfo.Upgrade);
			}
			catch (Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
		}

		/// <summary>
		/// Freezes the client menu while working, reloads the description for the current message
		/// language and builds the menus only when none of the described top items is found yet, so
		/// a repeated load adds nothing.
		/// </summary>
		public override void CALLAZA_m_LoadCallazaMenu()
		{
			try
			{
				base.CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = base.CALLAZA_m_GetModuleMenu();
				// The whole description is parsed again on every load, replacing whatever the
				// table held before.
				callaza_i_htMenus = CALLAZA_m_GetMenusDescription(CALLAZA_p_MenuFileName,CALLAZA_p_MenuSchema,CALLAZA_Lang.CALLAZA_p_MessagesLng);
				
				// CALLAZA_m_ExistMenus looks at the client menu tree, not at a flag, so menus left
				// over from an earlier session also block creation.
				if (!CALLAZA_m_ExistMenus())
				{
					CALLAZA_m_CreateMenus();
				}
			}
			catch (Exception callaza_a_e)
			{
                throw callaza_a_e;
            }
			finally
			{
				// Unfreezing in finally keeps the client menu usable even when parsing or creation
				// throws.
				base.CALLAZA_m_FreezeMenu(false);
			}
		}
		/// <summary>
		/// Removes every described tree the add-on created, then empties the table so a following
		/// load starts from a fresh parse.
		/// </summary>
		public override void CALLAZA_m_UnLoadCallazaMenu()
		{
			try
			{
				base.CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = base.CALLAZA_m_GetModuleMenu();
                
				// Deletion needs the table still filled, because it identifies the add-on's items
				// by the UIDs stored in it; the Clear call must come after.
				CALLAZA_m_DeleteMenus();
                callaza_i_htMenus.Clear();
			}
			catch (Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
			finally
			{
				base.CALLAZA_m_FreezeMenu(false);
			}
		}
		/// <summary>
		/// Adds the Extended-group items onto the existing base menus, and only when the base menus
		/// are present and the extended flag is still false.
		/// </summary>
		public override void CALLAZA_m_LoadCallazaExtendedMenu()
		{
			try
			{
				base.CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = base.CALLAZA_m_GetModuleMenu();
				
				// Without the base menus the extended build would look up parents that do not
				// exist, so nothing is done in that case.
				if (CALLAZA_m_ExistMenus() &&  !CALLAZA_m_ExistMenusExtended())
				{
					CALLAZA_m_CreateMenusExtended();
				}
			}
			catch (Exception callaza_a_e)
			{
                throw callaza_a_e;
            }
			finally
			{
				base.CALLAZA_m_FreezeMenu(false);
			}
		}
		/// <summary>
		/// Removes only the Extended-group items and clears the extended flag; the base menus and
		/// the parsed table stay in place.
		/// </summary>
		public override void CALLAZA_m_UnLoadCallazaExtendedMenu()
		{
			try
			{
				base.CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = base.CALLAZA_m_GetModuleMenu();


                CALLAZA_m_DeleteMenusExtended();
			}
			catch (Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
			finally
			{
				base.CALLAZA_m_FreezeMenu(false);
			}
		}
		/// <summary>
		/// Loads the menu file against its schema and turns every level1 row of the given language,
		/// ordered by id, into one table entry. A missing language or a missing level1 table only
		/// shows a message box and returns an empty table.
		/// </summary>
		private Hashtable CALLAZA_m_GetMenusDescription(string callaza_a_sXmlFilePath,
												   string callaza_a_sXmlSchemaPath,
												   string callaza_a_sLng)
		{

			Hashtable callaza_l_htReturnMenu = new Hashtable();
			string callaza_l_sMenuTable = "level1";
           
			DataSet callaza_l_ds1 = null;

			System.Collections.ArrayList callaza_l_alMenu = new System.Collections.ArrayList();

			try
			{
				callaza_l_ds1 = new DataSet();
				try
				{
					// In secured mode the file is decrypted to an XML string in memory first;
					// otherwise the file is read directly.
					if (base.CALLAZA_p_AddOn.CALLAZA_p_Sec == true)
					{
						FileStream callaza_l_fs____ = new FileStream(callaza_a_sXmlFilePath, FileMode.Open, FileAccess.Read);
						
						// The stream is handed to the add-on's global crypting helper and closed
						// right after the decrypted text comes back.
						string callaza_l_xml = base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", callaza_l_fs____);
						callaza_l_fs____.Close();

						// The schema is read before the data so the level tables, their columns
						// and the nested relations used by GetChildRows exist when the rows are
						// loaded.
						callaza_l_ds1.ReadXmlSchema(callaza_a_sXmlSchemaPath);

						StringReader callaza_l_sr = new StringReader(callaza_l_xml);
						callaza_l_ds1.ReadXml(callaza_l_sr,XmlReadMode.Auto);

						callaza_l_sr.Close();

					}
					else
					{
						callaza_l_ds1.ReadXmlSchema(callaza_a_sXmlSchemaPath);
						callaza_l_ds1.ReadXml(callaza_a_sXmlFilePath);
					}
				}
				catch
				{
					// Any failure while opening, decrypting or parsing ends up as this one message
					// naming both paths, so a bad file and a missing file look the same to the
					// caller.
					throw new System.Exception("Menu File or Schema not found: " + callaza_a_sXmlFilePath + " / " + callaza_a_sXmlSchemaPath);
				}

				// The top table name must match the schema; without it the file is reported as
				// invalid.
				if (callaza_l_ds1.Tables.Contains(callaza_l_sMenuTable))
				{
					string callaza_l_sMainMenu = "";
					// The language value is placed inside a DataTable filter expression between
					// single quotes, and sorting by id fixes the order in which top entries are
					// added.
					DataRow[] callaza_l_ditemRow = callaza_l_ds1.Tables[callaza_l_sMenuTable].Select("lng='" + callaza_a_sLng + "'", "id");

					if (callaza_l_ditemRow.Length > 0)
					{
						foreach (DataRow dr1 in callaza_l_ditemRow)
						{
							// The out value is the first UID in this subtree that starts with the
							// add-on's namespace prefix, or an empty string if there is none.
							callaza_l_alMenu = CALLAZA_m_GetMenuDescription(dr1, callaza_a_sLng,out callaza_l_sMainMenu);
							// Hashtable.Add throws on a repeated key, so two level1 rows resolving
							// to the same top UID, or two without any prefixed UID, abort the
							// whole load.
							callaza_l_htReturnMenu.Add(callaza_l_sMainMenu, callaza_l_alMenu);
						}
					}
					else
					{
						// A menu file without rows for the current language gives no menus, only
						// this notice.
						base.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Selected Language not found in Menu File!", 1, "", "", "");
					}
				}
				else
				{
					base.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Invalid Menu File!", 1, "", "", "");
				}
			}
			catch (System.Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
			finally
			{
				// The DataSet is disposed on every path; the records keep only copied values and
				// the boxed column objects, not the rows themselves.
				if (callaza_l_ds1 != null)
				{
					callaza_l_ds1.Dispose();
				}
			}

			return callaza_l_htReturnMenu;
		}
		
		/// <summary>
		/// Flattens one level1 row and its nested level2 to level4 rows into consecutive ten-slot
		/// records: level, STRING or POPUP, item UID, text, info, image, beforeitem, module,
		/// submodule and demo flag. The records come out in depth-first order, so each record's
		/// parent is the nearest earlier record one level up.
		/// </summary>
		private System.Collections.ArrayList CALLAZA_m_GetMenuDescription(DataRow dr1, string callaza_a_sLng,out string callaza_a_sMainMenu)
		{
			System.Collections.ArrayList callaza_l_alReturnMenu = new System.Collections.ArrayList();
			callaza_a_sMainMenu="";
			// callaza_l_iPoc is the current depth; it goes up by one before each child loop and
			// down by one after it, so every record stores the level it was read at.
			const int callaza_const_start = 1;
            int callaza_l_iPoc = callaza_const_start;

			const string callaza_const_table1 = "level1";
			const string callaza_const_table2 = "level2";
			const string callaza_const_table3 = "level3";
			const string callaza_const_table4 = "level4";

			string callaza_l_sItem="";

			try
			{
				// "par" is a placeholder for the type; it is replaced once it is known whether the
				// row has child rows.
				callaza_l_alReturnMenu.Add(callaza_l_iPoc.ToString());
				callaza_l_alReturnMenu.Add("par");

				// Column values are read by ordinal from ItemArray; a missing attribute arrives as
				// DBNull, whose ToString is empty, which is what the later empty checks on
				// beforeitem, img, module and demo depend on.
				callaza_l_sItem=dr1.ItemArray.GetValue(dr1.Table.Columns["item"].Ordinal).ToString();
				// Only the first prefixed UID met in depth-first order becomes the top key; later
				// prefixed UIDs leave it unchanged.
				callaza_a_sMainMenu= (callaza_a_sMainMenu=="" && callaza_l_sItem.StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace)?callaza_l_sItem:callaza_a_sMainMenu);

				callaza_l_alReturnMenu.Add(callaza_l_sItem);
				callaza_l_alReturnMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["txt"].Ordinal));
				// The info text is turned into the enum here, so an empty info value throws inside
				// CALLAZA_m_ConvertStringToMenuInfo and aborts the parse.
				callaza_l_alReturnMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr1.ItemArray.GetValue(dr1.Table.Columns["info"].Ordinal).ToString()));
				callaza_l_alReturnMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["img"].Ordinal));
				callaza_l_alReturnMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["beforeitem"].Ordinal));
				callaza_l_alReturnMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["modul"].Ordinal));
				callaza_l_alReturnMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["submodul"].Ordinal));
				callaza_l_alReturnMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["demo"].Ordinal));

				// The relation names follow the level table names joined by an underscore, so the
				// schema must nest the levels under exactly these names.
				DataRow[] dr1_2 = dr1.GetChildRows(callaza_const_table1 + "_" + callaza_const_table2);
				if (dr1_2.Length == 0)
				{
					// The scan covers every record, but earlier records already hold STRING or
					// POPUP, so only the record just added can still match the current level with
					// "par".
					for (int i = 0; i < callaza_l_alReturnMenu.Count; i += 10)
					{
						// The single & evaluates both sides; both are plain string comparisons, so
						// the result is the same as with &&.
						if (callaza_l_alReturnMenu[i].ToString() == callaza_l_iPoc.ToString() & callaza_l_alReturnMenu[i + 1].ToString() == "par")
						{
							callaza_l_alReturnMenu[i + 1] = "STRING";
						}
					}
				}
				else
				{
					for (int i = 0; i < callaza_l_alReturnMenu.Count; i += 10)
					{
						if (callaza_l_alReturnMenu[i].ToString() == callaza_l_iPoc.ToString() & callaza_l_alReturnMenu[i + 1].ToString() == "par")
						{
							callaza_l_alReturnMenu[i + 1] = "POPUP";
						}
					}
				}

				// Depth goes to 2 for the level2 children of this row.
				callaza_l_iPoc = callaza_l_iPoc + 1;

				// For a level1 row with two level2 children, the first of which has one level3
				// child, the list becomes records 1 POPUP, 2 POPUP, 3 STRING, 2 STRING, that is 40
				// entries.
				foreach (DataRow dr1_21 in dr1_2)
				{
					callaza_l_alReturnMenu.Add(callaza_l_iPoc.ToString());
					callaza_l_alReturnMenu.Add("par");

					callaza_l_sItem=dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["item"].Ordinal).ToString();
					callaza_a_sMainMenu= (callaza_a_sMainMenu=="" && callaza_l_sItem.StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace)?callaza_l_sItem:callaza_a_sMainMenu);

					callaza_l_alReturnMenu.Add(callaza_l_sItem);
					callaza_l_alReturnMenu.Add(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["txt"].Ordinal));
					callaza_l_alReturnMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["info"].Ordinal).ToString()));
					callaza_l_alReturnMenu.Add(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["img"].Ordinal));
					callaza_l_alReturnMenu.Add(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["beforeitem"].Ordinal));
					callaza_l_alReturnMenu.Add(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["modul"].Ordinal));
					callaza_l_alReturnMenu.Add(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["submodul"].Ordinal));
					callaza_l_alReturnMenu.Add(dr1_21.ItemArray.GetValue(dr1_21.Table.Columns["demo"].Ordinal));

					// Same leaf-or-popup decision one level down, using this child's own level2 to
					// level3 relation.
					DataRow[] dr1_211 = dr1_21.GetChildRows(callaza_const_table2 + "_" + callaza_const_table3);
					if (dr1_211.Length == 0)
					{
						for (int i = 0; i < callaza_l_alReturnMenu.Count; i += 10)
						{
							if (callaza_l_alReturnMenu[i].ToString() == callaza_l_iPoc.ToString() & callaza_l_alReturnMenu[i + 1].ToString() == "par")
							{
								callaza_l_alReturnMenu[i + 1] = "STRING";
							}
						}
					}
					else
					{
						for (int i = 0; i < callaza_l_alReturnMenu.Count; i += 10)
						{
							if (callaza_l_alReturnMenu[i].ToString() == callaza_l_iPoc.ToString() & callaza_l_alReturnMenu[i + 1].ToString() == "par")
							{
								callaza_l_alReturnMenu[i + 1] = "POPUP";
							}
						}
					}

					callaza_l_iPoc = callaza_l_iPoc + 1;

					// Level3 rows go directly after their level2 parent, before that parent's next
					// sibling.
					foreach (DataRow dr1_212 in dr1_211)
					{
						callaza_l_alReturnMenu.Add(callaza_l_iPoc.ToString());
						callaza_l_alReturnMenu.Add("par");

						callaza_l_sItem=dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["item"].Ordinal).ToString();
						callaza_a_sMainMenu= (callaza_a_sMainMenu=="" && callaza_l_sItem.StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace)?callaza_l_sItem:callaza_a_sMainMenu);

						callaza_l_alReturnMenu.Add(callaza_l_sItem);
						callaza_l_alReturnMenu.Add(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["txt"].Ordinal));
                        callaza_l_alReturnMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["info"].Ordinal).ToString()));
						callaza_l_alReturnMenu.Add(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["img"].Ordinal));
						callaza_l_alReturnMenu.Add(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["beforeitem"].Ordinal));
						callaza_l_alReturnMenu.Add(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["modul"].Ordinal));
						callaza_l_alReturnMenu.Add(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["submodul"].Ordinal));
						callaza_l_alReturnMenu.Add(dr1_212.ItemArray.GetValue(dr1_212.Table.Columns["demo"].Ordinal));

						// Level4 children decide whether a level3 record becomes a popup.
						DataRow[] dr1_2121 = dr1_212.GetChildRows(callaza_const_table3 + "_" + callaza_const_table4);
						if (dr1_2121.Length == 0)
						{
							for (int i = 0; i < callaza_l_alReturnMenu.Count; i += 10)
							{
								if (callaza_l_alReturnMenu[i].ToString() == callaza_l_iPoc.ToString() & callaza_l_alReturnMenu[i + 1].ToString() == "par")
								{
									callaza_l_alReturnMenu[i + 1] = "STRING";
								}
							}
						}
						else
						{
							for (int i = 0; i < callaza_l_alReturnMenu.Count; i += 10)
							{
								if (callaza_l_alReturnMenu[i].ToString() == callaza_l_iPoc.ToString() & callaza_l_alReturnMenu[i + 1].ToString() == "par")
								{
									callaza_l_alReturnMenu[i + 1] = "POPUP";
								}
							}
						}

						callaza_l_iPoc = callaza_l_iPoc + 1;

						// Level4 is the deepest level read; its children, if any, are not read.
						foreach (DataRow dr1_21211 in dr1_2121)
						{
							callaza_l_alReturnMenu.Add(callaza_l_iPoc.ToString());
							// Level4 records are written as STRING at once because nothing below
							// them is read.
							callaza_l_alReturnMenu.Add("STRING");

							callaza_l_sItem=dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["item"].Ordinal).ToString();
							callaza_a_sMainMenu= (callaza_a_sMainMenu=="" && callaza_l_sItem.StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace)?callaza_l_sItem:callaza_a_sMainMenu);

							callaza_l_alReturnMenu.Add(callaza_l_sItem);
							callaza_l_alReturnMenu.Add(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["txt"].Ordinal));
                            callaza_l_alReturnMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["info"].Ordinal).ToString()));
							callaza_l_alReturnMenu.Add(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["img"].Ordinal));
							callaza_l_alReturnMenu.Add(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["beforeitem"].Ordinal));
							callaza_l_alReturnMenu.Add(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["modul"].Ordinal));
							callaza_l_alReturnMenu.Add(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["submodul"].Ordinal));
							callaza_l_alReturnMenu.Add(dr1_21211.ItemArray.GetValue(dr1_21211.Table.Columns["demo"].Ordinal));
						}

						// Each decrement undoes the increment made before its child loop, so the
						// depth is back at the parent's level when the next sibling is added.
						callaza_l_iPoc = callaza_l_iPoc - 1;
					}

					callaza_l_iPoc = callaza_l_iPoc - 1;
				}

				// After the last decrement the depth is back at 1; the local value is not used
				// afterwards.
				callaza_l_iPoc = callaza_l_iPoc - 1;
			}
			catch (System.Exception callaza_a_e)
			{
				throw callaza_a_e;
			}

			return callaza_l_alReturnMenu;
		}
		/// <summary>
		/// Uses the UTF-16 code of the first character as the enum value, for example a string
		/// starting with 'A' gives (CALLAZA_e_MenuInfo)65; characters after the first are ignored.
		/// </summary>
		private CALLAZA_e_MenuInfo CALLAZA_m_ConvertStringToMenuInfo(string callaza_a_sString)
		{
			int callaza_l_iReturnVal = -1;
			char[] callaza_l_ch = callaza_a_sString.ToCharArray();
			// An empty string has no element 0, so this line throws IndexOutOfRangeException,
			// which the caller passes on.
			callaza_l_iReturnVal = callaza_l_ch[0];
			return (CALLAZA_e_MenuInfo)callaza_l_iReturnVal;
		}

		/// <summary>
		/// Returns true when at least one described top item is found anywhere under the module
		/// menu. Any exception during the search is swallowed, and the count reached so far decides
		/// the result.
		/// </summary>
		private bool CALLAZA_m_ExistMenus()
		{
			bool callaza_l_bReturnValue = false;
			int callaza_l_iPoc = 0;
			try
			{
				// Each entry is checked on its own and the hits are counted, so one existing tree
				// is enough to make the result true.
				foreach (DictionaryEntry deMenu in callaza_i_htMenus)
				{
					callaza_l_bReturnValue = CALLAZA_m_ExistSelectedChilds(callaza_i_sboModuleMenuItem, deMenu);
					callaza_l_iPoc = callaza_l_iPoc+(callaza_l_bReturnValue?1:0);
				}
			}
			catch
			{
			}
			// The per-entry result of the last loop pass is replaced by the count test, so the
			// order of the table does not matter.
			callaza_l_bReturnValue=callaza_l_iPoc>0;
			return callaza_l_bReturnValue;

		}
		/// <summary>
		/// Reports only the in-memory flag and never inspects the client menu, so menus removed by
		/// other means still count as present until the flag is cleared.
		/// </summary>
		private bool CALLAZA_m_ExistMenusExtended()
		{
			return CALLAZA_p_MenuUserExtended;
		}
		/// <summary>
		/// Searches the parent's direct children for the entry's top UID and descends through
		/// popups listed in the description until it finds one. Descending into standard popups
		/// lets the add-on's top item sit under an existing client menu named in the description.
		/// </summary>
		private bool CALLAZA_m_ExistSelectedChilds(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu)
		{
			bool callaza_l_bReturnValue = false;

			string strMainMenuId = callaza_a_deMenu.Key.ToString();
			ArrayList arrItems = (ArrayList)callaza_a_deMenu.Value;

            string strParentUID = callaza_a_sboParentMenuItem.UID;
			System.Collections.ArrayList callaza_l_alMenuPOPUP = new System.Collections.ArrayList();

			foreach (SAPbouiCOM.MenuItem callaza_l_sboMenuItem in callaza_a_sboParentMenuItem.SubMenus)
			{
				// ArrayList.Contains compares against every slot of every record, texts and flags
				// included, not only the UID slot, so any equal value in the list counts as a
				// match.
				String callaza_l_sUID = callaza_l_sboMenuItem.UID;
				//Je polozka v strukture menu?
				if (arrItems.Contains(callaza_l_sUID))
				{
					// IndexOf equal to 0 means the child UID begins with the top UID, so UIDs that
					// only extend the top UID also count as found.
					if (callaza_l_sboMenuItem.UID.IndexOf(strMainMenuId, 0) == 0)
					{
						return true;
					}
					else if (callaza_l_sboMenuItem.Type == BoMenuType.mt_POPUP)
					{
						callaza_l_alMenuPOPUP.Add(callaza_l_sboMenuItem);
					}
				}
			}

			// Popups are searched only after all direct children have been checked, so a match at
			// the current level is returned before any recursion.
			foreach (SAPbouiCOM.MenuItem callaza_l_sboMenuItemPOPUP in callaza_l_alMenuPOPUP)
			{
				if (CALLAZA_m_ExistSelectedChilds(callaza_l_sboMenuItemPOPUP, callaza_a_deMenu))
				{
					return true;
				}
			}
			return callaza_l_bReturnValue;
		}
		/// <summary>
		/// Deletes every described tree from under the module menu by way of
		/// CALLAZA_m_DeleteSelectedChilds; the first failure stops the loop and is rethrown.
		/// </summary>
		private void CALLAZA_m_DeleteMenus()
		{
			try
			{
				foreach (DictionaryEntry deMenu in callaza_i_htMenus)
				{
					CALLAZA_m_DeleteSelectedChilds(callaza_i_sboModuleMenuItem, deMenu);
				}
			}
			catch (Exception callaza_a_e)
			{
                throw callaza_a_e;
            }
		}
        /// <summary>
        /// Removes the Extended-group records of each tree, then clears the flag so a later
        /// extended load builds them again.
        /// </summary>
        private void CALLAZA_m_DeleteMenusExtended()
		{
			try
			{
				foreach (DictionaryEntry deMenu in callaza_i_htMenus)
				{
					CALLAZA_m_DeleteSelectedMenu(callaza_i_sboModuleMenuItem, deMenu,this.callaza_i_alInfoExtended);
				}
				
				// The flag is cleared only when every tree was processed without an exception.
				CALLAZA_p_MenuUserExtended = false;
			}
			catch (Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
		}
		/// <summary>
		/// Removes an item and everything beneath it. The children are removed depth-first before
		/// the item itself is taken out of its parent's SubMenus.
		/// </summary>
		private void CALLAZA_m_DeleteMenuTree(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, SAPbouiCOM.MenuItem callaza_a_sboMenuItem)
		{
			SAPbouiCOM.Menus callaza_l_sboMenus=null;
			try
			{
				// Reading SubMenus can throw for an item without children; that case is caught and
				// treated the same as having none.
				callaza_l_sboMenus = callaza_a_sboMenuItem.SubMenus;
			}
			catch
			{

			}

			// In both branches the item itself is removed from the parent; the null check only
			// decides whether its children are removed first.
			if (callaza_l_sboMenus != null)
			{
				// Walking from the last index down keeps the lower indexes valid while items are
				// removed.
				for (int callaza_l_iPoc = callaza_l_sboMenus.Count - 1; callaza_l_iPoc > -1; callaza_l_iPoc--)
				{
					SAPbouiCOM.MenuItem callaza_l_sboMenuItem = callaza_l_sboMenus.Item(callaza_l_iPoc);
					CALLAZA_m_DeleteMenuTree(callaza_a_sboMenuItem, callaza_l_sboMenuItem);
				}
				// The given item is removed from the parent passed in, so the caller must pass its
				// real parent.
				callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
			}
			else
			{
				callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
			}
		}
		/// <summary>
		/// Removes, below the entry's top item, every item whose record belongs to the given info
		/// group. A listed popup is removed with its subtree; for an unlisted child only its own
		/// direct children are checked. The top item must be a direct child of the given parent,
		/// because it is fetched by UID from that parent's SubMenus.
		/// </summary>
		private void CALLAZA_m_DeleteSelectedMenu(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu, ArrayList callaza_a_alInfo)
		{
			CALLAZA_e_MenuInfo callaza_l_eCislo;
			ArrayList callaza_l_alMenu = new ArrayList();
			ArrayList callaza_l_alMenuSelected = new ArrayList();

			const int callaza_l_iItems = 10;

			string callaza_l_sMainMenuId = callaza_a_deMenu.Key.ToString();

			callaza_l_alMenu = (ArrayList)callaza_a_deMenu.Value;

			// Records are ten slots wide: slot 4 holds the info enum and slot 2 the UID collected
			// for removal.
			for (int callaza_l_iPoc = 0; callaza_l_iPoc < callaza_l_alMenu.Count; callaza_l_iPoc += callaza_l_iItems)
			{
				callaza_l_eCislo = (CALLAZA_e_MenuInfo)callaza_l_alMenu[callaza_l_iPoc + 4];
				if (callaza_a_alInfo.Contains(callaza_l_eCislo))
				{
					callaza_l_alMenuSelected.Add(callaza_l_alMenu[callaza_l_iPoc + 2]);
				}
			}
			// An entry without any record of the group is left untouched, without looking at the
			// client menu.
			if (callaza_l_alMenuSelected.Count > 0)
			{
				// Item by UID is used without an Exists check, so this lookup fails if the top
				// item is not directly under the parent.
				SAPbouiCOM.MenuItem callaza_l_sboMenuItem = callaza_a_sboParentMenuItem.SubMenus.Item(callaza_l_sMainMenuId);
				SAPbouiCOM.Menus callaza_l_sboMenus = callaza_l_sboMenuItem.SubMenus;

				if (callaza_l_sboMenus != null)
				{
					// Reverse order again keeps indexes stable while children are removed.
					for (int callaza_l_iPoc = callaza_l_sboMenus.Count - 1; callaza_l_iPoc > -1; callaza_l_iPoc--)
					{
						SAPbouiCOM.MenuItem callaza_l_sboMenuItem1 = callaza_l_sboMenus.Item(callaza_l_iPoc);
						if (callaza_l_alMenuSelected.Contains(callaza_l_sboMenuItem1.UID))
						{
							if (callaza_l_sboMenuItem1.Type == BoMenuType.mt_POPUP)
							{
								CALLAZA_m_DeleteMenuTree(callaza_l_sboMenuItem, callaza_l_sboMenuItem1);
							}
							else
							{
								callaza_l_sboMenuItem.SubMenus.RemoveEx(callaza_l_sboMenuItem1.UID);
							}
						}
						else
						{
							// Unlisted children are handled by CALLAZA_m_DeleteSelectedSubmenu,
							// which looks at their own children only.
							CALLAZA_m_DeleteSelectedSubmenu(callaza_l_sboMenuItem, callaza_l_sboMenuItem1, callaza_l_alMenuSelected);
						}
					}
				}
				else
				{
					// When the top item has no SubMenus, it is removed itself if it is listed.
					if (callaza_l_alMenuSelected.Contains(callaza_l_sboMenuItem.UID))
					{
						callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_l_sboMenuItem);
					}
				}
			}
		}
		/// <summary>
		/// Removes the listed direct children of one item: listed popups with their whole subtree,
		/// listed plain items on their own. It does not descend into unlisted children.
		/// </summary>
		private void CALLAZA_m_DeleteSelectedSubmenu(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, SAPbouiCOM.MenuItem callaza_a_sboMenuItem, ArrayList callaza_a_alMenuSelected)
		{
			SAPbouiCOM.Menus callaza_l_sboMenus = callaza_a_sboMenuItem.SubMenus;

			if (callaza_l_sboMenus != null)
			{
				// Indexes run from the end so removals do not shift the items still to be checked.
				for (int callaza_l_iPoc = callaza_l_sboMenus.Count - 1; callaza_l_iPoc > -1; callaza_l_iPoc--)
				{
					SAPbouiCOM.MenuItem callaza_l_sboMenuItem = callaza_l_sboMenus.Item(callaza_l_iPoc);
					if (callaza_a_alMenuSelected.Contains(callaza_l_sboMenuItem.UID))
					{
						if (callaza_l_sboMenuItem.Type == BoMenuType.mt_POPUP)
						{
							CALLAZA_m_DeleteMenuTree(callaza_a_sboMenuItem, callaza_l_sboMenuItem);
						}
						else
						{
							callaza_a_sboMenuItem.SubMenus.RemoveEx(callaza_l_sboMenuItem.UID);
						}
					}
				}
			}
			else
			{
				// Without SubMenus, the item itself is removed from its parent when its UID is
				// listed.
				if (callaza_a_alMenuSelected.Contains(callaza_a_sboMenuItem.UID))
				{
					callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
				}
			}
		}
		/// <summary>
		/// Deletes the whole subtree of the entry's top item wherever it sits, descending through
		/// described popups the same way CALLAZA_m_ExistSelectedChilds searches them.
		/// </summary>
		private void CALLAZA_m_DeleteSelectedChilds(SAPbouiCOM.MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu)
		{
            string callaza_l_sMainMenuId = callaza_a_deMenu.Key.ToString();
            ArrayList callaza_l_alMenu = (ArrayList)callaza_a_deMenu.Value;
            System.Collections.ArrayList callaza_l_alMenuPOPUP = new System.Collections.ArrayList();
			
			string callaza_l_sParentUID = callaza_a_sboParentMenuItem.UID;

			// Matching uses the same Contains-over-all-slots test as the search, so the same items
			// are found as in the existence check.
			foreach (SAPbouiCOM.MenuItem callaza_l_sboMenuItem in callaza_a_sboParentMenuItem.SubMenus)
			{
				String callaza_l_sUID = callaza_l_sboMenuItem.UID;
				if (callaza_l_alMenu.Contains(callaza_l_sUID))
				{
					// A child whose UID begins with the top UID is removed together with all its
					// descendants.
					if (callaza_l_sboMenuItem.UID.IndexOf(callaza_l_sMainMenuId, 0) == 0)
					{
						CALLAZA_m_DeleteMenuTree(callaza_a_sboParentMenuItem, callaza_l_sboMenuItem);
					}
					else if (callaza_l_sboMenuItem.Type == BoMenuType.mt_POPUP)
					{
						callaza_l_alMenuPOPUP.Add(callaza_l_sboMenuItem);
					}
				}
			}

			// Described popups are visited after the current level, so a top item directly under
			// the parent is removed before any recursion.
			foreach (SAPbouiCOM.MenuItem callaza_l_sboMenuItemPOPUP in callaza_l_alMenuPOPUP)
			{
				CALLAZA_m_DeleteSelectedChilds(callaza_l_sboMenuItemPOPUP, callaza_a_deMenu);
			}
		}
		/// <summary>
		/// Builds the menus of every table entry. When the add-on is fully OK, Normal-group records
		/// that pass the licence check are created; otherwise the upgrade path builds level 1 and
		/// only Upgrade records below it, adding any missing ancestors. Parent items are carried in
		/// four locals, one per level, across the records of an entry.
		/// </summary>
		private void CALLAZA_m_CreateMenus()
		{

			try
			{
				SAPbouiCOM.MenuItem callaza_l_sboMainMenu = null;
				SAPbouiCOM.MenuItem callaza_l_sboMenu1 = null;
				SAPbouiCOM.MenuItem callaza_l_sboMenu2 = null;
				SAPbouiCOM.MenuItem callaza_l_sboMenu3 = null;

				ArrayList callaza_l_alMenu = new ArrayList();
				int callaza_l_iPozPred = 0;
				string callaza_l_sNewName = "";

				// Permission is worked out again for every record before the level switch uses it.
				bool callaza_l_bMenuPermited=true;

				//Vytvorenie MenuItems
				foreach (DictionaryEntry deMenu in callaza_i_htMenus)
				{
					callaza_l_alMenu = (ArrayList)deMenu.Value;
					// The AllOK flag picks the normal path or the upgrade path, and the choice is
					// made again for each entry.
					if(base.CALLAZA_p_AddOn.CALLAZA_p_AddOnAllOK)
					{
						//Vytvorenie MenuItems - normalne podmienky
						CALLAZA_e_MenuInfo callaza_l_eInfo;
						// The loop steps through the ten-slot records; slot 0 holds the level as a
						// string from "1" to "4".
						for (int callaza_l_iPoc = 0; callaza_l_iPoc < callaza_l_alMenu.Count; callaza_l_iPoc = callaza_l_iPoc + 10)
						{
							callaza_l_eInfo = (CALLAZA_e_MenuInfo)callaza_l_alMenu[callaza_l_iPoc + 4];
							// Records of other info groups are skipped here and left for the
							// extended load or the upgrade path.
							if (callaza_i_alInfoNormal.Contains(callaza_l_eInfo))
							{

								// Licence and demo rules apply to every level; a record that is
								// not permitted is not created and does not change the parent
								// locals.
								callaza_l_bMenuPermited = CALLAZA_m_IsPermittedMenuItem(ref callaza_l_alMenu,callaza_l_iPoc);

								// The level chooses the parent: the module menu for level 1, and
								// for deeper levels the item last created or found one level up.
								switch (callaza_l_alMenu[callaza_l_iPoc].ToString())
								{
									case "1":
										if (callaza_l_bMenuPermited)
										{
											// Only UIDs with the add-on prefix are created; any
											// other UID names an existing client menu, which is
											// fetched so children can be added under it.
											if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
											{
												// An empty beforeitem appends at the end; Count is
												// the index after the last child.
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_i_sboModuleMenuItem.SubMenus.Count;
												}
												else
												{
													// The position comes from
													// CALLAZA_m_GetMenuItemPosition, which returns the
													// index after the named sibling or -1 when that
													// sibling is missing.
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													// A missing sibling falls back to appending, so a
													// stale beforeitem never blocks creation.
													callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_i_sboModuleMenuItem.SubMenus.Count:callaza_l_iPozPred);
												}
												// The caption may get the demo suffix; slot 9 holds
												// the record's demo flag.
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(),callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												// The type set while parsing decides whether the new
												// item can hold children.
												if (callaza_l_alMenu[callaza_l_iPoc+1].ToString()=="POPUP")
												{
													callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
												// The image is set only when the record names one
												// and the file exists.
												CALLAZA_m_SetMenuItemImage(callaza_l_sboMainMenu,callaza_l_alMenu,callaza_l_iPoc);
											}
											else
											{
												// Item by UID throws when the named client menu does
												// not exist, and that aborts the whole creation.
												callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
										break;
									// Level 2 hangs under the level-1 item handled last in this
									// entry.
									case "2":
										if (callaza_l_bMenuPermited)
										{
											if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMainMenu.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMainMenu,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_l_sboMainMenu.SubMenus.Count:callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(),callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc+1].ToString()=="POPUP")
												{
                                                    callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
												CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu1,callaza_l_alMenu,callaza_l_iPoc);
											}
											else
											{
												// An unprefixed level-2 UID must already exist under
												// the level-1 item.
												callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
										break;
									case "3":
										if (callaza_l_bMenuPermited)
										{
											if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMenu1.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu1, callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0 ? callaza_l_sboMenu1.SubMenus.Count : callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(), callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc + 1].ToString() == "POPUP")
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
												CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu2, callaza_l_alMenu, callaza_l_iPoc);
											}
											else
											{
												callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
										break;
									case "4":
										if (callaza_l_bMenuPermited)
										{
											// Level 4 has no prefix check: every permitted level-4
											// record is created under the current level-3 item.
											if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
											{
												callaza_l_iPozPred = callaza_l_sboMenu2.SubMenus.Count;
											}
											else
											{
												callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu2, callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
												callaza_l_iPozPred = (callaza_l_iPozPred < 0 ? callaza_l_sboMenu2.SubMenus.Count : callaza_l_iPozPred);
											}

											callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(), callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
											if (callaza_l_alMenu[callaza_l_iPoc + 1].ToString() == "POPUP")
											{
												callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
											}
											else
											{
												callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
											}
											CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu3, callaza_l_alMenu, callaza_l_iPoc);
										}
										break;

								}
							}
						}
					}
					else
					{
						// Width of each numeric field in the structure keys built by
						// CALLAZA_m_GetMenuStructure; the Substring offsets below depend on it.
						const int callaza_l_nDLzka = 3;
						System.Collections.Hashtable callaza_l_hMenu1 = new System.Collections.Hashtable();
						System.Collections.Hashtable callaza_l_hMenu2 = new System.Collections.Hashtable();
						// Builds two maps over the record list: a structure key to record offset,
						// and the reverse. The return value tells whether any record belongs to
						// the Upgrade group.
						bool callaza_l_bReturn = this.CALLAZA_m_GetMenuStructure(ref callaza_l_hMenu1,ref callaza_l_hMenu2,callaza_l_alMenu,10,callaza_l_nDLzka,this.callaza_i_alInfoUpgrade);
						// An entry without Upgrade records creates nothing at all in this state.
						if (callaza_l_bReturn)
						{
							int callaza_l_iPomocny;
							CALLAZA_e_MenuInfo callaza_l_eInfo;
							for (int callaza_l_iPoc = 0; callaza_l_iPoc < callaza_l_alMenu.Count; callaza_l_iPoc = callaza_l_iPoc + 10)
							{
								callaza_l_eInfo = (CALLAZA_e_MenuInfo)callaza_l_alMenu[callaza_l_iPoc + 4];
								switch (callaza_l_alMenu[callaza_l_iPoc].ToString())
								{
									// Level 1 is built or fetched for every record at that level,
									// with no group or licence check, so the upgrade items always
									// have their root.
									case "1":
										if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
										{
											if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
											{
												callaza_l_iPozPred = callaza_i_sboModuleMenuItem.SubMenus.Count;
											}
											else
											{
												callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
												callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_i_sboModuleMenuItem.SubMenus.Count:callaza_l_iPozPred);
											}
											callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(),callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
											if (callaza_l_alMenu[callaza_l_iPoc+1].ToString()=="POPUP")
											{
												callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
											}
											else
											{
												callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
											}
											CALLAZA_m_SetMenuItemImage(callaza_l_sboMainMenu,callaza_l_alMenu,callaza_l_iPoc);
										}
										else
										{
											// The unprefixed root must already exist in the client
											// menu.
											callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
										}
										break;
									case "2":
										// Below level 1, only Upgrade records are created here.
										if (callaza_i_alInfoUpgrade.Contains(callaza_l_eInfo))
										{
											if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMainMenu.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMainMenu,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_l_sboMainMenu.SubMenus.Count:callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(),callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc+1].ToString()=="POPUP")
												{
													callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
												CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu1,callaza_l_alMenu,callaza_l_iPoc);
											}
											else
											{
												callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
										else
										{
											#region Neexistuje menu polozkaMENU2
											// A skipped level-2 record clears all deeper parents,
											// so its children are seen as having a missing
											// ancestor and can rebuild it.
											callaza_l_sboMenu3=null;
											callaza_l_sboMenu2=null;
											callaza_l_sboMenu1=null;
											#endregion
										}
										break;
									case "3":
										if (callaza_i_alInfoUpgrade.Contains(callaza_l_eInfo))
										{
											if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
											{
												// When the level-2 parent is missing, its record is
												// found through the structure keys and created
												// first.
												if ((callaza_l_sboMenu1==null) && (callaza_l_hMenu2.ContainsKey(callaza_l_iPoc)))
												{
													#region  V pripade ze chyba uroven 2
													// The key of this level-3 record is read back from
													// the offset-to-key map.
													string key1=callaza_l_hMenu2[callaza_l_iPoc].ToString();
													// The key is laid out as a counter field, the level
													// digit, then a parent field, each field nDLzka
													// characters wide; Substring(nDLzka+1, nDLzka) takes
													// the parent field and puts it in the counter
													// position of a level-2 key whose own parent field
													// is built from 1.
													key1=key1.Substring(callaza_l_nDLzka+1,callaza_l_nDLzka)+"2"+base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1,callaza_l_nDLzka);
													// The offset stored under that level-2 key points to
													// the ancestor record; a key that is not in the map
													// makes this line throw.
													callaza_l_iPomocny=Int32.Parse(callaza_l_hMenu1[key1].ToString());
													if (callaza_l_alMenu[callaza_l_iPomocny + 6].ToString() == "")
													{
														callaza_l_iPozPred = callaza_l_sboMainMenu.SubMenus.Count;
													}
													else
													{
														callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMainMenu,callaza_l_alMenu[callaza_l_iPomocny + 6].ToString());
														callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_l_sboMainMenu.SubMenus.Count:callaza_l_iPozPred);
													}
													callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPomocny + 2].ToString(), callaza_l_alMenu[callaza_l_iPomocny + 3].ToString(),callaza_l_alMenu[callaza_l_iPomocny + 9].ToString());
													if (callaza_l_alMenu[callaza_l_iPomocny+1].ToString()=="POPUP")
													{
														callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPomocny + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
													}
													else
													{
														callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPomocny + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
													}
													CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu1,callaza_l_alMenu,callaza_l_iPomocny);
													#endregion
												}
												// With the level-2 parent present, whether rebuilt
												// or already set, the level-3 item is positioned and
												// created under it.
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMenu1.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu1,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_l_sboMenu1.SubMenus.Count:callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(),callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc+1].ToString()=="POPUP")
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
												CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu2,callaza_l_alMenu,callaza_l_iPoc);
											}
											else
											{
												callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
										else
										{
											#region Neexistuje menu polozkaMENU3
											// A skipped level-3 record clears the level-3 and
											// level-4 parents but keeps level 2 for later
											// siblings.
											callaza_l_sboMenu3=null;
											callaza_l_sboMenu2=null;
											#endregion
										}
										break;
									case "4":
										if (callaza_i_alInfoUpgrade.Contains(callaza_l_eInfo))
										{
											// A level-4 record with a missing level-3 parent
											// rebuilds that ancestor, and the level-2 one above it
											// if needed, from the structure keys.
											if ((callaza_l_sboMenu2==null) && (callaza_l_hMenu2.ContainsKey(callaza_l_iPoc)))
											{
												#region  V pripade ze chyba uroven 3
												string key1=callaza_l_hMenu2[callaza_l_iPoc].ToString();
												// Same key arithmetic one level up: the parent field
												// of the level-4 key becomes the counter of a
												// level-3 key.
												key1=key1.Substring(callaza_l_nDLzka+1,callaza_l_nDLzka)+"3"+base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1,callaza_l_nDLzka);
												int callaza_l_iPomocny3=Int32.Parse(callaza_l_hMenu1[key1].ToString());
                                                // When level 2 is missing too, the level-3 record's
                                                // own key leads to its level-2 record, which is
                                                // created first under the level-1 item.
                                                if ((callaza_l_sboMenu1 == null) && (callaza_l_hMenu2.ContainsKey(callaza_l_iPomocny3)))
                                                {
													#region  V pripade ze chyba uroven 2
													string key2 = callaza_l_hMenu2[callaza_l_iPomocny3].ToString();
													key2 = key2.Substring(callaza_l_nDLzka + 1, callaza_l_nDLzka) + "2" + base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, callaza_l_nDLzka);
													callaza_l_iPomocny = Int32.Parse(callaza_l_hMenu1[key2].ToString());
													if (callaza_l_alMenu[callaza_l_iPomocny + 6].ToString() == "")
													{
														callaza_l_iPozPred = callaza_l_sboMainMenu.SubMenus.Count;
													}
													else
													{
														callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMainMenu, callaza_l_alMenu[callaza_l_iPomocny + 6].ToString());
														callaza_l_iPozPred = (callaza_l_iPozPred < 0 ? callaza_l_sboMainMenu.SubMenus.Count : callaza_l_iPozPred);
													}
													callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPomocny + 2].ToString(), callaza_l_alMenu[callaza_l_iPomocny + 3].ToString(), callaza_l_alMenu[callaza_l_iPomocny + 9].ToString());
													if (callaza_l_alMenu[callaza_l_iPomocny + 1].ToString() == "POPUP")
													{
														callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPomocny + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
													}
													else
													{
														callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPomocny + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
													}
													CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu1, callaza_l_alMenu, callaza_l_iPomocny);
													#endregion
												}
                                                // The rebuilt level-3 item is positioned from its
                                                // own record's beforeitem slot, found at offset
                                                // callaza_l_iPomocny3.
                                                if (callaza_l_alMenu[callaza_l_iPomocny3 + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMenu1.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu1,callaza_l_alMenu[callaza_l_iPomocny3 + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_l_sboMenu1.SubMenus.Count:callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPomocny3 + 2].ToString(), callaza_l_alMenu[callaza_l_iPomocny3 + 3].ToString(),callaza_l_alMenu[callaza_l_iPomocny3 + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPomocny3+1].ToString()=="POPUP")
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPomocny3 + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPomocny3 + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
												CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu2,callaza_l_alMenu,callaza_l_iPomocny3);
												#endregion
											}
											// Once the level-3 parent exists, the level-4 record
											// is created under it, with no prefix check, the same
											// as in the normal path.
											if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
											{
												callaza_l_iPozPred = callaza_l_sboMenu2.SubMenus.Count;
											}
											else
											{
												callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu2,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
												callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_l_sboMenu2.SubMenus.Count:callaza_l_iPozPred);
											}
											callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(),callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
											if (callaza_l_alMenu[callaza_l_iPoc+1].ToString()=="POPUP")
											{
												callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
											}
											else
											{
												callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
											}
											CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu3,callaza_l_alMenu,callaza_l_iPoc);
										}
										else
										{
											#region Neexistuje menu polozkaMENU4
											// Only the level-4 local is cleared, so a skipped leaf
											// leaves its parents in place for its siblings.
											callaza_l_sboMenu3=null;
											#endregion
										}
										break;
								}
							}
						}
					}
				}
			}
			catch (System.Exception callaza_a_e)
			{
                throw callaza_a_e;
            }
		}
		/// <summary>
		/// Adds Extended-group records under the menus the normal load built; existing items are
		/// reused by UID, so running it again does not duplicate them. Nothing happens unless the
		/// add-on is fully OK.
		/// </summary>
		private void CALLAZA_m_CreateMenusExtended()
		{

			try
			{
				SAPbouiCOM.MenuItem callaza_l_sboMainMenu = null;
				SAPbouiCOM.MenuItem callaza_l_sboMenu1 = null;
				SAPbouiCOM.MenuItem callaza_l_sboMenu2 = null;
				SAPbouiCOM.MenuItem callaza_l_sboMenu3 = null;

				ArrayList callaza_l_alMenu = new ArrayList();
				
				int callaza_l_iPozPred = 0;
				string callaza_l_sNewName = "";

				bool callaza_l_bMenuPermited=true;

				//Vytvorenie MenuItems
				foreach (DictionaryEntry deMenu in callaza_i_htMenus)
				{
					callaza_l_alMenu = (ArrayList)deMenu.Value;
					// Unlike the normal load, no info-group filter is applied before the level
					// switch, because deeper levels must also fetch non-extended parents.
					if (base.CALLAZA_p_AddOn.CALLAZA_p_AddOnAllOK)
					{
						//Vytvorenie MenuItems - normalne podmienky
						CALLAZA_e_MenuInfo callaza_l_eInfo;
						// The same ten-slot walk as the normal load, so the parent locals line up
						// with the records in the same way.
						for (int callaza_l_iPoc = 0; callaza_l_iPoc < callaza_l_alMenu.Count; callaza_l_iPoc = callaza_l_iPoc + 10)
						{
							callaza_l_eInfo = (CALLAZA_e_MenuInfo)callaza_l_alMenu[callaza_l_iPoc + 4];

							// Licence and demo permission is checked for every record, parents
							// included.
							callaza_l_bMenuPermited = CALLAZA_m_IsPermittedMenuItem(ref callaza_l_alMenu,callaza_l_iPoc);

							switch (callaza_l_alMenu[callaza_l_iPoc].ToString())
							{
								case "1":
									if (callaza_l_bMenuPermited)
									{
										if (callaza_l_alMenu[callaza_l_iPoc + 2].ToString().StartsWith(CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
										{
											// Exists guards against adding a top item a second
											// time when the extended load runs after the normal
											// one.
											if (callaza_i_sboModuleMenuItem.SubMenus.Exists(callaza_l_alMenu[callaza_l_iPoc + 2].ToString()))
											{
												callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
											else
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_i_sboModuleMenuItem.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem,callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0?callaza_i_sboModuleMenuItem.SubMenus.Count:callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(), callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc + 1].ToString() == "POPUP")
												{
													callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
                                                CALLAZA_m_SetMenuItemImage(callaza_l_sboMainMenu, callaza_l_alMenu, callaza_l_iPoc);
											}

										}
										else
										{
											// An unprefixed top UID names a client menu that must
											// already exist.
											callaza_l_sboMainMenu = callaza_i_sboModuleMenuItem.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
										}
									}
									break;
								case "2":
									if (callaza_l_bMenuPermited)
									{
										// Only Extended-group records are added; this one record
										// is enough to mark the extended menus as present.
										if (callaza_i_alInfoExtended.Contains(callaza_l_eInfo))
										{
											// The flag is set before the item is created, so it
											// stays true even if creation then throws.
											CALLAZA_p_MenuUserExtended = true;
											if (callaza_l_sboMainMenu.SubMenus.Exists(callaza_l_alMenu[callaza_l_iPoc + 2].ToString()))
											{
												callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
											else
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMainMenu.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMainMenu, callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0 ? callaza_l_sboMainMenu.SubMenus.Count : callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(), callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc + 1].ToString() == "POPUP")
												{
													callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
                                                CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu1, callaza_l_alMenu, callaza_l_iPoc);
											}
										}
										else
										{
											// Non-extended records other than Upgrade are fetched
											// so their extended children have a parent; Upgrade
											// records are skipped and leave the previous level-2
											// parent in place.
											if (!callaza_i_alInfoUpgrade.Contains(callaza_l_eInfo))
											{
												// Fetching by UID assumes the normal load already
												// created this item; if not, the lookup throws.
												callaza_l_sboMenu1 = callaza_l_sboMainMenu.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
									}
									break;
								case "3":
									if (callaza_l_bMenuPermited)
									{
										if (callaza_i_alInfoExtended.Contains(callaza_l_eInfo))
										{
											CALLAZA_p_MenuUserExtended = true;
											if (callaza_l_sboMenu1.SubMenus.Exists(callaza_l_alMenu[callaza_l_iPoc + 2].ToString()))
											{
												callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
											else
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMenu1.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu1, callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0 ? callaza_l_sboMenu1.SubMenus.Count : callaza_l_iPozPred);
												}
												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(), callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc + 1].ToString() == "POPUP")
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
                                                CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu2, callaza_l_alMenu, callaza_l_iPoc);
											}
										}
										else
										{
											// Level 3 follows the same rule: fetch the existing
											// item unless the record is an Upgrade one.
											if (!callaza_i_alInfoUpgrade.Contains(callaza_l_eInfo))
											{
												callaza_l_sboMenu2 = callaza_l_sboMenu1.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
									}
									break;
								case "4":
									if (callaza_l_bMenuPermited)
									{
										if (callaza_i_alInfoExtended.Contains(callaza_l_eInfo))
										{
											CALLAZA_p_MenuUserExtended = true;
											if (callaza_l_sboMenu2.SubMenus.Exists(callaza_l_alMenu[callaza_l_iPoc + 2].ToString()))
											{
												callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
											else
											{
												if (callaza_l_alMenu[callaza_l_iPoc + 6].ToString() == "")
												{
													callaza_l_iPozPred = callaza_l_sboMenu2.SubMenus.Count;
												}
												else
												{
													callaza_l_iPozPred = CALLAZA_m_GetMenuItemPosition(callaza_l_sboMenu2, callaza_l_alMenu[callaza_l_iPoc + 6].ToString());
													callaza_l_iPozPred = (callaza_l_iPozPred < 0 ? callaza_l_sboMenu2.SubMenus.Count : callaza_l_iPozPred);
												}

												callaza_l_sNewName = CALLAZA_m_SetMenuItemTxt(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_alMenu[callaza_l_iPoc + 3].ToString(), callaza_l_alMenu[callaza_l_iPoc + 9].ToString());
												if (callaza_l_alMenu[callaza_l_iPoc + 1].ToString() == "POPUP")
												{
													callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_POPUP, callaza_l_iPozPred);
												}
												else
												{
													callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Add(callaza_l_alMenu[callaza_l_iPoc + 2].ToString(), callaza_l_sNewName, SAPbouiCOM.BoMenuType.mt_STRING, callaza_l_iPozPred);
												}
                                                CALLAZA_m_SetMenuItemImage(callaza_l_sboMenu3, callaza_l_alMenu, callaza_l_iPoc);
											}
										}
										else
										{
											// Level-4 non-extended items are fetched only to keep
											// the local current; nothing sits below them.
											if (!callaza_i_alInfoUpgrade.Contains(callaza_l_eInfo))
											{
												callaza_l_sboMenu3 = callaza_l_sboMenu2.SubMenus.Item(callaza_l_alMenu[callaza_l_iPoc + 2].ToString());
											}
										}
									}
									break;
							}
						}
					}
				}
			}
			catch (System.Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
		}
		/// <summary>
		/// Assigns structure keys to the records of one entry and returns whether any record
		/// belongs to the given info group. The first map holds key to record offset, the second
		/// the reverse, so the upgrade path can find a record's ancestors. Each key is a counter of
		/// records seen at that level, the level digit and a parent field.
		/// </summary>
		private bool CALLAZA_m_GetMenuStructure(ref System.Collections.Hashtable callaza_a_htMenu1,
											ref System.Collections.Hashtable callaza_a_htMenu2,
											System.Collections.ArrayList callaza_a_alMenu,
											int callaza_a_iItems,
											int callaza_a_iMenuLength,
											System.Collections.ArrayList callaza_a_alInfo)
		{
			//Struktura menu 'callaza_a_alMenu'
			//prveprvok...druh(1,2,3...)
			//prveprvok+1...par,popup
			//prveprvok+2...item
			//prveprvok+3...text
			//prveprvok+4...info normal,extended,upgrade(normal,licence,extended,licenceextended,upgrade)
			//prveprvok+5...img
			//prveprvok+6...beforeitem
			//prveprvok+7...modul
			//prveprvok+8...sub-modul
			//prveprvok+9...DEMO version
            
			bool callaza_l_boChange=false;
			// Both maps are cleared first because the caller passes the same tables by ref and
			// expects only this entry's keys.
			callaza_a_htMenu1.Clear();
			callaza_a_htMenu2.Clear();

			int callaza_l_iPoc1=0;
			int callaza_l_iPoc2=0;
			int callaza_l_iPoc3=0;
			int callaza_l_iPoc4=0;

			// iViet1 stays 1 throughout, so every level-1 and level-2 key carries the field built
			// from 1 as its parent field.
			int callaza_l_iViet1=1;
			int callaza_l_iViet2=0;
			int callaza_l_iViet3=0;
			int callaza_l_iUroven=0;

			string callaza_l_sKluc;
			int callaza_l_iHodnota;
			CALLAZA_e_MenuInfo callaza_l_eCislo;
			// The level of the first record presets the previous-level and parent counters so a
			// list that starts below level 1 still gets parent fields.
			switch (callaza_a_alMenu[0].ToString())
			{
				case "1":
					callaza_l_iUroven=0;
					break;
				case "2":
					callaza_l_iUroven=1;
					break;
				case "3":
					callaza_l_iViet2=1;
					callaza_l_iUroven=2;
					break;
				case "4":
					callaza_l_iViet2=1;
					callaza_l_iViet3=1;
					callaza_l_iUroven=3;
					break;
			}

			// Records are stepped by callaza_a_iItems, which the caller passes as 10 to match the
			// record width.
			for (int callaza_l_iPoc = 0; callaza_l_iPoc < callaza_a_alMenu.Count; callaza_l_iPoc = callaza_l_iPoc + callaza_a_iItems)
			{
				callaza_l_eCislo = (CALLAZA_e_MenuInfo)callaza_a_alMenu[callaza_l_iPoc + 4];
				// The group test covers every record; a single match anywhere makes the result
				// true.
				callaza_l_boChange = callaza_l_boChange | callaza_a_alInfo.Contains(callaza_l_eCislo);

				switch (callaza_a_alMenu[callaza_l_iPoc].ToString())
				{
					case "1":
						callaza_l_iUroven = 1;
						callaza_l_iPoc1++;
						// Level-1 key: the level-1 counter, "1", then the field built from 1.
						callaza_l_sKluc = base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iPoc1,callaza_a_iMenuLength)+"1"+base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1,callaza_a_iMenuLength);
						callaza_a_htMenu1.Add(callaza_l_sKluc,callaza_l_iPoc);
						break;
					case "2":
						// After a level-3 or level-4 record the level-2 parent counter moves on by
						// one; after a level-1 or level-2 record it restarts from iViet1.
						if (callaza_l_iUroven>2)
						{
							callaza_l_iViet2++;
						}
						else
						{
							callaza_l_iViet2 = callaza_l_iViet1;
						}
						callaza_l_iUroven = 2;
						callaza_l_iPoc2++;
						// Level-2 keys use iViet1, which is always 1, as the parent field; this is
						// the form the upgrade path rebuilds when it looks up a level-2 ancestor.
						callaza_l_sKluc = base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iPoc2,callaza_a_iMenuLength)+"2"+base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iViet1,callaza_a_iMenuLength);
						callaza_a_htMenu1.Add(callaza_l_sKluc,callaza_l_iPoc);
						break;
					case "3":
						// The level-3 parent counter moves on only after a level-4 record;
						// otherwise it is copied from the level-2 one.
						if (callaza_l_iUroven>3)
						{
							callaza_l_iViet3++;
						}
						else
						{
							callaza_l_iViet3 = callaza_l_iViet2;
						}
						callaza_l_iUroven = 3;
						callaza_l_iPoc3++;
						// Level-3 keys take iViet2 as the parent field, which
						// CALLAZA_m_CreateMenus reads back as the counter of a level-2 key.
						callaza_l_sKluc = base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iPoc3,callaza_a_iMenuLength)+"3"+base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iViet2,callaza_a_iMenuLength);
						callaza_a_htMenu1.Add(callaza_l_sKluc,callaza_l_iPoc);
						break;
					case "4":
						callaza_l_iUroven = 4;
						callaza_l_iPoc4++;
						// Level-4 keys take iViet3 as the parent field, read back as the counter
						// of a level-3 key.
						callaza_l_sKluc = base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iPoc4,callaza_a_iMenuLength)+"4"+base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_iViet3,callaza_a_iMenuLength);
						callaza_a_htMenu1.Add(callaza_l_sKluc,callaza_l_iPoc);
						break;
				}
			}
			// The reverse map lets a record offset find its key; Hashtable.Add throws if two
			// records share a key or an offset.
			foreach (string callaza_l_sValue in callaza_a_htMenu1.Keys)
			{
				callaza_l_sKluc = callaza_l_sValue;
				callaza_l_iHodnota = Int32.Parse(callaza_a_htMenu1[callaza_l_sKluc].ToString());
				callaza_a_htMenu2.Add(callaza_l_iHodnota,callaza_l_sKluc);
			}

			// A false result makes the upgrade path skip the entry entirely.
			return callaza_l_boChange;
		}
		
		/// <summary>
		/// Finds the named child among the item's SubMenus and returns its index plus one, the
		/// position just after it; for example a sibling at index 2 gives 3. It returns -1 when the
		/// name is not found, and the last match wins if a UID repeats.
		/// </summary>
		private int CALLAZA_m_GetMenuItemPosition(SAPbouiCOM.MenuItem callaza_a_sboMenuItem, string callaza_a_sMenuUID)
		{
			int callaza_l_iPozPred = -1;
			SAPbouiCOM.Menus callaza_l_sboMenu = callaza_a_sboMenuItem.SubMenus;
			for (int counter = 0; counter < callaza_l_sboMenu.Count; counter++)
			{
				if (callaza_l_sboMenu.Item(counter).UID == callaza_a_sMenuUID)
				{
					// The loop keeps scanning after a match, so the position of the last equal UID
					// is returned.
					callaza_l_iPozPred = counter + 1;
				}
			}
			return callaza_l_iPozPred;
		}

		/// <summary>
		/// Appends " (demo)" to the caption only when demo mode is on and the record's demo flag is
		/// exactly "Y"; for example "Vehicles" with flag "Y" becomes "Vehicles (demo)". The item
		/// UID argument does not affect the result.
		/// </summary>
		private string CALLAZA_m_SetMenuItemTxt(string callaza_a_sMenuItem, string callaza_a_sMenuTxt,string callaza_a_sDemo)
		{
			string callaza_l_sReturnValue=callaza_a_sMenuTxt;
			// The comparison is case-sensitive, so "y" does not mark a demo item.
			if (CALLAZA_DEMO.CALLAZA_p_UseDemo && callaza_a_sDemo=="Y")
			{
				callaza_l_sReturnValue=callaza_l_sReturnValue+" (demo)";
			}
			return callaza_l_sReturnValue;
		}
		/// <summary>
		/// Sets the menu image from the record's image slot, joined to the add-on's image folder; a
		/// missing name or file leaves the item without an image.
		/// </summary>
		private void CALLAZA_m_SetMenuItemImage(SAPbouiCOM.MenuItem callaza_a_sboMenuItem,ArrayList callaza_a_alMenu,int callaza_a_iPoc)
		{
			//Nastav prisluchajuci obrazok, ak existuje
			if (callaza_a_alMenu[callaza_a_iPoc + 5].ToString() != "")
			{
				// Plain string concatenation, so the folder path must already end with a
				// separator.
				string callaza_l_sPath = base.CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + callaza_a_alMenu[callaza_a_iPoc + 5].ToString();
				if (File.Exists(callaza_l_sPath))
				{
					callaza_a_sboMenuItem.Image=callaza_l_sPath;
				}
			}
		}

		/// <summary>
		/// Allows an action only when the company code-list test passes both now and at
		/// construction. Otherwise it shows one of two localized messages with the add-on name in
		/// place of %par1% and returns false.
		/// </summary>
		private bool CALLAZA_m_EnabledMenuItem()
		{
			bool callaza_l_bReturnValue = false;
			try
			{
                // Both the live test and the snapshot from the constructor must be true.
                if (CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK && callaza_i_bAddOnCLOK)
				{
					callaza_l_bReturnValue = true;
				}
				else if (CALLAZA_p_AddOn.CALLAZA_p_CompanyCLTestOK == false)
				{
					// Message 01 covers a live test that fails, whatever the snapshot held.
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_EnabledMenuItem_01");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
				}
				else
				{
					// Message 02 covers a live test that passes when the snapshot taken at
					// construction was false.
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_EnabledMenuItem_02");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
				}
			}
			catch (System.Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
			return callaza_l_bReturnValue;
		}
		/// <summary>
		/// Decides whether a record may be shown under the current licence or demo state. A record
		/// without a module is always allowed; otherwise demo mode needs demo flag "Y" and normal
		/// mode asks the business layer whether the module and submodule in slots 7 and 8 are
		/// registered.
		/// </summary>
		private bool CALLAZA_m_IsPermittedMenuItem(ref ArrayList callaza_a_alMenu,int callaza_a_iPoc)
		{
			bool callaza_l_bReturnValue = true;

            try
			{
				string callaza_l_sModule = callaza_a_alMenu[callaza_a_iPoc + 7].ToString();

				// In demo mode the licence registry is not consulted at all.
				if (CALLAZA_DEMO.CALLAZA_p_UseDemo)
				{
					// Example: module "M1" with demo flag "N" is hidden in demo mode, but the same
					// record with no module is shown.
					callaza_l_bReturnValue = (callaza_l_sModule == ""?true:callaza_a_alMenu[callaza_a_iPoc + 9].ToString()=="Y"?true:false);					
				}
				else
				{
					// An empty module means the record needs no licence, so the result stays true.
					if (callaza_l_sModule != "")
					{
						callaza_l_bReturnValue = base.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_IsRegisteredModul(callaza_l_sModule,callaza_a_alMenu[callaza_a_iPoc + 8].ToString());
					}
				}
			}
			catch (System.Exception callaza_a_e)
			{
				throw callaza_a_e;
			}
			System.String callaza_l_boInfo=callaza_a_alMenu[callaza_a_iPoc + 3].ToString();
			return callaza_l_bReturnValue;
		}
		/// <summary>
		/// Gathers the failed company tests into one localized notice, or reports an add-on version
		/// change when nothing failed, and offers to open the database-generation form. If all
		/// tests pass and the version did not change, nothing is shown.
		/// </summary>
		private void CALLAZA_m_Informacia()
		{
			string callaza_l_sErrMsg1 = string.Empty;
			string callaza_l_sErrMsg2 = string.Empty;
			string callaza_l_sMsg = "";
			string callaza_l_UpdateInfo="";

			// Company, SP and OB test failures are joined into one comma-separated list that fills
			// %par1% of message 03.
			if (callaza_i_clsAddOn.CALLAZA_p_CompanyTestOK == false)
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_01");
				callaza_l_sErrMsg1 = callaza_l_sErrMsg1 + callaza_i_sErrMsg;
			}

			// A comma is inserted only when earlier text is already in the list, so the list never
			// starts with a separator.
			if (callaza_i_clsAddOn.CALLAZA_p_CompanySPTestOK == false)
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_02");
				if (callaza_l_sErrMsg1 == string.Empty)
				{
					callaza_l_sErrMsg1 = callaza_l_sErrMsg1 + callaza_i_sErrMsg;
				}
				else
				{
					callaza_l_sErrMsg1 = callaza_l_sErrMsg1 + ", " + callaza_i_sErrMsg;
				}
			}

			if (callaza_i_clsAddOn.CALLAZA_p_CompanyOBTestOK == false)
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_06");
				if (callaza_l_sErrMsg1 == string.Empty)
				{
					callaza_l_sErrMsg1 = callaza_l_sErrMsg1 + callaza_i_sErrMsg;
				}
				else
				{
					callaza_l_sErrMsg1 = callaza_l_sErrMsg1 + ", " + callaza_i_sErrMsg;
				}
			}

			// The language-specific test contributes its own error text instead of a localized
			// message.
			if (callaza_i_clsAddOn.CALLAZA_p_LngSpecTestOK == false)
			{
				callaza_l_sErrMsg2 = callaza_l_sErrMsg2 + callaza_i_clsAddOn.CALLAZA_p_LngSpecTestError;
			}

			// Failures of the first group take priority: when present, the language error text is
			// left out of the shown message.
			if (callaza_l_sErrMsg1 != string.Empty)
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_03");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sErrMsg1);
				callaza_l_sMsg = callaza_i_sErrMsg + callaza_i_clsAddOn.CALLAZA_p_AddOnName + ".\r\n";
			}
			else
			{
				// Message 04 is followed by the company name in braces and the language error
				// text.
				if (callaza_l_sErrMsg2 != string.Empty)
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_04");
					callaza_l_sMsg = callaza_i_sErrMsg + "{" + callaza_i_clsAddOn.CALLAZA_p_SboApplication.Company.Name + "}" + callaza_l_sErrMsg2 + ".\r\n";
				}
			}
			// The update notice only replaces the message when no test failed; a failure hides a
			// version change.
			if ((callaza_l_sErrMsg1 + callaza_l_sErrMsg2 == "") && callaza_i_clsAddOn.CALLAZA_p_AddonVersionChanged)
			{
				callaza_l_UpdateInfo = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_07");
				callaza_l_sMsg = callaza_l_UpdateInfo + "{" + callaza_i_clsAddOn.CALLAZA_p_SboApplication.Company.Name + "}" + ".\r\n";
			}
			// Message 05 is appended to any of the three notices as the question answered by the
			// Yes and No buttons.
			if ((callaza_l_sErrMsg1 != "") || (callaza_l_sErrMsg2 != "") || (callaza_l_UpdateInfo !=""))
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_sFormName, "CALLAZA_m_Informacia_05");

				// The first button carries the business layer's Yes text; MessageBox returns the
				// number of the button pressed.
				int iRet = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sMsg + callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");

				// Only the Yes answer opens the form; No or closing the box does nothing.
				if (iRet == 1)
				{
					CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_DBGENER", this);
                }
			}
		}
		#endregion
		/// <summary>
		/// Handles the before-action phase of clicks on the add-on's menu items by opening the
		/// matching form, most after CALLAZA_m_EnabledMenuItem allows it. Exceptions from the forms
		/// are swallowed so the base handler still runs and assigns BubbleEvent.
		/// </summary>
		protected override void CALLAZA_m_MenuEvent_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
		{
			try
			{
				// UIDs not listed here fall through untouched to the base handler.
				switch (pVal.MenuUID)
				{
					case "CALLAZA_AU_Nastavenia":
						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDNAS", this);
						}
						break;
					case "CALLAZA_AU_NastaveniaX":
						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDNASX", this);
						}
						break;
					case "CALLAZA_AU_UdajeVozidlaN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUVN", this);
						}
						break;
					case "CALLAZA_AU_UdajeVozidla":
						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDZUV", this);
						}
						break;
					// The logbook code-list items all open the same form; the code is stored first
					// so the form can read it back from this object, which is passed as owner.
					case "CALLAZA_AU_TlDenDispN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="TDDN";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTLAC", this);
						}
						break;
					case "CALLAZA_AU_TlVykonyN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="TVYN";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTLAC", this);
						}
						break;
					case "CALLAZA_AU_TlVyhSpotrN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="TVSN";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTLAC", this);
						}
						break;
					case "CALLAZA_AU_TlOdmenVodN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="TPMN";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTLAC", this);
						}
						break;
					case "CALLAZA_AU_TlNahradyN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="TNAN";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTLAC", this);
						}
						break;
					case "CALLAZA_AU_TlCestPrikN":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="TCPN";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTLAC", this);
						}
						break;
					// Code-list import and the information item are the only actions opened
					// without the licence check.
					case "CALLAZA_AU_ImportCL":
						CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDIC", this);
						break;
					case "CALLAZA_AU_UserCLDruhVozidla":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XDV";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLDruhPaliva":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XPAL";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLDruhOpravy":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XUO";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLVodici":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XVOD";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLMiesta":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XM";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLUcelJazdy":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XUJ";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLKatMzdy":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XKM";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLOdmenVod":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XOD";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_UserCLNahrVod":
						if (CALLAZA_m_EnabledMenuItem())
						{
							callaza_i_sKodCiselnika="XNA";
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}
						break;
					case "CALLAZA_AU_Licencia":
						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDLIC", this);
						}
						break;
					// The information notice builds its own message from the company tests rather
					// than using CALLAZA_m_EnabledMenuItem.
					case "CALLAZA_AU_Info":
						CALLAZA_m_Informacia();
						break;
				}
			}
			catch (System.Exception)
			{
            }
			// The base call always runs after the switch, and it is what assigns the out
			// BubbleEvent value.
			base.CALLAZA_m_MenuEvent_BeforeActionTRUE(ref pVal,out BubbleEvent);
		}
				


	}
}
