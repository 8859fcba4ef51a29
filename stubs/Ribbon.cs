// Stand-in for the host program's API: the contextual-tab rules and the evaluator that it loads.
using System.Collections.Generic;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Ribbon
{
	public interface ITabEvaluator
	{
		ICollection<string> Evaluate(Rule.TriggerCondition trigger);

		IEnumerable<Rule> Rules { get; }
	}

	/// <summary>
	/// One rule of an evaluator; the host attaches the names of the tabs it shows to Tabs.
	/// </summary>
	public class Rule
	{
		/// <summary>
		/// What made the host evaluate the rules.
		/// </summary>
		public enum TriggerCondition
		{
			SelectionChanged,
			SystemVariableChanged,
		}

		public Rule(string id, string title, bool isModal, string color, int priority)
		{
			Id = id;
			Title = title;
			IsModal = isModal;
			Color = color;
			Priority = priority;
		}

		public string Id { get; }

		public string Title { get; }

		public bool IsModal { get; }

		public string Color { get; }

		public int Priority { get; }

		public List<string> Tabs { get; } = new List<string>();
	}

	/// <summary>
	/// The selection tests for surfaces, one surface type each.
	/// </summary>
	public class SurfaceRules
	{
		public static SurfaceRules Instance { get; } = new SurfaceRules();

		public bool ExtrudedSurfaceSelected(Selection selection) { return selection.ContainsOnly("ExtrudedSurface"); }

		public bool LoftedSurfaceSelected(Selection selection) { return selection.ContainsOnly("LoftedSurface"); }

		public bool OffsetSurfaceSelected(Selection selection) { return selection.ContainsOnly("OffsetSurface"); }

		public bool BlendSurfaceSelected(Selection selection) { return selection.ContainsOnly("BlendSurface"); }

		public bool PatchSurfaceSelected(Selection selection) { return selection.ContainsOnly("PatchSurface"); }

		public bool FilletSurfaceSelected(Selection selection) { return selection.ContainsOnly("FilletSurface"); }

		public bool NetworkSurfaceSelected(Selection selection) { return selection.ContainsOnly("NetworkSurface"); }

		public bool ExtendSurfaceSelected(Selection selection) { return selection.ContainsOnly("ExtendSurface"); }

		public bool SweptSurfaceSelected(Selection selection) { return selection.ContainsOnly("SweptSurface"); }

		public bool RevolvedSurfaceSelected(Selection selection) { return selection.ContainsOnly("RevolvedSurface"); }

		public bool PlanarSurfaceSelected(Selection selection) { return selection.ContainsOnly("PlanarSurface"); }

		public bool NurbSurfaceSelected(Selection selection) { return selection.ContainsOnly("NurbSurface"); }

		public bool GenericSurfaceSelected(Selection selection) { return selection.ContainsOnly("Surface"); }
	}
}
