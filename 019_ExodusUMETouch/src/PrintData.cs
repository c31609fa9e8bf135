namespace Exodus.UMETouch
{
    public class PrintData
    {
        public static readonly PrintData NoPrintData = new PrintData();

        private readonly bool _visible;

        private PrintData()
        {
        }

        public PrintData(bool visible, string caption, string url)
        {
            _visible = visible;
            Caption = caption;
            Url = url;
        }

        public string Caption { get; private set; }

        public string Url { get; private set; }

        /// <summary>
        /// Gets whether the print option is shown; it requires a URL.
        /// </summary>
        public bool Visible
        {
            get { return _visible && !string.IsNullOrEmpty(Url); }
        }
    }
}
