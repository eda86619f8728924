/*
 * Shows a matrix of modules the user can mark as requested, and hands the edited list back to the
 * form that opened it. The constructor keeps the opener when it is a CALLAZA_FDLICR and reads the
 * module query from the SQL source file. On load, the matrix is filled from the database or from
 * the table the opener already holds. Clicks on a REQ cell and the two bulk buttons edit REQ cells
 * in place. The register button copies every matrix record into the opener's CALLAZA_p_Moduls and
 * closes the form.
 */
using System;

using CALLAZA.Base;
using CALLAZA.Base.Form;

using SAPbouiCOM;

namespace CALLAZA.AUTOMOBILY
{
	public class CALLAZA_FDLICM : CALLAZA_Form
	{
		private CALLAZA_AddOn callaza_i_clsAddOn = null;
		private CALLAZA.Base.Form.CALLAZA_Matrix callaza_i_clsMatrix = null;
		private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Opener form that receives the edited module table; it stays null when the parent is of
        /// any other type.
        /// </summary>
        private CALLAZA_FDLICR callaza_i_clsFDLICR = null;
        /// <summary>
        /// Query text with a callaza_parameter placeholder, replaced by the add-on's module table
        /// name before it runs.
        /// </summary>
        private string callaza_i_sSelectModuls = "";

		public CALLAZA_FDLICM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_clsAddOn = callaza_a_clsAddOn; 

			if (callaza_a_ParentObject != null)
			{
				if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.AUTOMOBILY.CALLAZA_FDLICR")
				{
					callaza_i_clsFDLICR = (CALLAZA_FDLICR)CALLAZA_p_ParentObject;
				}
			}

            callaza_i_sSelectModuls = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
		}

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get
			{
				return callaza_i_clsAddOn;
			}
		}

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
			}
		}

		#region Eventos del formulario

		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();

			base.CALLAZA_m_FormLoadEvent();
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out Boolean BubbleEvent)
		{
			try
			{
				switch (pVal.ItemUID)
				{
                    case "CALLAZA_MMOD":
                        // Row and column are checked so that only a click on an existing row's REQ
                        // cell changes it; other matrix clicks do nothing here.
                        if (pVal.Row <= callaza_i_clsMatrix.CALLAZA_m_RowsCount() && pVal.ColUID == "CALLAZA_REQ")
                        {
                            CALLAZA_m_SelectOne(pVal.Row);
                        }
                        break;
                    case "CALLAZA_BT":
                        CALLAZA_m_SelectAll("Y");
                        break;
                    case "CALLAZA_BF":
                        CALLAZA_m_SelectAll("N");
                        break;
                    case "CALLAZA_BREG":
                        // Replacing the opener's table means that reopening this form takes the
                        // review path in CALLAZA_m_LoadForm instead of querying again.
                        callaza_i_clsFDLICR.CALLAZA_p_Moduls = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                        CALLAZA_p_SboForm.Close();
                        break;
				}
			}
			catch
			{
			}

			// Any error from the cases above is discarded, and the base handler still runs to set
			// BubbleEvent.
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}
		
		#endregion

		#region Métodos locales

		private void CALLAZA_m_LoadForm()
		{
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMOD"];

                // An empty table means the opener holds no earlier selection, so modules are read
                // fresh; otherwise that selection is shown as it was left.
                if (callaza_i_clsFDLICR.CALLAZA_p_Moduls.Rows.Count == 0)
                {
                    CALLAZA_m_GetModulsFromDB();
                }
                else
                {
                    CALLAZA_m_ReviewModuls();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
		}

		private void CALLAZA_m_GetModulsFromDB()
		{
            try
            {
                if (CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0)
                {
                    string key = null;
                    string sCodMod = null;
                    string[] sValorFree = null;

                    string sSelect = callaza_i_sSelectModuls.Replace("callaza_parameter", CALLAZA_p_AddOn.CALLAZA_p_TableMODUL);
                    System.Data.DataTable dtModuls = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

                    foreach (System.Data.DataRow oModul in dtModuls.Rows)
                    {
                        key = oModul["S_CALLAZA_CODE"].ToString();
                        sCodMod = oModul["S_CALLAZA_SCOD"].ToString();

                        // Sub-module entries are keyed as code;subcode, and the first
                        // ';'-separated part of the value is the free flag. Rows without an entry
                        // keep the values the query returned.
                        if (CALLAZA_p_AddOn.CALLAZA_p_SubModuls.ContainsKey(key + ";" + sCodMod))
                        {
                            sValorFree = CALLAZA_p_AddOn.CALLAZA_p_SubModuls[key + ";" + sCodMod].ToString().Split(';');

                            oModul["S_CALLAZA_FREE"] = sValorFree[0];
                            // Both branches set REQ to the opposite of REG: REG N gives REQ Y, so
                            // a module not yet registered starts out requested whatever its free
                            // flag.
                            if (sValorFree[0] == "Y")
                            {
                                if (oModul["S_CALLAZA_REG"].ToString() == "N")
                                {
                                    oModul["S_CALLAZA_REQ"] = "Y";
                                }
                                else
                                {
                                    oModul["S_CALLAZA_REQ"] = "N";
                                }
                            }
                            else
                            {
                                if (oModul["S_CALLAZA_REG"].ToString() == "N")
                                {
                                    oModul["S_CALLAZA_REQ"] = "Y";
                                }
                                else
                                {
                                    oModul["S_CALLAZA_REQ"] = "N";
                                }
                            }
                        }

                    }

                    callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataTable(dtModuls, true);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
		}

        private void CALLAZA_m_ReviewModuls()
        {
            try
            {
                if (CALLAZA_p_AddOn.CALLAZA_p_Moduls.Count > 0)
                {
                    System.Data.DataTable dtModuls = callaza_i_clsFDLICR.CALLAZA_p_Moduls;

                    callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMOD"];
                    callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataTable(dtModuls, true); 
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

		/// <summary>
		/// A free row always flips. A non-free row flips only when REQ and REG are both Y: FREE N,
		/// REG Y, REQ Y becomes N, but with REQ N it stays N, so such a module can be deselected
		/// here but not reselected. Every other case writes the current value back.
		/// </summary>
		private void CALLAZA_m_SelectOne(int callaza_a_iRow)
		{
			// Freezing stops the form from redrawing while cells change; the finally block
			// unfreezes it even if a cell call throws.
			CALLAZA_p_SboForm.Freeze(true);

			try
			{
				string sFree = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_FREE", callaza_a_iRow);
                string sReg = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_REG", callaza_a_iRow);
				string sReq = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_REQ", callaza_a_iRow);
				string sValueCol = (sReq == "Y")? "N":"Y";
				
				if (sFree == "Y")
                {
					callaza_i_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_REQ", callaza_a_iRow, sValueCol);
				}
				else if (sReq == sReg && sReg == "Y")
				{
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_REQ", callaza_a_iRow, sValueCol);
				}
                else
                {
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_REQ", callaza_a_iRow, sReq);
                }
			}
			finally
			{
                CALLAZA_p_SboForm.Freeze(false);
			}
		}

		/// <summary>
		/// Sets REQ to the given flag on each non-free row, counted from 1, and leaves free rows
		/// for single clicks. A row is skipped when setting Y and its REG is Y. For FREE N, REG Y,
		/// selecting N clears REQ, while selecting Y skips the row.
		/// </summary>
		private void CALLAZA_m_SelectAll(string callaza_a_sSelect)
		{
			CALLAZA_p_SboForm.Freeze(true);

			try
			{
                string sValorFree = null;
                string sValorReg = null;
                string sValorReq = null;
				int iRows = callaza_i_clsMatrix.CALLAZA_m_RowsCount();
				
				for (int iRow = 1; iRow <= iRows; iRow++)
				{
					sValorFree = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_FREE", iRow);
                    sValorReg = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_REG", iRow);
					sValorReq = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_REQ", iRow);

					if (sValorFree == "N")
					{
						if (!(callaza_a_sSelect == sValorReg && sValorReg == "Y"))
						{
							callaza_i_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_REQ", iRow, callaza_a_sSelect);
						}
					}
				}
			}
			finally
			{
                CALLAZA_p_SboForm.Freeze(false);
			}
		}
		#endregion

	}
}
