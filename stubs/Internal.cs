// Stand-in for the host program's API: the drawing's associative arrays.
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
}
