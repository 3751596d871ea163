/*
 * Formats the value with its ToString text inside square brackets.
 */
namespace Pelbefen.Shared
{
    public static class SpecialAttributeValueExt
    {
        public static string ToStringValue(this SpecialAttributeValue value) => $"[{value}]";
    }
}
