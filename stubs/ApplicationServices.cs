// Stand-in for the host program's API: its live state, as the loaded parts read it.
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.ApplicationServices
{
	public static class Application
	{
		/// <summary>
		/// The host's live state; the host's part sets it, or starts afresh with a new one.
		/// </summary>
		public static UIBindings UIBindings { get; set; } = new UIBindings();
	}

	public class UIBindings
	{
		public BindingCollections Collections { get; } = new BindingCollections();

		public CommandStack ActiveCommands { get; } = new CommandStack();

		/// <summary>
		/// The system variables that the parts read, at their values with no mode active.
		/// </summary>
		public ILookup<SystemVariable> SystemVariables { get; } = new NameLookup<SystemVariable>
		{
			["BLOCKEDITOR"] = new SystemVariable((short)0),
			["HATCHCREATION"] = new SystemVariable((short)0),
			["BLOCKTESTWINDOW"] = new SystemVariable((short)0),
			["TEXTEDITOR"] = new SystemVariable((short)0),
			["ARRAYEDITSTATE"] = new SystemVariable((short)0),
			["VIEWCREATION"] = new SystemVariable((short)0),
			["VIEWEDITOR"] = new SystemVariable((short)0),
			["RIBBONCONTEXTSELLIM"] = new SystemVariable((short)0),
			["REFEDITNAME"] = new SystemVariable(""),
		};
	}
}
