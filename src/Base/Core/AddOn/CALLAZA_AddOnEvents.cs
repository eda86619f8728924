using System;
using System.Collections.Generic;
using CALLAZA.Base.Form;

namespace CALLAZA.Base.AddOn
{
	/// <summary>The client's events: registration and dispatch to the add-on's forms, its menu and its overridables.</summary>
	public abstract partial class CALLAZA_AddOn
	{
		/// <summary>
		/// Registers (true) or releases (false) the item, menu and application events. Form-data and right-click events
		/// have no dispatch in this framework: their flags must be false.
		/// </summary>
		public void CALLAZA_m_RegistryEvents( bool callaza_a_bItemEvent, bool callaza_a_bMenuEvent, bool callaza_a_bAppEvent, bool callaza_a_bFormDataEvent, bool callaza_a_bRightClickEvent)
		{
			if( callaza_a_bFormDataEvent || callaza_a_bRightClickEvent) throw new NotSupportedException( "Form-data and right-click events are not dispatched by the add-on framework");
			callaza_i_SboApplication.ItemEvent -= CALLAZA_m_SboItemEvent;
			callaza_i_SboApplication.MenuEvent -= CALLAZA_m_SboMenuEvent;
			callaza_i_SboApplication.AppEvent -= CALLAZA_m_SboAppEvent;
			if( callaza_a_bItemEvent) callaza_i_SboApplication.ItemEvent += CALLAZA_m_SboItemEvent;
			if( callaza_a_bMenuEvent) callaza_i_SboApplication.MenuEvent += CALLAZA_m_SboMenuEvent;
			if( callaza_a_bAppEvent) callaza_i_SboApplication.AppEvent += CALLAZA_m_SboAppEvent;
		}

		/// <summary>Registers (true) or releases the status-bar event, whose texts go to the DEBUGDF log when it is open.</summary>
		public void CALLAZA_m_RegistryEvents_StatusBarEvent( bool callaza_a_bStatusBarEvent)
		{
			callaza_i_SboApplication.StatusBarEvent -= CALLAZA_m_SboStatusBarEvent;
			if( callaza_a_bStatusBarEvent) callaza_i_SboApplication.StatusBarEvent += CALLAZA_m_SboStatusBarEvent;
		}

		private void CALLAZA_m_SboStatusBarEvent( string Text, SAPbouiCOM.BoStatusBarMessageType MessageType)
		{
			if( CALLAZA_p_LogDEBUGDF == null) return;
			CALLAZA_p_LogDEBUGDF.WriteLine( DateTime.Now.ToString( "yyyy.MM.dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "\t" + MessageType.ToString().PadRight( 16) + "\t" + Text);
			CALLAZA_p_LogDEBUGDF.Flush();
		}

		private void CALLAZA_m_SboItemEvent( string FormUID, ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
			try
			{
				string callaza_l_sModalChild;
				lock( callaza_i_dModalChildren) callaza_i_dModalChildren.TryGetValue( FormUID, out callaza_l_sModalChild);
				if( callaza_l_sModalChild != null && pVal.BeforeAction && pVal.EventType != SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD)
				{
					// The parent of an open modal form takes no action: the modal form comes to the front.
					BubbleEvent = false;
					callaza_i_SboApplication.Forms.Item( callaza_l_sModalChild).Select();
					return;
				}
				CALLAZA_Form callaza_l_clsForm = CALLAZA_m_FindForm( FormUID);
				if( callaza_l_clsForm != null)
				{
					callaza_l_clsForm.CALLAZA_m_DispatchItemEvent( FormUID, ref pVal, out BubbleEvent);
					if( pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD && !pVal.BeforeAction) CALLAZA_m_UnregisterForm( callaza_l_clsForm);
				}
				else if( callaza_i_bHandleUserForms)
				{
					List<CALLAZA_Form> callaza_l_lHandlers;
					lock( callaza_i_dUserFormHandlers) callaza_l_lHandlers = new List<CALLAZA_Form>( callaza_i_dUserFormHandlers.Keys);
					foreach( CALLAZA_Form callaza_l_clsHandler in callaza_l_lHandlers)
					{
						bool callaza_l_bBubble;
						callaza_l_clsHandler.CALLAZA_m_DispatchItemEvent( FormUID, ref pVal, out callaza_l_bBubble);
						BubbleEvent = BubbleEvent && callaza_l_bBubble;
					}
				}
			}
			catch( Exception ex)
			{
				CALLAZA_m_ReportError( FormUID, ex);
			}
		}

		private void CALLAZA_m_SboMenuEvent( ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
			try
			{
				if( Array.IndexOf( callaza_c_asRecordMenus, pVal.MenuUID) >= 0)
				{
					// Toolbar and record menus act on the active form, when it is one of the add-on's.
					CALLAZA_Form callaza_l_clsForm = null;
					foreach( SAPbouiCOM.Form callaza_l_Form in callaza_i_SboApplication.Forms)
					{
						if( callaza_l_Form.Selected) callaza_l_clsForm = CALLAZA_m_FindForm( callaza_l_Form.UniqueID);
					}
					if( callaza_l_clsForm != null) callaza_l_clsForm.CALLAZA_m_DispatchMenuEvent( ref pVal, out BubbleEvent);
				}
				else if( pVal.BeforeAction && callaza_i_clsMenu != null)
				{
					callaza_i_clsMenu.CALLAZA_m_RaiseMenuEvent( ref pVal, out BubbleEvent);
				}
			}
			catch( Exception ex)
			{
				CALLAZA_m_ReportError( pVal.MenuUID, ex);
			}
		}

		private void CALLAZA_m_SboAppEvent( SAPbouiCOM.BoAppEventTypes EventType)
		{
			try
			{
				switch( EventType)
				{
					case SAPbouiCOM.BoAppEventTypes.aet_CompanyChanged:
						CALLAZA_m_CompanyChanged();
						break;
					case SAPbouiCOM.BoAppEventTypes.aet_ShutDown:
						CALLAZA_m_ShutDown();
						break;
					case SAPbouiCOM.BoAppEventTypes.aet_ServerTerminition:
						CALLAZA_m_ServerTerminition();
						break;
					case SAPbouiCOM.BoAppEventTypes.aet_LanguageChanged:
						CALLAZA_m_LanguageChanged();
						break;
				}
			}
			catch( Exception ex)
			{
				CALLAZA_m_ReportError( EventType.ToString(), ex);
			}
		}
	}
}
