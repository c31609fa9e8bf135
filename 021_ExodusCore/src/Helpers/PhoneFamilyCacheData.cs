using System;
using System.Collections.Generic;

namespace Exodus.Core.Helpers {
    /// <summary>
    /// Used for passing cache info of a family
    /// </summary>
    [Serializable]
    public struct PhoneFamilyCacheData {
        public int FamilyId;
        public List<string> Operators;
    }
}
