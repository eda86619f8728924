using System;

namespace CALLAZA.Base.ProgressBar
{
	/// <summary>
	/// Priebeh spracovania kreslany znakmi do editacneho pola formulara
	/// </summary>
	public class CALLAZA_ProgressBar
	{
		private SAPbouiCOM.Form callaza_i_sboForm;
		private string callaza_i_sItemUID;
		private int callaza_i_iMaxValue;
		private int callaza_i_iCurrentValue;
		private int callaza_i_iCountOfDrawingSigns;

		/// <summary>
		/// Konstruktor: formular a UID editacneho pola, do ktoreho sa priebeh kresli
		/// </summary>
		public CALLAZA_ProgressBar( SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sItemUID )
		{
			callaza_i_sboForm = callaza_a_sboForm;
			callaza_i_sItemUID = callaza_a_sItemUID;
		}

		/// <summary>
		/// Maximalna hodnota priebehu
		/// </summary>
		public int CALLAZA_p_ProgressMaxValue
		{
			get { return callaza_i_iMaxValue; }
			set { callaza_i_iMaxValue = value; }
		}

		/// <summary>
		/// Aktualna hodnota priebehu
		/// </summary>
		public int CALLAZA_p_ProgressCurrentValue
		{
			get { return callaza_i_iCurrentValue; }
			set { callaza_i_iCurrentValue = value; }
		}

		/// <summary>
		/// Pocet prave nakreslenych znakov
		/// </summary>
		public int CALLAZA_p_CountOfDrawingSigns
		{
			get { return callaza_i_iCountOfDrawingSigns; }
		}

		/// <summary>
		/// Vynuluje priebeh a vymaze pole
		/// </summary>
		public void CALLAZA_m_Restore()
		{
			callaza_i_iMaxValue = 0;
			callaza_i_iCurrentValue = 0;
			callaza_i_iCountOfDrawingSigns = 0;
			CALLAZA_m_Draw( "" );
		}

		/// <summary>
		/// Nakresli priebeh podla aktualnej a maximalnej hodnoty (jeden znak na 6 bodov sirky pola)
		/// </summary>
		public void CALLAZA_m_Refresh()
		{
			SAPbouiCOM.Item callaza_l_sboItem = callaza_i_sboForm.Items.Item( callaza_i_sItemUID );
			int callaza_l_iAllSigns = Math.Max( 1, callaza_l_sboItem.Width / 6 );
			int callaza_l_iSigns = 0;
			if( callaza_i_iMaxValue > 0 )
			{
				callaza_l_iSigns = (int)( (long)callaza_l_iAllSigns * Math.Min( Math.Max( callaza_i_iCurrentValue, 0 ), callaza_i_iMaxValue ) / callaza_i_iMaxValue );
			}
			if( callaza_l_iSigns != callaza_i_iCountOfDrawingSigns || callaza_l_iSigns == 0 )
			{
				callaza_i_iCountOfDrawingSigns = callaza_l_iSigns;
				CALLAZA_m_Draw( new string( '|', callaza_l_iSigns ) );
			}
		}

		private void CALLAZA_m_Draw( string callaza_a_sSigns )
		{
			((SAPbouiCOM.EditText)callaza_i_sboForm.Items.Item( callaza_i_sItemUID ).Specific).String = callaza_a_sSigns;
		}
	}

	/// <summary>
	/// Udalost pri vkladani prvku (struktura databazy, kodovy zoznam)
	/// </summary>
	public delegate void callaza_InsertingEventHandler( object sender, CALLAZA_InsertingEventArgs e );

	/// <summary>
	/// Udalost pri mazani riadkov kodoveho zoznamu
	/// </summary>
	public delegate void callaza_DeletingEventHandler( object sender, CALLAZA_DeletingEventArgs e );

	/// <summary>
	/// Parametre udalosti pri vkladani
	/// </summary>
	public class CALLAZA_InsertingEventArgs : EventArgs
	{
		public int CALLAZA_p_InsertingProgressMaxValue { get; set; }
		public int CALLAZA_p_InsertingProgressCurrentValue { get; set; }
		public string CALLAZA_p_InsertingCurrentObject { get; set; }
		public string CALLAZA_p_InsertingCurrentMessage { get; set; }
		public string CALLAZA_p_InsertingCurrentTable { get; set; }
		public int CALLAZA_p_InsertingTableRowsCount { get; set; }
		public int CALLAZA_p_InsertingTableCurrentRow { get; set; }
	}

	/// <summary>
	/// Parametre udalosti pri mazani
	/// </summary>
	public class CALLAZA_DeletingEventArgs : EventArgs
	{
		public string CALLAZA_p_DeletingCurrentTable { get; set; }
		public int CALLAZA_p_DeletingProgressMaxValue { get; set; }
		public int CALLAZA_p_DeletingProgressCurrentValue { get; set; }
	}
}
