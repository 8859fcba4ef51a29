// Stand-in for the host program's API: the drawing's associative arrays, and the live-preview
// types through which the host asks a loaded part which controls preview.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal
{
	public static class Utils
	{
		/// <summary>
		/// The drawing's associative arrays: the kind ("Rectangular", "Path", "Polar") of each, by
		/// its object id. The host's part fills it.
		/// </summary>
		public static Dictionary<object, string> AssociativeArrays { get; } = new Dictionary<object, string>();

		public static bool IsAssociativeArrayRibbonContextApplicable(string kind, object objectId)
		{
			string arrayKind;
			return AssociativeArrays.TryGetValue(objectId, out arrayKind) && arrayKind == kind;
		}
	}

	public interface ILivePreviewRule
	{
		bool IsPreviewAble { get; }
	}

	public interface IPreviewContextProvider
	{
		ILivePreviewRule GetPreviewRule(string name);

		ILivePreviewControl GetPreviewControl(string name);
	}

	public enum PreviewControlType
	{
		UsingController,
	}

	public interface ILivePreviewControl
	{
		string Name { get; }

		PreviewControlType ControlType { get; }

		/// <summary>
		/// The name of the rule that says when the control previews; null for none.
		/// </summary>
		string RuleName { get; }
	}

	public class LivePreviewControl : ILivePreviewControl
	{
		public LivePreviewControl(string name, PreviewControlType controlType) : this(name, controlType, null) { }

		public LivePreviewControl(string name, PreviewControlType controlType, string ruleName)
		{
			Name = name;
			ControlType = controlType;
			RuleName = ruleName;
		}

		public string Name { get; }

		public PreviewControlType ControlType { get; }

		public string RuleName { get; }
	}
}
