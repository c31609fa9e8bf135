using System;
using System.Text.RegularExpressions;

namespace Services.Util.FileSystem
{
    public class Filter
    {
        public enum Type
        {
            Include,
            Exclude,
        }

        private readonly Regex regex;

        private readonly Type type;

        public Filter(string glob, Type type)
        {
            var pattern = string.Format("^{0}$", Regex.Escape(glob).Replace(@"\*", ".*").Replace(@"\?", ".")); 
            regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            this.type = type;
        }

        public bool FilterOut(string path)
        {
            return (regex.IsMatch(path) == (type == Type.Include)) == false;
        }
    }
}
