/*
 * Marker attribute for properties only; it carries no data or behavior.
 */
namespace Pelbefen.Shared
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ExcelIgnoreAttribute : Attribute { }
}
