/*
 * Orders values as dotted version strings; any non-string argument throws InvalidCastException.
 */
namespace SelroLin.Application.Extensions;

internal sealed class CompareVersions : IComparer<object>
{
    public int Compare(object? x, object? y) => ((string)x!).CompareVersion((string)y!);
}
