/*
 * Help texts of the product database (database\Help\<name>.txt), as entries a help dialog shows or
 * as the plain text of one help category.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Exodus.Types;

namespace Exodus.Connector
{
    public enum HelpCategoryId
    {
        ExtractSupportedExternal
    }

    public enum GenerateHelpFor
    {
        State
    }

    public class HelpProvider
    {
        public HelpProvider(IEnumerable<HelpEntry> helpEntries)
        {
            HelpEntries = helpEntries.ToArray();
        }

        public HelpEntry[] HelpEntries { get; private set; }

        /// <summary>The help text of a category; "%PHONE%" in it names the phone of the side. Empty when the database has none.</summary>
        public static string GenerateHelp(TransferSetup transferSetup, Side side, GenerateHelpFor helpFor, HelpCategoryId category, bool plainText)
        {
            string text = ReadHelp(category.ToString());
            if (text == null)
                return string.Empty;
            IPhoneModel phone = transferSetup == null ? null : transferSetup.GetSide(side).Model;
            return text.Replace("%PHONE%", phone == null ? string.Empty : phone.Name);
        }

        internal static string ReadHelp(string name)
        {
            string path = Path.Combine(Path.Combine(DataSource.DatabasePath, "Help"), name + ".txt");
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}
