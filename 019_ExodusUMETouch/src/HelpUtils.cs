/*
 * Builds HTML help pages from help entries. An entry with a content URL is returned as that URL.
 * Otherwise its text has product names replaced, is split on CRLF, and each line becomes a
 * heading, separator, list item or plain line. Both GetHtml overloads run the same line loop,
 * tracking one ParagraphMode so that list tags open and close only when the kind of line changes.
 * The markup is wrapped in one body style with a pixel font size, and helpIsText tells the caller
 * whether it got markup or a URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.UMETouch
{
    static class HelpUtils
    {
        /// <summary>
        /// Records which list element, if any, is open in the output, so the matching close tag can
        /// be written when the kind of line changes.
        /// </summary>
        private enum ParagraphMode
        {
            Regular,
            OrderedList,
            UnorderedList,
        }

        /// <summary>
        /// CSS font stack shared by the page body and the bold heading.
        /// </summary>
        private const string FontFamilies = "Tahoma,Arial,sans-serif";

        /// <summary>
        /// Captures a leading digit before ')' and the rest of the line, so "3)Open menu" gives
        /// ordinal 3 and text "Open menu".
        /// </summary>
        private static readonly Regex OrderedListRegex = new Regex(@"(^\d)+\)(.*)$");

        /// <summary>
        /// Regular mode opened no element, so it closes with an empty string and the callers can
        /// append the result unconditionally.
        /// </summary>
        private static string GetParagraphCloseElement(ParagraphMode parMode)
        {
            switch (parMode)
            {
                case ParagraphMode.OrderedList:
                    return "</ol>";
                case ParagraphMode.UnorderedList:
                    return "</ul>";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// An empty line is not a separator, so it falls through to the plain-line branch and
        /// becomes a bare "&lt;br/&gt;".
        /// </summary>
        private static bool IsSeperatorLine(string line)
        {
            return line.Length > 0 && line.All(c => c == '-');
        }

        /// <summary>
        /// Scans every entry and concatenates all whose topic matches the text for the requested
        /// side. The first matching entry with a URL returns at once and drops any text gathered so
        /// far.
        /// </summary>
        public static string GetHtml(HelpProvider helpProvider, Side side, int bodyFontSize, out bool helpIsText)
        {
            helpIsText = true;
            // The size is checked before any entry is read, so a bad size throws even when a URL
            // would have been returned.
            if (bodyFontSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bodyFontSize", bodyFontSize, "Body font size should be larger than 0.");
            }
            StringBuilder sb = new StringBuilder();
            foreach (HelpEntry helpEntry in helpProvider.HelpEntries)
            {
                if ((side == Side.Left && helpEntry.topic == DataSource.GetString(StringId.TimelineHelpOnTheLeft))
                    || (side == Side.Right && helpEntry.topic == DataSource.GetString(StringId.TimelineHelpOnTheRight))
                    )
                {
                    // A URL wins over text content: helpIsText becomes false and the caller must
                    // load the link instead of rendering markup.
                    if (!string.IsNullOrEmpty(helpEntry.contentURL))
                    {
                        helpIsText = false;
                        return string.Copy(helpEntry.contentURL);
                    }

                    List<string> lines = new List<string>(Ume36ToUmeTouch(helpEntry.FormattedtTextConten).Split(new string[] { "\r\n" }, StringSplitOptions.None));
                    // A heading is only taken from text with at least two lines, so a one-line
                    // "Note:" stays a plain line.
                    if (lines.Count > 1)
                    {
                        string firstLine = lines[0];
                        // For "Settings:\r\nTap OK" this writes a bold 14pt "Settings:" block and
                        // then renders "Tap OK<br/>".
                        if (firstLine.EndsWith(":"))
                        {
                            sb.AppendFormat("<div style=\"font-weight:bold; font-size: 14pt; font-family: {0};\">{1}</div>",
                                FontFamilies, HtmlEscape(firstLine));
                            lines.RemoveAt(0);
                        }
                    }

                    ParagraphMode curParMode = ParagraphMode.Regular;
                    foreach (string line in lines)
                    {
                        string text = line;
                        // Checked before the '-' bullet test, so "---" draws a horizontal rule
                        // instead of becoming a list item "--".
                        if (IsSeperatorLine(text))
                        {
                            sb.Append("<div style=\"border-top:1px solid black; margin-top:10px; margin-bottom:10px;\"></div>");
                            continue;
                        }
                        // Arrows are replaced before the bullet test, so "-> next" becomes "→
                        // next" and is rendered as a plain line, not a bullet.
                        text = text.Replace("->", "→").Replace("<-", "←");
                        int ordinal = 0;
                        ParagraphMode newParMode;
                        if (text.StartsWith("-"))
                        {
                            // Only the leading dash is removed; "- item" keeps its space and
                            // renders as "<li> item</li>".
                            text = text.Substring(1);
                            newParMode = ParagraphMode.UnorderedList;
                        }
                        else
                        {
                            Match listMatch = OrderedListRegex.Match(text);
                            if (listMatch.Success)
                            {
                                ordinal = int.Parse(listMatch.Groups[1].Value);
                                text = listMatch.Groups[2].Value;
                                newParMode = ParagraphMode.OrderedList;
                            }
                            else
                            {
                                newParMode = ParagraphMode.Regular;
                            }
                        }

                        // Tags change only when the mode changes, so "-a", "-b", "text" gives
                        // "<ul><li>a</li><li>b</li></ul>text<br/>".
                        if (newParMode != curParMode)
                        {
                            sb.Append(GetParagraphCloseElement(curParMode));
                            curParMode = newParMode;
                            switch (curParMode)
                            {
                                case ParagraphMode.OrderedList:
                                    sb.Append("<ol>");
                                    break;
                                case ParagraphMode.UnorderedList:
                                    sb.Append("<ul>");
                                    break;
                            }                            
                        }
                        switch (curParMode)
                        {
                            case ParagraphMode.Regular:
                                sb.AppendFormat("{0}<br/>", text);
                                break;
                            case ParagraphMode.OrderedList:
                                // The value attribute sets the shown number from the source text,
                                // so "3)x" displays 3 even when it is the first item in its list.
                                sb.AppendFormat("<li value=\"{0}\">{1}</li>", ordinal, text);
                                break;
                            case ParagraphMode.UnorderedList:
                                sb.AppendFormat("<li>{0}</li>", text);
                                break;
                        }                                                
                    }
                    // Closes a list still open after the last line, so every entry's markup ends
                    // with its tags balanced before the next entry is appended.
                    sb.Append(GetParagraphCloseElement(curParMode));
                }
            }
            // Nothing is appended only when no entry matches the side, and the caller then gets
            // null rather than an empty page.
            if (sb.Length == 0)
            {
                return null;
            }
            return string.Format(
                "<html><body style=\"background-color:#e6e6e6; margin:0px; margin-right:5px; padding:0px; font-size: {0}px; font-family: {1};\">{2}</body></html>",
                bodyFontSize,
                FontFamilies,
                sb);
        }
        /// <summary>
        /// Body font size in pixels, 19 when IsNotLowRes is true and 15 otherwise, used by the
        /// overloads that take no size.
        /// </summary>
        public static int DefaultFontSize
        {
            get
            {
                return LowresHelper.IsNotLowRes ? 19 : 15;
            }
        }
        /// <summary>
        /// Uses DefaultFontSize, so a positive size is always passed and the size check cannot
        /// throw.
        /// </summary>
        public static string GetHtml(HelpProvider helpProvider, Side side, out bool helpIsText)
        {
            return GetHtml(helpProvider, side, DefaultFontSize, out helpIsText);
        }

        /// <summary>
        /// Renders one given entry instead of searching by side. Unlike the first overload, the URL
        /// check comes before the size check, so a URL entry returns even with a size of zero.
        /// </summary>
        public static string GetHtml(HelpEntry helpEntry, int bodyFontSize, out bool helpIsText)
        {
            helpIsText = true;
            if (!string.IsNullOrEmpty(helpEntry.contentURL))
            {
                helpIsText = false;
                return string.Copy(helpEntry.contentURL);
            } 
            if (bodyFontSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bodyFontSize", bodyFontSize, "Body font size should be larger than 0.");
            }

            StringBuilder sb = new StringBuilder();
            List<string> lines = new List<string> (Ume36ToUmeTouch(helpEntry.FormattedtTextConten).Split(new string[] { "\r\n" }, StringSplitOptions.None));
            // Same heading rule as the side-based overload: at least two lines, and a first line
            // ending in ':'.
            if (lines.Count > 1)
            {
                string firstLine = lines[0];
                if (firstLine.EndsWith(":"))
                {
                    sb.AppendFormat("<div style=\"font-weight:bold; font-size: 14pt; font-family: {0};\">{1}</div>",
                        FontFamilies, HtmlEscape(firstLine));
                    lines.RemoveAt(0);
                }
            }

            ParagraphMode curParMode = ParagraphMode.Regular;
            foreach (string l in lines)
            {
                if (IsSeperatorLine(l))
                {
                    sb.Append("<div style=\"border-top:1px solid black; margin-top:10px; margin-bottom:10px;\"></div>");
                    continue;
                }
                string text = l.Replace("->", "→").Replace("<-", "←");
                int ordinal = 0;
                ParagraphMode newParMode;
                // A line that starts with a dash after the arrow replacement is a bullet here as
                // well.
                if (text.StartsWith("-"))
                {
                    text = text.Substring(1);
                    newParMode = ParagraphMode.UnorderedList;
                }
                else
                {
                    Match listMatch = OrderedListRegex.Match(text);
                    if (listMatch.Success)
                    {
                        ordinal = int.Parse(listMatch.Groups[1].Value);
                        text = listMatch.Groups[2].Value;
                        newParMode = ParagraphMode.OrderedList;
                    }
                    else
                    {
                        newParMode = ParagraphMode.Regular;
                    }
                }

                // Emits the close tag of the previous mode and the open tag of the new one, so
                // adjacent items of one kind share a single list element.
                if (newParMode != curParMode)
                {
                    sb.Append(GetParagraphCloseElement(curParMode));
                    curParMode = newParMode;
                    switch (curParMode)
                    {
                        case ParagraphMode.OrderedList:
                            sb.Append("<ol>");
                            break;
                        case ParagraphMode.UnorderedList:
                            sb.Append("<ul>");
                            break;
                    }
                }
                switch (curParMode)
                {
                    case ParagraphMode.Regular:
                        sb.AppendFormat("{0}<br/>", text);
                        break;
                    case ParagraphMode.OrderedList:
                        sb.AppendFormat("<li value=\"{0}\">{1}</li>", ordinal, text);
                        break;
                    case ParagraphMode.UnorderedList:
                        sb.AppendFormat("<li>{0}</li>", text);
                        break;
                }
            }
            // Ensures a trailing list is closed before the markup is wrapped.
            sb.Append(GetParagraphCloseElement(curParMode));
            if (sb.Length == 0)
            {
                return null;
            }
            return FormatHtml(bodyFontSize, sb.ToString());
        }

        /// <summary>
        /// Puts the inner markup, unchanged, into a full page with a grey background, zero margins
        /// apart from 5px on the right, the font stack and the given pixel size.
        /// </summary>
        public static string FormatHtml(int bodyFontSize, string innerHtml)
        {
            return string.Format(
                "<html><body style=\"background-color:#e6e6e6; margin:0px; margin-right:5px; padding:0px; font-size: {0}px; font-family: {1};\">{2}</body></html>",
                bodyFontSize,
                FontFamilies,
                innerHtml);
        }
        public static string FormatHtml(string innerHtml)
        {
            return FormatHtml(DefaultFontSize, innerHtml);
        }
 
        /// <summary>
        /// Only the heading line goes through here. '\r' is dropped and '\n' becomes a line break,
        /// so "A\r\nB" yields "A&lt;br/&gt;B", and '&lt;', '&gt;' and '&amp;' become entities.
        /// </summary>
        private static string HtmlEscape(string plainText)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in plainText)
            {
                switch (c)
                {
                    case '\n':
                        sb.Append("<br/>");
                        break;
                    case '\r':
                        break;
                    case '<':
                        sb.Append("&lt;");
                        break;
                    case '>':
                        sb.Append("&gt;");
                        break;
                    case '&':
                        sb.Append("&amp;");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replaces older product names with the name from App.GetApplicationName. The longer names
        /// go first because replacing "UME" first would leave "-36" or "36" behind, so "UME-36
        /// help" becomes the application name followed by " help".
        /// </summary>
        public static string Ume36ToUmeTouch(this string text)
        {
            string appName = App.GetApplicationName();
            return text.Replace("UME-36", appName).Replace("UME36", appName).Replace("UME", appName).Replace("UFED", appName);
        }
    }
}
