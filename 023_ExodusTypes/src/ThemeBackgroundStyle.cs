/*
 * Background fill styles for a theme, with Solid as the zero default.
 */
namespace Exodus.Types
{
    public enum ThemeBackgroundStyle
    {
        Solid,
        Gradient,
        LinearGradient,
    }
}
