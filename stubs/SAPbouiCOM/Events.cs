// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the event objects and the application's event delegates.
namespace SAPbouiCOM
{
	public partial class ItemEvent
	{
		public string FormUID { get; internal set; }
		public string FormTypeEx { get; internal set; }
		public int FormType { get; internal set; }
		public int FormTypeCount { get; internal set; }
		public int FormMode { get; internal set; }
		public string ItemUID { get; internal set; }
		public string ColUID { get; internal set; }
		public int Row { get; internal set; }
		public BoEventTypes EventType { get; internal set; }
		/// <summary>
		/// The SDK's ItemEvent also carries ActionSuccess for after-action events. This stub has no
		/// such property.
		/// </summary>
		public bool BeforeAction { get; internal set; }
		public bool ItemChanged { get; internal set; }
		public int CharPressed { get; internal set; }
		public BoModifiersEnum Modifiers { get; internal set; }
	}

	public partial class MenuEvent
	{
		public string MenuUID { get; internal set; }
		public bool BeforeAction { get; internal set; }
	}

	public delegate void _IApplicationEvents_ItemEventEventHandler(string FormUID, ref ItemEvent pVal, out bool BubbleEvent);
	public delegate void _IApplicationEvents_MenuEventEventHandler(ref MenuEvent pVal, out bool BubbleEvent);
	public delegate void _IApplicationEvents_AppEventEventHandler(BoAppEventTypes EventType);
	public delegate void _IApplicationEvents_StatusBarEventEventHandler(string Text, BoStatusBarMessageType messageType);
}
