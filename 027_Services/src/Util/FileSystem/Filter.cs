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

        private readonly Regex r;

        private readonly Type type;

        public Filter(string glob, Type type)
        {
            var rs = string.Format("^{0}$", Regex.Escape(glob).Replace(@"\*", ".*").Replace(@"\?", ".")); 
            r = new Regex(rs, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            this.type = type;
        }

        public bool FilterOut(string path)
        {
            return (r.IsMatch(path) == (type == Type.Include)) == false;
        }
    }
}
