namespace Exodus.Controls.Converters
{
    /// <summary>
    /// Font sizes, in WPF units, shared by the dialogs and controls that are built in code.
    /// </summary>
    public static class FontSizeProvider
    {
        public static double MessageFontSize
        {
            get { return 20; }
        }

        public static double ControlFontSize
        {
            get { return 16; }
        }
    }
}
