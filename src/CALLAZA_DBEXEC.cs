/*
 * Runs up to four numbered, one-time upgrade steps against the add-on's database settings and
 * license data, driven by a step number read from the database. CALLAZA_m_ExecBatch stores the
 * add-on and form in static fields. It reads the current step number with SQL query 100, then runs
 * each step whose number equals the current value. After each successful step it writes the next
 * number with query 101, so a database at 0 runs all four steps in order and one at 2 runs only
 * the last two. The step methods load SQL text from the form's XML source by numeric id,
 * re-encrypt stored license values, look for license files on disk and write the results back.
 * Each step reports failure only through its error-message out parameter, and an empty message is
 * what lets the next step run.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.IO;
using CALLAZA.Base.Form;
using CALLAZA.Base.Hash;

namespace CALLAZA.AUTOMOBILY
{
    /// <summary>
    /// All members are static, so every call shares the two fields below; ExecBatch must assign
    /// them before any step method runs.
    /// </summary>
    public class CALLAZA_DBEXEC
    {
        #region "Deklaracie"
        /// <summary>
        /// Add-on whose business layer, prefixes, names and paths every step reads; replaced at the
        /// start of each ExecBatch call.
        /// </summary>
        private static CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Form that supplies the SQL source file name and integer parsing; set together with the
        /// add-on field and read by every step.
        /// </summary>
        private static CALLAZA_Form callaza_i_clsParentForm = null;
        #endregion
        #region "Exec Batch"
        /// <summary>
        /// Returns true when every step that matched the stored number succeeded, and also when
        /// query 100 is empty, in which case nothing runs. On failure, the out message holds the
        /// first error and no later step runs.
        /// </summary>
        public static bool CALLAZA_m_ExecBatch(CALLAZA_AddOn callaza_a_clsAddOn, CALLAZA_Form callaza_a_ParentObject, out string callaza_a_sErrorMessage)
        {
            bool lv_bOK = true;
            callaza_a_sErrorMessage = "";
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_clsParentForm = callaza_a_ParentObject;
            // Query 100 is loaded from the XML source by id; an empty text skips the whole batch
            // and leaves lv_bOK true.
            string lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 100);
            if (lv_sSqlCommand != "")
            {
                // Placeholder 0 becomes the secondary namespace prefix when it is non-empty,
                // otherwise the primary prefix; each step's version write repeats this
                // substitution.
                lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace);
                // Placeholder 1 becomes the add-on code when the table prefix mode is 2, and the
                // add-on prefix for any other mode.
                lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", callaza_a_clsAddOn.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddOn.CALLAZA_p_AddOnCode : callaza_a_clsAddOn.CALLAZA_p_AddOnPrefix);
                string lv_sVersion = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(lv_sSqlCommand);
                // A missing or empty result counts as step number 0, so a fresh database runs
                // every step.
                int lv_iVersion = lv_sVersion == "" ? 0 : callaza_i_clsParentForm.CALLAZA_m_ParseInt(lv_sVersion);
                // lv_i0 is the number a step expects to find and lv_i1 is the number written once
                // that step succeeds.
                int lv_i0 = 0;
                int lv_i1 = lv_i0 + 1;
                // Because lv_iVersion is updated after each success, one call chains the steps.
                // For example, stored 0 runs step 1 and sets 1; lv_i0 then becomes 1, so step 2
                // also matches.
                if (lv_bOK && lv_iVersion == lv_i0)
                {
                    CALLAZA_m_Akcia1(out callaza_a_sErrorMessage);
                    // The step signals success only by leaving the message empty; any text stops
                    // the chain here.
                    lv_bOK = callaza_a_sErrorMessage == "";
                    if (lv_bOK)
                    {
                        // Query 101 stores the new step number through placeholder 2. If this
                        // write fails, lv_iVersion stays unchanged and the next step is skipped,
                        // so the completed step will run again on the next call.
                        lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 101);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", callaza_a_clsAddOn.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddOn.CALLAZA_p_AddOnCode : callaza_a_clsAddOn.CALLAZA_p_AddOnPrefix);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter2", lv_i1.ToString());
                        callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(lv_sSqlCommand, out callaza_a_sErrorMessage);
                        lv_bOK = callaza_a_sErrorMessage == "";
                        if (lv_bOK)
                        {
                            lv_iVersion = lv_i1;
                        }
                    }
                }
                // Both counters advance whether or not the step ran, which keeps them aligned with
                // the step numbering. A stored number above 4 matches no step and the call only
                // returns true.
                lv_i0++;
                lv_i1++;
                // Once lv_bOK is false, this and all later steps are skipped, and the stored
                // number stays at the last successful step so the next call resumes from the
                // failed one.
                if (lv_bOK && lv_iVersion == lv_i0)
                {
                    // Step 2 may do nothing for add-ons that do not meet its conditions, but it
                    // still returns an empty message, so the number is advanced.
                    CALLAZA_m_Akcia2(out callaza_a_sErrorMessage);
                    lv_bOK = callaza_a_sErrorMessage == "";
                    if (lv_bOK)
                    {
                        lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 101);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", callaza_a_clsAddOn.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddOn.CALLAZA_p_AddOnCode : callaza_a_clsAddOn.CALLAZA_p_AddOnPrefix);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter2", lv_i1.ToString());
                        callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(lv_sSqlCommand, out callaza_a_sErrorMessage);
                        lv_bOK = callaza_a_sErrorMessage == "";
                        if (lv_bOK)
                        {
                            lv_iVersion = lv_i1;
                        }
                    }
                }
                lv_i0++;
                lv_i1++;
                if (lv_bOK && lv_iVersion == lv_i0)
                {
                    // Step 3 ignores per-file copy errors, so in practice only an unexpected
                    // exception keeps the number from moving past it.
                    CALLAZA_m_Akcia3(out callaza_a_sErrorMessage);
                    lv_bOK = callaza_a_sErrorMessage == "";
                    if (lv_bOK)
                    {
                        lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 101);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", callaza_a_clsAddOn.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddOn.CALLAZA_p_AddOnCode : callaza_a_clsAddOn.CALLAZA_p_AddOnPrefix);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter2", lv_i1.ToString());
                        callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(lv_sSqlCommand, out callaza_a_sErrorMessage);
                        lv_bOK = callaza_a_sErrorMessage == "";
                        if (lv_bOK)
                        {
                            lv_iVersion = lv_i1;
                        }
                    }
                }
                lv_i0++;
                lv_i1++;
                if (lv_bOK && lv_iVersion == lv_i0)
                {
                    // Step 4 is the last step; after it succeeds the stored number becomes 4.
                    CALLAZA_m_Akcia4(out callaza_a_sErrorMessage);
                    lv_bOK = callaza_a_sErrorMessage == "";
                    if (lv_bOK)
                    {
                        lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 101);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", callaza_a_clsAddOn.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddOn.CALLAZA_p_AddOnCode : callaza_a_clsAddOn.CALLAZA_p_AddOnPrefix);
                        lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter2", lv_i1.ToString());
                        callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(lv_sSqlCommand, out callaza_a_sErrorMessage);
                        lv_bOK = callaza_a_sErrorMessage == "";
                        if (lv_bOK)
                        {
                            lv_iVersion = lv_i1;
                        }
                    }
                }

                // These final increments do not affect the result; they only keep the counters
                // aligned with the pattern.
                lv_i0++;
                lv_i1++;
            }
            return lv_bOK;
        }

        private static void CALLAZA_m_Akcia1(out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            try
            {
                // Stays true unless the version switch below matches; a false value is the signal
                // to run the update.
                bool lv_b = true;
                string lv_sNewValue = "";
                // Written into placeholder 2 of query 1102, so after this step the row's version
                // no longer matches the switch cases.
                string lv_sHardLicInfo = "8.80.01.03";
                string lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 1101);
                DataTable lv_dt = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(lv_sSqlCommand);
                if (lv_dt.Rows.Count > 0)
                {
                    string lv_sVersion = lv_dt.Rows[0]["ver"].ToString();
                    string lv_sLicInfo = lv_dt.Rows[0]["rptp"].ToString();
                    string lv_sDecryptedValue = "";
                    switch (lv_sVersion)
                    {
                        case "":
                        case "8.80.01.01":
                            {
                                // The update runs even when rptp is empty; the new value then
                                // stays empty and the empty string is written.
                                lv_b = false;
                                if (lv_sLicInfo != "")
                                {
                                    try
                                    {
                                        // Decryption takes the stored version as an extra
                                        // argument, so old rows are read by their own format and
                                        // re-encrypted with key argument "G" alone.
                                        lv_sDecryptedValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("G", lv_sLicInfo, lv_sVersion);
                                        lv_sNewValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG("G", lv_sDecryptedValue);
                                    }
                                    catch
                                    {
                                        // A failed decrypt or encrypt is swallowed and the empty
                                        // value is still written, so this row is not retried
                                        // later.
                                        lv_sNewValue = "";
                                    }
                                }
                                break;
                            }
                    }
                }
                if (!lv_b)
                {
                    lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 1102);
                    lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", lv_sNewValue);
                    lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter2", lv_sHardLicInfo);
                    callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(lv_sSqlCommand, out callaza_a_sErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from loading or running the SQL, becomes the
                // message and stops ExecBatch.
                callaza_a_sErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Acts only for one specific owner value and only when the add-on name lacks the namespace
        /// prefix. It re-encrypts the U_CALLAZA_LIC setting from a name-keyed scheme to key
        /// argument "A", derives a license key hash, and re-encrypts each module's registration
        /// value. Writes happen only after all of this succeeds.
        /// </summary>
        private static void CALLAZA_m_Akcia2(out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            try
            {
                if (callaza_i_clsAddOn.CALLAZA_p_AddOnOwner == "TALREREL")
                {
                    bool lv_bOK = true;
                    string lv_sPref = callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace;
                    string lv_sAddOnName = callaza_i_clsAddOn.CALLAZA_p_AddOnName; ;
                    // The prefixed name is built only when the name lacks the prefix and the code
                    // is not "CL". For example, prefix "X_" and name "ABC" give "X_ABC"; a name
                    // already "X_ABC" stays the same.
                    if (!callaza_i_clsAddOn.CALLAZA_p_AddOnName.StartsWith(lv_sPref) && callaza_i_clsAddOn.CALLAZA_p_AddOnCode != "CL")
                    {
                        lv_sAddOnName = lv_sPref + callaza_i_clsAddOn.CALLAZA_p_AddOnName;
                    }
                    // An unchanged name means there is nothing to migrate, so the step ends with
                    // an empty message.
                    if (callaza_i_clsAddOn.CALLAZA_p_AddOnName != lv_sAddOnName)
                    {
                        bool lv_bLicParamValue = false;
                        string lv_sLicenceValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_LIC");
                        string lv_sDecryptedValue = "";
                        string lv_sNewValue = "";
                        if (lv_bOK && lv_sLicenceValue != "")
                        {
                            try
                            {
                                // The old value is decrypted with the prefixed name as key
                                // argument. The decrypted text is kept, because the license file
                                // hash below is derived from it.
                                lv_sDecryptedValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG(lv_sAddOnName, lv_sLicenceValue);
                                lv_sNewValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG("A", lv_sDecryptedValue);
                                lv_bLicParamValue = true;
                            }
                            catch (Exception ex)
                            {
                                lv_bOK = false;
                                callaza_a_sErrorMessage = ex.Message;
                            }
                        }
                        bool lv_bLicFileValue = false;
                        string lv_sFileValueFound = "";
                        string lv_sFileValueToCompare = "";

                        string lv_sAddOnStartUpPath;
                        string[] lv_sLicFiles;
                        int lv_iPosition;
                        StreamReader lv_file;

                        // The license file is looked for only when a company ICO is known. Its
                        // name must be the prefixed add-on name, an underscore, the ICO and
                        // ".lic".
                        if (lv_bOK && callaza_i_clsAddOn.CALLAZA_p_CompanyICO != "")
                        {
                            lv_sAddOnStartUpPath = callaza_i_clsAddOn.CALLAZA_p_AddOnStartUpPath;

                            lv_sLicFiles = Directory.GetFiles(lv_sAddOnStartUpPath, lv_sAddOnName + "_" + callaza_i_clsAddOn.CALLAZA_p_CompanyICO + ".lic");
                            if (lv_sLicFiles.Length == 0)
                            {
                                // The fallback is tried when the startup path has no such file. It
                                // finds the last folder segment equal to the owner and keeps
                                // everything before it. For example, C:\A\<owner>\ABC\ with prefix
                                // "X_" and name "X_ABC" becomes C:\A\X\X_ABC\.
                                lv_iPosition = lv_sAddOnStartUpPath.LastIndexOf("\\" + callaza_i_clsAddOn.CALLAZA_p_AddOnOwner + "\\");
                                if (lv_iPosition > -1)
                                {
                                    lv_sAddOnStartUpPath = lv_sAddOnStartUpPath.Substring(0, lv_iPosition + 1) + lv_sPref.Replace("_", "") + "\\" + lv_sAddOnName + "\\";
                                    if (Directory.Exists(lv_sAddOnStartUpPath))
                                    {
                                        lv_sLicFiles = Directory.GetFiles(lv_sAddOnStartUpPath, lv_sAddOnName + "_" + callaza_i_clsAddOn.CALLAZA_p_CompanyICO + ".lic");
                                    }
                                }
                            }

                            // Only the first matching file and only its first line are read.
                            if (lv_sLicFiles.Length > 0)
                            {
                                lv_file = new StreamReader(lv_sLicFiles[0]);
                                lv_sFileValueFound = lv_file.ReadLine();
                                // The line must be non-empty, but its content is not compared
                                // here; the hash comes from the decrypted setting, not from the
                                // file.
                                if (!string.IsNullOrEmpty(lv_sFileValueFound))
                                {
                                    try
                                    {
                                        if (lv_sDecryptedValue != "")
                                        {
                                            // The decrypted setting is a chain of fields, each
                                            // preceded by a three-digit length. For example,
                                            // "003abc005hello" yields key "abc" and then name
                                            // "hello". A malformed or short value makes int.Parse
                                            // or Substring throw, which is caught below.
                                            int lv_iParamLen = 3;

                                            int lv_iCheckSumKeyLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sCheckSumKey = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iCheckSumKeyLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iCheckSumKeyLen);

                                            int lv_iNameLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sName = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iNameLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iNameLen);

                                            int lv_iComputerCodeLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sComputerCode = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iComputerCodeLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iComputerCodeLen);

                                            int lv_iDatabaseCodeLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sDatabaseCode = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iDatabaseCodeLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iDatabaseCodeLen);

                                            int lv_iCompanyICOLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sCompanyICO = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iCompanyICOLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iCompanyICOLen);

                                            int lv_iExpDateLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sExpDate = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iExpDateLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iExpDateLen);

                                            int lv_iVersionLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                            string lv_sVersion = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iVersionLen);
                                            lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iVersionLen);

                                            // The hash key bytes are the first character of the
                                            // add-on code, the unprefixed add-on name, then the
                                            // second character of the code. For example, code "CL"
                                            // and name "ABC" give "CABCL". A code shorter than two
                                            // characters throws.
                                            byte[] lv_bytekey256 = Encoding.ASCII.GetBytes(callaza_i_clsAddOn.CALLAZA_p_AddOnCode.Substring(0, 1) + callaza_i_clsAddOn.CALLAZA_p_AddOnName + callaza_i_clsAddOn.CALLAZA_p_AddOnCode.Substring(1, 1));
                                            // The seven fields are joined in parse order without
                                            // their length prefixes, so the same field values
                                            // always produce the same hash input.
                                            string lv_sString = lv_sCheckSumKey + lv_sName + lv_sComputerCode + lv_sDatabaseCode + lv_sCompanyICO + lv_sExpDate + lv_sVersion;
                                            CALLAZA_Hashing lv_clsHash = new CALLAZA_Hashing(lv_bytekey256, Encoding.ASCII);
                                            lv_sFileValueToCompare = lv_clsHash.CALLAZA_m_ComputeHash(lv_sString);
                                            // Marks the hash for registration even though it was
                                            // not checked against the file line.
                                            lv_bLicFileValue = true;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        lv_bOK = false;
                                        callaza_a_sErrorMessage = ex.Message;
                                    }
                                }
                            }
                        }

                        bool lv_bLicInfo = false;
                        ArrayList lv_alSqlCommand = new ArrayList();
                        // Module registrations are migrated only when the add-on has modules
                        // loaded. Query 1201 lists rows of the module table named by placeholder
                        // 0.
                        if (callaza_i_clsAddOn.CALLAZA_p_Moduls.Count > 0)
                        {
                            string lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 1201);
                            lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_i_clsAddOn.CALLAZA_p_TableMODUL);
                            DataTable lv_dt = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(lv_sSqlCommand);
                            if (lv_dt.Rows.Count > 0)
                            {
                                lv_bLicInfo = true;
                                // Query 1202 is the update template; for each row it is copied and
                                // its placeholders 1 to 3 are filled with the new value, the row
                                // code and the row subcode.
                                lv_sSqlCommand = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 1202);
                                lv_sSqlCommand = lv_sSqlCommand.Replace("callaza_parameter0", callaza_i_clsAddOn.CALLAZA_p_TableMODUL);
                                string lv_sNewSqlCommand = "";
                                foreach (DataRow lv_r in lv_dt.Rows)
                                {
                                    string lv_sModulLicenceValue = lv_r["U_CALLAZA_REG"].ToString();
                                    // Rows with an empty registration value get no update command.
                                    if (!string.IsNullOrEmpty(lv_sModulLicenceValue))
                                    {
                                        try
                                        {
                                            string lv_sModulDecryptedValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG(lv_sAddOnName, lv_sModulLicenceValue);
                                            string lv_sModulNewValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG("A", lv_sModulDecryptedValue);
                                            // Single quotes are doubled so each value stays inside
                                            // its SQL string literal.
                                            lv_sNewSqlCommand = lv_sSqlCommand.Replace("callaza_parameter1", lv_sModulNewValue.Replace("'", "''"));
                                            lv_sNewSqlCommand = lv_sNewSqlCommand.Replace("callaza_parameter2", lv_r["U_CALLAZA_CODE"].ToString().Replace("'", "''"));
                                            lv_sNewSqlCommand = lv_sNewSqlCommand.Replace("callaza_parameter3", lv_r["U_CALLAZA_SCODE"].ToString().Replace("'", "''"));
                                            lv_alSqlCommand.Add(lv_sNewSqlCommand);
                                        }
                                        catch (Exception ex)
                                        {
                                            // The first failing row clears lv_bLicInfo and lv_bOK,
                                            // so no module update, setting write or file
                                            // registration runs.
                                            lv_bLicInfo = false;
                                            lv_bOK = false;
                                            callaza_a_sErrorMessage = ex.Message;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // All writes are deferred until every read and re-encryption has
                        // succeeded, so a failure in any part leaves the setting, the key registry
                        // and the modules as they were.
                        if (lv_bOK)
                        {
                            try
                            {
                                if (lv_bLicParamValue)
                                {
                                    // The order is setting, then key registration, then module
                                    // updates. An exception partway leaves the earlier writes in
                                    // place and is returned as the message.
                                    callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_UpdateLic(lv_sNewValue, "U_CALLAZA_LIC");
                                }
                                if (lv_bLicFileValue)
                                {
                                    callaza_i_clsAddOn.CALLAZA_m_RegistryLicenceKeyFile(lv_sFileValueToCompare);
                                }
                                if (lv_bLicInfo)
                                {
                                    foreach (string lv_s in lv_alSqlCommand)
                                    {
                                        // This uses the overload without an error out parameter,
                                        // so only an exception from it reaches the catch below.
                                        callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(lv_s);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                callaza_a_sErrorMessage = ex.Message;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Acts only for one specific owner value. It searches under Program Files folders for
        /// license files of this add-on and copies the newest file of each name into the add-on's
        /// startup path. Per-file copy errors are ignored, so the step fails only on an unexpected
        /// exception outside that loop.
        /// </summary>
        private static void CALLAZA_m_Akcia3(out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            try
            {
                if (callaza_i_clsAddOn.CALLAZA_p_AddOnOwner == "BRILEMEX")
                {
                    // The partial path is matched as a substring of each found file's full path.
                    // The partial file name is the add-on name plus an underscore, and m_FindFile
                    // adds the "*.lic" pattern.
                    string a_sPartialPath = "AddOns\\CALLAZA\\" + callaza_i_clsAddOn.CALLAZA_p_AddOnName;
                    string a_sPartialFile = callaza_i_clsAddOn.CALLAZA_p_AddOnName + "_";
                    Hashtable lv_ht;
                    lv_ht = m_FindFile(a_sPartialPath, a_sPartialFile);
                    if (lv_ht.Count > 0)
                    {
                        foreach (System.Collections.DictionaryEntry lv_dict in lv_ht)
                        {
                            try
                            {
                                // A file that already sits at the target path is not copied onto
                                // itself.
                                if (lv_dict.Value.ToString() != callaza_i_clsAddOn.CALLAZA_p_AddOnStartUpPath + "\\" + lv_dict.Key.ToString())
                                {
                                    // Overwrite is false, so an existing target throws into the
                                    // empty catch. That also skips the extra copy below for this
                                    // entry.
                                    File.Copy(lv_dict.Value.ToString(), callaza_i_clsAddOn.CALLAZA_p_AddOnStartUpPath + "\\" + lv_dict.Key.ToString(), false);
                                }
                                // For one specific add-on name, a TypeConnection.CALLAZA file from
                                // the same folder as the license file is also copied. Its path is
                                // formed by replacing the file name in the full path, so
                                // "...\ABC_1.lic" becomes "...\TypeConnection.CALLAZA".
                                if (callaza_i_clsAddOn.CALLAZA_p_AddOnName == "REGPOKLADNA")
                                {
                                    string lv_sCesta = lv_dict.Value.ToString().Replace(lv_dict.Key.ToString(), "TypeConnection.CALLAZA");
                                    if (File.Exists(lv_sCesta))
                                    {
                                        File.Copy(lv_sCesta, callaza_i_clsAddOn.CALLAZA_p_AddOnStartUpPath + "\\TypeConnection.CALLAZA", false);
                                    }
                                }
                            }
                            catch 
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Checks a license file against the U_CALLAZA_LIC setting. The setting is decrypted with
        /// key argument "A", the same argument step 2 re-encrypts with. When the U_CALLAZA_LICF
        /// setting is empty and the computed hash equals the file's first line, the hash is
        /// registered and the licence state is refreshed. In every other case the step changes
        /// nothing and returns an empty message.
        /// </summary>
        private static void CALLAZA_m_Akcia4(out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            try
            {
                bool lv_bOK = true;
                string lv_sAddOnName = callaza_i_clsAddOn.CALLAZA_p_AddOnName;
                string lv_sLicenceValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_LIC");
                string lv_sDecryptedValue = "";
                if (lv_bOK && lv_sLicenceValue != "")
                {
                    try
                    {
                        // A failed decrypt sets lv_bOK false, which skips the file check and all
                        // registration below.
                        lv_sDecryptedValue = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", lv_sLicenceValue);
                    }
                    catch (Exception ex)
                    {
                        lv_bOK = false;
                        callaza_a_sErrorMessage = ex.Message;
                    }
                }
                bool lv_bLicFileValueToCompare = false;
                string lv_sFileValueFound = "";
                string lv_sFileValueToCompare = "";
                string lv_sLicFilesParam = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetNastavenia("U_CALLAZA_LICF");
                // A non-empty U_CALLAZA_LICF setting skips the file check entirely, so nothing is
                // registered.
                if (lv_sLicFilesParam == "")
                {
                    if (lv_bOK && callaza_i_clsAddOn.CALLAZA_p_CompanyICO != "")
                    {
                        string lv_sLicPath = callaza_i_clsAddOn.CALLAZA_p_AddOnStartUpPath;
                        string[] lv_sLicFiles = null;

                        // Only the startup path is searched; unlike step 2 there is no fallback
                        // folder.
                        if (Directory.Exists(lv_sLicPath))
                        {
                            lv_sLicFiles = Directory.GetFiles(lv_sLicPath, lv_sAddOnName + "_" + callaza_i_clsAddOn.CALLAZA_p_CompanyICO + ".lic");
                        }
                        if (lv_sLicFiles != null && lv_sLicFiles.Length > 0)
                        {
                            StreamReader file = new StreamReader(lv_sLicFiles[0]);
                            lv_sFileValueFound = file.ReadLine();
                            if (!string.IsNullOrEmpty(lv_sFileValueFound))
                            {
                                try
                                {
                                    if (lv_sDecryptedValue != "")
                                    {
                                        // Same three-digit length-prefixed field layout and hash
                                        // key as in step 2; a malformed value throws and is
                                        // reported.
                                        int lv_iParamLen = 3;

                                        int lv_iCheckSumKeyLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sCheckSumKey = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iCheckSumKeyLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iCheckSumKeyLen);

                                        int lv_iNameLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sName = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iNameLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iNameLen);

                                        int lv_iComputerCodeLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sComputerCode = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iComputerCodeLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iComputerCodeLen);

                                        int lv_iDatabaseCodeLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sDatabaseCode = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iDatabaseCodeLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iDatabaseCodeLen);

                                        int lv_iCompanyICOLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sCompanyICO = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iCompanyICOLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iCompanyICOLen);

                                        int lv_iExpDateLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sExpDate = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iExpDateLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iExpDateLen);

                                        int lv_iVersionLen = int.Parse(lv_sDecryptedValue.Substring(0, lv_iParamLen));
                                        string lv_sVersion = lv_sDecryptedValue.Substring(lv_iParamLen, lv_iVersionLen);
                                        lv_sDecryptedValue = lv_sDecryptedValue.Substring(lv_iParamLen + lv_iVersionLen);

                                        byte[] lv_bytekey256 = Encoding.ASCII.GetBytes(callaza_i_clsAddOn.CALLAZA_p_AddOnCode.Substring(0, 1) + callaza_i_clsAddOn.CALLAZA_p_AddOnName + callaza_i_clsAddOn.CALLAZA_p_AddOnCode.Substring(1, 1));
                                        string lv_sString = lv_sCheckSumKey + lv_sName + lv_sComputerCode + lv_sDatabaseCode + lv_sCompanyICO + lv_sExpDate + lv_sVersion;
                                        CALLAZA_Hashing lv_clsHash = new CALLAZA_Hashing(lv_bytekey256, Encoding.ASCII);
                                        lv_sFileValueToCompare = lv_clsHash.CALLAZA_m_ComputeHash(lv_sString);
                                        // Unlike step 2, registration requires the computed hash
                                        // to equal the file's first line exactly.
                                        if (lv_sFileValueToCompare == lv_sFileValueFound)
                                        {
                                            lv_bLicFileValueToCompare = true;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    lv_bOK = false;
                                    callaza_a_sErrorMessage = ex.Message;
                                }
                            }
                        }
                    }
                }
                if (lv_bOK)
                {
                    try
                    {
                        if (lv_bLicFileValueToCompare)
                        {
                            // Registration comes first so that the licence reload and the demo
                            // setting that follow can see the new key.
                            callaza_i_clsAddOn.CALLAZA_m_RegistryLicenceKeyDB2(lv_sFileValueToCompare);
                            callaza_i_clsAddOn.CALLAZA_m_GetSboLicence(false);
                            callaza_i_clsAddOn.CALLAZA_m_UseDemoSetting();
                        }
                    }
                    catch (Exception ex)
                    {
                        callaza_a_sErrorMessage = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = ex.Message;
            }
        }
        #endregion
        #region "Privatne Metody"
        /// <summary>
        /// Returns a table that maps each matching license file name to its full path, keeping the
        /// newest file by creation time when a name repeats. The scan covers top-level folders on
        /// C:\ whose path contains "C:\Program Files", then their direct subfolders whose path
        /// contains a fixed segment, searched recursively. Any exception ends the scan and returns
        /// the entries gathered so far.
        /// </summary>
        private static Hashtable m_FindFile(string a_sPartialPath, string a_sPartialFile)
        {
            Hashtable lv_ht = new Hashtable();
            try
            {
                string[] folders = Directory.GetDirectories(@"C:\");
                if (folders.Length > 0)
                {
                    // This parallel table maps each file name to the creation time of the path
                    // currently kept, for the newer-file check below.
                    Hashtable lv_htData = new Hashtable();

                    for (int i = 0; i < folders.Length; i++)
                    {
                        // Substring matching accepts any top-level folder whose path contains this
                        // text, such as both Program Files folders.
                        if (folders[i].IndexOf("C:\\Program Files") > -1)
                        {
                            string[] folders1 = Directory.GetDirectories(folders[i]);
                            for (int o = 0; o < folders1.Length; o++)
                            {
                                if (folders1[o].IndexOf(@"\SAP") > -1)
                                {
                                    DirectoryInfo dir = new DirectoryInfo(folders1[o]);
                                    // The search is recursive, so one large or inaccessible tree
                                    // can take long or throw and end the whole scan.
                                    FileInfo[] files = dir.GetFiles(a_sPartialFile + "*.lic", SearchOption.AllDirectories);
                                    if (files.Length > 0)
                                    {
                                        string key;
                                        string pomKey;
                                        foreach (FileInfo file in files)
                                        {
                                            key = file.FullName;
                                            // Files are kept only when their full path contains
                                            // the partial path, which limits the results to the
                                            // expected add-on folder.
                                            if (key.IndexOf(a_sPartialPath) > -1)
                                            {
                                                // The key is the bare file name. For example,
                                                // C:\P\S\x\ABC_1.lic gives "ABC_1.lic", so equal
                                                // names from different folders compete for one
                                                // entry.
                                                pomKey = key.Replace(file.DirectoryName + "\\", "");
                                                if (!lv_ht.ContainsKey(pomKey))
                                                {
                                                    lv_ht.Add(pomKey, key);
                                                    lv_htData.Add(pomKey, file.CreationTime);
                                                }
                                                else
                                                {
                                                    // A strictly newer creation time replaces the stored
                                                    // path; on a tie the first file found is kept.
                                                    if (file.CreationTime > ((DateTime)lv_htData[pomKey]))
                                                    {
                                                        lv_ht[pomKey] = key;
                                                        lv_htData[pomKey] = file.CreationTime;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is discarded, so callers see only a possibly partial or empty table.
                string lv_s = ex.Message;
            }
            return lv_ht;
        }
        #endregion
    }
}
