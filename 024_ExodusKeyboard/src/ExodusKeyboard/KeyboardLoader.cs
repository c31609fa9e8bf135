/*
 * Reads KeyboardConfig.xml from the working directory, sets the shared key and space widths, then
 * builds one Layout per Layout element and returns them keyed by name. Every layout gets the same
 * input box, shift key and return key objects. Non-numeric layout names are collected into
 * Languages in file order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml;
using static ExodusKeyboard.VirtualKeyboard;
using System.Diagnostics;

namespace ExodusKeyboard {
	internal static class KeyboardLoader {
		private const string mFileName = "KeyboardConfig.xml";
		public static int KeyWidth { get; set; }
		public static int SpaceWidth { get; set; }

		internal static Dictionary<string, Layout> Load(InputBox inputBox, ShiftKey shiftKey, ReturnKey returnKey) {
			var layouts = new Dictionary<string, Layout>();

			XElement xml;
			using (var xmlReader = XmlReader.Create(mFileName)) {
				xml = XElement.Load(xmlReader);
			}

			Trace.Assert(xml.Name == "Keyboard", "KeyboardConfig.xml is invalid file (failed to find Keyboard element)");

			LoadKeyAndSpaceWidth(xml);
			var xmlLayouts = (from XElement e in xml.XPathSelectElements("./Layout") select e).ToList();

			Trace.Assert(xmlLayouts.Count > 0, "No layouts found in KeyboardConfig.xml");
			// Languages is replaced on each Load, so loading again does not add duplicate names.
			Languages = new List<string>();
			foreach (var xmlLayout in xmlLayouts) {
				var layout = new Layout(inputBox, shiftKey, returnKey);
				layout.Load(xmlLayout);
				if (!layout.IsNumeric) {
					Languages.Add(layout.Name);
				}
				// Two layouts with the same name make Dictionary.Add throw.
				layouts.Add(layout.Name, layout);
			}
			return layouts;
		}

		/// <summary>
		/// A missing attribute falls back to 70 for keys and 120 for space; a value that is present
		/// but not an integer makes int.Parse throw.
		/// </summary>
		private static void LoadKeyAndSpaceWidth(XElement data) {
			var keyWidthAttr = data.Attribute("KeyWidth");
			if (keyWidthAttr != null) {
				KeyWidth = int.Parse(keyWidthAttr.Value);
			} else {
				KeyWidth = 70;
			}

			var spaceWidthAttr = data.Attribute("SpaceWidth");
			if (spaceWidthAttr != null) {
				SpaceWidth = int.Parse(spaceWidthAttr.Value);
			} else {
				SpaceWidth = 120;
			}
		}

		public static List<string> Languages = new List<string>();
	}
}
