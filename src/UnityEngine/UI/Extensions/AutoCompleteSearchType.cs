/*
 * How autocomplete searches: by sorting an array or with a LINQ query.
 */
namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType
    {
        ArraySort,
        Linq
    }
}
