/*
 * Builds the list of contextual ribbon tab names to show, from the current selection and a few
 * system variables read through Application.UIBindings. The constructor fills m_rules with a
 * fixed, ordered array of Rule objects, and each private predicate method tests one condition.
 * Evaluate pairs each array index with one predicate by hand, in the same order as the
 * constructor. For each rule it adds that rule's Tabs to the result when the predicate returns
 * true. A rule is skipped when all its tabs are already listed, and also when its predicate
 * throws, because the exception is caught and discarded.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Ribbon
{
	/// <summary>
	/// Evaluator class for controlling how and when a contextual tab is displayed
	/// </summary>
	public class TabEvaluator : ITabEvaluator
	{
		/// <summary>
		/// An array of Rule instances. Each instance represents a rule 
		/// for how and when a particular tab is evaluated. 
		/// </summary>
		Rule[] m_rules;

		#region Master Events

		/// <summary>
		/// A Selection object containing all selected objects for the current context. 
		/// This object is automatically updated when the object selection changes.
		/// </summary>
		private Selection Selection
		{
			// Each access reads the binding again instead of caching it, so a predicate that uses
			// Selection several times asks Application.UIBindings each time.
			get { return Application.UIBindings.Collections.Selection; }
		}

		/// <summary>
		/// A CommandStack object containing all active commands. 
		/// This object is automatically updated when the command stack changes.
		/// </summary>
		private CommandStack ActiveCommands
		{
			get { return Application.UIBindings.ActiveCommands; }
		}

		/// <summary>
		/// A list of all system variables. 
		/// </summary>
		private ILookup<SystemVariable> SystemVariables
		{
			// Indexed by system variable name; predicates unbox the returned Value to the exact
			// type they expect.
			get { return Application.UIBindings.SystemVariables; }
		}

		/// <summary>
		/// An array of Rule instances. Each instance defines a rule 
		/// for how and when this contextual tab should be displayed. 
		/// </summary>
		public IEnumerable<Rule> Rules
		{
			// Returns the same array instance that Evaluate reads, so callers see rules in the
			// order Evaluate tests them.
			get { return m_rules; }
		}

		#endregion

		/// <summary>
		/// Construct a TabEvaluator.
		/// </summary>
		public TabEvaluator() 
		{
			// Position matters: Evaluate reads m_rules[0] through m_rules[79] and ties each index
			// to the predicate of the same name written beside it. Nothing looks up a predicate by
			// the first string argument. Inserting, removing or reordering an entry here therefore
			// needs the same change in Evaluate, or a rule's tabs get paired with another rule's
			// condition. The array needs at least 80 entries, because Evaluate reads each index
			// outside its try block, and a shorter array would throw out of Evaluate.
			m_rules = new Rule[] 
			{
				new Rule("AcArcSelected", "Выбрана дуга", false, "Green", 1),
				new Rule("AcAttributeDefinitionSelected", "Выбран атрибут", false, "Yellow", 1),
				new Rule("AcBlockEditorInProgress", "Режим редактора блоков", true, "Yellow", 2),
				new Rule("AcBlockSelected", "Выбран блок", false, "Yellow", 1),
				new Rule("AcBodySelected", "Выбрано тело", false, "Green", 1),
				new Rule("AcCameraSelected", "Выбрана камера", false, "Green", 1),
				new Rule("AcCircleSelected", "Выбрана окружность", false, "Green", 1),
				new Rule("AcAlignedDimensionSelected", "Выбран размер, параллельный", false, "Purple", 1),
				new Rule("Ac3PointAngularDimensionSelected", "Выбран размер, угловой, 3 точки", false, "Purple", 1),
				new Rule("AcAngularDimensionSelected", "Выбран размер, угловой", false, "Purple", 1),
				new Rule("AcArcDimensionSelected", "Выбран размер дуги", false, "Purple", 1),
				new Rule("AcDiametricDimensionSelected", "Выбран размер диаметра", false, "Purple", 1),
				new Rule("AcJoggedDimensionSelected", "Выбран размер, с изломом", false, "Purple", 1),
				new Rule("AcRadialDimensionSelected", "Выбран размер, радиус", false, "Purple", 1),
				new Rule("AcRotatedDimensionSelected", "Выбран размер, повернутый", false, "Purple", 1),
				new Rule("AcDgnUnderlaySelected", "Выбрана подложка DGN", false, "Cyan", 1),
				new Rule("AcDwfUnderlaySelected", "Выбрана подложка DWF", false, "Cyan", 1),
				new Rule("AcEllipseSelected", "Выбран эллипс", false, "Green", 1),
				new Rule("AcXrefSelected", "Выбрана внешняя ссылка", false, "Cyan", 1),
				new Rule("AcHelixSelected", "Выбрана спираль", false, "Green", 1),
				new Rule("AcHatchCreation", "Создание штриховки", true, "Blue", 2),
				new Rule("AcGradientSelected", "Выбран градиент", false, "Purple", 1),
				new Rule("AcHatchSelected", "Выбрана штриховка", false, "Purple", 1),
				new Rule("AcSolidFillHatchSelected", "Выбрана штриховка - сплошная заливка", false, "Purple", 1),
				new Rule("AcRasterImageSelected", "Выбрано изображение", false, "Cyan", 1),
				new Rule("AcLeadersSelected", "Выбрана выноска", false, "Purple", 1),
				new Rule("AcLineSelected", "Выбран отрезок", false, "Green", 1),
				new Rule("AcPointLightsSelected", "Выбраны источники света - точечные", false, "Green", 1),
				new Rule("AcSpotLightsSelected", "Выбраны источники света - прожекторы", false, "Green", 1),
				new Rule("AcSmoothMeshSelected", "Выбрана сеть (сглаженная)", false, "Green", 1),
				new Rule("AcSmoothMeshFaceSubentitySelected", "Выбран подобъект сети с гранями (сглаженный)", false, "Green", 1),
				new Rule("AcSmoothMeshCreaseSubentitySelected", "Выбран подобъект сети без граней (сглаженный)", false, "Green", 1),
				new Rule("AcOneBlockMLeaderSelected", "Выбрана мультивыноска - блок", false, "Purple", 1),
				new Rule("AcOneTextMLeaderSelected", "Выбрана мультивыноска - текст", false, "Purple", 1),
				new Rule("AcMInsertBlockSelected", "Выбран мн-блок", false, "Green", 1),
				new Rule("AcPdfUnderlaySelected", "Выбрана подложка PDF", false, "Cyan", 1),
				new Rule("AcPolyfaceMeshSelected", "Выбрана многогранная сеть", false, "Green", 1),
				new Rule("AcPolygonMeshSelected", "Выбрана полигональная сеть", false, "Green", 1),
				new Rule("AcPointSelected", "Выбрана точка", false, "Green", 1),
				new Rule("AcPolylineSelected", "Выбрана полилиния", false, "Green", 1),
				new Rule("Ac3DPolylineSelected", "Выбрана полилиния (3D)", false, "Green", 1),
				new Rule("AcRaySelected", "Выбран луч", false, "Green", 1),
				new Rule("AcRefEditInProgress", "Режим редактирования вхождений", true, "Cyan", 2),
				new Rule("AcRegionSelected", "Выбрана область", false, "Green", 1),
				new Rule("AcSectionSelected", "Выбрано сечение", false, "Green", 1),
				new Rule("AcShapeSelected", "Выбрана форма", false, "Green", 1),
				new Rule("AcSolidSelected", "Выбрано тело", false, "Green", 1),
				new Rule("AcSplineSelected", "Выбран сплайн", false, "Green", 1),
				new Rule("AcExtrudedSurfaceSelected", "Выбрана поверхность (выдавливания)", false, "Green", 1),
				new Rule("AcLoftedSurfaceSelected", "Выбрана поверхность (по сечениям)", false, "Green", 1),
				new Rule("AcOffsetSurfaceSelected", "Поверхность (смещения) выбрана", false, "Green", 1),
				new Rule("AcBlendSurfaceSelected", "Поверхность (сглаживания) выбрана", false, "Green", 1),
				new Rule("AcPatchSurfaceSelected", "Поверхность (замыкания) выбрана", false, "Green", 1),
				new Rule("AcFilletSurfaceSelected", "Поверхность (сопряжения) выбрана", false, "Green", 1),
				new Rule("AcNetworkSurfaceSelected", "Поверхность (сети) выбрана", false, "Green", 1),
				new Rule("AcExtendSurfaceSelected", "Поверхность (удлинения) выбрана", false, "Green", 1),
				new Rule("AcSweptSurfaceSelected", "Выбрана поверхность (сдвига)", false, "Green", 1),
				new Rule("AcRevolvedSurfaceSelected", "Выбрана поверхность (вращения)", false, "Green", 1),
				new Rule("AcPlanarSurfaceSelected", "Выбрана поверхность (плоская)", false, "Green", 1),
				new Rule("AcNurbSurfaceSelected", "Поверхность (Nurb) выбрана", false, "Green", 1),
				new Rule("AcGenericSurfaceSelected", "Поверхность выбрана", false, "Green", 1),
				new Rule("AcTableSelected", "Выбрана таблица", false, "Purple", 1),
				new Rule("AcTableCellSelected", "Выбраны ячейки таблицы", true, "Purple", 1),
				new Rule("AcTestBlockActive", "Режим тестирования блоков", true, "Yellow", 2),
				new Rule("AcTextEditorInProgress", "Запущен текстовый редактор", true, "Blue", 2),
				new Rule("AcMtextSelected", "Выбран текст, многострочный", false, "Purple", 1),
				new Rule("AcTextSelected", "Выбран текст, однострочный", false, "Purple", 1),
				new Rule("AcTraceSelected", "Выбрана полоса", false, "Green", 1),
				new Rule("AcToleranceSelected", "Выбран допуск", false, "Purple", 1),
				new Rule("AcViewportSelected", "Выбран видовой экран", false, "Purple", 1),
				new Rule("AcWipeoutSelected", "Выбрана маскировка", false, "Green", 1),
				new Rule("AcXLineSelected", "Выбрана прямая", false, "Green", 1),
				new Rule("AcAssocArrayEditInProgress", "Состояние редактирования ассоциативного массива", true, "Yellow", 2),
				new Rule("AcRectangularAssociativeArraySelected", "Прямоугольный ассоциативный массив выбран", false, "Green", 1),
				new Rule("AcPathAssociativeArraySelected", "Ассоциативный массив по траектории выбран", false, "Green", 1),
				new Rule("AcPolarAssociativeArraySelected", "Круговой ассоциативный массив выбран", false, "Green", 1),
				new Rule("AcDrawingViewsMSCreation", "Создание видов чертежа из MS", true, "Blue", 2),
				new Rule("AcDrawingViewsINVCreation", "Создание видов чертежа из INV", true, "Blue", 2),
				new Rule("AcDrawingViewsMSSelected", "Виды чертежа, выбранные из MS", true, "Purple", 2),
				new Rule("AcDrawingViewsINVSelected", "Виды чертежа, выбранные из INV", true, "Purple", 2),
			};
		}

		#region Rule methods

		/// <summary>
		/// Returns true only when every string in tabs is already in selectedTabs, scanning tabs in
		/// order and stopping at the first missing one. For example, with selectedTabs {A, B} and
		/// tabs {A, C}, the check on C fails and the result is false. An empty tabs list returns
		/// true at once, so Evaluate never tests or adds a rule with no tabs. Each Contains call is
		/// a linear search when selectedTabs is a List.
		/// </summary>
		private bool ContainsAll(ICollection<string> selectedTabs, List<string> tabs)
		{
			for (int i = 0; i < tabs.Count; i++)
                if (!selectedTabs.Contains(tabs[i]))
					return false;
			return true;
		}

		/// <summary>
		/// Like most of the selection predicates below, this passes a one-element array of type
		/// names to Selection.ContainsOnly and returns its answer unchanged. The rule matches only
		/// when ContainsOnly accepts that type name.
		/// </summary>
		private bool AcArcSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Arc" }
				);
		}

		private bool AcAttributeDefinitionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "AttributeDefinition" }
				);
		}

		private bool AcBlockEditorInProgress()
		{
			// Unboxing with (short) succeeds only if Value holds a boxed short; any other boxed
			// type throws InvalidCastException, which Evaluate catches, so the rule counts as
			// unmet. Only the value 1 matches.
			return (short)SystemVariables["BLOCKEDITOR"].Value == 1;
		}

		private bool AcBlockSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "BlockReference" }
				);
		}

		private bool AcBodySelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Body" }
				);
		}

		private bool AcCameraSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Camera" }
				);
		}

		private bool AcCircleSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Circle" }
				);
		}

		private bool AcAlignedDimensionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "AlignedDimension" }
				);
		}

		/// <summary>
		/// The type name tested here differs from the method name; matching uses the string as
		/// written.
		/// </summary>
		private bool Ac3PointAngularDimensionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Point3AngularDimension" }
				);
		}

		private bool AcAngularDimensionSelected()
		{
			// The string passed here is the type name matched, and it does not follow the method
			// name.
			return Selection.ContainsOnly(
				new string[] { "LineAngularDimension2" }
				);
		}

		private bool AcArcDimensionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "ArcDimension" }
				);
		}

		private bool AcDiametricDimensionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "DiametricDimension" }
				);
		}

		private bool AcJoggedDimensionSelected()
		{
			// This predicate checks the type name in the array, not a name built from the method
			// name.
			return Selection.ContainsOnly(
				new string[] { "RadialDimensionLarge" }
				);
		}

		private bool AcRadialDimensionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "RadialDimension" }
				);
		}

		private bool AcRotatedDimensionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "RotatedDimension" }
				);
		}

		private bool AcDgnUnderlaySelected()
		{
			return Selection.ContainsOnly(
				new string[] { "DgnReference" }
				);
		}

		private bool AcDwfUnderlaySelected()
		{
			return Selection.ContainsOnly(
				new string[] { "DwfReference" }
				);
		}

		private bool AcEllipseSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Ellipse" }
				);
		}

		/// <summary>
		/// A single selected block reference that passes ContainsOnly also satisfies
		/// AcBlockSelected, so both conditions hold for the same selection.
		/// </summary>
		private bool AcXrefSelected()
		{
			// The && short-circuits, so Selection[0] is read only after ContainsOnly accepts the
			// selection. The first item's BlockTableRecord property value is cast to
			// ICustomTypeDescriptor, and its IsFromExternalReference value is unboxed to bool.
			// That value is read from the BlockTableRecord value, which is fetched a second time.
			// Only index 0 is inspected: with several block references selected, the answer
			// depends on the first one alone. A failed cast or a missing property throws, and
			// Evaluate treats that as no match.
			return
				Selection.ContainsOnly(
					new string[] { "BlockReference" }
					) &&
				(bool)((System.ComponentModel.ICustomTypeDescriptor)Selection[0].GetProperties()["BlockTableRecord"].GetValue(Selection[0]))
					.GetProperties()["IsFromExternalReference"].
					GetValue(Selection[0].GetProperties()["BlockTableRecord"].
					GetValue(Selection[0]));
		}

		private bool AcHelixSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Helix" }
				);
		}

		private bool AcHatchCreation()
		{
			// Matches when HATCHCREATION is 1. The three hatch-selection predicates below each
			// require HATCHCREATION 0, so none of them can match on the same call as this one.
			return
				(short)SystemVariables["HATCHCREATION"].Value == 1;
		}

		private bool AcGradientSelected()
		{
			// Needs exactly one Hatch and IsGradient true. Unlike the two hatch rules below, it
			// does not look at IsHatch or IsSolidFill, so a single hatch that reports both
			// IsGradient and IsSolidFill matches this rule only. The system variable is checked
			// last, so the selection tests run first and can short-circuit it.
			return
				(Selection.Count == 1) &&
				Selection.ContainsOnly(
					new string[] { "Hatch" }
					) &&
				(bool)Selection.CommonProperties["IsGradient"].GetValue() &&
				(short)SystemVariables["HATCHCREATION"].Value == 0;
		}

		private bool AcHatchSelected()
		{
			// Needs IsHatch true with IsSolidFill and IsGradient both false. For example, a single
			// hatch with IsHatch true, IsSolidFill false and IsGradient false matches here and
			// fails the gradient and solid-fill rules. The Count == 1 test comes first, so
			// CommonProperties is read only for a single selected item.
			return
				(Selection.Count == 1) &&
				Selection.ContainsOnly(
					new string[] { "Hatch" }
					) &&
				(bool)Selection.CommonProperties["IsHatch"].GetValue() &&
				!(bool)Selection.CommonProperties["IsSolidFill"].GetValue() &&
				!(bool)Selection.CommonProperties["IsGradient"].GetValue() &&
				(short)SystemVariables["HATCHCREATION"].Value == 0;
		}

		private bool AcSolidFillHatchSelected()
		{
			// Needs IsSolidFill true and IsGradient false; with IsGradient true the gradient rule
			// takes the hatch instead. This and the two rules above are mutually exclusive for one
			// hatch, since each excludes the flags the others require.
			return
				(Selection.Count == 1) &&
				Selection.ContainsOnly(
					new string[] { "Hatch" }
					) &&
				(bool)Selection.CommonProperties["IsSolidFill"].GetValue() &&
				!(bool)Selection.CommonProperties["IsGradient"].GetValue() &&
				(short)SystemVariables["HATCHCREATION"].Value == 0;
		}

		private bool AcRasterImageSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "RasterImage" }
				);
		}

		private bool AcLeadersSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Leader" }
				);
		}

		private bool AcLineSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Line" }
				);
		}

		private bool AcPointLightsSelected()
		{
			// Both light rules require the same "Lights" type and then compare the shared
			// LightType value; the result is cast to DrawableType. Point lights match here and
			// spot lights in the next method, so one call cannot satisfy both.
			return
				Selection.ContainsOnly(
					new string[] { "Lights" }
					) &&
				(Autodesk.AutoCAD.GraphicsInterface.DrawableType)
				Selection.CommonProperties["LightType"].GetValue() ==
				Autodesk.AutoCAD.GraphicsInterface.DrawableType.PointLight;
		}

		private bool AcSpotLightsSelected()
		{
			return
				Selection.ContainsOnly(
					new string[] { "Lights" }
					) &&
				(Autodesk.AutoCAD.GraphicsInterface.DrawableType)
				Selection.CommonProperties["LightType"].GetValue() ==
				Autodesk.AutoCAD.GraphicsInterface.DrawableType.SpotLight;
		}

		private bool AcSmoothMeshSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "SubDMesh" }
				);
		}

		private bool AcSmoothMeshFaceSubentitySelected()
		{
			// Count > 0 is tested first, so CommonProperties is read only when something is
			// selected. ParentType is cast to Type and compared by its short Name, not by full
			// name. The face rule matches when any selected item is a FaceSubEntity.
			return
				Selection.Count > 0 &&
				((Type)Selection.CommonProperties["ParentType"].GetValue()).Name == "SubDMesh" &&
				Selection.ContainsAny(
					new string[] { "FaceSubEntity" }
					);
		}

		private bool AcSmoothMeshCreaseSubentitySelected()
		{
			// Same guards as the face rule but with the ContainsAny result negated. For any
			// selection that passes the two guards, exactly one of these two mesh subentity
			// predicates is true.
			return
				Selection.Count > 0 &&
				((Type)Selection.CommonProperties["ParentType"].GetValue()).Name == "SubDMesh" &&
				!Selection.ContainsAny(
					new string[] { "FaceSubEntity" }
					);
		}

		private bool AcOneBlockMLeaderSelected()
		{
			// The ContentType value is read through GetValue(null) and cast to ContentType; block
			// content matches here and MText content in the next method, so the two multileader
			// rules never both hold.
			return Selection.ContainsOnly(
				new string[] { "MLeader" }
				) &&
				(Autodesk.AutoCAD.DatabaseServices.ContentType)
					Selection.CommonProperties["ContentType"].GetValue(null) ==
					Autodesk.AutoCAD.DatabaseServices.ContentType.BlockContent;
		}

		private bool AcOneTextMLeaderSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "MLeader" }
				) &&
				(Autodesk.AutoCAD.DatabaseServices.ContentType)
					Selection.CommonProperties["ContentType"].GetValue(null) ==
					Autodesk.AutoCAD.DatabaseServices.ContentType.MTextContent;
		}

		private bool AcMInsertBlockSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "MInsertBlock" }
				);
		}

		private bool AcPdfUnderlaySelected()
		{
			return Selection.ContainsOnly(
				new string[] { "PdfReference" }
				);
		}

		private bool AcPolyfaceMeshSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "PolyFaceMesh" }
				);
		}

		private bool AcPolygonMeshSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "PolygonMesh" }
				);
		}

		private bool AcPointSelected()
		{
			// Matches the type name DBPoint, not the rule name.
			return Selection.ContainsOnly(
				new string[] { "DBPoint" }
				);
		}

		private bool AcPolylineSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Polyline" }
				);
		}

		private bool Ac3DPolylineSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Polyline3d" }
				);
		}

		private bool AcRaySelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Ray" }
				);
		}

		private bool AcRefEditInProgress()
		{
			// The variable value is cast to string, so a null value gives a null string and the
			// rule does not match. Any non-empty name means a match.
			return !string.IsNullOrEmpty((string)SystemVariables["REFEDITNAME"].Value);
		}

		private bool AcRegionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Region" }
				);
		}

		private bool AcSectionSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Section" }
				);
		}

		private bool AcShapeSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Shape" }
				);
		}

		private bool AcSolidSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Solid3d" }
				);
		}

		private bool AcSplineSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Spline" }
				);
		}

		private bool AcExtrudedSurfaceSelected()
		{
			// This and the surface predicates after it pass the whole Selection to a matching
			// method on SurfaceRules.Instance and return its result. The matching test is defined
			// there, not in this class.
			return SurfaceRules.Instance.ExtrudedSurfaceSelected(Selection);
		}

		private bool AcLoftedSurfaceSelected()
		{
			return SurfaceRules.Instance.LoftedSurfaceSelected(Selection);
		}

		private bool AcOffsetSurfaceSelected()
		{
			return SurfaceRules.Instance.OffsetSurfaceSelected(Selection);
		}

		private bool AcBlendSurfaceSelected()
		{
			return SurfaceRules.Instance.BlendSurfaceSelected(Selection);
		}

		private bool AcPatchSurfaceSelected()
		{
			return SurfaceRules.Instance.PatchSurfaceSelected(Selection);
		}

		private bool AcFilletSurfaceSelected()
		{
			return SurfaceRules.Instance.FilletSurfaceSelected(Selection);
		}

		private bool AcNetworkSurfaceSelected()
		{
			return SurfaceRules.Instance.NetworkSurfaceSelected(Selection);
		}

		private bool AcExtendSurfaceSelected()
		{
			return SurfaceRules.Instance.ExtendSurfaceSelected(Selection);
		}

		private bool AcSweptSurfaceSelected()
		{
			return SurfaceRules.Instance.SweptSurfaceSelected(Selection);
		}

		private bool AcRevolvedSurfaceSelected()
		{
			return SurfaceRules.Instance.RevolvedSurfaceSelected(Selection);
		}

		private bool AcPlanarSurfaceSelected()
		{
			return SurfaceRules.Instance.PlanarSurfaceSelected(Selection);
		}

		private bool AcNurbSurfaceSelected()
		{
			return SurfaceRules.Instance.NurbSurfaceSelected(Selection);
		}

		private bool AcGenericSurfaceSelected()
		{
			return SurfaceRules.Instance.GenericSurfaceSelected(Selection);
		}

		private bool AcTableSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Table" }
				);
		}

		private bool AcTableCellSelected()
		{
			// Needs exactly one selected item; its HasSubSelection property is read through its
			// own property descriptors and unboxed to bool. This does not check the item's type,
			// so it can hold together with AcTableSelected.
			return
				Selection.Count == 1 &&
				(bool)Selection[0].GetProperties()["HasSubSelection"].GetValue(Selection[0]);
		}

		private bool AcTestBlockActive()
		{
			// Same unboxing rule as the other system variable checks: Value must be a boxed short,
			// and only 1 matches.
			return (short)SystemVariables["BLOCKTESTWINDOW"].Value == 1;
		}

		private bool AcTextEditorInProgress()
		{
			// Only a value of 1 matches; a non-short Value throws inside the cast and Evaluate
			// skips the rule.
			return (short)SystemVariables["TEXTEDITOR"].Value == 1;
		}

		private bool AcMtextSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "MText" }
				);
		}

		private bool AcTextSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "DBText" }
				);
		}

		private bool AcTraceSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Trace" }
				);
		}

		private bool AcToleranceSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Tolerance" }
				);
		}

		private bool AcViewportSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Viewport" }
				);
		}

		private bool AcWipeoutSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Wipeout" }
				);
		}

		private bool AcXLineSelected()
		{
			return Selection.ContainsOnly(
				new string[] { "Xline" }
				);
		}

		private bool AcAssocArrayEditInProgress()
		{
			// Only the value 1 matches; other values, or a Value that is not a short, leave the
			// rule unmet.
			return (short)SystemVariables["ARRAYEDITSTATE"].Value == 1;
		}

		private bool AcRectangularAssociativeArraySelected()
		{
			// The three associative array predicates share this shape: exactly one BlockReference,
			// then that item's ObjectId value is passed with a kind string to
			// IsAssociativeArrayRibbonContextApplicable. Such a selection also satisfies
			// AcBlockSelected.
			return
				Selection.Count == 1 &&
				Selection.ContainsOnly(
					new string[] { "BlockReference" }
					) &&
				Autodesk.AutoCAD.Internal.Utils.IsAssociativeArrayRibbonContextApplicable("Rectangular",
				Selection[0].GetProperties()["ObjectId"].
				GetValue(Selection[0]));
		}

		private bool AcPathAssociativeArraySelected()
		{
			// This differs from the rectangular predicate only in the kind string it passes,
			// "Path".
			return
				Selection.Count == 1 &&
				Selection.ContainsOnly(
					new string[] { "BlockReference" }
					) &&
				Autodesk.AutoCAD.Internal.Utils.IsAssociativeArrayRibbonContextApplicable("Path",
				Selection[0].GetProperties()["ObjectId"].
				GetValue(Selection[0]));
		}

		private bool AcPolarAssociativeArraySelected()
		{
			// Passes the "Polar" kind string; otherwise the same checks as the two predicates
			// above.
			return
				Selection.Count == 1 &&
				Selection.ContainsOnly(
					new string[] { "BlockReference" }
					) &&
				Autodesk.AutoCAD.Internal.Utils.IsAssociativeArrayRibbonContextApplicable("Polar",
				Selection[0].GetProperties()["ObjectId"].
				GetValue(Selection[0]));
		}

		private bool AcDrawingViewsMSCreation()
		{
			// The MS creation rule matches value 3 and the INV rule below matches value 1, so the
			// two never hold together; other values match neither.
			return
				(short)SystemVariables["VIEWCREATION"].Value == 3;
		}

		private bool AcDrawingViewsINVCreation()
		{
			// Only a value of 1 matches; this is the counterpart of the value 3 test above.
			return
				(short)SystemVariables["VIEWCREATION"].Value == 1;
		}

		private bool AcDrawingViewsMSSelected()
		{
			// Same split as VIEWCREATION but on VIEWEDITOR: 3 matches this rule and 1 matches the
			// next one.
			return (short)SystemVariables["VIEWEDITOR"].Value == 3;
		}

		private bool AcDrawingViewsINVSelected()
		{
			// Only a value of 1 matches; other values leave both drawing-view selection rules
			// unmet.
			return (short)SystemVariables["VIEWEDITOR"].Value == 1;
		}

		#endregion

		#region Evaluator method

		/// <summary>
		/// Evaluates every rule in turn. Each rule is a condition
		/// for when its contextual tabs should be displayed.
		/// A rule whose condition throws is skipped.
		/// </summary>
		/// <returns>The tabs of all rules whose condition is met.</returns>
        public ICollection<string> Evaluate(Rule.TriggerCondition trigger)
        {
            // Tabs are appended in rule order, so the result lists the tabs of earlier matching
            // rules first. A tab can appear twice when two matching rules share some tabs but not
            // all of them.
            List<string> actualDisplayedTabs = new List<string>();

			// Reused for every block; each block reassigns it before the try.
			Rule r;

			// The index is read outside the try, so an array shorter than the indices used here
			// throws out of Evaluate instead of being skipped.
			r = m_rules[0];
			// Any exception from the predicate or from ContainsAll is caught and discarded. The
			// rule then adds nothing, and tabs already collected from earlier rules stay in the
			// list.
			try
			{
				// ContainsAll runs first and && short-circuits, so the predicate is not called
				// when every tab of this rule is already listed. AddRange runs only after the
				// predicate returns true, so a throwing predicate never leaves a partial entry.
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcArcSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[1];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcAttributeDefinitionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[2];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcBlockEditorInProgress())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// A single block reference also passes this test when it is an xref (rule 18) or an
			// associative array (rules 73 to 75), so those rules can add their tabs as well.
			r = m_rules[3];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcBlockSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[4];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcBodySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[5];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcCameraSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[6];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcCircleSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[7];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcAlignedDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[8];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && Ac3PointAngularDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[9];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcAngularDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[10];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcArcDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[11];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDiametricDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[12];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcJoggedDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[13];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRadialDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[14];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRotatedDimensionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[15];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDgnUnderlaySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[16];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDwfUnderlaySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[17];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcEllipseSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// This condition reads the first selected item's properties; if it throws, only this
			// rule is lost and the blocks after it still run.
			r = m_rules[18];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcXrefSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[19];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcHelixSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// When HATCHCREATION is 1, the three hatch-selection rules that follow cannot match,
			// because each requires the value 0.
			r = m_rules[20];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcHatchCreation())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 21 to 23 are mutually exclusive for one hatch, so at most one of their tab
			// sets comes from the same selection.
			r = m_rules[21];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcGradientSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[22];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcHatchSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[23];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSolidFillHatchSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[24];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRasterImageSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[25];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcLeadersSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[26];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcLineSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 27 and 28 test the same LightType value against different kinds, so at most
			// one of them adds tabs.
			r = m_rules[27];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPointLightsSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[28];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSpotLightsSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[29];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSmoothMeshSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 30 and 31 split every guarded mesh subentity selection between them: one
			// matches, the other does not.
			r = m_rules[30];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSmoothMeshFaceSubentitySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[31];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSmoothMeshCreaseSubentitySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 32 and 33 compare the same ContentType value, so at most one multileader rule
			// adds tabs.
			r = m_rules[32];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcOneBlockMLeaderSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[33];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcOneTextMLeaderSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[34];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcMInsertBlockSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[35];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPdfUnderlaySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[36];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPolyfaceMeshSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[37];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPolygonMeshSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[38];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPointSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[39];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPolylineSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[40];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && Ac3DPolylineSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[41];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRaySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// This rule depends only on REFEDITNAME, not on the selection, so it can add tabs
			// together with any selection rule.
			r = m_rules[42];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRefEditInProgress())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[43];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRegionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[44];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSectionSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[45];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcShapeSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[46];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSolidSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[47];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSplineSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 48 to 60 are decided by SurfaceRules.Instance; whether several of them can
			// match together depends on those methods.
			r = m_rules[48];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcExtrudedSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[49];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcLoftedSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[50];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcOffsetSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[51];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcBlendSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[52];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPatchSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[53];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcFilletSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[54];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcNetworkSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[55];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcExtendSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[56];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcSweptSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[57];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRevolvedSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[58];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPlanarSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[59];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcNurbSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[60];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcGenericSurfaceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[61];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcTableSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// This can match alongside rule 61, because the table cell test does not check the
			// item type.
			r = m_rules[62];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcTableCellSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[63];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcTestBlockActive())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[64];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcTextEditorInProgress())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[65];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcMtextSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[66];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcTextSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[67];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcTraceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[68];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcToleranceSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[69];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcViewportSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[70];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcWipeoutSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[71];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcXLineSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// The remaining state rules read system variables only, so they combine freely with
			// the selection rules above.
			r = m_rules[72];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcAssocArrayEditInProgress())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 73 to 75 each also require a single BlockReference, so when one matches, rule
			// 3's condition also held earlier.
			r = m_rules[73];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcRectangularAssociativeArraySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[74];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPathAssociativeArraySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[75];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcPolarAssociativeArraySelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 76 and 77 read the same variable and need different values, so at most one
			// matches.
			r = m_rules[76];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDrawingViewsMSCreation())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			r = m_rules[77];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDrawingViewsINVCreation())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			
			// Rules 78 and 79 also need different values of one variable, so at most one adds
			// tabs.
			r = m_rules[78];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDrawingViewsMSSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }

			// This is the highest index read, which is why m_rules needs at least 80 entries.
			r = m_rules[79];
			try
			{
				if (!ContainsAll(actualDisplayedTabs, r.Tabs) && AcDrawingViewsINVSelected())
					actualDisplayedTabs.AddRange(r.Tabs);
			}
			catch (Exception) { }
			// The returned list is new on every call and is not kept by the evaluator.
			return actualDisplayedTabs;
		}

		#endregion

	}
}
