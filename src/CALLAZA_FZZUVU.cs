/*
 * Drives a form that edits one repair of a vehicle, stored in a user table, together with a parent
 * form that supplies the vehicle ID, the repair ID and flags for which button was pressed. On load
 * it fills the items from the parent's vehicle query. It then either loads the existing repair
 * when the parent's modify flag is set, or creates a blank record and switches to add mode.
 * Clicking item "1" outside OK mode checks the mandatory items, updates the record, refreshes the
 * parent's repair list and closes the form. Closing while the record is only established deletes
 * it, so a cancelled add leaves no blank row.
 */
using System;
using System.Windows.Forms;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using SAPbouiCOM;
using CALLAZA.Base.Data;
using CALLAZA.Base.Struct;
using CALLAZA.Base.Error;


namespace CALLAZA.AUTOMOBILY
{
   /// <summary>
   /// Třída obsahující metody pro vpis oprav auta
   /// </summary>
   public class CALLAZA_FZZUVU : CALLAZA.Base.Form.CALLAZA_Form
   {
      //***INSTANCE VARIABLES***
      private CALLAZA_AddOn callaza_i_clsAddOn;                       //instance třídy "CALLAZA_AddOn"
      private CALLAZA_FDZUVU callaza_i_clsFDZUVU;                     //instance rodičovského formuláře: CALLAZA_FDZUVU
      
      /// <summary>
      /// The same table name is used for creating, updating and deleting, so the blank record
      /// created on load is the one that is later saved or removed.
      /// </summary>
      private string callaza_i_sUserTableName = "CALLAZA_AUO";
      /// <summary>
      /// Both queries stay empty unless a parent object exists, and each holds a
      /// "callaza_parameter" placeholder that is replaced by an ID just before it runs.
      /// </summary>
      private string callaza_i_sSelectParent = "";            //SELECT pro načtení dat z FDZUVU pro FZZUVU
      private string callaza_i_sSelectPolozky = "";            //SELECT pro načtení dat z UDO CALLAZA_AUO pro updatování tohoto záznamu          


      //***CONSTRUCTORS***

      public CALLAZA_FZZUVU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
         : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
      {
         // Must be assigned before the setup calls, because CALLAZA_m_SettingFormSelects reaches
         // the business layer through CALLAZA_p_AddOn, which reads this field.
         callaza_i_clsAddOn = callaza_a_clsAddOn;

         //Nastavení objektů rodičů formu
         CALLAZA_m_SettingParentForms();

         //Nastavení SELECTů použitých v tomto formuláři
         CALLAZA_m_SettingFormSelects();   
      }


      /// <summary>
      /// Nastavení objektu rodičovského formuláře
      /// </summary>
      private void CALLAZA_m_SettingParentForms()
      {
         if (CALLAZA_p_ParentObject != null)
         {
            // The cast throws if the parent is of another type; with no parent the field stays
            // null, and loading the form would then fail when it reads the vehicle ID.
            callaza_i_clsFDZUVU = (CALLAZA_FDZUVU)CALLAZA_p_ParentObject;
         }
      }


      /// <summary>
      /// Nastavení SELECTů použitých v tomto formuláři
      /// </summary>
      private void CALLAZA_m_SettingFormSelects()
      {
         if (CALLAZA_p_ParentObject != null)
         {
            // Queries 1 and 2 of the form's SQL source file are the vehicle query and the repair
            // query.
            callaza_i_sSelectParent = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
         }
      }


      //***PROPERTIES***

      /// <summary>
      /// Objekt add-onu
      /// </summary>
      public CALLAZA_AddOn CALLAZA_p_AddOn
      {
         get { return callaza_i_clsAddOn; }
      }


      /// <summary>
      /// Objekt business layeru individuálního add-onu
      /// </summary>
      public CALLAZA_Bussiness CALLAZA_p_Bussiness
      {
         get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
      }


      public CALLAZA_FDZUVU CALLAZA_p_ParentFormFDZUVU
      {
         get { return callaza_i_clsFDZUVU; }
      }


      //***METHODS***

      /// <summary>
      /// Metoda, kterou zděduje rodičovský objekt.
      /// Událostní metoda jejíž metoda je vykonána při načtení formuláře.
      /// </summary>
      protected override void CALLAZA_m_FormLoadEvent()
      {
         // Data is loaded before the base handler runs.
         CALLAZA_m_LoadForm();

         base.CALLAZA_m_FormLoadEvent();
      }


      /// <summary>
      /// Metoda, kterou zděduje rodičovský objekt.
      /// Událostní metoda jejíž metoda je vykonána po kliku na formuláři před spuštěním systémového chování.
      /// </summary>
      /// <param name="pVal">Struktura události</param>
      /// <param name="BubbleEvent">Pokud je true, je událost předána dál do aplikace.</param>
      protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {
         string callaza_l_sItemUID = pVal.ItemUID;

         switch (callaza_l_sItemUID)
         {
            case "1":
               // Item "1" saves only outside OK mode, because in OK mode nothing has changed; the
               // base handling still runs afterwards in either case.
               if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
               {
                  CALLAZA_m_ADD_MODIFYOprava();
               }
               break;
         }

         // BubbleEvent is assigned only by the base call, which also decides whether the click
         // goes on to the application.
         base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);  //Volání důležité z důvodu dědičnosti
      }


      /// <summary>
      /// Metoda, kterou zděduje rodičovský objekt.
      /// Událostní metoda jejíž metoda je vykonána po focusu na prvku formuláře před spuštěním systémového chování.
      /// </summary>
      /// <param name="pVal">Struktura události</param>
      /// <param name="BubbleEvent">Pokud je true, je událost předána dál do aplikace.</param>
      protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {
         //Zapsání, že se hodnota u prvku formu změnila 
         CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

         base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);   //Volání důležité z důvodu dědičnosti
      }


      /// <summary>
      ///  Metoda, kterou zděduje rodičovský objekt.
      /// Událostní metoda jejíž metoda je vykonána před zavřením formuláře.
      /// </summary>
      /// <param name="pVal">Struktura události</param>
      /// <param name="BubbleEvent">Pokud je true, je událost předána dál do aplikace.</param>
      protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {
         // Only a record created on load and not yet saved is deleted; an existing repair opened
         // for modify is kept.
         if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
         {
            CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
         }

         base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent); //Volání důležité z důvodu dědičnosti
      }


      /// <summary>
      /// Metoda načte data formuláře ve stavu pro Modify/Add
      /// </summary>
      private void CALLAZA_m_LoadForm()
      {
         try
         {
            CALLAZA_p_Bussiness.CALLAZA_m_SetItemDisplayDesc("CALLAZA_CXVOD");

            // The placeholder is replaced by plain text substitution with the vehicle ID from the
            // parent, and the result fills the matching form items.
            string callaza_l_sSelect = callaza_i_sSelectParent.Replace("callaza_parameter", CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_IDVozidlo);
            CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);

            // The parent's flag chooses editing an existing repair over creating a new one.
            if (CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_PressedMODIFY)
            {
               string callaza_l_sSelect2 = callaza_i_sSelectPolozky.Replace("callaza_parameter", CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_IDOprava);
               CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect2);

               CALLAZA_m_ModeUpdate();
            }
            else
            {
               string callaza_l_sPrimaryKeyValue = "";
               // Creates a blank row in the table and returns its key through the out parameter;
               // this is the row that is deleted if the form is closed without saving.
               CALLAZA_RecordResult result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sPrimaryKeyValue);

               if (result.CALLAZA_p_IsError == false)
               {
                  // The key goes into both the primary key item and item "CALLAZA_EUO@", so the
                  // later update targets this same row.
                  CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sPrimaryKeyValue;
                  CALLAZA_p_Items["CALLAZA_EUO@"].CALLAZA_p_Value = callaza_l_sPrimaryKeyValue;

                  // The local currency is set as the default only for new repairs; edited repairs
                  // keep their loaded value.
                  CALLAZA_p_Items["CALLAZA_CMEN"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                  CALLAZA_m_ModeAdd();
               }
               else
               {
                  // If creation fails, the form has no key and is not switched to add mode, but it
                  // is still unfrozen below.
                  CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription);
               }
            }

            // Unfreezing and redrawing run on every branch, so the form becomes visible whichever
            // path was taken.
            CALLAZA_p_SboForm.Freeze(false);
            CALLAZA_p_SboForm.Update();
         }
         catch (Exception e)
         {
            // Any exception is passed on to the caller.
            throw e;
         }
      }


      /// <summary>
      /// Podprogram pro stisk tlačítka na formuláři CALLAZA_FZZUVU "Přidání"
      /// </summary>
      private void CALLAZA_m_ADD_MODIFYOprava()
      {
         string callaza_l_sErrorDescription = "";

         // If the mandatory check fails, nothing is saved, the form stays open and the returned
         // description is shown.
         if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorDescription))
         {
            //Aktualizace záznamu
            CALLAZA_RecordResult result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                                        callaza_i_sUserTableName,
                                                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                        CALLAZA_p_Items,
                                                        CALLAZA_p_AdditiveValues);

            if (result.CALLAZA_p_IsError)
            {
               //záznam se nepodařilo aktualizovat
               //zobrazí hlášku uživateli s popisem chyby z CALLAZA_RecordResult
               CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription);
            }
            else
            {
               //záznam byl úspěšně aktualizován
               if (CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_PressedADD)
               {
                  // For a new repair the parent learns the key of the row created on load, so its
                  // list can select it.
                  CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_IDOprava = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
               }

               // The parent's repair list is reloaded before the parent is set to OK mode.
               CALLAZA_p_ParentFormFDZUVU.CALLAZA_m_RefreshOpravy();

               CALLAZA_p_ParentFormFDZUVU.CALLAZA_m_ModeOk();
            }

            // The form closes and both parent flags are reset only after a successful update; on
            // error the form stays open.
            if (!result.CALLAZA_p_IsError)
            {
               CALLAZA_p_SboForm.Close();
               // Clearing both flags means the next opening from the parent starts from a neutral
               // state and does not reuse the old add or modify choice.
               CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_PressedADD = false;
               CALLAZA_p_ParentFormFDZUVU.CALLAZA_p_PressedMODIFY = false;
            }
         }
         else
         {
            // Shows which mandatory items failed; the form stays open so the user can complete
            // them.
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorDescription);
         }
      }      
   }
}
