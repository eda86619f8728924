/*
 * Extends the base business class with add-on-wide helpers that forms reach through the add-on
 * object. The constructor reads one SQL template from the add-on's XML source file. The
 * document-currency lookup fills that template's three placeholders on every call and then queries
 * through the inherited CALLAZA_m_GetFirstValueFromRecord. Localized standard message texts are
 * held in fields that stay empty until CALLAZA_m_ReadStandardMessages has run. The other helpers
 * stand alone: yyyyMMdd date boundaries from the local clock, a Slovak amount-in-words formatter
 * built on a private per-group routine, an admin-info fallback and a stored-procedure call that
 * checks a database user.
 */
using System;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using System.Collections;
using SAPbobsCOM;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// Trieda, v ktorej je vytvorena business logika pre cely addon
    /// </summary>
    public class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Referencie
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;

        // Privatne premennne uzitocne pre vsetky procedury
        private string callaza_i_sFormName = "CALLAZA_Bussiness";
        private string callaza_i_sErrMsg = string.Empty; // Sem si zapisujem priebedne spravy o chybe (docasna)

        // standardne spravy
        private string callaza_i_sMessageBOF = "";
        private string callaza_i_sMessageEOF = "";
        private string callaza_i_sMessageYes = "";
        private string callaza_i_sMessageNo = "";
        private string callaza_i_sMessageOK = "";
        private string callaza_i_sMessageCancel = "";
        private string callaza_i_sMessageContinue = "";

        /// <summary>
        /// List exposed through CALLAZA_p_FDLOG; its setter replaces the instance outright, so
        /// anyone still holding the previous reference keeps working with the previous list.
        /// </summary>
        private ArrayList callaza_i_alFDLOG = new ArrayList();

        // select pre ulozene procedury
        private string callaza_i_sSelectLocalCurrency = "";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA_AddOn callaza_a_clsAddOn) : base(callaza_a_clsAddOn)
        {
            // Must be assigned before the SQL template is read, because CALLAZA_p_AddOn simply
            // returns this field and would still be null otherwise.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The path is the add-on's SQL directory plus this class's name plus the SQL
            // extension, and template 1 is the currency select whose callaza_parameter1..3
            // placeholders CALLAZA_m_GetDocLocalCurrency replaces.
            callaza_i_sSelectLocalCurrency = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
        }

        /// <summary>
        /// Property pre global cfl kvoli pristupu z addOnu
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Like the other message properties, returns an empty string until
        /// CALLAZA_m_ReadStandardMessages has filled the field.
        /// </summary>
        public string CALLAZA_p_MessageBOF
        {
            get
            {
                return callaza_i_sMessageBOF;
            }
        }

        public string CALLAZA_p_MessageEOF
        {
            get
            {
                return callaza_i_sMessageEOF;
            }
        }

        public string CALLAZA_p_MessageYes
        {
            get
            {
                return callaza_i_sMessageYes;
            }
        }

        public string CALLAZA_p_MessageNo
        {
            get
            {
                return callaza_i_sMessageNo;
            }
        }

        public string CALLAZA_p_MessageOK
        {
            get
            {
                return callaza_i_sMessageOK;
            }
        }

        public string CALLAZA_p_MessageCancel
        {
            get
            {
                return callaza_i_sMessageCancel;
            }
        }

        public string CALLAZA_p_MessageContinue
        {
            get
            {
                return callaza_i_sMessageContinue;
            }
        }

        public ArrayList CALLAZA_p_FDLOG
        {
            get
            {
                return callaza_i_alFDLOG;
            }
            set
            {
                callaza_i_alFDLOG = value;
            }
        }

        #region --- Procedury ---

        /// <summary>
        /// Funkcia na ziskanie nejakej informacie z administracie SAPu - Fakturacne udaje spolocnosti
        /// </summary>
        /// <param name="callaza_a_sCode">String s hodnotou kluca, ktory hladame</param>
        /// <param name="callaza_a_sValue">String, v ktorom budeme mat vysledok, vysledok je v ByRef, kedze velkostna nevieme chabat ze kolko zabera</param>
        /// <returns></returns>
        public override bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            // Stays true when the base class already resolved the code; only the fallback below
            // can turn it false.
            bool callaza_l_bRet = true;

            // The company service is consulted only when the base lookup reports failure, so codes
            // the base handles never reach the switch.
            if (!base.CALLAZA_m_GetAdminInfo(callaza_a_sCode, ref callaza_a_sValue))
            {
                try
                {
                    SAPbobsCOM.CompanyService callaza_l_clsCompanySpolocnost = (SAPbobsCOM.CompanyService)this.CALLAZA_p_SboCompany.GetCompanyService();
                    SAPbobsCOM.AdminInfo callaza_l_sboAdminInfo = callaza_l_clsCompanySpolocnost.GetAdminInfo();

                    // Only "Address" is resolved here; any other code yields an empty value and
                    // false, so callers must check the return value.
                    switch (callaza_a_sCode)
                    {
                        case "Address":
                            callaza_a_sValue = callaza_l_sboAdminInfo.Address;
                            break;

                        default:
                            callaza_a_sValue = "";
                            callaza_l_bRet = false;
                            break;
                    }
                }
                catch (Exception callaza_p_clsExc)
                {
                    // The out value is cleared before rethrowing, so a caller that catches the
                    // exception sees an empty string rather than a stale value.
                    callaza_a_sValue = "";
                    callaza_l_bRet = false;
                    throw callaza_p_clsExc;
                }
            }

            return callaza_l_bRet;
        }

        /// <summary>
        /// Nastavime a nacitame standardne spravy do premennych
        /// </summary>
        public override void CALLAZA_m_ReadStandardMessages()
        {
            // Each text is looked up under this class's name with keys _01 to _07 in the fixed
            // order BOF, EOF, Yes, No, OK, Cancel, Continue; renumbering a key moves a text into
            // the wrong property.
            callaza_i_sMessageBOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_01");
            callaza_i_sMessageEOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_02");
            callaza_i_sMessageYes = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_03");
            callaza_i_sMessageNo = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_04");
            callaza_i_sMessageOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_05");
            callaza_i_sMessageCancel = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_06");
            callaza_i_sMessageContinue = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_07");
        }

        /// <summary>
        /// Funckia na vratenie StringuOdstrania zo stringu vsetky specialne znaky a medzery
        /// </summary>
        /// <param name="callaza_a_sString"></param>
        /// <returns></returns>
        public string CALLAZA_m_AlphaNum(string callaza_a_sString)
        {
            // Walks the input one character at a time and keeps only letters A to Z in either case
            // and digits, e.g. "AB-12 c" becomes "AB12c"; an empty input returns "", and the input
            // must not be null because its Length is read.
            string callaza_l_sRet = "";

            for (int callaza_l_iLoop = 0; callaza_l_iLoop < callaza_a_sString.Length; callaza_l_iLoop++)
            {
                string callaza_l_sItem = callaza_a_sString.Substring(callaza_l_iLoop, 1);
                // These are string comparisons under the current culture, not character-code
                // ranges, so which characters sort between "A" and "Z" follows that culture's
                // ordering.
                int callaza_l_iMale_a = callaza_l_sItem.ToUpper().CompareTo("A");
                int callaza_l_iMale_z = callaza_l_sItem.ToUpper().CompareTo("Z");
                int callaza_l_iMala_0 = callaza_l_sItem.CompareTo("0");
                int callaza_l_iMala_9 = callaza_l_sItem.CompareTo("9");

                if ((callaza_l_iMale_a >= 0 && callaza_l_iMale_z <= 0) || (callaza_l_iMala_0 >= 0 && callaza_l_iMala_9 <= 0))
                {
                    // The original character is appended, so lower case survives; ToUpper served
                    // only the range test.
                    callaza_l_sRet += callaza_l_sItem;
                }
            }

            return callaza_l_sRet;
        }

        public void CALLAZA_m_SetItemDisplayDesc(string callaza_a_sItemUID)
        {
            string callaza_l_sDisplayDesc = "N";

            try
            {
                // The "N" default is overwritten by whatever this query returns, and an empty
                // result also lands in the true branch.
                callaza_l_sDisplayDesc = this.CALLAZA_m_GetFirstValueFromRecord("SELECT TOP 1 U_CALLAZA_VODZ AS CALLAZA_VODZ FROM [@CALLAZA_ANAS]");

                if (callaza_l_sDisplayDesc == "C")
                {
                    CALLAZA_p_AddOn.CALLAZA_p_Form.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_SboItem.DisplayDesc = false;
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_Form.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_SboItem.DisplayDesc = true;
                }
            }
            catch (Exception callaza_p_clsExc)
            {
                throw callaza_p_clsExc;
            }
        }

        /// <summary>
        /// Funckia na vratenie hodnoty o tom ci je zobrazeny popis VODZ v admin tabulke.
        /// </summary>
        /// <returns>Hodnota true alebo false</returns>
        public bool CALLAZA_m_GetDisplayDescVOD()
        {
            // Same setting as CALLAZA_m_SetItemDisplayDesc: only "C" gives false, while empty, "N"
            // and any other value give true.
            bool callaza_l_bRetVal = true;

            try
            {
                string callaza_l_sVODZ = this.CALLAZA_m_GetFirstValueFromRecord("SELECT TOP 1 U_CALLAZA_VODZ AS vodz FROM [@CALLAZA_ANAS]");

                // Mapping empty to "N" does not change the outcome, since only "C" is tested
                // below.
                if (callaza_l_sVODZ == "")
                {
                    callaza_l_sVODZ = "N";
                }

                if (callaza_l_sVODZ == "C")
                {
                    callaza_l_bRetVal = false;
                }
            }
            catch (Exception callaza_p_clsExc)
            {
                throw callaza_p_clsExc;
            }

            return callaza_l_bRetVal;
        }

        /// <summary>
        /// Returns year, two-digit month and "01" for the current month, e.g. month 3 ends in
        /// "0301".
        /// </summary>
        public string CALLAZA_m_GetFirstDayOfCurrentMonth()
        {
            string callaza_l_sDate = "";
            DateTime callaza_l_dtDate = System.DateTime.Now;
            callaza_l_sDate = callaza_l_dtDate.Year.ToString() + callaza_l_dtDate.Month.ToString().PadLeft(2, '0') + "01";

            return callaza_l_sDate;
        }

        /// <summary>
        /// Finds the last day of the current month by going to day 1, stepping to day 1 of the next
        /// month and subtracting one day, so month lengths and leap years come from DateTime.
        /// </summary>
        public string CALLAZA_m_GetLastDayOfCurrentMonth()
        {
            string callaza_l_sDate = "";
            DateTime callaza_l_dtDate = System.DateTime.Now;
            int callaza_l_iYear = callaza_l_dtDate.Year;
            int callaza_l_iMonth = callaza_l_dtDate.Month;
            int callaza_l_iDay = callaza_l_dtDate.Day;

            // Adding one minus the day number moves to day 1 of the same month, e.g. day 17 plus
            // (1 - 17) days gives day 1.
            callaza_l_dtDate = callaza_l_dtDate.AddDays(1 - callaza_l_iDay);

            // From day 1 of month 12, adding a year and then 1 - 12 = -11 months lands on day 1 of
            // month 1 of the following year.
            if (callaza_l_dtDate.Month == 12)
            {
                callaza_l_dtDate = callaza_l_dtDate.AddYears(1);
                callaza_l_dtDate = callaza_l_dtDate.AddMonths(- callaza_l_iMonth + 1);
            }
            else
            {
                callaza_l_dtDate = callaza_l_dtDate.AddMonths(1);
            }

            // Stepping back one day from day 1 of the following month gives the last day, e.g. day
            // 29 of month 2 in a leap year, or day 31 of month 12 after the year change above.
            callaza_l_dtDate = callaza_l_dtDate.AddDays(-1);
            
            callaza_l_sDate = callaza_l_dtDate.Year.ToString() + callaza_l_dtDate.Month.ToString().PadLeft(2, '0') + callaza_l_dtDate.Day.ToString().PadLeft(2, '0');

            return callaza_l_sDate;
        }

        /// <summary>
        /// AddMonths(-1) handles the year change, so in month 1 the result is month 12 of the
        /// previous year with "01" appended.
        /// </summary>
        public string CALLAZA_m_GetFirstDayOfPreviousMonth()
        {
            string callaza_l_sDate = "";
            DateTime callaza_l_dtDate = System.DateTime.Now;
            callaza_l_dtDate = callaza_l_dtDate.AddMonths(-1);
            callaza_l_sDate = callaza_l_dtDate.Year.ToString() + callaza_l_dtDate.Month.ToString().PadLeft(2, '0') + "01";

            return callaza_l_sDate;
        }

        /// <summary>
        /// Moves one month back, then one month forward again, and subtracts the back-shifted day
        /// number to land on the last day of the previous month.
        /// </summary>
        public string CALLAZA_m_GetLastDayOfPreviousMonth()
        {
            string callaza_l_sDate = "";
            DateTime callaza_l_dtDate = System.DateTime.Now;
            callaza_l_dtDate = callaza_l_dtDate.AddMonths(-1);
            int callaza_l_iYear = callaza_l_dtDate.Year;
            int callaza_l_iMonth = callaza_l_dtDate.Month;
            // Day is taken after the month shift, so it may already be clamped: from day 31 of
            // month 3 the shift gives day 28 or 29 of month 2, and that smaller number is what
            // gets subtracted later.
            int callaza_l_iDay = callaza_l_dtDate.Day;

            // The shifted date is in month 12 only when the current month is 1; adding a year and
            // -11 months then moves to month 1 of the current year, keeping the day.
            if (callaza_l_dtDate.Month == 12)
            {
                callaza_l_dtDate = callaza_l_dtDate.AddYears(1);
                callaza_l_dtDate = callaza_l_dtDate.AddMonths(-callaza_l_iMonth + 1);
            }
            else
            {
                callaza_l_dtDate = callaza_l_dtDate.AddMonths(1);
            }

            // Trace: from day 15 of month 5 the steps give day 15 of month 4, then day 15 of month
            // 5, then minus 15 days gives day 30 of month 4; from day 10 of month 1 the path ends
            // on day 31 of month 12 of the previous year.
            callaza_l_dtDate = callaza_l_dtDate.AddDays(-callaza_l_iDay);
            
            callaza_l_sDate = callaza_l_dtDate.Year.ToString() + callaza_l_dtDate.Month.ToString().PadLeft(2, '0') + callaza_l_dtDate.Day.ToString().PadLeft(2, '0');

            return callaza_l_sDate;
        }

        /// <summary>
        /// Looks up the currency stored on one record of the named table and falls back to the
        /// add-on's local currency when the query returns nothing or throws.
        /// </summary>
        public string CALLAZA_m_GetDocLocalCurrency(string callaza_a_sTable, string callaza_a_sPK)
        {
            string callaza_l_sRet = "";

            try
            {
                string callaza_l_sGetCurrency = "";

                // Only two table names map to a currency column; for any other name the column
                // placeholder is replaced with an empty string.
                switch (callaza_a_sTable)
                {
                    case "CALLAZA_AKJ":
                        callaza_l_sGetCurrency = "U_CALLAZA_KJ";
                        break;

                    case "CALLAZA_AUKJ":
                        callaza_l_sGetCurrency = "U_CALLAZA_UKJ";
                        break;
                }

                // Placeholders are replaced as plain text in the order 1, 2, 3; table and column
                // names go in unquoted.
                string callaza_l_sSQL = callaza_i_sSelectLocalCurrency.Replace("callaza_parameter1", callaza_a_sTable);
                callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter2", callaza_l_sGetCurrency);
                // The key is the only value escaped, by doubling single quotes, and a null key
                // becomes an empty string.
                callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter3", (callaza_a_sPK ?? "").Replace("'", "''"));
                callaza_l_sRet = CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQL);

                if (callaza_l_sRet == "")
                {
                    callaza_l_sRet = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                }
            }
            catch
            {
                // Reached when building or running the query throws; the exception is swallowed
                // and the local currency returned, since the result is still empty at that point.
                if (callaza_l_sRet == "")
                {
                    callaza_l_sRet = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                }
            }

            return callaza_l_sRet;
        }

        /// <summary>
        /// Zisti a vrati cislo riadku z FormDataSupply ktore zodpoveda zadanemu klucu.
        /// </summary>
        /// <param name="callaza_a_clsForm">Sledovana forma</param>
        /// <param name="callaza_a_sKey">Kluc, na zaklade ktoreho hladame zhodu</param>
        /// <returns></returns>
        public int CALLAZA_m_GetFormDataSupplyRecordNumber(CALLAZA_Form callaza_a_clsForm, string callaza_a_sKey)
        {
            // Zero-based index of the first matching row, or -1 when nothing matches or the data
            // supply has no records.
            int callaza_l_iRet = -1;

            try
            {
                CALLAZA_FormDataSupply callaza_l_FormDataSupply = callaza_a_clsForm.CALLAZA_p_FormDataSupply;

                // The key serves twice, as the column name in each data-supply row and as the UID
                // of the form item holding the value to match, so both must exist under the same
                // name.
                for (int callaza_l_iLoop = 0; callaza_l_iLoop < callaza_l_FormDataSupply.CALLAZA_p_RecordCount; callaza_l_iLoop++)
                {
                    // The item value is cast to string, so it must be a string or null or the cast
                    // throws; the loop stops at the first match, so duplicates after it are never
                    // reported.
                    if (callaza_l_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows[callaza_l_iLoop].CALLAZA_p_Columns[callaza_a_sKey].CALLAZA_p_Value == (string)callaza_a_clsForm.CALLAZA_p_Items[callaza_a_sKey].CALLAZA_p_Value)
                    {
                        callaza_l_iRet = callaza_l_iLoop;
                        break;
                    }
                }
            }
            catch (Exception callaza_p_clsExc)
            {
                throw callaza_p_clsExc;
            }

            return callaza_l_iRet;
        }

        /// <summary>
        /// Writes an amount in Slovak words as whole part plus cents over 100, e.g. 5.07 gives
        /// "Päť+07/100", 0 gives "Nula+00/100" and -5.07 gives "-Päť+07/100"; absolute values above
        /// 999999.99 return an empty string.
        /// </summary>
        public string CALLAZA_m_SumaSlovom(decimal callaza_a_dSuma) 
        {
            string callaza_l_sRetVal = "";

            try
            {
                // The limit keeps the whole part within six digits, one leading group plus one
                // final group of three, which is all the formatting below handles.
                if (Math.Abs(callaza_a_dSuma) > 999999.99M) 
                {
                    return callaza_l_sRetVal;
                }

                string callaza_l_sNegative = "";
                int callaza_l_iSumaCele;

                if (callaza_a_dSuma < 0) 
                {
                    callaza_l_sNegative = "-";
                    // The cast truncates toward zero, so only whole units go to words and the sign
                    // is kept separately as a prefix.
                    callaza_l_iSumaCele = (int)(callaza_a_dSuma * -1);
                }
                else 
                {
                    callaza_l_iSumaCele = (int)callaza_a_dSuma;
                }

                // Cents are truncated, not rounded: 12.349 gives (12.349 - 12) * 100 = 34.9, cast
                // to 34.
                int callaza_l_iSumaCentov = (int)((Math.Abs(callaza_a_dSuma) - callaza_l_iSumaCele) * 100);

                string callaza_l_sText = callaza_l_iSumaCele.ToString();
                string callaza_l_sSumaJednotky = "";
                string callaza_l_sTisice = "";
                string callaza_l_sSuma1;

                // Splits the digit string into a leading thousands group of one to three digits
                // and the final three digits, e.g. 1234 gives "1" and "234".
                if (callaza_l_sText.Length > 3) 
                {
                    callaza_l_sTisice = callaza_l_sText.Substring(0, callaza_l_sText.Length - 3);
                    // The thousands group is always the leading group, so its flag is true.
                    callaza_l_sSuma1 = this.CALLAZA_m_DajSlovomTriadu("3", callaza_l_sTisice, true);
                    callaza_l_sRetVal += callaza_l_sSuma1;
                    callaza_l_sSumaJednotky = callaza_l_sText.Substring(callaza_l_sText.Length - 3);
                }
                else 
                {
                    callaza_l_sSumaJednotky = callaza_l_sText;
                }

                // The final group counts as leading only when there were no thousands; a group
                // "000" adds nothing, so 5000 gives "Päťtisíc+00/100".
                callaza_l_sSuma1 = this.CALLAZA_m_DajSlovomTriadu("0", callaza_l_sSumaJednotky, (callaza_l_sTisice == ""));
                callaza_l_sRetVal += callaza_l_sSuma1;

                // An empty result happens only for a whole part of zero, because ToString produces
                // no leading zeros.
                if (callaza_l_sRetVal == "") 
                {
                    callaza_l_sRetVal = "Nula";
                }
                else 
                {
                    // Capitalizes the first letter; the sign is prefixed afterwards, so it does
                    // not block the capitalization.
                    callaza_l_sRetVal = callaza_l_sRetVal[0].ToString().ToUpper() + callaza_l_sRetVal.Substring(1);
                }

                callaza_l_sRetVal = callaza_l_sNegative + callaza_l_sRetVal;
                // Cents are padded to two digits, e.g. 7 becomes "07".
                callaza_l_sRetVal = callaza_l_sRetVal + "+" + callaza_l_iSumaCentov.ToString().PadLeft(2, '0') + "/100";
            } 
            catch (Exception callaza_p_clsExc)
            {
                throw callaza_p_clsExc;
            }

            return callaza_l_sRetVal;
        }

        /// <summary>
        /// Writes one group of up to three digits read from the right through CALLAZA_m_ParseInt;
        /// code "3" appends "tisíc", and the flag decides whether a leading digit of 1 in the third
        /// position gets "jedno" in front.
        /// </summary>
        private string CALLAZA_m_DajSlovomTriadu(string callaza_a_sKodTriady, string callaza_a_sTriada, bool callaza_a_bStart) 
        {
	        string callaza_l_sRetVal = "";
	        // Each list is indexed by digit value after the split on ';'; empty first entries make
	        // a zero digit contribute nothing, and index 0 of the hundreds list is only ever used
	        // as the "jedno" prefix because the hundreds word is written only for digits above 0.
	        string callaza_l_sSuma10 = ";jeden;dva;tri;štyri;päť;šesť;sedem;osem;deväť";
	        string callaza_l_sSuma100 = "desať;jedenásť;dvanásť;trinásť;štrnásť;pätnásť;šestnásť;sedemnásť;osemnásť;devätnásť";
	        string callaza_l_sSuma1000 = ";;dvadsať;tridsať;štyridsať;päťdesiat;šesťdesiat;sedemdesiat;osemdesiat;deväťdesiat";
	        string callaza_l_sSuma10P1000 = "jedno;sto;dvesto;tristo;štyristo;päťsto;šesťsto;sedemsto;osemsto;deväťsto";
	        string callaza_l_sTisic = "tisíc";

            string[] callaza_l_asSuma10 = callaza_l_sSuma10.Split(';');
            string[] callaza_l_asSuma100 = callaza_l_sSuma100.Split(';');
            string[] callaza_l_asSuma1000 = callaza_l_sSuma1000.Split(';');
            string[] callaza_l_asSuma10P1000 = callaza_l_sSuma10P1000.Split(';');
            string[] callaza_l_asTisic = callaza_l_sTisic.Split(';');

	        int callaza_l_iPos1000 = 0;
            int callaza_l_iPos100 = 0;
            int callaza_l_iPos10 = 0;

            // Shorter groups leave the missing positions at 0, e.g. "5" sets only the last digit.
            if (callaza_a_sTriada.Length > 2) 
            {
                callaza_l_iPos1000 = this.CALLAZA_m_ParseInt(callaza_a_sTriada.Substring(callaza_a_sTriada.Length - 3, 1));
            }

            if (callaza_a_sTriada.Length > 1) 
            {
                callaza_l_iPos100 = this.CALLAZA_m_ParseInt(callaza_a_sTriada.Substring(callaza_a_sTriada.Length - 2, 1));
            }

            if (callaza_a_sTriada.Length > 0) 
            {
                callaza_l_iPos10 = this.CALLAZA_m_ParseInt(callaza_a_sTriada.Substring(callaza_a_sTriada.Length - 1, 1));
            }

	        if (callaza_l_iPos1000 > 0) 
            {
		        // A third-position 1 in the leading group reads "jedno" plus "sto", while in the
		        // final group after thousands it reads "sto" alone, e.g. 1100 gives
		        // "Jedentisícsto+00/100".
		        if (callaza_l_iPos1000 == 1 && callaza_a_bStart != false) 
                {
			        callaza_l_sRetVal += callaza_l_asSuma10P1000[0] + callaza_l_asSuma10P1000[callaza_l_iPos1000];
		        }
		        else 
                {
			        callaza_l_sRetVal += callaza_l_asSuma10P1000[callaza_l_iPos1000];
		        }
            }

	        // The non-short-circuit | evaluates both sides; the branch runs when either of the
	        // last two digits is non-zero.
	        if (callaza_l_iPos100 > 0 | callaza_l_iPos10 > 0) 
            {
		        // A middle digit of 1 picks the teen word by the last digit, e.g. "14" gives
		        // "štrnásť"; otherwise the two words are joined, e.g. "34" gives "tridsať" plus
		        // "štyri".
		        if (callaza_l_iPos100 == 1) 
                {
			        callaza_l_sRetVal += callaza_l_asSuma100[callaza_l_iPos10];
		        }
		        else 
                {
			        callaza_l_sRetVal += callaza_l_asSuma1000[callaza_l_iPos100] + callaza_l_asSuma10[callaza_l_iPos10];
		        }
            }

	        // Any code other than "3" adds no suffix; the caller passes "0" for the final group.
	        if (callaza_a_sKodTriady == "3") 
            {
                callaza_l_sRetVal += callaza_l_asTisic[0];
	        }
	
		    return callaza_l_sRetVal;
        }

        /// <summary>
        /// Runs the add-on's VerifyDbUser stored procedure with user and password and returns the
        /// code from its first result row, or -1 when the call fails, returns no rows or throws;
        /// error text goes to the out parameter.
        /// </summary>
        public int CALLAZA_m_CreateDbUser(string callaza_a_sUser, string callaza_a_sPassword, out string callaza_a_sErrorMessage)
        {
            int callaza_l_iRet = -1;
            callaza_a_sErrorMessage = "";

            try
            {
                System.Collections.ArrayList callaza_l_alParameters = new System.Collections.ArrayList();
                callaza_l_alParameters.Add(callaza_a_sUser);
                callaza_l_alParameters.Add(callaza_a_sPassword);

                // The procedure name is "sp_" plus the add-on's namespace prefix and code plus
                // "_VerifyDbUser", so it must exist under exactly that name.
                CALLAZA_ResultSP callaza_l_rspCheckDbUser = this.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VerifyDbUser", callaza_l_alParameters, false);

                if (callaza_l_rspCheckDbUser.CALLAZA_p_IsError)
                {
                    if (callaza_l_rspCheckDbUser.CALLAZA_p_ResultTable != null)
                    {
                        // When the failed call still returned a table, its first row's
                        // CALLAZA_LogErrMsg is used as a key for a localized text under
                        // "CALLAZA_SP"; without a table the raw error description is passed on.
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness("CALLAZA_SP", callaza_l_rspCheckDbUser.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrMsg"].ToString());
                    }
                    else
                    {
                        callaza_a_sErrorMessage = callaza_l_rspCheckDbUser.CALLAZA_p_ErrorDescription;
                    }
                }
                else
                {
                    // A successful call with no rows leaves the result at -1.
                    if (callaza_l_rspCheckDbUser.CALLAZA_p_ResultTable != null && callaza_l_rspCheckDbUser.CALLAZA_p_ResultTable.Rows.Count > 0)
                    {
                        callaza_l_iRet = this.CALLAZA_m_ParseInt(callaza_l_rspCheckDbUser.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString());
                    }
                }

            }
            catch (Exception callaza_p_clsExc)
            {
                // Exceptions are not rethrown, so the caller sees -1 together with the exception
                // message.
                callaza_a_sErrorMessage = callaza_p_clsExc.Message;
            }

            return callaza_l_iRet;
        }


        #endregion
    }
}
