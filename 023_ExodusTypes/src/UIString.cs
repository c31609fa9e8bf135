namespace Exodus.Types
{
    /// <summary>
    /// A text shown to the user, with the id of the product-database string it came from when it
    /// came from one (else StringId is 0).
    /// </summary>
    public class UIString
    {
        private readonly string _text;

        public UIString(string text)
        {
            _text = text ?? string.Empty;
        }

        public UIString(StringId stringId, string text)
            : this(text)
        {
            StringId = stringId;
        }

        public StringId StringId { get; private set; }

        public override string ToString()
        {
            return _text;
        }
    }

    /// <summary>
    /// A button of a message box: its label and the key it answers with.
    /// </summary>
    public class ButtonInfo
    {
        public readonly UIString label;
        public readonly VirtualKey virtualKey;

        public ButtonInfo(UIString label, VirtualKey virtualKey)
        {
            this.label = label;
            this.virtualKey = virtualKey;
        }
    }
}
