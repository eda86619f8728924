/*
 * Decides whether a demo installation may create another vehicle by comparing a count with a limit
 * returned by a query. Callers use any of the CheckDemo overloads, which all forward to the
 * five-argument version with an empty message, add mode true and an empty module code as defaults.
 * The check runs only while the static switch CALLAZA_p_UseDemo is on and only for parents of the
 * two vehicle form types; any other caller is allowed. The last checked parent form is kept in a
 * static field.
 */
using System;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_DEMO
    {
        private const string callaza_i_sFormName = "CALLAZA_DEMO";
        private static string callaza_i_sErrMsg = "";

        /// <summary>
        /// Demo limits are enforced by default. Setting CALLAZA_p_UseDemo to false makes every
        /// check return true.
        /// </summary>
        private static bool callaza_i_bUseDemo = true;

        private static CALLAZA_Form callaza_i_clsParentForm = null;


        public static bool CALLAZA_p_UseDemo
        {
            get
            {
                return callaza_i_bUseDemo;
            }
            set
            {
                callaza_i_bUseDemo = value;
            }
        }


        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness)
        {
            string callaza_l_sErrMsg = "";
            return CALLAZA_m_CheckDemo(callaza_a_ParentObject, callaza_a_clsBussiness, out callaza_l_sErrMsg);
        }


        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            return CALLAZA_m_CheckDemo(callaza_a_ParentObject, callaza_a_clsBussiness, out callaza_a_sErrorMessage, true);
        }


        /// <summary>
        /// Metóda, ktorá slúži na overenie či vytváranie nového objektu nepresahuje povolené množstvo zadefinované v demo verzii.
        /// </summary>
        /// <param name="callaza_a_ParentObject">Objekt, ktorý inicuje volanie tejto metódy.</param>
        /// <param name="callaza_a_clsBussiness"> Inštancia objektu, ktorý spravuje obchodné funkcie. </param>
        /// <param name="callaza_a_sErrorMessage"> Chybová hláška. </param>
        /// <param name="callaza_a_bAdd"> Pravdivostná hodnota, ktorá rozlišuje či bude objekt vytváraný pridaním alebo duplikovaním,
        /// dôležité pre overenie pri vytváraní objektu procedúrou vytvorenou na DB. </param>
        /// <returns> Pravdivostná hodnota. V prípade, že nebol prekročený počet definovaný v CheckDEMOS vráti metóda /True/, v opačnom prípade /False/. </returns>
        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sErrorMessage, bool callaza_a_bAdd)
        {
            callaza_a_sErrorMessage = "";
            return CALLAZA_m_CheckDemo(callaza_a_ParentObject, callaza_a_clsBussiness, out callaza_a_sErrorMessage, callaza_a_bAdd, "");
        }


        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sErrorMessage, bool callaza_a_bAdd, string callaza_a_sModulCode)
        {
            bool callaza_l_bResult = true;

            callaza_a_sErrorMessage = "";

            CALLAZA_DataSupply callaza_l_clsErrorData = null;

            try
            {
                #region kontroly pre jednotlive trieda - nekompletne

                if (callaza_i_bUseDemo && callaza_a_ParentObject != null)
                {
                    string callaza_l_sSelect = "";

                    // The parent must derive from CALLAZA_Form; otherwise the cast throws and the
                    // error is rethrown with the CheckDemo prefix.
                    callaza_i_clsParentForm = (CALLAZA_Form)callaza_a_ParentObject;

                    switch (callaza_a_ParentObject.GetType().FullName)
                    {
                        case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUV":
                        case "CALLAZA.AUTOMOBILY.CALLAZA_FDZUVN":
                            // The query is number 1 of the file built from the add-on's SQL
                            // directory, "CALLAZA_DEMO" and the SQL extension. Other parent types
                            // leave the query empty, and the check passes.
                            callaza_l_sSelect = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
                            break;
                    }

                    if (callaza_l_sSelect != "")
                    {
                        callaza_l_clsErrorData = new CALLAZA_DataSupply(callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SboCompany, callaza_l_sSelect);

                        // The query must return columns cnt, lim and msg, with numeric text in the
                        // first two. No row means the check passes; non-numeric text makes
                        // Int32.Parse throw.
                        if (callaza_l_clsErrorData.CALLAZA_p_Rows.Count > 0)
                        {
                            int callaza_l_iCount = Int32.Parse(callaza_l_clsErrorData.CALLAZA_p_Rows[0].CALLAZA_p_Columns["cnt"].CALLAZA_p_Value);
                            int callaza_l_iLimit = Int32.Parse(callaza_l_clsErrorData.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lim"].CALLAZA_p_Value);

                            // When not adding, one is subtracted from the count before the
                            // comparison. With cnt 5 and lim 5, an add is refused because 5 >= 5;
                            // the same data with callaza_a_bAdd false gives 4, which passes.
                            if (!callaza_a_bAdd)
                            {
                                callaza_l_iCount--;
                            }

                            if (callaza_l_iCount >= callaza_l_iLimit)
                            {
                                callaza_l_bResult = false;

                                // The message joins a common prefix with the text whose key comes
                                // from the msg column, then replaces %par1% with the limit, for
                                // example 5.
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_CheckDemo_00");
                                string callaza_l_sKeyDesc = callaza_l_clsErrorData.CALLAZA_p_Rows[0].CALLAZA_p_Columns["msg"].CALLAZA_p_Value;
                                callaza_i_sErrMsg += CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, callaza_l_sKeyDesc);

                                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_iLimit.ToString());
                                callaza_a_sErrorMessage = callaza_i_sErrMsg;
                            }
                        }
                    }
                }

                #endregion kontroly pre jednotlive trieda
            }
            catch (Exception exc)
            {
                // Every failure, including database and parse errors, leaves as a new Exception
                // whose message starts with "CheckDemo :: ".
                throw new Exception("CheckDemo :: " + exc.Message);
            }
            finally
            {
                if (callaza_l_clsErrorData != null) callaza_l_clsErrorData.Dispose();
            }

            return callaza_l_bResult;
        }
    }
}
