// Stand-in for the SAP Business One client UI API (SAPbouiCOM): its enumerations, with the SDK's names and numbers (the
// values the add-on, its base, its form definitions or the stand-in name).
namespace SAPbouiCOM
{
	public enum BoEventTypes { et_ITEM_PRESSED = 1, et_KEY_DOWN = 2, et_GOT_FOCUS = 3, et_COMBO_SELECT = 5, et_CLICK = 6, et_DOUBLE_CLICK = 7,
		et_VALIDATE = 10, et_FORM_UNLOAD = 17, et_FORM_ACTIVATE = 18, et_FORM_CLOSE = 20, et_FORM_RESIZE = 21 }
	public enum BoFormMode { fm_FIND_MODE = 0, fm_OK_MODE = 1, fm_UPDATE_MODE = 2, fm_ADD_MODE = 3 }
	public enum BoFormItemTypes { it_BUTTON = 4, it_STATIC = 8, it_EDIT = 16, it_FOLDER = 99, it_RECTANGLE = 100, it_COMBO_BOX = 113,
		it_LINKED_BUTTON = 116, it_EXTEDIT = 118, it_CHECK_BOX = 121, it_OPTION_BUTTON = 122, it_MATRIX = 127 }
	public enum BoAppEventTypes { aet_ShutDown = 1, aet_CompanyChanged = 2, aet_LanguageChanged = 3, aet_ServerTerminition = 4 }
	public enum BoMenuType { mt_STRING = 1, mt_POPUP = 2 }
	public enum BoCellClickType { ct_Regular = 0 }
	/// <summary>
	/// The SDK also has smt_None and smt_Success. This stub declares only these two.
	/// </summary>
	public enum BoStatusBarMessageType { smt_Warning = 1, smt_Error = 2 }
	public enum BoMessageTime { bmt_Short = 0 }
	public enum BoDataType { dt_QUANTITY = 2, dt_PRICE = 3, dt_MEASURE = 5, dt_SUM = 6, dt_PERCENT = 7, dt_LONG_TEXT = 8, dt_SHORT_TEXT = 9, dt_DATE = 10 }
	public enum BoConditionOperation { co_NONE = 0, co_EQUAL = 1, co_GRATER_THAN = 2, co_LESS_THAN = 3, co_GRATER_EQUAL = 4,
		co_LESS_EQUAL = 5, co_NOT_EQUAL = 6, co_CONTAIN = 7, co_NOT_CONTAIN = 8, co_START = 9, co_END = 10, co_BETWEEN = 11,
		co_NOT_BETWEEN = 12, co_IS_NULL = 13, co_NOT_NULL = 14 }
	/// <summary>
	/// The SDK's enumeration also has cr_NONE and cr_OR. Only cr_AND is declared here.
	/// </summary>
	public enum BoConditionRelationship { cr_AND = 1 }
	public enum BoSearchKey { psk_Index = 0, psk_ByValue = 1 }
	public enum BoLanguages { ln_English = 3, ln_German = 9, ln_French = 22, ln_Czech_Cz = 26, ln_Slovak_Sk = 27 }
	public enum BoMatrixSelect { ms_None = 0, ms_Single = 1, ms_Auto = 2 }
	public enum BoAutoFormMode { afm_Add = 2, afm_Find = 4 }
	public enum BoModifiersEnum { mt_CTRL = 2 }
	public enum BoLinkedObject { lf_None = 0, lf_GLAccounts = 1, lf_Items = 4, lf_PurchaseInvoice = 18, lf_GoodsReceiptPO = 20,
		lf_JournalPosting = 30, lf_GoodsReceipt = 59, lf_GoodsIssue = 60 }
}
