using System;

namespace CALLAZA.Base.Menu
{
	/// <summary>
	/// Base of an add-on's menu: the menu description file and its schema in the menu directory, the client's
	/// Modules menu as parent, menu freezing, and the clicks on the add-on's menu items.
	/// </summary>
	public abstract class CALLAZA_Menu
	{
		/// <summary>UID of the client's Modules menu.</summary>
		public const string callaza_c_sModuleMenuUID = "43520";
		/// <summary>Type of the client's main menu form, frozen while the menu changes.</summary>
		private const int callaza_c_iMainMenuFormType = 169;

		private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
		private string callaza_i_sMenuName;
		private int callaza_i_iFreezeCount;

		protected CALLAZA_Menu( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMenuName)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			callaza_i_sMenuName = callaza_a_sMenuName;
		}

		public CALLAZA.Base.AddOn.CALLAZA_AddOn CALLAZA_p_AddOn { get{ return callaza_i_clsAddOn;}}
		/// <summary>Full path of the menu description: &lt;menu dir&gt;&lt;name&gt;.xml.</summary>
		public string CALLAZA_p_MenuFileName { get{ return callaza_i_clsAddOn.CALLAZA_p_MenuDirectoryPath + callaza_i_sMenuName + callaza_i_clsAddOn.CALLAZA_p_MenuExtension;}}
		/// <summary>Full path of its schema: &lt;menu dir&gt;&lt;name&gt;.xsd.</summary>
		public string CALLAZA_p_MenuSchema { get{ return callaza_i_clsAddOn.CALLAZA_p_MenuDirectoryPath + callaza_i_sMenuName + callaza_i_clsAddOn.CALLAZA_p_SchemaExtension;}}

		/// <summary>The client's Modules menu, parent of the add-on's top menu items.</summary>
		public SAPbouiCOM.MenuItem CALLAZA_m_GetModuleMenu()
		{
			return callaza_i_clsAddOn.CALLAZA_p_SboApplication.Menus.Item( callaza_c_sModuleMenuUID);
		}

		/// <summary>Freezes (true) or unfreezes (false) the client's main menu; calls nest.</summary>
		public void CALLAZA_m_FreezeMenu( bool callaza_a_bFreeze)
		{
			callaza_i_iFreezeCount = Math.Max( 0, callaza_i_iFreezeCount + ( callaza_a_bFreeze ? 1 : -1));
			if( callaza_a_bFreeze ? callaza_i_iFreezeCount != 1 : callaza_i_iFreezeCount != 0) return;
			foreach( SAPbouiCOM.Form callaza_l_Form in callaza_i_clsAddOn.CALLAZA_p_SboApplication.Forms)
			{
				if( callaza_l_Form.Type != callaza_c_iMainMenuFormType) continue;
				callaza_l_Form.Freeze( callaza_a_bFreeze);
				if( !callaza_a_bFreeze) callaza_l_Form.Update();
			}
		}

		/// <summary>Fills the info groups the menu loads by (once per menu object).</summary>
		public abstract void CALLAZA_m_SetMenuInfoGroups();
		/// <summary>Builds the add-on's menu from its description.</summary>
		public abstract void CALLAZA_m_LoadCallazaMenu();
		/// <summary>Removes the add-on's menu.</summary>
		public abstract void CALLAZA_m_UnLoadCallazaMenu();
		/// <summary>Adds the extended menu items.</summary>
		public abstract void CALLAZA_m_LoadCallazaExtendedMenu();
		/// <summary>Removes the extended menu items.</summary>
		public abstract void CALLAZA_m_UnLoadCallazaExtendedMenu();

		/// <summary>Before-action click on a menu item; the client goes on with it unless BubbleEvent is set false.</summary>
		protected virtual void CALLAZA_m_MenuEvent_BeforeActionTRUE( ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
		}

		/// <summary>Called by the add-on for a before-action menu click.</summary>
		internal void CALLAZA_m_RaiseMenuEvent( ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
		{
			CALLAZA_m_MenuEvent_BeforeActionTRUE( ref pVal, out BubbleEvent);
		}
	}
}
