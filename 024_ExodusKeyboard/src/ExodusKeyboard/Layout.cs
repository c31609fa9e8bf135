/*
 * Turns one Layout XML element into rows of keys, one array per Row element, in document order.
 * The input box, shift key and return key are shared objects passed in, so every layout holds the
 * same instances rather than copies. Load must run before Name, NumericName or Keys are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using static ExodusKeyboard.VirtualKeyboard;
using System.Diagnostics;

namespace ExodusKeyboard {
	public class Layout {
		public string Name { get; set; }
		public string NumericName { get; set; }

		public Key[][] Keys { get; set; }

		/// <summary>
		/// A layout counts as numeric when its NumericLayout attribute is "{goback}"; any other
		/// value marks a language layout.
		/// </summary>
		public bool IsNumeric {
			get {
				return NumericName == "{goback}";
			}
		}

		private InputBox InputBox { get; set; }
		private ShiftKey ShiftKey { get; set; }
		private ReturnKey ReturnKey { get; set; }

		public Layout(InputBox inputBox, ShiftKey shiftKey, ReturnKey returnKey) {
			InputBox = inputBox;
			ShiftKey = shiftKey;
			ReturnKey = returnKey;
		}

		public void Load(XElement element) {
			Trace.Assert(element.Name == "Layout", "Invalid layout element");
			// Both attributes are required, because a missing one yields null and .Value then
			// throws.
			Name = element.Attribute("name").Value;
			NumericName = element.Attribute("NumericLayout").Value;
			var xmlRows = (from XElement e in element.XPathSelectElements("./Row") select e).ToList();
			var rows = new List<Key[]>();

			foreach (var row in xmlRows) {
				var keys = new List<Key>();

				// Descendants walks every nested element, not just direct children, so an element
				// nested inside a key would also be read as a key.
				foreach (var descendant in row.Descendants()) {
					if (descendant.Name == "HPlaceHolderKey") {
						var width = int.Parse(descendant.Attribute("width").Value);
						var hpkey = new HPlaceHolderKey(width);
						keys.Add(hpkey);
					} else if (descendant.Name == "InputBox") {
						keys.Add(InputBox);
					} else if (descendant.Name == "ToggleLanguage") {
						keys.Add(new Key(KeyType.ToggleLanguage));
					} else if (descendant.Name == "Key") {
						string value = descendant.Attribute("value").Value;
						keys.Add(new Key(value));
					} else if (descendant.Name == "Backspace") {
						keys.Add(new Key(KeyType.Backspace));
					} else if (descendant.Name == "Return") {
						keys.Add(ReturnKey);
					} else if (descendant.Name == "Space") {
						keys.Add(new Key(KeyType.Space));
					} else if (descendant.Name == "ToggleAlphaToNumeric") {
						keys.Add(new Key(KeyType.ToggleAlphaToNumeric));
					} else if (descendant.Name == "Shift") {
						keys.Add(ShiftKey);
					} else {
						// An unrecognised element is only reported and adds no key to the row.
						Trace.Fail("Unknown key type: " + descendant.Name);
					}
				}

				rows.Add(keys.ToArray());
			}
			Keys = rows.ToArray();
		}


	}
}
