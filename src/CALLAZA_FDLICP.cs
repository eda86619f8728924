/*
 * Shows a licence text in the item CALLAZA_TTXT and writes the user's Yes or No answer back to the
 * parent form CALLAZA_FDLICR. The parent is kept only when it has that type; its Params values
 * supply the file name, the replacement values and the switches. Loading reads the file, replaces
 * the %par(...)% placeholders, and keeps or removes the %delS%…%delE% and %delMS%…%delME%
 * sections. It then shows the text and stores it on the parent. Pressing a button sets the
 * parent's Accept, HYES and BDFLR state, updates that form and closes this one.
 */
using System;
using System.IO;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Connection;
using CALLAZA.Base.DataBase;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Documents;

namespace CALLAZA.AUTOMOBILY
{
	public class CALLAZA_FDLICP : CALLAZA_Form
	{
		private CALLAZA_AddOn callaza_i_clsAddOn;
		private string callaza_i_sFormName = "CALLAZA_FDLICP";
		private string callaza_i_sErrMsg = string.Empty;
		
		/// <summary>
		/// Set only when the parent is a CALLAZA_FDLICR; the load and button code read it without a
		/// null check.
		/// </summary>
		private CALLAZA_FDLICR callaza_i_clsFDLICR = null;

      #region KONSTRUKTORY A DESTRUKTORY

      public CALLAZA_FDLICP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
         : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
      {
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			
			if ( callaza_a_ParentObject != null )
			{
				switch ( this.CALLAZA_p_ParentObject.GetType().FullName )
				{
					case ("CALLAZA.AUTOMOBILY.CALLAZA_FDLICR"):
						this.callaza_i_clsFDLICR = (CALLAZA_FDLICR) this.CALLAZA_p_ParentObject;
						break;
				}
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

      #endregion

      #region OBSLUHA UDALOSTI

      #region Sprava udalosti formulara

      protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

      // Metoda sa vykona po vyvolani udalosti zmena velkosti formulara
		protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
      {			
         try
         {
				// The text item fills the client area less a 10-pixel width and 40-pixel height
				// margin. Failures are swallowed so the base handler still runs.
				this.CALLAZA_p_Items["CALLAZA_TTXT"].CALLAZA_p_SboItem.Width = this.CALLAZA_p_SboForm.ClientWidth -10;
				this.CALLAZA_p_Items["CALLAZA_TTXT"].CALLAZA_p_SboItem.Height = this.CALLAZA_p_SboForm.ClientHeight -40;
			}
			catch
			{ 
			}
			
			base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
		
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{	
			try
			{
				bool lbYes;
				switch ( pVal.ItemUID )
				{
					case "CALLAZA_BYES":
					case "CALLAZA_BNO":
						// Both buttons share one path; lbYes tells them apart.
						lbYes = ( pVal.ItemUID == "CALLAZA_BYES" );
					
						callaza_i_clsFDLICR.CALLAZA_p_Accept = lbYes;
						callaza_i_clsFDLICR.CALLAZA_p_Items["CALLAZA_HYES"].CALLAZA_p_SboItem.Enabled = true;
						// HYES is enabled, then given "Y" or "N"; BDFLR is enabled only for Yes.
						callaza_i_clsFDLICR.CALLAZA_p_Items["CALLAZA_HYES"].CALLAZA_p_ValueConverted = lbYes ? "Y" :"N";
						
						callaza_i_clsFDLICR.CALLAZA_p_Items["CALLAZA_BDFLR"].CALLAZA_p_SboItem.Enabled = lbYes;
						
						// The parent form is refreshed before this form closes.
						callaza_i_clsFDLICR.CALLAZA_p_SboForm.Update();
									
						this.CALLAZA_p_SboForm.Close();
					
						break;
				} 
			}
			catch
			{
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}
		

		#endregion
		

		
		#endregion
		
		#region METODY
		
		/// <summary>
		/// Metoda pre nacitanie textu formulara
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{	
			try
			{
				this.CALLAZA_m_SwitchToolBarIcons( false, false, false, false, false, false );
				
				// Read outside the inner try, so a missing "File" parameter goes to the outer
				// rethrow instead of the message box.
				String lFile = callaza_i_clsFDLICR.CALLAZA_p_Params["File"].ToString();
				string lText = "";
				
				try
				{
					lText = CALLAZA_p_Bussiness.CALLAZA_m_GetTextFileContent(lFile,true,"G");
					lText = lText.Replace("%par(AddOnName)%", CALLAZA_p_AddOn.CALLAZA_p_AddOnName);
					lText = lText.Replace("%par(ClientName)%", callaza_i_clsFDLICR.CALLAZA_p_Params["ClientName"].ToString());
					lText = lText.Replace("%par(LStop)%", callaza_i_clsFDLICR.CALLAZA_p_Params["LStop"].ToString());
					lText = lText.Replace("%par(PartnerN)%", callaza_i_clsFDLICR.CALLAZA_p_Params["PartnerN"].ToString());
					lText = lText.Replace("%par(SenderN)%", callaza_i_clsFDLICR.CALLAZA_p_Params["SenderN"].ToString());
					lText = lText.Replace("%par(SenderE)%", callaza_i_clsFDLICR.CALLAZA_p_Params["SenderE"].ToString());
					lText = lText.Replace("%par(SenderT)%", callaza_i_clsFDLICR.CALLAZA_p_Params["SenderT"].ToString());
					
					string lNTag="%delS%";
					string lNTagE = "%delE%";
					// When Licencia is true, only the markers are removed. Otherwise each span
					// from the first start marker to the first end marker, markers included, is
					// cut out until neither marker is left. For example, "A%delS%B%delE%C" becomes
					// "AC".
					if ((bool)callaza_i_clsFDLICR.CALLAZA_p_Params["Licencia"])
					{
						lText = lText.Replace( lNTag, "" );
						lText = lText.Replace( lNTagE, "" );
					}
					else
					{
						int lPos;
						int lPosE;
						while (true)
						{
							lPos = lText.IndexOf( lNTag );
							lPosE = lText.IndexOf( lNTagE );
								
							if ((lPos < 0) && (lPosE < 0))
								break;
					
							lText = lText.Substring( 0, lPos ) 
								+ (lText.Length > (lPosE + lNTagE.Length) ? lText.Substring( (lPosE+lNTagE.Length) ) : "" );
						}						
					}
					
					lNTag="%delMS%";
					lNTagE = "%delME%";
					// The same keep-or-cut rule for the module sections; they are kept when at
					// least one "REQ_NOT_FREE" module is counted.
					if (callaza_i_clsFDLICR.CALLAZA_m_ModulCount("REQ_NOT_FREE") > 0)
					{
						lText = lText.Replace( lNTag, "" );
						lText = lText.Replace( lNTagE, "" );
					}
					else
					{
						int lPos;
						int lPosE;
						while (true)
						{
							lPos = lText.IndexOf( lNTag );
							lPosE = lText.IndexOf( lNTagE );
								
							if ((lPos < 0) && (lPosE < 0))
								break;
					
							lText = lText.Substring( 0, lPos ) 
								+ (lText.Length > (lPosE + lNTagE.Length) ? lText.Substring( (lPosE+lNTagE.Length) ) : "" );
						}						
					}
					
					// The finished text is shown on this form and also kept on the parent.
					this.CALLAZA_p_Items["CALLAZA_TTXT"].CALLAZA_p_ValueConverted = lText;
					callaza_i_clsFDLICR.CALLAZA_p_TextOBJ = lText;
				}
				catch
				{
					// Any reading or replacement failure shows a localized message with %par1%
					// replaced by the file name. Both buttons are then disabled, so no answer can
					// be recorded.
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( callaza_i_sFormName, "CALLAZA_m_LoadForm_01" );
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", lFile);
					
					this.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
					
					this.CALLAZA_p_Items["CALLAZA_BYES"].CALLAZA_p_SboItem.Enabled = false;
					this.CALLAZA_p_Items["CALLAZA_BNO"].CALLAZA_p_SboItem.Enabled = false;
				}
			}
			catch ( Exception lclsException )
			{
				throw lclsException;
			}
		}

      #endregion
	}
}
