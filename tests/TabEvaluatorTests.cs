/*
 * Tests that the tab evaluator returns the tabs of those rules whose conditions match the
 * selection, the system variables and the drawing's associative arrays. The constructor resets
 * both pieces of static state, and the assembly attribute stops tests from running in parallel
 * because they all share that state. The Evaluate helper gives each rule one tab named by its id,
 * so the result names the rules that matched. Assert.Equal compares sequences in order, so an
 * expectation with two tabs also fixes the order in which the evaluator returns them.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Windows.Data;
using Xunit;

// The host's state is static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TabEvaluatorTests
{
	public TabEvaluatorTests()
	{
		Application.UIBindings = new UIBindings();
		// AssociativeArrays is static and lives outside UIBindings, so replacing UIBindings leaves
		// it untouched and it needs its own reset.
		Utils.AssociativeArrays.Clear();
	}

	static Selection Selection { get { return Application.UIBindings.Collections.Selection; } }

	static void Set(string name, object value)
	{
		Application.UIBindings.SystemVariables[name].Value = value;
	}

	/// <summary>
	/// Evaluates as the host does, with each rule showing one tab named by its id.
	/// </summary>
	static ICollection<string> Evaluate()
	{
		ITabEvaluator evaluator = new TabEvaluator();
		foreach (Rule rule in evaluator.Rules)
			rule.Tabs.Add(rule.Id);
		// Every test uses SelectionChanged except the shared-tab test, which passes
		// SystemVariableChanged.
		return evaluator.Evaluate(Rule.TriggerCondition.SelectionChanged);
	}

	[Fact]
	public void TwoCirclesShowTheCircleTabAlone()
	{
		Selection.Add(new SelectedObject("Circle"));
		Selection.Add(new SelectedObject("Circle"));

		// Two circles give only the circle tab and no more general tab alongside it.
		Assert.Equal(new[] { "AcCircleSelected" }, Evaluate());
	}

	[Theory]
	[InlineData(true, false, false, "AcHatchSelected")]
	[InlineData(true, true, false, "AcSolidFillHatchSelected")]
	[InlineData(true, true, true, "AcGradientSelected")]
	public void TheHatchRulesSplitOneHatchByItsFlags(bool isHatch, bool isSolidFill, bool isGradient, string tab)
	{
		// The flags (true,false,false), (true,true,false) and (true,true,true) each expect exactly
		// one tab, so the three hatch rules never match together.
		Selection.Add(new SelectedObject("Hatch")
		{
			Properties = { ["IsHatch"] = isHatch, ["IsSolidFill"] = isSolidFill, ["IsGradient"] = isGradient },
		});

		Assert.Equal(new[] { tab }, Evaluate());

		// Hatch creation mode replaces the selection's hatch tab with the creation tab alone.
		Set("HATCHCREATION", (short)1);
		Assert.Equal(new[] { "AcHatchCreation" }, Evaluate());

		// A second hatch carrying only IsHatch is added and the mode is turned off. The test then
		// expects no tab at all.
		Selection.Add(new SelectedObject("Hatch") { Properties = { ["IsHatch"] = isHatch } });
		Set("HATCHCREATION", (short)0);
		Assert.Empty(Evaluate());
	}

	[Theory]
	[InlineData("TEXTEDITOR", (short)1, "AcTextEditorInProgress")]
	[InlineData("REFEDITNAME", "Door", "AcRefEditInProgress")]
	[InlineData("VIEWCREATION", (short)3, "AcDrawingViewsMSCreation")]
	[InlineData("VIEWCREATION", (short)1, "AcDrawingViewsINVCreation")]
	public void ASystemVariableModeShowsItsTab(string name, object value, string tab)
	{
		// InlineData passes the value as an object of the variable's type: short for the mode
		// flags and string for REFEDITNAME. VIEWCREATION 3 and 1 each select a different tab.
		Set(name, value);

		Assert.Equal(new[] { tab }, Evaluate());
	}

	[Fact]
	public void ARuleWhoseConditionThrowsIsSkipped()
	{
		// The hatch lacks IsSolidFill, so the plain and solid hatch rules throw.
		Selection.Add(new SelectedObject("Hatch") { Properties = { ["IsHatch"] = true, ["IsGradient"] = false } });
		// The text editor mode gives one rule that still matches. The expected result shows that a
		// throwing rule drops out without stopping the others.
		Set("TEXTEDITOR", (short)1);

		Assert.Equal(new[] { "AcTextEditorInProgress" }, Evaluate());
	}

	[Fact]
	public void ATabThatTwoMatchingRulesShareIsAddedOnce()
	{
		ITabEvaluator evaluator = new TabEvaluator();
		foreach (Rule rule in evaluator.Rules.Where(r => r.Id == "AcCircleSelected" || r.Id == "AcTextEditorInProgress"))
			rule.Tabs.Add("Shared");
		Selection.Add(new SelectedObject("Circle"));
		Set("TEXTEDITOR", (short)1);

		// Both rules match, yet "Shared" is expected once, so the evaluator adds each tab only
		// once.
		Assert.Equal(new[] { "Shared" }, evaluator.Evaluate(Rule.TriggerCondition.SystemVariableChanged));
	}

	[Theory]
	[InlineData(DrawableType.PointLight, "AcPointLightsSelected")]
	[InlineData(DrawableType.SpotLight, "AcSpotLightsSelected")]
	public void TheLightTypeSplitsPointFromSpotLights(DrawableType lightType, string tab)
	{
		Selection.Add(new SelectedObject("Lights") { Properties = { ["LightType"] = lightType } });
		Selection.Add(new SelectedObject("Lights") { Properties = { ["LightType"] = lightType } });

		// Both lights have the same LightType. The value is stored as the enum itself, not as its
		// name.
		Assert.Equal(new[] { tab }, Evaluate());
	}

	[Theory]
	[InlineData(ContentType.BlockContent, "AcOneBlockMLeaderSelected")]
	[InlineData(ContentType.MTextContent, "AcOneTextMLeaderSelected")]
	public void TheContentTypeSplitsBlockFromTextMultileaders(ContentType contentType, string tab)
	{
		Selection.Add(new SelectedObject("MLeader") { Properties = { ["ContentType"] = contentType } });

		Assert.Equal(new[] { tab }, Evaluate());
	}

	[Theory]
	[InlineData("FaceSubEntity", "AcSmoothMeshFaceSubentitySelected")]
	[InlineData("EdgeSubEntity", "AcSmoothMeshCreaseSubentitySelected")]
	public void AMeshFaceSplitsFromCreaseSubObjects(string subObject, string tab)
	{
		// The first object is always an edge. An edge plus a face gives the face tab, and two
		// edges give the crease tab.
		Selection.Add(new SelectedObject("EdgeSubEntity") { Properties = { ["ParentType"] = typeof(SubDMesh) } });
		Selection.Add(new SelectedObject(subObject) { Properties = { ["ParentType"] = typeof(SubDMesh) } });

		Assert.Equal(new[] { tab }, Evaluate());
	}

	[Theory]
	[InlineData(true, new[] { "AcBlockSelected", "AcXrefSelected" })]
	[InlineData(false, new[] { "AcBlockSelected" })]
	public void ABlockReferenceIsAnXrefByItsRecord(bool isFromExternalReference, string[] tabs)
	{
		// The record is itself a SelectedObject, stored as the value of the reference's
		// BlockTableRecord property.
		SelectedObject record = new SelectedObject("BlockTableRecord")
		{
			Properties = { ["IsFromExternalReference"] = isFromExternalReference },
		};
		Selection.Add(new SelectedObject("BlockReference") { Properties = { ["BlockTableRecord"] = record } });

		Assert.Equal(tabs, Evaluate());
	}

	[Theory]
	[InlineData("Rectangular", "AcRectangularAssociativeArraySelected")]
	[InlineData("Path", "AcPathAssociativeArraySelected")]
	[InlineData("Polar", "AcPolarAssociativeArraySelected")]
	public void AnAssociativeArrayShowsTheTabOfItsKind(string kind, string tab)
	{
		// The key is a boxed long, and the ObjectId property holds the same long. A boxed int 7
		// would not equal it, and the lookup would fail.
		Utils.AssociativeArrays[7L] = kind;
		Selection.Add(new SelectedObject("BlockReference") { Properties = { ["ObjectId"] = 7L } });

		Assert.Equal(new[] { "AcBlockSelected", tab }, Evaluate());

		// A second reference with the same id drops the array tab but keeps the block tab.
		Selection.Add(new SelectedObject("BlockReference") { Properties = { ["ObjectId"] = 7L } });
		Assert.Equal(new[] { "AcBlockSelected" }, Evaluate());
	}
}
