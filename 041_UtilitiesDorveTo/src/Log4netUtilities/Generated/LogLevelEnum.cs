/*
 * XML-serializable log levels ordered by rising severity, so DEBUG is 0 and FATAL is 4.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
namespace Utilities.DorveTo.Log4netUtilities.Generated {
    #region LogLevelsEnum
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    [Serializable()]
    public enum LogLevelEnum { DEBUG, INFO , WARN , ERROR , FATAL}
    #endregion
}
