/*
 * The phone-book prefix-change sets of genesis.ini, offered when a phone book is copied: a set is a
 * section "[PrefixChange <name>]" whose Params key names its parameters, one character each. A
 * parameter's value is key <c>; with a key <c>Meaning the user is asked for it (that prompt, the
 * value as default, <c>MinLen and <c>MaxLen as its length limits), else the value is fixed. An
 * optional Families key (a comma list) limits the set to target phones of those families. The
 * chosen set's values go to the engine as parameter -> value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Types;

namespace Exodus.Connector
{
    public class ExodusPrefixChange
    {
        private const string SectionPrefix = "PrefixChange ";

        private readonly List<string> _sets = new List<string>();
        private readonly Dictionary<char, string> _enteredValues = new Dictionary<char, string>();
        private string _selectedSet;

        private static IniFile Ini
        {
            get { return DataSource.IniFile; }
        }

        /// <summary>Keeps the sets that apply to the transfer's target phone.</summary>
        public void SetPhonesInfo(TransferSetup transferSetup)
        {
            IPhoneModel target = transferSetup.Target == null ? null : transferSetup.Target.Model;
            _sets.Clear();
            foreach (string section in Ini.GetAllSections().Where(s => s.StartsWith(SectionPrefix, StringComparison.OrdinalIgnoreCase)))
            {
                string[] families = Ini.GetString(section, "Families").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (families.Length == 0 || (target != null && families.Any(f => string.Equals(f.Trim(), target.Family.Name, StringComparison.OrdinalIgnoreCase))))
                    _sets.Add(section);
            }
        }

        public void GetChangeSetNames(List<string> names)
        {
            names.AddRange(_sets.Select(s => s.Substring(SectionPrefix.Length)));
        }

        /// <summary>Selects set index; returns its parameters, one character each.</summary>
        public string GetSelectedSetParams(int index)
        {
            _selectedSet = _sets[index];
            _enteredValues.Clear();
            return Ini.GetString(_selectedSet, "Params");
        }

        /// <summary>The parameter's value; false when the user must give it (meaning: the prompt, value: the default).</summary>
        public bool GetParamOfSelectedSet(char param, ref string meaning, ref string value, ref int minLen, ref int maxLen)
        {
            value = Value(param);
            meaning = Ini.GetString(_selectedSet, param + "Meaning", null);
            if (meaning == null)
                return true;
            minLen = (int)Ini.GetDWORD(_selectedSet, param + "MinLen");
            maxLen = (int)Ini.GetDWORD(_selectedSet, param + "MaxLen");
            return false;
        }

        public void SetParamOfSelectedSet(char param, string value)
        {
            _enteredValues[param] = value;
        }

        /// <summary>The selected set's parameters and their values.</summary>
        public void GetPrefixChangeInfo(Dictionary<char, string> prefixChange)
        {
            prefixChange.Clear();
            foreach (char param in Ini.GetString(_selectedSet, "Params"))
                prefixChange[param] = Value(param);
        }

        private string Value(char param)
        {
            string value;
            return _enteredValues.TryGetValue(param, out value) ? value : Ini.GetString(_selectedSet, param.ToString());
        }
    }
}
