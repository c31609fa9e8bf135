/*
 * Builds XPath-like strings that locate an XElement, plus helpers for reading a parent's name
 * attribute and a possibly null element's value. GetAbsoluteXPath joins one GetRelativeXPath step
 * per ancestor. Each step's index comes from IndexPosition, which matches siblings by their
 * GetAllAttributes string.
 */
using System;
using System.Xml.Linq;
using System.Linq;

namespace Utilities.DorveTo
{
    public static class XExtensions
    {
        /// <summary>
        /// Gets the xpath to the specified XElement.
        /// </summary>
        public static string GetAbsoluteXPath(this XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Ancestors yields the parent first and the root last, so Reverse puts the root step
            // first. The element's own step is appended at the end.
            return String.Concat(element.Ancestors().Select(e => e.GetRelativeXPath()).Reverse().ToArray()) +
                   element.GetRelativeXPath();
        }

        public static string GetRelativeXPath(this XElement element)
        {
            int index = element.IndexPosition();
            string currentNodeAttributes = string.Concat(element.Attributes().Select(a => String.Format("[@{0}='{1}']", a.Name, a.Value)).ToArray());
            string elementName = element.Name.LocalName;

            // Only a parentless element (index -1) gets a bare "/name" step. Every other step
            // carries its attribute predicates and a 1-based index, e.g. "/item[@id='7'][2]".
            return index == -1
                       ? "/" + elementName
                       : String.Format("/{0}{1}[{2}]", elementName, currentNodeAttributes, index);
        }


        public static string GetParentName(this XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (element.Parent == null)
            {
                return String.Empty;
            }


            // If several parent attributes have the local name "name" in any case, the last one's
            // value is returned.
            return element.Parent.Attributes().Where(a => String.Equals(a.Name.LocalName, "name", StringComparison.CurrentCultureIgnoreCase)).Select(a => a.Value).LastOrDefault() ?? String.Empty;
        }

        /// <summary>
        /// Gets the element's position among its parent's elements of the same name and attributes.
        /// </summary>
        public static int IndexPosition(this XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (element.Parent == null)
            {
                return -1;
            }

            // Only same-named siblings with an identical attribute string are counted. For
            // siblings <a x="1"/>, <a x="2"/>, <a x="1"/>, the third therefore gets index 2.
            int i = 1; // Indexes for nodes start at 1, not 0
            foreach (var sibling in element.Parent.Elements(element.Name))
            {
                if (sibling == element)
                {
                    return i;
                }
                else if (sibling.GetAllAttributes().Equals(element.GetAllAttributes()))
                {
                    i++;
                }
            }

            throw new InvalidOperationException("element has been removed from its parent.");
        }

        public static string GetAllAttributes(this XElement element)
        {
            return string.Concat(element.Attributes().Select(e => e.Name + e.Value).ToArray());
        }

        public static string ValueSafe(this XElement target)
        {
            return target != null ? target.Value : string.Empty;
        }
    }
}
