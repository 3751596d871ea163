/*
 * Holds one attribute's identifier together with its old and new values as nullable strings.
 */
namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class CustomAttributeValuesChanges
    {
        public string? AttributeId { get; set; }
        public string? OldValue { get; set; }
        public string? NewValue { get; set; }
    }
}
