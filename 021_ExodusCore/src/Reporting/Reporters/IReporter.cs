/*
 * Reporting contract that accepts one XElement record and returns a bool.
 */
using System.Xml.Linq;

namespace Exodus.Core.Reporting.Reporters {
    public interface IReporter {
        bool Report(XElement record);
    }
}
