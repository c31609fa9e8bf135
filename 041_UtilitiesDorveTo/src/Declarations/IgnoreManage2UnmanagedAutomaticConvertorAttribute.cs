using System;

namespace Utilities.DorveTo.Declarations
{
    /// <summary>
    /// function should be converted manually 
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class IgnoreManage2UnmanagedAutomaticConvertorAttribute : Attribute
    {
        /// <summary>
        /// constructor
        /// </summary>
        public IgnoreManage2UnmanagedAutomaticConvertorAttribute() : base()
        {
        }
    }
}
