/*
 * Implements a SAP Business One form that keeps one opening record per vehicle in the CALLAZA_AKJ
 * user table and derives a unit fuel price from the litres and cost entered. The constructor
 * records which parent form opened it and reads three SQL statements from the form's XML source;
 * every query has its "callaza_parameter" placeholder replaced by that parent's vehicle ID.
 * Pressing button "1" in add mode creates the row first, then the after-action step computes the
 * price and writes the fixed default columns. Update mode rewrites the row, and item "5" in OK
 * mode deletes it. The parent's CALLAZA_m_MoznoModifikovatJazdu decides whether a change or delete
 * is allowed. A row that was only established is removed when the form closes.
 */
using System;
using System.Windows.Forms;

using SAPbobsCOM;
using SAPbouiCOM;

using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
	public class CALLAZA_FZZUVKI : CALLAZA.Base.Form.CALLAZA_Form
	{
		/// <summary>
		/// Only one of these two parent references is set, by CALLAZA_m_SettingParentForms.
		/// callaza_i_sKAT decides which one the other methods read.
		/// </summary>
		private CALLAZA_FDZUVK callaza_i_clsFDZUVK;
		private CALLAZA_FDZUVKN callaza_i_clsFDZUVKN;
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Table passed to every establish, update and delete call. The currency lookup names the
        /// same table as a literal.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_AKJ";
        private string callaza_i_sFormName = "CALLAZA_FZZUVKI";
        private string callaza_i_sErrMsg = string.Empty;
		/// <summary>
		/// "N" routes every parent call to callaza_i_clsFDZUVKN. Any other value, including the
		/// empty default, routes them to callaza_i_clsFDZUVK.
		/// </summary>
		private string callaza_i_sKAT = "";

		/// <summary>
		/// Settings query, XML index 0; only its third column is consumed, as the argument passed
		/// to CALLAZA_m_ZaokruhliMatematicky.
		/// </summary>
		private string callaza_i_sSelectNastaveniaSAP = "";
		/// <summary>
		/// Count query, XML index 1: a first cell of "1" means the vehicle already has its record
		/// and "0" means it has none.
		/// </summary>
		private string callaza_i_sSelectPocet = "";
		/// <summary>
		/// Query that loads the form's data supply, XML index 2.
		/// </summary>
		private string callaza_i_sSelectPolozky = "";

		#region Konstruktory

		public CALLAZA_FZZUVKI(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)  
		{
            callaza_i_clsAddOn = callaza_a_clsAddOn;

			// Must run before any handler fires, because the load, add, modify and delete paths
			// all read the parent reference and KAT set here.
			CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
		}

		private void CALLAZA_m_SettingParentForms()
		{
			// Matches on the full runtime type name. A parent of any other type leaves both
			// references null and KAT empty.
			if (CALLAZA_p_ParentObject != null)
			{
				switch (CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVK":

						callaza_i_clsFDZUVK = (CALLAZA_FDZUVK)CALLAZA_p_ParentObject;
						callaza_i_sKAT = callaza_i_clsFDZUVK.CALLAZA_p_KAT;
						break;
					case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVKN":

						callaza_i_clsFDZUVKN = (CALLAZA_FDZUVKN)CALLAZA_p_ParentObject;
						callaza_i_sKAT = callaza_i_clsFDZUVKN.CALLAZA_p_KAT;
						break;
				}
			}
		}

        private void CALLAZA_m_SettingFormSelects()
        {
            // Without a parent the three query strings stay empty.
            if (CALLAZA_p_ParentObject != null)
            {
                callaza_i_sSelectNastaveniaSAP = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
                callaza_i_sSelectPocet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            }
        }

		#endregion

		#region Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

		/// <summary>
		/// Forwards to the add-on's business object, through which all queries and the currency
		/// lookup run.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}

		#endregion

		#region Riadené zdroje

		protected override void CALLAZA_m_FormLoadEvent()
		{
			// Fills the form before the base load logic runs.
			CALLAZA_m_LoadForm();

			base.CALLAZA_m_FormLoadEvent();
		}

		/// <summary>
		/// Setting BubbleEvent to false cancels SAP's own handling of the press, and the base
		/// handler is then skipped as well.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;

			switch (pVal.ItemUID)
			{
				// In add mode a false result from the existence check or the insert keeps the form
				// in add mode. In update mode a refusal from the parent or a failed mandatory test
				// leaves the form unchanged.
				case "1":

					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
					{
						BubbleEvent = CALLAZA_m_ADDJazdaVS();
					}

					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
					{
						BubbleEvent = CALLAZA_m_MODIFYJazdaVS();
					}

					break;
				// Deleting is offered only from OK mode, that is, once a saved record is
				// displayed. The press still bubbles whatever the delete outcome.
				case "5":

					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
					{
						CALLAZA_m_DELETEJazdaVS();
					}

					break;
			}

			if (BubbleEvent)
			{
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
		}

		/// <summary>
		/// Runs after the press has been processed. The add-mode branch completes the insert that
		/// CALLAZA_m_ADDJazdaVS started with CALLAZA_m_RecordEstablish.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "1":

					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
					{
						CALLAZA_m_ADDJazdaVS_after();
					}

					break;
			}

			base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// Only edits that SAP reports as changed set the flag. The flag is never cleared here.
			if (pVal.ItemChanged)
			{
				CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
			}

			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// Drops the link to the calling form before the base close logic runs.
			CALLAZA_p_CallerForm = null;

			// If the add was established but not completed by the after-action step, the
			// half-written row is deleted by its primary key.
			if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			}

			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		#endregion

		#region Metódy

		/// <summary>
		/// Builds the vehicle-specific queries and chooses OK mode or add mode from the count
		/// query. It then fills the currency placeholders in the captions and in the
		/// mandatory-field message.
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			bool callaza_l_bFrozen = false;
			try
			{
				// All six toolbar switches are turned off, so only this form's own buttons drive
				// add, modify and delete.
				CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

				bool callaza_l_bExistVS = false;

				string callaza_l_sSelectPocet = "";
				string callaza_l_sSelectPolozky = "";

				if (callaza_i_sKAT == "N")
				{
					callaza_l_sSelectPocet = callaza_i_sSelectPocet.Replace("callaza_parameter", callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo);
					callaza_l_sSelectPolozky = callaza_i_sSelectPolozky.Replace("callaza_parameter", callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo);
				}
				else
				{
					callaza_l_sSelectPocet = callaza_i_sSelectPocet.Replace("callaza_parameter", callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo);
					callaza_l_sSelectPolozky = callaza_i_sSelectPolozky.Replace("callaza_parameter", callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo);
				}

				CALLAZA_DataSupply clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelectPocet);

				// An empty result or any value other than "1" is treated as having no record,
				// which opens the form in add mode.
				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						callaza_l_bExistVS = true;
					}
				}

				clsDataSupply.Dispose();

				// The form is frozen while the data supply loads. Each branch below unfreezes it
				// before switching mode.
				CALLAZA_p_SboForm.Freeze(true);
				callaza_l_bFrozen = true;
				CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_l_sSelectPolozky);
				
				if (callaza_l_bExistVS)
				{
					CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
					
					CALLAZA_p_SboForm.Freeze(false);
					callaza_l_bFrozen = false;
					CALLAZA_p_SboForm.Update();

					base.CALLAZA_m_ModeOk();
				}
				else
				{
					// In add mode only the vehicle's ECV field is prefilled. It comes from the
					// parent's parameter dictionary for "N" and otherwise from the parent's ZUV
					// form.
					if (callaza_i_sKAT == "N")
					{
						CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUVKN.CALLAZA_p_Params["CALLAZA_p_ECV"].ToString();
					}
					else
					{
						CALLAZA_p_Items["CALLAZA_EECV"].CALLAZA_p_Value = callaza_i_clsFDZUVK.CALLAZA_p_ParentFormZUV.CALLAZA_p_ECV;
					}
				 
					CALLAZA_p_SboForm.Freeze(false);
					callaza_l_bFrozen = false;

					base.CALLAZA_m_ModeAdd();
				}

				// The currency is looked up from the value in the key item CALLAZA_EKJ@ and then
				// replaces "%par%" in two captions and "€€€" in the EPSK mandatory message.
				string callaza_l_sCurrency = CALLAZA_p_Bussiness.CALLAZA_m_GetDocLocalCurrency("CALLAZA_AKJ", CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_ValueConverted);
				string callaza_l_sCaption = "";
				
				callaza_l_sCaption = CALLAZA_p_Items["CALLAZA_LPSK"].CALLAZA_p_SboStaticText.Caption;
				callaza_l_sCaption = callaza_l_sCaption.Replace("%par%", callaza_l_sCurrency);
				CALLAZA_p_Items["CALLAZA_LPSK"].CALLAZA_p_SboStaticText.Caption = callaza_l_sCaption;

				callaza_l_sCaption = CALLAZA_p_Items["CALLAZA_LJC"].CALLAZA_p_SboStaticText.Caption;
				callaza_l_sCaption = callaza_l_sCaption.Replace("%par%", callaza_l_sCurrency);
				CALLAZA_p_Items["CALLAZA_LJC"].CALLAZA_p_SboStaticText.Caption = callaza_l_sCaption;

				CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_MandatoryErrMsg.Replace("€€€", callaza_l_sCurrency);

			}
			catch (Exception ex)
			{
				if (callaza_l_bFrozen)
				{
					CALLAZA_p_SboForm.Freeze(false);
				}
				throw ex;
			}
		}

		/// <summary>
		/// Before-action half of the add. It rejects the add unless the count query returns exactly
		/// "0", then inserts a row from the changed items and returns the new key. A true result
		/// lets SAP continue, which triggers CALLAZA_m_ADDJazdaVS_after.
		/// </summary>
		private bool CALLAZA_m_ADDJazdaVS()
		{
			bool callaza_l_bContinue = false;

			try
			{
				string callaza_l_sSelectPocet = "";

				if (callaza_i_sKAT == "N")
				{
					callaza_l_sSelectPocet = callaza_i_sSelectPocet.Replace("callaza_parameter", callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo);
				}
				else
				{
					callaza_l_sSelectPocet = callaza_i_sSelectPocet.Replace("callaza_parameter", callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo);
				}

				CALLAZA_DataSupply clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelectPocet);

				// If the count query returns no rows, no message is shown but the add is still
				// blocked.
				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
					{
						callaza_l_bContinue = true;
					}
					else
					{
						callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDJazdaVS_01");
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
					}
				}

				clsDataSupply.Dispose();

				if (callaza_l_bContinue)
				{
					callaza_l_bContinue = false;

					string callaza_l_sNewKeyValue = "";

					if (callaza_i_sKAT == "N")
					{
						// The vehicle ID is written into the form item so that
						// CALLAZA_m_RecordEstablish stores it with the new row.
						CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_Value = callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo;
					}
					else
					{
						CALLAZA_p_Items["CALLAZA_EZUV"].CALLAZA_p_Value = callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo;
					}

					string callaza_l_sMandatoryErrMsg = "";

					if (!CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sMandatoryErrMsg))
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sMandatoryErrMsg, 1, "", "", "");
						return false;
					}

					CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sNewKeyValue, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
								
					if (!callaza_l_result.CALLAZA_p_IsError)
					{
						// The new key goes to both the primary-key item and the visible key field.
						// CALLAZA_m_RecordUpdate and the close handler both rely on the
						// primary-key item.
						CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sNewKeyValue;
						CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_Value = callaza_l_sNewKeyValue;
					    // Clears the additive values so that the after-action step starts with an
					    // empty set.
					    CALLAZA_p_AdditiveValues.Clear();

                        callaza_l_bContinue = true;
					}
					else
					{
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_result.CALLAZA_p_ErrorDescription, 1, "", "", "");
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return callaza_l_bContinue;
		}

		/// <summary>
		/// Second half of the add. It computes the unit price, attaches default column values and
		/// updates the row created before the action. It then resets the change flags and switches
		/// to OK mode.
		/// </summary>
		private void CALLAZA_m_ADDJazdaVS_after()
		{
			string callaza_l_sErrMsg = "";

			if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrMsg))
			{
				try
				{
                    int callaza_l_iKomaPaliva = 0;

                    CALLAZA_DataSupply clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaSAP);

					if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
					{
                        CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                        CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value);
                        // Reads the third settings column, which is passed to
                        // CALLAZA_m_ZaokruhliMatematicky. It stays 0 when the settings query
                        // returns no rows.
                        callaza_l_iKomaPaliva = CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[2].CALLAZA_p_Value);
                        CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[3].CALLAZA_p_Value);
					}

					clsDataSupply.Dispose();

					decimal callaza_l_dLitrov = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
					decimal callaza_l_dPrachyLitra = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted);
					decimal callaza_l_dSpotrebaNa100km = 0;

					// Zero or negative litres skip the division and store 0. Example: EPSK 60 and
					// EPL 40 give 60 / 40 = 1.5 before CALLAZA_m_ZaokruhliMatematicky is applied.
					if (callaza_l_dLitrov > 0)
					{
						callaza_l_dSpotrebaNa100km = callaza_l_dPrachyLitra / callaza_l_dLitrov;
						callaza_l_dSpotrebaNa100km = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dSpotrebaNa100km, callaza_l_iKomaPaliva);
					}

					CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = callaza_l_dSpotrebaNa100km.ToString();

					// The opening odometer reading is copied into KM2, and the litres go into both
					// LT1 and LT2. KM is written as "0".
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KM2", this.callaza_i_sUserTableName, "U_CALLAZA_KM2", CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LT1", this.callaza_i_sUserTableName, "U_CALLAZA_LT1", CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LT2", this.callaza_i_sUserTableName, "U_CALLAZA_LT2", CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KM", this.callaza_i_sUserTableName, "U_CALLAZA_KM", "0");
					// POR, UCT, HKJ, LC and TACH are written only here on add. The modify path
					// leaves them untouched.
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_POR", this.callaza_i_sUserTableName, "U_CALLAZA_POR", "1");
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_UCT", this.callaza_i_sUserTableName, "U_CALLAZA_UCT", "Y");
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_HKJ", this.callaza_i_sUserTableName, "U_CALLAZA_HKJ", "0");
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LC", this.callaza_i_sUserTableName, "U_CALLAZA_LC", CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_TACH", this.callaza_i_sUserTableName, "U_CALLAZA_TACH", "N");

					CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

					if (callaza_l_result.CALLAZA_p_IsError)
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_result.CALLAZA_p_ErrorDescription, 1, "", "", "");
						return;
					}

					callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_ADDJazdaVS_after_01");
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

					CALLAZA_p_ItemsChanged.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_p_AdditiveValues.Clear();
                    CALLAZA_m_ModeOk();

					// Only the "N" parent is told that the record now exists.
					if (callaza_i_sKAT == "N")
					{
						callaza_i_clsFDZUVKN.CALLAZA_p_ExistVS = true;
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
			else
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", "");
			}
		}

		/// <summary>
		/// Update-mode handler. It requires the count query to return "1" and takes the key from
		/// CALLAZA_EKJ@. It asks the parent whether the record may change, with "MVS", then
		/// recomputes the unit price and updates the row. A true result lets SAP finish the update.
		/// </summary>
		private bool CALLAZA_m_MODIFYJazdaVS()
		{
			bool callaza_l_bContinue = false;

			try
			{
				string callaza_l_sErrMsg = "";
				string callaza_l_sKJ = "";

				string callaza_l_sSelectPocet = "";

				if (callaza_i_sKAT == "N")
				{
					callaza_l_sSelectPocet = callaza_i_sSelectPocet.Replace("callaza_parameter", callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo);
				}
				else
				{
					callaza_l_sSelectPocet = callaza_i_sSelectPocet.Replace("callaza_parameter", callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo);
				}

				CALLAZA_DataSupply clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelectPocet);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_Value;
						callaza_l_sKJ = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

						callaza_l_bContinue = true;
					}
					else
					{
						callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_MODIFYJazdaVS_01");
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
					}
				}

				clsDataSupply.Dispose();

				if (callaza_l_bContinue)
				{
					callaza_l_bContinue = false;

					int callaza_l_iLinkedDocNum;
					bool callaza_l_bResult = false;

					if (callaza_i_sKAT == "N")
					{
						// The parent can refuse because of later records linked to this vehicle.
						// Its message is then shown and the form values are reloaded.
						callaza_l_bResult = callaza_i_clsFDZUVKN.CALLAZA_m_MoznoModifikovatJazdu(callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo, callaza_l_sKJ, out callaza_l_iLinkedDocNum, out callaza_l_sErrMsg, "MVS", this);
					}
					else
					{
						callaza_l_bResult = callaza_i_clsFDZUVK.CALLAZA_m_MoznoModifikovatJazdu(callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo, callaza_l_sKJ, out callaza_l_iLinkedDocNum, out callaza_l_sErrMsg, "MVS", this);
					}

					if (callaza_l_bResult)
					{
						if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrMsg))
						{
							int callaza_l_iKomaPaliva = 0;

                            clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaSAP);

							if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
							{
                                CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                                CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value);
                                callaza_l_iKomaPaliva = CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[2].CALLAZA_p_Value);
                                CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[3].CALLAZA_p_Value);
							}

							clsDataSupply.Dispose();

							decimal callaza_l_dLitrov = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
							decimal callaza_l_dPrachyLitra = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPSK"].CALLAZA_p_ValueConverted);
							decimal callaza_l_dSpotrebaNa100km = 0;

							// Same derivation as on add: cost divided by litres, passed to
							// CALLAZA_m_ZaokruhliMatematicky, or 0 when there are no litres.
							if (callaza_l_dLitrov > 0)
							{
								callaza_l_dSpotrebaNa100km = callaza_l_dPrachyLitra / callaza_l_dLitrov;
								callaza_l_dSpotrebaNa100km = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dSpotrebaNa100km, callaza_l_iKomaPaliva);
							}

							CALLAZA_p_Items["CALLAZA_EJC"].CALLAZA_p_ValueConverted = callaza_l_dSpotrebaNa100km.ToString();

							// Only the odometer, litre and KM columns are re-derived. The defaults
							// written on add stay as they were.
							CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KM2", this.callaza_i_sUserTableName, "U_CALLAZA_KM2", CALLAZA_p_Items["CALLAZA_EKM1"].CALLAZA_p_ValueConverted);
							CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LT1", this.callaza_i_sUserTableName, "U_CALLAZA_LT1", CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
							CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LT2", this.callaza_i_sUserTableName, "U_CALLAZA_LT2", CALLAZA_p_Items["CALLAZA_EPL"].CALLAZA_p_ValueConverted);
							CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_KM", this.callaza_i_sUserTableName, "U_CALLAZA_KM", "0");

							CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

							if (callaza_l_result.CALLAZA_p_IsError)
							{
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_result.CALLAZA_p_ErrorDescription, 1, "", "", "");
								CALLAZA_p_AdditiveValues.Clear();
								return false;
							}

							// Reloads the data supply so that the form shows the values just
							// stored.
							CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
						    
							CALLAZA_p_AdditiveValues.Clear();

							callaza_l_bContinue = true;
						}
						else
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", "");
						}
					}
					else
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", "");
						CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return callaza_l_bContinue;
		}

		/// <summary>
		/// Deletes the displayed record after the parent permits it with "DVS" and the user
		/// confirms. It then refreshes the data and closes the form.
		/// </summary>
		private void CALLAZA_m_DELETEJazdaVS()
		{
            string callaza_l_sErrMsg = "";

            int callaza_l_iButtonPressResult;

            string callaza_l_sButton2;
            string callaza_l_sButton3;            

            string callaza_l_sKey = CALLAZA_p_Items["CALLAZA_EKJ@"].CALLAZA_p_Value;

            // An empty key means no saved record is shown, so only a message appears.
            if (callaza_l_sKey != "")
            {
                bool callaza_l_bResult = false;
                int callaza_l_iLinkedDocNum = 0;

                if (callaza_i_sKAT == "N")
                {
                    callaza_l_bResult = callaza_i_clsFDZUVKN.CALLAZA_m_MoznoModifikovatJazdu(callaza_i_clsFDZUVKN.CALLAZA_p_IDVozidlo, callaza_l_sKey, out callaza_l_iLinkedDocNum, out callaza_l_sErrMsg, "DVS", this);
                }
                else
                {
                    callaza_l_bResult = callaza_i_clsFDZUVK.CALLAZA_m_MoznoModifikovatJazdu(callaza_i_clsFDZUVK.CALLAZA_p_IDVozidlo, callaza_l_sKey, out callaza_l_iLinkedDocNum, out callaza_l_sErrMsg, "DVS", this);
                }

                if (callaza_l_bResult)
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEJazdaVS_01");
                    // The localized text carries its two button captions after "%" marks, and "#"
                    // becomes "&". Example: "Text%Yes%No" gives button3 "No", button2 "Yes" and
                    // message "Text".
                    callaza_l_sButton3 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    callaza_l_sButton2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // Button2 is the first button, so a result of 1 means its caption was chosen.
                    // The default button is 2, the second button.
                    callaza_l_iButtonPressResult = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sButton2, callaza_l_sButton3, "");

                    if (callaza_l_iButtonPressResult == 1)
                    {
                        if (callaza_i_sKAT == "N")
                        {
                            // The first foreign-key item and the primary key are both parsed to
                            // integers. The "N" parent takes an extra null argument.
                            callaza_i_clsFDZUVKN.CALLAZA_m_VymazJazdu(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), null);
                        }
                        else
                        {
                            callaza_i_clsFDZUVK.CALLAZA_m_VymazJazdu(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        }

                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        CALLAZA_p_SboForm.Freeze(true);

                        // With no records left, every item except the vehicle ID and ECV is
                        // cleared. Otherwise the supply moves back one record.
                        if (CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                        {
                            CALLAZA_m_ResetItems();
                            CALLAZA_p_ItemsChanged.CALLAZA_m_ResetItemsChangedProperty();
                        }
                        else
                        {
                            CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                            CALLAZA_p_AdditiveValues.Clear();
                        }

                        CALLAZA_p_SboForm.Freeze(false);
                        CALLAZA_p_SboForm.Update();

                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEJazdaVS_03");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                        // Only the "N" parent is told that the record no longer exists. The form
                        // then closes.
                        if (callaza_i_sKAT == "N")
                        {
                            callaza_i_clsFDZUVKN.CALLAZA_p_ExistVS = false;
                        }
                        
                        CALLAZA_p_SboForm.Close();
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_sFormName, "CALLAZA_m_DELETEJazdaVS_02");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
		}

		/// <summary>
		/// Clears every item value except CALLAZA_EZUV and CALLAZA_EECV, which identify the
		/// vehicle, and drops any pending additive values.
		/// </summary>
		public void CALLAZA_m_ResetItems()
		{
			foreach (CALLAZA_Item callaza_l_item in CALLAZA_p_Items)
			{
				if (callaza_l_item.CALLAZA_p_ItemUID != "CALLAZA_EZUV" && callaza_l_item.CALLAZA_p_ItemUID != "CALLAZA_EECV")
				{
					callaza_l_item.CALLAZA_p_Value = "";
				}
			}

			CALLAZA_p_AdditiveValues.Clear();
		}

		#endregion
	}
}
