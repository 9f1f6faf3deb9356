/*
 * Resolution setting for UI primitives: None, PerSegment or PerLine.
 */
namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None,
        PerSegment,
        PerLine
    }
}
