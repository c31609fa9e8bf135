// Stand-in for Interop.Shell32, the COM interop of Windows' shell (Shell.Application). There is no Windows
// shell here: every special folder it opens (the control panel among them) is empty, so no network
// connection and no verb on it is found.
using System.Collections;
using System.Collections.Generic;

namespace Shell32
{
    public enum ShellSpecialFolderConstants
    {
        ssfCONTROLS = 3
    }

    public class Shell
    {
        public Folder NameSpace(object folder)
        {
            return new Folder();
        }
    }

    public class Folder
    {
        private readonly List<FolderItem> _items = new List<FolderItem>();

        public FolderItems Items()
        {
            return new FolderItems(_items);
        }
    }

    public class FolderItems : IEnumerable
    {
        private readonly IEnumerable _items;

        internal FolderItems(IEnumerable items)
        {
            _items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class FolderItem
    {
        public string Name { get; internal set; }

        public object GetFolder { get; internal set; }
    }

    public class FolderItem2 : FolderItem
    {
        private readonly List<FolderItemVerb> _verbs = new List<FolderItemVerb>();

        public FolderItemVerbs Verbs()
        {
            return new FolderItemVerbs(_verbs);
        }
    }

    public class ShellFolderItem : FolderItem2
    {
    }

    public class FolderItemVerbs : IEnumerable
    {
        private readonly IEnumerable _verbs;

        internal FolderItemVerbs(IEnumerable verbs)
        {
            _verbs = verbs;
        }

        public IEnumerator GetEnumerator()
        {
            return _verbs.GetEnumerator();
        }
    }

    public class FolderItemVerb
    {
        public string Name { get; internal set; }

        public void DoIt()
        {
        }
    }
}
