/*
 * Lists the insurance rows of one vehicle in the matrix "CALLAZA_MPO" and sends add, modify and
 * delete actions from it. The parent form's type decides which of two parent forms (CALLAZA_FDZUVN
 * when KAT is "N", otherwise CALLAZA_FDZUV) supplies the vehicle ID, ECV and the PressedPoist
 * flag. The constructor reads two SQL statements from the form's XML source. On load, the second
 * statement gives four values that are put into the first, and the first fills the matrix. A row
 * click stores the row's Col1 value, which the button handlers use and then reset. Add and modify
 * open CALLAZA_FZZUVP with this form as its parent; it can read the PressedADD/PressedMODIFY flags
 * and IDPoist.
 */
using System;
using System.Collections;

using SAPbouiCOM;
using SAPbobsCOM;

using CrystalDecisions.CrystalReports.Engine;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Connection;
using CALLAZA.Base.DataBase;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Document;
using CALLAZA.Base.Form;
using CALLAZA.Base.Report;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.SubForm;
using CALLAZA.Base.User;
using CALLAZA.Base.Documents;

namespace CALLAZA.AUTOMOBILY
{
	public class CALLAZA_FDZUVP : CALLAZA_Form
	{
		private CALLAZA_AddOn callaza_i_clsAddOn;
		private string callaza_i_sFormName = "CALLAZA_FDZUVP";
		private string callaza_i_sErrMsg = string.Empty;
		/// <summary>
		/// User table from which a record still in the "only established" state is deleted by
		/// primary key when the form closes.
		/// </summary>
		private string callaza_i_sUserTableName = "CALLAZA_APOI";
		
		// Volane formulare z tohoto formulare
		private bool callaza_i_bPressed_ADD;
		/// <summary>
		/// Set together with the ADD flag by the add and modify handlers, and always its opposite,
		/// so a child form can tell which action opened it.
		/// </summary>
		private bool callaza_i_bPressed_MODIFY;
		/// <summary>
		/// At most one of these two parent references is set, matching the parent's type; KAT
		/// chooses which one the other methods read.
		/// </summary>
		private CALLAZA_FDZUV callaza_i_clsFDZUV;
		private CALLAZA_FDZUVN callaza_i_clsFDZUVN;
		
		private string callaza_i_sIDVozidlo = "";
		private string callaza_i_sIDPoist = "";
		/// <summary>
		/// Col1 value of the last clicked matrix row; an empty string means no row is chosen. Every
		/// action handler resets it afterwards, so each add, modify or delete needs a fresh click.
		/// </summary>
		private string callaza_i_sIdentifikatorMPO = "";
		/// <summary>
		/// These four values come from columns 0 to 3 of the first row of the second statement, in
		/// the order DPP, DPH, DPPN, DPHN. They replace callaza_parameter2 to 5 in the order DPP,
		/// DPPN, DPH, DPHN.
		/// </summary>
		private string callaza_i_sDPP = "";
		private string callaza_i_sDPH = "";
		private string callaza_i_sDPPN = "";
		private string callaza_i_sDPHN = "";
		/// <summary>
		/// Copied from the parent; "N" selects the CALLAZA_FDZUVN branch, and any other value,
		/// including empty, selects CALLAZA_FDZUV.
		/// </summary>
		private string callaza_i_sKAT = ""; 
		/// <summary>
		/// First XML statement, with the placeholders callaza_parameter1 to 5, used to fill the
		/// matrix; the next field holds the second statement, which supplies the four values.
		/// </summary>
		private string callaza_i_sSelectMatrix = "";
		private string callaza_i_sSelectMatrixPom = "";

      #region KONSTRUKTORY A DESTRUKTORY

      public CALLAZA_FDZUVP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
         : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
      {
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			// Resolves the parent before the statements are read; both depend on a non-null
			// parent.
			CALLAZA_m_SettingParentForms();
			CALLAZA_m_SettingFormSelects();
		}
		
		/// <summary>
		/// Nastavenie parentskeho objektu formulara
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			if ( this.CALLAZA_p_ParentObject != null )
			{
				// Matches the exact full type name, so a parent of any other type leaves both
				// references null and KAT empty.
				switch ( this.CALLAZA_p_ParentObject.GetType().FullName )
				{
					case ("CALLAZA.AUTOMOBILY.CALLAZA_FDZUV"):
						this.callaza_i_clsFDZUV = (CALLAZA_FDZUV) this.CALLAZA_p_ParentObject;
						this.callaza_i_sKAT = this.callaza_i_clsFDZUV.CALLAZA_p_KAT;
						break;
				
					case ("CALLAZA.AUTOMOBILY.CALLAZA_FDZUVN"):
						this.callaza_i_clsFDZUVN = (CALLAZA_FDZUVN) this.CALLAZA_p_ParentObject;
						this.callaza_i_sKAT = this.callaza_i_clsFDZUVN.CALLAZA_p_KAT;
						break;
				}
			}
		}
		
		/// <summary>
		/// Nacitanie SQL vyberov pre formular
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
		   if ( this.CALLAZA_p_ParentObject != null )
			{
				// Statements 1 and 2 of the form's SQL source file; without a parent both stay
				// empty.
				this.callaza_i_sSelectMatrix = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( this.CALLAZA_p_SqlSourceFileName, 1);
				this.callaza_i_sSelectMatrixPom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( this.CALLAZA_p_SqlSourceFileName, 2);
			}

		}
      #endregion

      #region VLASTNOSTI

      // Objekt pre spravu modul-u
      public CALLAZA_AddOn CALLAZA_p_AddOn
      {
         get { return this.callaza_i_clsAddOn; }
      }

      // Objekt pre riadenie obchodnej logiky
      public Base.DataBase.CALLAZA_Bussiness CALLAZA_p_Bussiness
      {
         get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
      }
		
		// Pomocna premenna pre indikaciu zmeny modusu na MODIFI
		 public bool CALLAZA_p_PressedMODIFY
      {
         get { return this.callaza_i_bPressed_MODIFY; }
         set { this.callaza_i_bPressed_MODIFY = value; }
      }
		
		// Pomocna premenna pre indikaciu zmeny modusu na ADD
		 public bool CALLAZA_p_PressedADD
      {
         get { return this.callaza_i_bPressed_ADD; }
         set { this.callaza_i_bPressed_ADD = value; }
      }
		
		// Pomocna premenna pre nastavenie ID vozidla
		 public string CALLAZA_p_IDVozidlo
      {
         get { return this.callaza_i_sIDVozidlo; }
         set { this.callaza_i_sIDVozidlo = value; }
      }
		
			// Pomocna premenna pre nastavenie ID poistenia
		 public string CALLAZA_p_IDPoist
      {
         get { return this.callaza_i_sIDPoist; }
         set { this.callaza_i_sIDPoist = value; }
      }

      #endregion

      #region OBSLUHA UDALOSTI

      #region Sprava udalosti formulara

      protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			// The form's own loading runs before the base load handling.
			base.CALLAZA_m_FormLoadEvent();
		}

      // Metoda sa vykona po vyvolani udalosti zmena velkosti formulara
		protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
      {			
         try
         {
				// Any failure in the column resize is swallowed, so the base resize handler always
				// runs.
				this.CALLAZA_p_Matrixes[this.CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
			}
			catch
			{ 
			}
			
			base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
		
		// Metoda sa vykona po vyvolani udalosti ziskanie fokusu
      protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
      {
			// Remembers the item that got focus, looked up by the event's item UID.
			this.CALLAZA_p_FocusedItem = this.CALLAZA_p_Items[pVal.ItemUID];
			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
      #endregion
		
		#region Sprava udalosti objektov
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			// Handled in the before-action phase: CALLAZA_BP starts an add and CALLAZA_BV a
			// delete, and then the event goes on to the base handler.
			switch ( pVal.ItemUID )
			{
				case "CALLAZA_BP":
					CALLAZA_m_ADDPoist();
					break;
					
				case "CALLAZA_BV":
					CALLAZA_m_DELETEPoist();
					break;
			} 
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}
		
		
		protected override void CALLAZA_m_CLICK_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent )
      {
         switch ( pVal.ItemUID )
			{
				case "CALLAZA_MPO":
					// A click in Col0 only remembers the row's Col1 value. A click in any other
					// column clears the selection and opens that row for editing at once.
					if (pVal.ColUID == "Col0" )
					{
						// Samotna volba zaznamu
						callaza_i_sIdentifikatorMPO = this.CALLAZA_p_Matrixes["CALLAZA_MPO"].CALLAZA_m_GetCellValue("Col1", pVal.Row );
					}
					else
					{
						// Zobrazenie formulara pre upravu poistenia
						CALLAZA_Matrix lclsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MPO"];
						lclsMatrix.CALLAZA_p_SboMatrix.ClearSelections();
						callaza_i_sIdentifikatorMPO = lclsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row );
						CALLAZA_m_MODIFYPoist();
					}
					break;
			}
			
         base.CALLAZA_m_CLICK_BeforeActionTRUE( ref pVal, out BubbleEvent );
      }
		
		/// <summary>
      /// Metoda sa vykona po vyvolani udalosti validate
      /// </summary>
      protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out  bool BubbleEvent)
      {
         // Flags the validated item as changed before the base validation runs.
         this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
         base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
		
		/// <summary>
      /// Metoda sa vykona po vyvolani udalosti zatvorenia formulara
      /// </summary>
      protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {
         // A record that was only established and never completed is deleted from the user table,
         // using the current primary key value.
         if ( this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished )
         {
            this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete( callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value );
         }

         base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }

      #endregion

      #endregion
		
		#region METODY



		/// <summary>
		/// Metoda pre nastavenie modusu formulara
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{	
			CALLAZA_DataSupply lclsDataSupply = null;
		
			try
			{
				// All six toolbar icons are switched off for this form.
				this.CALLAZA_m_SwitchToolBarIcons( false, false, false, false, false, false );
								
				bool lbSpracujLabelComboMemo = false;

				if ( callaza_i_sKAT == "N" )
				{
					lbSpracujLabelComboMemo = callaza_i_clsFDZUVN.CALLAZA_p_PressedPoist;
				}
				else
				{
					lbSpracujLabelComboMemo = callaza_i_clsFDZUV.CALLAZA_p_PressedPoist;
				}
				
				// Nacitanie textu pre hranate zatvorky
				if ( lbSpracujLabelComboMemo )
				{
					lclsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_i_sSelectMatrixPom );
					
					// With no rows, the four values keep what they held before, which starts as
					// empty strings.
					if ( lclsDataSupply.CALLAZA_p_Rows.Count > 0 )
					{
						callaza_i_sDPP = lclsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
						callaza_i_sDPH = lclsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;
						callaza_i_sDPPN = lclsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[2].CALLAZA_p_Value;
						callaza_i_sDPHN = lclsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[3].CALLAZA_p_Value;
					}
				
					// The same steps for either parent: take its vehicle ID, clear IDPoist, fill
					// the matrix, then reset the parent's flag.
					if ( (callaza_i_sKAT == "N") )
					{
						callaza_i_sIDVozidlo = callaza_i_clsFDZUVN.CALLAZA_p_IDVozidlo;
						callaza_i_sIDPoist = "";
						CALLAZA_m_LoadPoist();
						callaza_i_clsFDZUVN.CALLAZA_p_PressedPoist = false;
					}
					else
					{
						callaza_i_sIDVozidlo = callaza_i_clsFDZUV.CALLAZA_p_IDVozidlo;
						callaza_i_sIDPoist = "";
						CALLAZA_m_LoadPoist();
						callaza_i_clsFDZUV.CALLAZA_p_PressedPoist = false;
					}
				}
				
				// Runs even when nothing was loaded; the matrix UID comes from the form settings.
				this.CALLAZA_p_Matrixes[this.CALLAZA_p_SboForm.Settings.MatrixUID].CALLAZA_p_SboMatrix.AutoResizeColumns();
				CALLAZA_m_ModeOk();
			}
			catch ( Exception lclsException )
			{
				// Rethrown to the caller; the finally block still disposes the data supply.
				throw lclsException;
			}
			finally
			{
				if ( lclsDataSupply != null )
				{
					lclsDataSupply.Dispose();
				}
		
			}
		}

		/// <summary>
		/// Metoda pre nacitanie poistenia vozidla
		/// </summary>
		private void CALLAZA_m_LoadPoist()
		{	
			// Nastavenie hodnot v hlavicke
			this.CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_Value = callaza_i_sIDVozidlo ;
			// ECV is taken from whichever parent KAT selects.
			if ( callaza_i_sKAT == "N")
			{
				this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUVN.CALLAZA_p_ECV;
			}
			else
			{
				this.CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUV.CALLAZA_p_ECV;
			}
			
			// Nacitanie matrixu
			this.CALLAZA_p_SboForm.Freeze( false );
			CALLAZA_Matrix lclsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MPO"];
			this.CALLAZA_p_SboForm.Freeze( true );
			// Plain text substitution: if the select contains "callaza_parameter1" and IDVozidlo
			// is "17", the text becomes "17" there. The values go in exactly as they are, with no
			// quoting.
			String lSelect = callaza_i_sSelectMatrix.Replace("callaza_parameter1", callaza_i_sIDVozidlo );
			lSelect = lSelect.Replace("callaza_parameter2", callaza_i_sDPP );
			lSelect = lSelect.Replace("callaza_parameter3", callaza_i_sDPPN );
			lSelect = lSelect.Replace("callaza_parameter4", callaza_i_sDPH );
			lSelect = lSelect.Replace("callaza_parameter5", callaza_i_sDPHN );
			// Runs the built select into the matrix, sets automatic selection mode and then
			// redraws it.
			lclsMatrix.CALLAZA_m_SetMatrixFromDataSupply( lSelect );
			lclsMatrix.CALLAZA_m_SelectionModeAuto();
			lclsMatrix.CALLAZA_m_Update();
			
			this.CALLAZA_p_SboForm.Freeze( false );
		}
		
		/// <summary>
      /// Metoda pre vymazanie Poistenia
      /// </summary>
      private void CALLAZA_m_VymazOpravu( int callaza_a_iVozidloID,  int callaza_a_iPoistID)
      {
         try
         {
				// The stored procedure sp_CALLAZA_AU_DeletePoist gets, in this order, the
				// insurance ID, a fixed 1 and the vehicle ID.
				ArrayList lclsParameters = new ArrayList();
                        
            lclsParameters.Add(callaza_a_iPoistID);
				lclsParameters.Add(1);
				lclsParameters.Add(callaza_a_iVozidloID);
				
            CALLAZA_ResultSP lclsResultSP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure( "sp_CALLAZA_AU_DeletePoist", lclsParameters );

            // A procedure error is shown in a message box instead of being thrown.
            if ( lclsResultSP.CALLAZA_p_IsError )
            {
               this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( lclsResultSP.CALLAZA_p_ErrorDescription , 1, "", "", "" );
            }
         }
         catch ( Exception lclsException )
         {
            throw lclsException;
         }
      }

	
		/// <summary>
      /// Metoda pre pridanie poistenia
      /// </summary>
      private void CALLAZA_m_ADDPoist()
      {
			// Add mode: the flags are set and the primary key and IDPoist are cleared, so the
			// child form starts with no insurance record.
			callaza_i_bPressed_ADD = true;
			callaza_i_bPressed_MODIFY = false;
			this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
			callaza_i_sIDPoist = "";
		
			// The child form is created with this form as its parent.
			this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm( "CALLAZA_FZZUVP", this );
			callaza_i_sIdentifikatorMPO = "";
		}
		
		/// <summary>
      /// Metoda pre modifikovanie poistenia
      /// </summary>
      private void CALLAZA_m_MODIFYPoist()
      {
			callaza_i_bPressed_MODIFY = true;
			callaza_i_bPressed_ADD = false;
			this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
			callaza_i_sIDPoist = "";
			
			// Needs a row chosen by a click first; otherwise a localized "not selected" message is
			// shown.
			if ( callaza_i_sIdentifikatorMPO != "" )
			{
				callaza_i_sIDPoist = callaza_i_sIdentifikatorMPO;
				// The primary key is set to the chosen ID before the child form is created, so the
				// form can read it.
				this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_i_sIDPoist;
				this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm( "CALLAZA_FZZUVP", this );
			}
			else
			{
				// Poistenie nevybrane
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_MODIFYPoist_01" );	
				this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
			}
			// Reset whether or not the child form opened.
			callaza_i_sIdentifikatorMPO = "";
		}
		
		/// <summary>
      /// Metoda pre vymazat poistenia
      /// </summary>
      private void CALLAZA_m_DELETEPoist()
      {
			string lsErrorMessage = "";
			// The key and IDPoist are cleared first, so nothing from an earlier action is left if
			// no row is chosen.
			this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = "";
			callaza_i_sIDPoist = "";
			if ( callaza_i_sIdentifikatorMPO != "" )
			{
				callaza_i_sIDPoist = callaza_i_sIdentifikatorMPO;
				this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_i_sIDPoist;
				// This check only requires a non-empty primary key value, which was just set from
				// the chosen row.
				if ( this.CALLAZA_m_ExistPrimaryKey( out lsErrorMessage ) )
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_DELETEPoist_01" );	
					
					// The localized message is split at its last two "%" signs into text, first
					// button caption and second button caption, with "#" turned into "&". For
					// example, "Delete?%#Yes%#No" gives the text "Delete?" and the buttons "&Yes"
					// and "&No".
					string lsLinkKey = callaza_i_sErrMsg.Substring( callaza_i_sErrMsg.LastIndexOf("%") + 1 ).Replace("#","&");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Substring( 0, callaza_i_sErrMsg.LastIndexOf("%") );
					string lsLinkName = callaza_i_sErrMsg.Substring( callaza_i_sErrMsg.LastIndexOf("%") + 1 ).Replace("#","&");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Substring( 0, callaza_i_sErrMsg.LastIndexOf("%") );
					
					// Button 2 is the default; the result 1 means the first caption was pressed.
					int iResult = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 2, lsLinkName, lsLinkKey, "" );

					if ( iResult == 1)
					{
						// The first foreign key item serves as the vehicle ID and the primary key
						// as the insurance ID, both parsed to int.
						CALLAZA_m_VymazOpravu( CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) );
					}
				}
				else
				{
					this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( lsErrorMessage, 1, "", "", "" );
				}
			}
			else
			{
				// Poistenie nevybrane
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_DELETEPoist_02" );	
				this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
			}
			// Always called, but it reloads the matrix only when IDPoist is non-empty, which means
			// only after a row was chosen.
			CALLAZA_m_RefreshPoist();
			callaza_i_sIdentifikatorMPO = "";
		}
		
		
		/// <summary>
      /// Metoda pre zistenie existencie riadku v DB
      /// </summary>
      private bool CALLAZA_m_ExistPrimaryKey( out string callaza_a_sErrorMessage )
      {
         bool lbReturnValue = false;

         // Sformulovanie chybovej hlasky pokial nie je zadany klucz
         if ( this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "" )
         {
            // The error text is also kept in the form-wide message field.
            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_ExistPrimaryKey_01" );
            callaza_a_sErrorMessage = callaza_i_sErrMsg;
         }
         else
         {
            lbReturnValue = true;
            callaza_a_sErrorMessage = "";
         }

         return lbReturnValue;
      }
		
		/// <summary>
		/// Ak niektory z formularov zavola tuto metodu
		/// </summary>
		public void CALLAZA_m_RefreshPoist()
		{
			// Volanie metody z rodicovskeho formulara
			bool lbCalled = false;
			
		   // Reloads only when the parent chosen by KAT exists and an insurance ID is set. It
		   // clears the matrix and rebuilds the same substituted select that the load uses.
		   if ( callaza_i_sKAT == "N" )
			{
				lbCalled = ( callaza_i_clsFDZUVN != null );
			}
			else
			{
				lbCalled = ( callaza_i_clsFDZUV != null );
			}
			
			if ( lbCalled && (callaza_i_sIDPoist != "") )
			{
				CALLAZA_Matrix lclsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MPO"];
				this.CALLAZA_p_SboForm.Freeze( true );
				lclsMatrix.CALLAZA_m_Clear();
				
				String lSelect = callaza_i_sSelectMatrix.Replace("callaza_parameter1", callaza_i_sIDVozidlo );
				lSelect = lSelect.Replace("callaza_parameter2", callaza_i_sDPP );
				lSelect = lSelect.Replace("callaza_parameter3", callaza_i_sDPPN );
				lSelect = lSelect.Replace("callaza_parameter4", callaza_i_sDPH );
				lSelect = lSelect.Replace("callaza_parameter5", callaza_i_sDPHN );
				lclsMatrix.CALLAZA_m_SetMatrixFromDataSupply( lSelect );
				lclsMatrix.CALLAZA_m_SelectionModeAuto();
				lclsMatrix.CALLAZA_m_Update();
				
				this.CALLAZA_p_SboForm.Freeze( false );
				
				// Both IDs are cleared after the reload, so a later call does nothing until a new
				// row is chosen.
				callaza_i_sIDPoist = "";
				callaza_i_sIdentifikatorMPO = "";
				
			}
		}

      #endregion		
	}
}
