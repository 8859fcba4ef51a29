/*
 * Tests that the preview provider maps ribbon control names to preview rules, and that each rule's
 * IsPreviewAble follows the selection and system variables in the static host state. The
 * constructor gives each test a fresh UIBindings, so the selection starts empty and every variable
 * starts at its no-mode value. Several tests keep one rule object and query it again after
 * changing state, so they expect the rule to read the live state on each call.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.LivePreview;
using Autodesk.AutoCAD.Windows.Data;
using Xunit;

public class LivePreviewTests
{
	readonly IPreviewContextProvider m_provider = new PreviewRuleProvider();

	public LivePreviewTests()
	{
		// xUnit builds a new instance for each test, so this reset keeps one test's selection and
		// variables out of the next.
		Application.UIBindings = new UIBindings();
	}

	static Selection Selection { get { return Application.UIBindings.Collections.Selection; } }

	static void Set(string name, object value)
	{
		// The name must be one that UIBindings declares, because NameLookup gives null for any
		// other name. The value must be of the variable's declared type, such as short for the
		// mode flags.
		Application.UIBindings.SystemVariables[name].Value = value;
	}

	/// <summary>
	/// The rule of a control, as the host asks for it.
	/// </summary>
	ILivePreviewRule RuleOf(string control)
	{
		// A control name that the provider lacks gives null here, so only known controls are
		// passed.
		return m_provider.GetPreviewRule(m_provider.GetPreviewControl(control).RuleName);
	}

	[Fact]
	public void TheLinetypeComboPreviewsOnceObjectsAreSelected()
	{
		ILivePreviewControl control = m_provider.GetPreviewControl("AcLinetypeCombo");
		Assert.Equal("EntitisSelected", control.RuleName);
		ILivePreviewRule rule = m_provider.GetPreviewRule(control.RuleName);
		// The same rule is checked again after the selection changes and flips from false to true.
		Assert.False(rule.IsPreviewAble);

		Selection.Add(new SelectedObject("Circle"));
		Selection.Add(new SelectedObject("Circle"));

		Assert.True(rule.IsPreviewAble);
	}

	[Theory]
	[InlineData((short)0, true)]
	[InlineData((short)1, false)]
	public void TheSelectionLimitBoundsAPreview(short limit, bool previews)
	{
		// With two objects selected, a limit of 0 still lets the control preview and a limit of 1
		// stops it.
		Set("RIBBONCONTEXTSELLIM", limit);
		Selection.Add(new SelectedObject("Circle"));
		Selection.Add(new SelectedObject("Line"));

		Assert.Equal(previews, RuleOf("LayerControl").IsPreviewAble);
	}

	[Fact]
	public void TheTextEditorTheBlockEditorOrATableCellTurnDocumentPreviewOff()
	{
		Selection.Add(new SelectedObject("Circle"));
		ILivePreviewRule rule = RuleOf("AcObjectColorCombo");

		// Each mode is set and then reset, so only one mode holds at a time. The document-level
		// combo stops previewing while the editor's own control previews.
		Set("TEXTEDITOR", (short)1);
		Assert.False(rule.IsPreviewAble);
		Assert.True(RuleOf("AcIPEFontSizeCombo").IsPreviewAble);
		Set("TEXTEDITOR", (short)0);

		Set("BLOCKEDITOR", (short)1);
		Assert.False(rule.IsPreviewAble);
		Assert.True(RuleOf("AcBlockVisibilitiesCombo").IsPreviewAble);
		Set("BLOCKEDITOR", (short)0);

		Assert.True(rule.IsPreviewAble);
		// Swapping the only object for a table with a sub-selection turns the combo off again,
		// while the cell style combo previews.
		Selection[0] = new SelectedObject("Table") { Properties = { ["HasSubSelection"] = true } };
		Assert.False(rule.IsPreviewAble);
		Assert.True(RuleOf("AcCellStyleCombo").IsPreviewAble);
	}

	[Fact]
	public void HatchControlsPreviewOnlyForHatches()
	{
		ILivePreviewRule rule = RuleOf("AcHatchTypeCombo");
		Selection.Add(new SelectedObject("Hatch"));
		Assert.True(rule.IsPreviewAble);

		// Adding a circle makes the selection mixed, and the hatch rule no longer previews.
		Selection.Add(new SelectedObject("Circle"));
		Assert.False(rule.IsPreviewAble);
	}

	[Fact]
	public void ControlsAndRulesAreLookedUpByName()
	{
		Assert.Null(m_provider.GetPreviewControl("Nothing"));
		Assert.Null(m_provider.GetPreviewRule("Nothing"));
		// A control can exist with no rule, and then its RuleName is null.
		Assert.Null(m_provider.GetPreviewControl("AcPlotStyleCombo").RuleName);

		Selection.Add(new SelectedObject("Hatch"));
		// A rule can also be looked up by its name directly, without going through a control.
		Assert.True(m_provider.GetPreviewRule("hatchselected").IsPreviewAble);
	}
}
