/*
 * How the options of a rich options-list dialog are captioned: with text (large buttons) or with
 * images (small buttons).
 */
namespace Exodus.DiagnosticsClient.Dialogs
{
    public enum OptionCaptionType
    {
        Text = 0,
        Image = 1
    }
}
