/*
 * Maps ribbon control names to live-preview descriptions and answers named rule queries with
 * boolean properties of this provider. The constructor fills a fixed table of LivePreviewControl
 * entries, most of which name a rule such as EntitisSelected, HatchSelected, _TableCellSelected,
 * BlockEditor or TextEditor. GetPreviewRule resolves such a name by reflection into a
 * LivePreviewProxy and caches it per name. Each proxy reads its property again on every
 * IsPreviewAble call, so the answer follows the current selection and system variables rather than
 * a snapshot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Ribbon;

namespace Autodesk.AutoCAD.LivePreview
{
    /// <summary>
    /// Wraps one property descriptor and its owning object so that a named property can be queried
    /// as a preview rule.
    /// </summary>
    class LivePreviewProxy : ILivePreviewRule
    {
        public LivePreviewProxy(System.ComponentModel.PropertyDescriptor prop, object component)
        {
            mProperty = prop;
            mComponent = component;
        }

        public bool IsPreviewAble
        {
            // The property must be boolean, since the boxed result is cast straight to bool; any
            // other type throws InvalidCastException here on every read rather than when the rule
            // is created.
            get { return (bool)mProperty.GetValue(mComponent); }
        }

        System.ComponentModel.PropertyDescriptor mProperty;
        object mComponent;
    }

    class NamedPreviewableControls : Dictionary<string, LivePreviewControl>
    {
        public NamedPreviewableControls() : base() { }
    }

    public class PreviewRuleProvider : IPreviewContextProvider
    {
        /// <summary>
        /// Keyed by control name; each key equals the name passed to its LivePreviewControl, and
        /// GetPreviewControl looks entries up by that key.
        /// </summary>
        NamedPreviewableControls mPreviewableControls;

        public PreviewRuleProvider()
        {
            mPreviewableControls = new NamedPreviewableControls();
            // The third argument names a public boolean property of this class, which callers can
            // resolve through GetPreviewRule. Dictionary.Add throws on a repeated key, so each
            // control name may appear only once in this list.
            mPreviewableControls.Add("AcTableStyleCombo", new LivePreviewControl("AcTableStyleCombo", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcTableStyleGallery", new LivePreviewControl("AcTableStyleGallery", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcDimensionStyleCombo", new LivePreviewControl("AcDimensionStyleCombo", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcDimensionStyleGallery", new LivePreviewControl("AcDimensionStyleGallery", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcMultiLeaderStyleCombo", new LivePreviewControl("AcMultiLeaderStyleCombo", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcMultiLeaderStyleGallery", new LivePreviewControl("AcMultiLeaderStyleGallery", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcLinetypeCombo", new LivePreviewControl("AcLinetypeCombo", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcLineWeightCombo", new LivePreviewControl("AcLineWeightCombo", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("LayerControl", new LivePreviewControl("LayerControl", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcTextStyleCombo", new LivePreviewControl("AcTextStyleCombo", PreviewControlType.UsingController, "EntitisSelected"));
            mPreviewableControls.Add("AcObjectColorCombo", new LivePreviewControl("AcObjectColorCombo", PreviewControlType.UsingController, "EntitisSelected"));

            // These entries pass no rule name.
            mPreviewableControls.Add("AcPlotStyleCombo", new LivePreviewControl("AcPlotStyleCombo", PreviewControlType.UsingController));
            mPreviewableControls.Add("AcLayerStateCombo", new LivePreviewControl("AcLayerStateCombo", PreviewControlType.UsingController));

            mPreviewableControls.Add("AcHatchRetainBoundariesCombo", new LivePreviewControl("AcHatchRetainBoundariesCombo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchDefineBoundarySetCombo", new LivePreviewControl("AcHatchDefineBoundarySetCombo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchTypeCombo", new LivePreviewControl("AcHatchTypeCombo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchISOPenWidth", new LivePreviewControl("AcHatchISOPenWidth", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchPatternColorCombo", new LivePreviewControl("AcHatchPatternColorCombo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchPatternBGColorCombo", new LivePreviewControl("AcHatchPatternBGColorCombo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchGradientColor1Combo", new LivePreviewControl("AcHatchGradientColor1Combo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchGradientColor2Combo", new LivePreviewControl("AcHatchGradientColor2Combo", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchPatternGallery", new LivePreviewControl("AcHatchPatternGallery", PreviewControlType.UsingController, "HatchSelected"));
            mPreviewableControls.Add("AcHatchLayerCombo", new LivePreviewControl("AcHatchLayerCombo", PreviewControlType.UsingController, "HatchSelected"));

            mPreviewableControls.Add("AcCellStyleCombo", new LivePreviewControl("AcCellStyleCombo", PreviewControlType.UsingController, "_TableCellSelected"));
            mPreviewableControls.Add("AcBackgroundColorCombo", new LivePreviewControl("AcBackgroundColorCombo", PreviewControlType.UsingController, "_TableCellSelected"));

            mPreviewableControls.Add("AcBlockVisibilitiesCombo", new LivePreviewControl("AcBlockVisibilitiesCombo", PreviewControlType.UsingController, "BlockEditor"));

            mPreviewableControls.Add("AcFrameDataBoundDropDown", new LivePreviewControl("AcFrameDataBoundDropDown", PreviewControlType.UsingController));

            mPreviewableControls.Add("AcIPEFontColorCombo", new LivePreviewControl("AcIPEFontColorCombo", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPEFontSizeCombo", new LivePreviewControl("AcIPEFontSizeCombo", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPEFontNameCombo", new LivePreviewControl("AcIPEFontNameCombo", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPEJustificationMenu", new LivePreviewControl("AcIPEJustificationMenu", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPELineSpacingMenu", new LivePreviewControl("AcIPELineSpacingMenu", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPEFontStyleGallery", new LivePreviewControl("AcIPEFontStyleGallery", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPEMakeCase", new LivePreviewControl("AcIPEMakeCase", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPERemoveFormatting", new LivePreviewControl("AcIPERemoveFormatting", PreviewControlType.UsingController, "TextEditor"));
            mPreviewableControls.Add("AcIPENumberingMenu", new LivePreviewControl("AcIPENumberingMenu", PreviewControlType.UsingController, "TextEditor"));
        }

        private Selection Selection
        {
            // Selection, ActiveCommands, SystemVariables and SurfaceRules fetch from static
            // application state on each access, so nothing is cached in this object.
            get { return Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection; }
        }

        private CommandStack ActiveCommands
        {
            get { return Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.ActiveCommands; }
        }

        private ILookup<SystemVariable> SystemVariables
        {
            get { return Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.SystemVariables; }
        }

        private SurfaceRules SurfaceRules
        {
            get { return Autodesk.AutoCAD.Ribbon.SurfaceRules.Instance; }
        }

        // tableCellSelected
        public bool _TableCellSelected
        {
            get
            {
                // Only a single-object selection qualifies; the lookup is repeated on each read,
                // and a missing HasSubSelection property yields false instead of throwing.
                if (Selection.Count == 1 && Selection[0].GetProperties()["HasSubSelection"] != null)
                {
                    return (bool)Selection[0].GetProperties()["HasSubSelection"].GetValue(Selection[0]);
                }
                return false;
            }
        }

        public bool _DocPreviewAvailable
        {
            get
            {
                // Document-level preview is blocked while the text editor or block editor is
                // active, or while table cells are sub-selected, since those cases have rules of
                // their own.
                return (!TextEditor && !_TableCellSelected && !BlockEditor);
            }
        }

        public bool _ValidSelection
        {
            get
            {
                // A limit of 0 disables the check. With a limit of 25, selecting 25 objects passes
                // and 30 fails. The value must be boxed as a short or the unboxing cast throws.
                return ((short)SystemVariables["RIBBONCONTEXTSELLIM"].Value == 0 || !(Selection.Count > (short)SystemVariables["RIBBONCONTEXTSELLIM"].Value));
            }
        }

        public bool EntitisSelected
        {
            get
            {
                // Used as the rule for the style, layer, linetype, lineweight and color controls:
                // at least one object selected, within the selection limit, and no editor or
                // table-cell sub-selection active.
                return (_DocPreviewAvailable && Selection.Count > 0 && _ValidSelection);
            }
        }

        public bool HatchSelected
        {
            get
            {
                return Selection.ContainsOnly("Hatch");
            }
        }

        public bool TableSelected
        {
            get
            {
                return Selection.ContainsOnly("Table");
            }
        }

        public bool TextEditor
        {
            get
            {
                // TEXTEDITOR and BLOCKEDITOR count as active only at exactly 1; any other value
                // reads as inactive.
                return ((short)SystemVariables["TEXTEDITOR"].Value == 1);
            }
        }

        public bool BlockEditor
        {
            get { return ((short)SystemVariables["BLOCKEDITOR"].Value == 1); }
        }

        Dictionary<string, ILivePreviewRule> mRules;
        /// <summary>
        /// Created on first use; holds one proxy per successfully resolved rule name, never a null
        /// entry.
        /// </summary>
        Dictionary<string, ILivePreviewRule> Rules
        {
            get
            {
                if (mRules == null)
                {
                    mRules = new Dictionary<string, ILivePreviewRule>();
                }
                return mRules;
            }
        }

        /// <summary>
        /// Built once from this instance's public properties, so private members such as Selection
        /// or Rules cannot be resolved as rules.
        /// </summary>
        System.ComponentModel.PropertyDescriptorCollection m_properties;
        private ILivePreviewRule CreateRule(string ruleName)
        {
            if (m_properties == null)
            {
                m_properties = System.ComponentModel.TypeDescriptor.GetProperties(this);
            }

            // The search ignores case, so "hatchselected" finds HatchSelected, but the cache below
            // is case-sensitive and stores it under the spelling that was asked for.
            System.ComponentModel.PropertyDescriptor prop = m_properties.Find(ruleName, true);
            if (prop != null)
            {
                ILivePreviewRule rule = new LivePreviewProxy(prop, this);
                // Add cannot hit a duplicate here because CreateRule is reached only after
                // TryGetValue missed this exact name.
                Rules.Add(ruleName, rule);
                return rule;
            }

            // Unknown names are not cached, so each repeated lookup of a missing name searches the
            // descriptor collection again.
            return null;
        }

        public ILivePreviewRule GetPreviewRule(string name)
        {
            ILivePreviewRule livePreviewRule = null;
            // Returns the cached proxy when present, otherwise tries to build one; the result may
            // be null.
            if (!Rules.TryGetValue(name, out livePreviewRule))
            {
                livePreviewRule = CreateRule(name);
            }
            return livePreviewRule;
        }

        public ILivePreviewControl GetPreviewControl(string name)
        {
            LivePreviewControl livePreviewControl;
            // Returns null for names absent from the table built in the constructor.
            if (mPreviewableControls.TryGetValue(name, out livePreviewControl))
            {
                return livePreviewControl;
            }
            return null;
        }
    }
}
