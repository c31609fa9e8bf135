/*
 * String distance contract with raw and normalized comparisons and a case-sensitivity switch.
 */
namespace Utilities.DorveTo
{
    public interface IStringDistance
    {
        bool ConsiderCase { get; set; }
        double NormalizedCompare(string s, string t);
        double Compute(string s, string t);
    }
}
