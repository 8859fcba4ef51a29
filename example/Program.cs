// Does the host program's part for both loaded parts, from the state given on the command line:
//   --select TYPE[:PROP=VALUE[,PROP=VALUE...]]   a selected object ("true" and "false" are booleans)
//   --set NAME=VALUE                             a system variable, in the type that it holds
//   --preview CONTROL                            a ribbon control that the user hovers
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.LivePreview;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Windows.Data;

static class Program
{
	static void Main(string[] args)
	{
		List<string> previews = new List<string>();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string[] pair;
			switch (args[i])
			{
				case "--select":
					pair = args[i + 1].Split(new[] { ':' }, 2);
					SelectedObject selected = new SelectedObject(pair[0]);
					if (pair.Length > 1)
						foreach (string property in pair[1].Split(','))
						{
							string[] nameValue = property.Split(new[] { '=' }, 2);
							bool flag;
							selected.Properties[nameValue[0]] = bool.TryParse(nameValue[1], out flag) ? (object)flag : nameValue[1];
						}
					Application.UIBindings.Collections.Selection.Add(selected);
					break;
				case "--set":
					pair = args[i + 1].Split(new[] { '=' }, 2);
					SystemVariable variable = Application.UIBindings.SystemVariables[pair[0]];
					variable.Value = Convert.ChangeType(pair[1], variable.Value.GetType());
					break;
				case "--preview":
					previews.Add(args[i + 1]);
					break;
				default:
					throw new ArgumentException("unknown argument " + args[i]);
			}
		}

		ITabEvaluator evaluator = new TabEvaluator();
		foreach (Rule rule in evaluator.Rules)
			rule.Tabs.Add(rule.Id);
		Console.WriteLine("tabs: " + string.Join(",", evaluator.Evaluate(Rule.TriggerCondition.SelectionChanged)));

		IPreviewContextProvider provider = new PreviewRuleProvider();
		foreach (string name in previews)
		{
			ILivePreviewControl control = provider.GetPreviewControl(name);
			if (control == null)
				Console.WriteLine(name + ": no such control");
			else if (control.RuleName == null)
				Console.WriteLine(name + ": no rule");
			else
				Console.WriteLine(name + ": " + control.RuleName + " " + (provider.GetPreviewRule(control.RuleName).IsPreviewAble ? "true" : "false"));
		}
	}
}
