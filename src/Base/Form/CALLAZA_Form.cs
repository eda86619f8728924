/*
 * Builds the add-on's wrapper around one client form and routes that form's client events to
 * overridable hooks. The constructor must run while the add-on's loading form UID names this form:
 * it freezes the form, wraps its items, derives its keys, creates the record helpers and registers
 * the form. The add-on then calls CALLAZA_m_RaiseFormLoad, whose base hook unfreezes the form.
 * Item events go to a hook chosen by event type and by before or after phase. Record menus are
 * carried out entirely in the before phase and then withheld from the client. The caller form is
 * one static value shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;
using CALLAZA.Base.Data;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;

namespace CALLAZA.Base.Form
{
	/// <summary>
	/// Base of the add-on's forms: binds to the client form being loaded, wraps its items and matrices, keeps its
	/// records (form data supply and data process) and passes the client's events to the hooks the forms override.
	/// The load event is not run here but by the add-on once the derived constructor has run (CALLAZA_m_RaiseFormLoad).
	/// </summary>
	public class CALLAZA_Form : CALLAZA.Base.VirtualForm.CALLAZA_VirtualForm
	{
		private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
		private string callaza_i_sFormName;
		private object callaza_i_ParentObject;
		private SAPbouiCOM.Form callaza_i_SboForm;
		private CALLAZA_Items callaza_i_clsItems = new CALLAZA_Items();
		private CALLAZA_Matrixes callaza_i_clsMatrixes = new CALLAZA_Matrixes();
		private CALLAZA_AdditiveValues callaza_i_clsAdditiveValues = new CALLAZA_AdditiveValues();
		private CALLAZA.Base.Document.CALLAZA_FormDefinition callaza_i_clsDefinition;
		private CALLAZA_FormDataSupply callaza_i_clsFormDataSupply;
		private CALLAZA_FormDataProcess callaza_i_clsFormDataProcess;
		/// <summary>
		/// Set only by CALLAZA_m_ModeOk and cleared just before the add-menu hook, so the add
		/// dispatch can tell whether that hook itself switched the form to OK mode.
		/// </summary>
		private bool callaza_i_bModeOkSet;

		public CALLAZA_Form( CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			callaza_i_sFormName = callaza_a_sFormName;
			callaza_i_ParentObject = callaza_a_ParentObject;
			// The form is found through the add-on's current loading UID, so this constructor
			// binds to whichever form that UID names at the moment it runs.
			callaza_i_SboForm = callaza_a_clsAddOn.CALLAZA_p_SboApplication.Forms.Item( callaza_a_clsAddOn.CALLAZA_p_LoadingFormUID);
			// Frozen while the form class fills it; the load event unfreezes it.
			callaza_i_SboForm.Freeze( true);
			foreach( SAPbouiCOM.Item callaza_l_SboItem in callaza_i_SboForm.Items)
			{
				// Every item is wrapped here, and matrix items also get a second wrapper in the
				// matrix collection keyed by their UID.
				callaza_i_clsItems.CALLAZA_m_Add( new CALLAZA_Item( this, callaza_l_SboItem));
				if( callaza_l_SboItem.Type == BoFormItemTypes.it_MATRIX) callaza_i_clsMatrixes.CALLAZA_m_Add( callaza_l_SboItem.UniqueID, new CALLAZA_Matrix( this, callaza_l_SboItem));
			}
			// The definition is built from the finished item collection, which is why it comes
			// after the loop; the primary and foreign key properties read from it.
			callaza_i_clsDefinition = new CALLAZA.Base.Document.CALLAZA_FormDefinition( callaza_i_SboForm, CALLAZA_p_SboCompany, callaza_i_clsItems);
			// Both helpers receive this half-built form and read properties such as
			// CALLAZA_p_SboCompany, which depend on the add-on field already being set.
			callaza_i_clsFormDataSupply = new CALLAZA_FormDataSupply( this);
			callaza_i_clsFormDataProcess = new CALLAZA_FormDataProcess( this);
			// Registration happens before any derived constructor body runs, which is why the load
			// hook is raised separately by the add-on afterwards.
			callaza_a_clsAddOn.CALLAZA_m_RegisterForm( this);
		}

		#region Properties
		public CALLAZA.Base.AddOn.CALLAZA_AddOn CALLAZA_p_AddOn { get{ return callaza_i_clsAddOn;}}
		public string CALLAZA_p_FormName { get{ return callaza_i_sFormName;}}
		public object CALLAZA_p_ParentObject { get{ return callaza_i_ParentObject;}}
		public SAPbouiCOM.Form CALLAZA_p_SboForm { get{ return callaza_i_SboForm;}}
		public string CALLAZA_p_FormUID { get{ return callaza_i_SboForm.UniqueID;}}
		public SAPbouiCOM.Application CALLAZA_p_SboApplication { get{ return callaza_i_clsAddOn.CALLAZA_p_SboApplication;}}
		public SAPbobsCOM.Company CALLAZA_p_SboCompany { get{ return callaza_i_clsAddOn.CALLAZA_p_SboCompany;}}
		/// <summary>The form's SQL source file: SQL directory + form name + SQL extension.</summary>
		public string CALLAZA_p_SqlSourceFileName { get{ return callaza_i_clsAddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + callaza_i_clsAddOn.CALLAZA_p_SqlSourceExtension;}}
		public CALLAZA_Items CALLAZA_p_Items { get{ return callaza_i_clsItems;}}
		public CALLAZA_Items CALLAZA_p_ItemsChanged { get{ return callaza_i_clsItems.CALLAZA_p_ItemsChanged;}}
		public CALLAZA_Matrixes CALLAZA_p_Matrixes { get{ return callaza_i_clsMatrixes;}}
		public CALLAZA_Item CALLAZA_p_PrimaryKeyItem { get{ return callaza_i_clsDefinition.CALLAZA_p_PrimaryKeyItem;}}
		public List<CALLAZA_Item> CALLAZA_p_ForeignKeysItems { get{ return callaza_i_clsDefinition.CALLAZA_p_ForeignKeysItems;}}
		public CALLAZA_Item CALLAZA_p_FocusedItem { get; set;}
		public CALLAZA_AdditiveValues CALLAZA_p_AdditiveValues { get{ return callaza_i_clsAdditiveValues;}}
		public CALLAZA_FormDataSupply CALLAZA_p_FormDataSupply { get{ return callaza_i_clsFormDataSupply;}}
		public CALLAZA_FormDataProcess CALLAZA_p_FormDataProcess { get{ return callaza_i_clsFormDataProcess;}}
		/// <summary>The form that opened a picker or find form; shared by all forms.</summary>
		public CALLAZA_Form CALLAZA_p_CallerForm
		{
			// The value is static, so assigning it through any form replaces it for all forms, and
			// the last assignment wins.
			get{ return CALLAZA.Base.SubForm.CALLAZA_CallerForms.CALLAZA_p_CallerForm;}
			set{ CALLAZA.Base.SubForm.CALLAZA_CallerForms.CALLAZA_p_CallerForm = value;}
		}
		#endregion

		#region Modes, toolbar, items
		/// <summary>
		/// This is the only mode setter that records that it ran; the flag feeds the add-menu check
		/// in CALLAZA_m_DispatchMenuEvent.
		/// </summary>
		public void CALLAZA_m_ModeOk() { callaza_i_SboForm.Mode = BoFormMode.fm_OK_MODE; callaza_i_bModeOkSet = true;}
		public void CALLAZA_m_ModeAdd() { callaza_i_SboForm.Mode = BoFormMode.fm_ADD_MODE;}
		public void CALLAZA_m_ModeUpdate() { callaza_i_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;}
		public void CALLAZA_m_ModeFind() { callaza_i_SboForm.Mode = BoFormMode.fm_FIND_MODE;}

		/// <summary>Enables the record menus of this form: find, add, first, previous, next, last.</summary>
		public void CALLAZA_m_SwitchToolBarIcons( bool callaza_a_bFind, bool callaza_a_bAdd, bool callaza_a_bFirst, bool callaza_a_bPrevious, bool callaza_a_bNext, bool callaza_a_bLast)
		{
			callaza_i_SboForm.EnableMenu( "1281", callaza_a_bFind);
			callaza_i_SboForm.EnableMenu( "1282", callaza_a_bAdd);
			callaza_i_SboForm.EnableMenu( "1290", callaza_a_bFirst);
			callaza_i_SboForm.EnableMenu( "1289", callaza_a_bPrevious);
			callaza_i_SboForm.EnableMenu( "1288", callaza_a_bNext);
			callaza_i_SboForm.EnableMenu( "1291", callaza_a_bLast);
		}

		public void CALLAZA_m_SwitchItemEnable( string callaza_a_sItemUID, bool callaza_a_bEnable)
		{
			callaza_i_SboForm.Items.Item( callaza_a_sItemUID).Enabled = callaza_a_bEnable;
		}

		public void CALLAZA_m_SwitchItemsEnable( ArrayList callaza_a_alItemUIDs, bool callaza_a_bEnable)
		{
			// Each element is turned into a UID with ToString, so any object whose text is an item
			// UID works.
			foreach( object callaza_l_UID in callaza_a_alItemUIDs) CALLAZA_m_SwitchItemEnable( callaza_l_UID.ToString(), callaza_a_bEnable);
		}

		/// <summary>Fills a combo's valid values from a query (value = 1st column, description = 2nd), replacing them when asked.</summary>
		public void CALLAZA_m_SetItemValidValuesDB( SAPbouiCOM.ComboBox callaza_a_Combo, string callaza_a_sSelect, bool callaza_a_bRemoveOld)
		{
			// Index 0 is removed repeatedly because the remaining values shift down after each
			// removal.
			if( callaza_a_bRemoveOld) while( callaza_a_Combo.ValidValues.Count > 0) callaza_a_Combo.ValidValues.Remove( 0, BoSearchKey.psk_Index);
			using( CALLAZA_DataSupply callaza_l_Data = new CALLAZA_DataSupply( CALLAZA_p_SboCompany, callaza_a_sSelect))
			{
				foreach( CALLAZA_Row callaza_l_Row in callaza_l_Data.CALLAZA_p_Rows)
				{
					string callaza_l_sValue = callaza_l_Row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
					// With a one-column query, the value doubles as its description.
					string callaza_l_sDesc = callaza_l_Row.CALLAZA_p_Columns.Count > 1 ? callaza_l_Row.CALLAZA_p_Columns[1].CALLAZA_p_Value : callaza_l_sValue;
					bool callaza_l_bExists = false;
					// A value that is already present, whether kept from before or added by an
					// earlier row, is not added again, so the first description for a value wins.
					foreach( SAPbouiCOM.ValidValue callaza_l_VV in callaza_a_Combo.ValidValues) callaza_l_bExists |= callaza_l_VV.Value == callaza_l_sValue;
					if( !callaza_l_bExists) callaza_a_Combo.ValidValues.Add( callaza_l_sValue, callaza_l_sDesc);
				}
			}
		}

		/// <summary>Shows a loading text in the status bar and freezes the form until CALLAZA_m_LoadingEnd.</summary>
		public void CALLAZA_m_LoadingBegin( string callaza_a_sMessage)
		{
			CALLAZA.Base.Report.CALLAZA_StatusBar.CALLAZA_m_Show( CALLAZA_p_SboApplication, callaza_a_sMessage, false);
			// Must be paired with CALLAZA_m_LoadingEnd; otherwise the form stays frozen.
			callaza_i_SboForm.Freeze( true);
		}

		public void CALLAZA_m_LoadingEnd()
		{
			callaza_i_SboForm.Freeze( false);
			// Repaints the form so the changes made while it was frozen become visible.
			callaza_i_SboForm.Update();
		}

		public int CALLAZA_m_ParseInt( string callaza_a_sValue) { return CALLAZA_Convert.CALLAZA_m_ParseInt( callaza_a_sValue);}
		public decimal CALLAZA_m_ParseDecimal( string callaza_a_sValue) { return CALLAZA_Convert.CALLAZA_m_ParseDecimal( callaza_a_sValue);}
		public DateTime CALLAZA_m_ParseDateTime( string callaza_a_sValue) { return CALLAZA_Convert.CALLAZA_m_ParseDateTime( callaza_a_sValue);}
		#endregion

		#region Dispatch (called by the add-on)
		internal void CALLAZA_m_RaiseFormLoad()
		{
			// An override that does not call the base leaves the form frozen from the constructor.
			CALLAZA_m_FormLoadEvent();
		}

		internal void CALLAZA_m_DispatchItemEvent( string FormUID, ref ItemEvent pVal, out bool BubbleEvent)
		{
			// Defaults to true, so event types not listed below pass through to the client
			// untouched.
			BubbleEvent = true;
			bool callaza_l_bBefore = pVal.BeforeAction;
			switch( pVal.EventType)
			{
				case BoEventTypes.et_ITEM_PRESSED:
					if( callaza_l_bBefore) CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref pVal, out BubbleEvent); else CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_CLICK:
					if( callaza_l_bBefore) CALLAZA_m_CLICK_BeforeActionTRUE( ref pVal, out BubbleEvent); else CALLAZA_m_CLICK_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_DOUBLE_CLICK:
					// The double-click, resize, activate, focus and key-down events get only an
					// after hook; their before phase always passes through.
					if( !callaza_l_bBefore) CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_VALIDATE:
					if( callaza_l_bBefore) CALLAZA_m_VALIDATE_BeforeActionTRUE( ref pVal, out BubbleEvent); else CALLAZA_m_VALIDATE_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_COMBO_SELECT:
					if( callaza_l_bBefore) CALLAZA_m_COMBO_SELECT_BeforeActionTRUE( ref pVal, out BubbleEvent); else CALLAZA_m_COMBO_SELECT_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_FORM_CLOSE:
					if( callaza_l_bBefore) CALLAZA_m_FORM_CLOSE_BeforeActionTRUE( ref pVal, out BubbleEvent); else CALLAZA_m_FORM_CLOSE_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_FORM_RESIZE:
					if( !callaza_l_bBefore) CALLAZA_m_FORM_RESIZE_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_FORM_ACTIVATE:
					if( !callaza_l_bBefore) CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_GOT_FOCUS:
					if( !callaza_l_bBefore) CALLAZA_m_GOT_FOCUS_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_KEY_DOWN:
					if( !callaza_l_bBefore) CALLAZA_m_KEY_DOWN_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case BoEventTypes.et_FORM_UNLOAD:
					// A closed form is no longer the caller of a picker or find form.
					if( !callaza_l_bBefore && CALLAZA_p_CallerForm == this && FormUID == CALLAZA_p_FormUID) CALLAZA_p_CallerForm = null;
					break;
			}
		}

		/// <summary>
		/// The client's record menus on this form (1281 find, 1282 add, 1288-1291 browse). The form's records are the
		/// form data supply's, not the client's data sources, so the base does the whole action: the before hook; unless it
		/// refused, the mode change (find or add mode) and the after hook; the client itself is then told not to act.
		/// </summary>
		internal void CALLAZA_m_DispatchMenuEvent( ref MenuEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
			// After-action menu events are ignored because the base already ran the after hooks in
			// the before phase.
			if( !pVal.BeforeAction) return;
			switch( pVal.MenuUID)
			{
				case "1281":
					CALLAZA_m_RecordFind_BeforeActionTRUE( ref pVal, out BubbleEvent);
					// The after hook runs only if the before hook allowed the action; its own
					// BubbleEvent is overwritten at the end of the method.
					if( BubbleEvent) { CALLAZA_m_ModeFind(); CALLAZA_m_RecordFind_BeforeActionFALSE( ref pVal, out BubbleEvent);}
					break;
				case "1282":
					// Cleared first, so only a CALLAZA_m_ModeOk call made during the hook below is
					// counted.
					callaza_i_bModeOkSet = false;
					CALLAZA_m_RecordAdd_BeforeActionTRUE( ref pVal, out BubbleEvent);
					// A hook that put the form back in OK mode without establishing a record refused the add (the demo limit).
					if( callaza_i_bModeOkSet && !callaza_i_clsFormDataProcess.CALLAZA_p_RecordOnlyEstablished) BubbleEvent = false;
					// The add menu has no after hook; it only switches the form to add mode.
					if( BubbleEvent) CALLAZA_m_ModeAdd();
					break;
				case "1288":
					CALLAZA_m_RecordNext_BeforeActionTRUE( ref pVal, out BubbleEvent);
					// The browse menus change no mode here; the moves are left entirely to the
					// hooks.
					if( BubbleEvent) CALLAZA_m_RecordNext_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case "1289":
					CALLAZA_m_RecordPrevious_BeforeActionTRUE( ref pVal, out BubbleEvent);
					if( BubbleEvent) CALLAZA_m_RecordPrevious_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case "1290":
					CALLAZA_m_RecordFirst_BeforeActionTRUE( ref pVal, out BubbleEvent);
					if( BubbleEvent) CALLAZA_m_RecordFirst_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				case "1291":
					CALLAZA_m_RecordLast_BeforeActionTRUE( ref pVal, out BubbleEvent);
					if( BubbleEvent) CALLAZA_m_RecordLast_BeforeActionFALSE( ref pVal, out BubbleEvent);
					break;
				default:
					// Menus other than the six record menus return with BubbleEvent still true, so
					// the client handles them itself.
					return;
			}
			// Every record menu handled above ends here, so the client never runs its own find,
			// add or browse, whether or not the hooks allowed the action.
			BubbleEvent = false;
		}
		#endregion

		#region Hooks
		/// <summary>Runs once the form class is built; the base shows the filled form (unfreezes and repaints it).</summary>
		protected virtual void CALLAZA_m_FormLoadEvent()
		{
			// Undoes the freeze the constructor applied while the form class filled the form.
			callaza_i_SboForm.Freeze( false);
			callaza_i_SboForm.Update();
		}

		/// <summary>
		/// Item hooks default to letting the event through; whatever an override assigns to
		/// BubbleEvent is handed back to the client as the event's BubbleEvent.
		/// </summary>
		protected virtual void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_CLICK_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_CLICK_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_VALIDATE_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_VALIDATE_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_COMBO_SELECT_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_KEY_DOWN_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}

		/// <summary>
		/// For record menus, a hook's BubbleEvent only decides whether the base goes on to the mode
		/// change and the after hook; the client is told not to act in either case.
		/// </summary>
		protected virtual void CALLAZA_m_RecordFind_BeforeActionTRUE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordFind_BeforeActionFALSE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordAdd_BeforeActionTRUE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordFirst_BeforeActionTRUE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordFirst_BeforeActionFALSE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordPrevious_BeforeActionTRUE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordPrevious_BeforeActionFALSE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordNext_BeforeActionTRUE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordNext_BeforeActionFALSE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordLast_BeforeActionTRUE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		protected virtual void CALLAZA_m_RecordLast_BeforeActionFALSE( ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true;}
		#endregion
	}
}
