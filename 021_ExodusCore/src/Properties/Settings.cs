using Exodus.Core.Features;
using Exodus.Types;

namespace Exodus.Core.Properties
{
    public sealed partial class Settings
    {
        /// <summary>
        /// The application's features, set by the program at start-up.
        /// </summary>
        public static AppFeatures Features { get; set; }

        /// <summary>
        /// The built-in serial port of a side: a COM port name or the hex I/O address of the port, as StateConnect reads it.
        /// </summary>
        public string GetBuiltinSerialPortName(Side side)
        {
            return side == Side.Target ? BuiltinSerialPortName_Target : BuiltinSerialPortName_Source;
        }

        /// <summary>
        /// The name shown for an operator; the data source's operator name is shown as it is.
        /// </summary>
        public string GetOperatorDisplayName(string operatorName)
        {
            return operatorName;
        }
    }
}
