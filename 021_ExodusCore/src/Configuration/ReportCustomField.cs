/*
 * Plain data for one custom report field: its name, enabled flag, position and whether it is a
 * default field.
 */
using System;

namespace Exodus.Core.Configuration
{
    public class ReportCustomField
    {
        public string FieldName { get; set; }

        public bool IsEnabled { get; set; }
        
        public uint Index { get; set; }
        
        public bool IsDefault { get; set; }
    }
}
