/*
 * Pairs a value id and its display text with that value's form attribute values.
 */
namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class ValueWithAttributesVM
    {
        public Guid IdValue { get; set; }
        public string? StrigValueDisplay { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add without a null check.
        /// </summary>
        public List<FormAttributeValueVM> Attributes { get; set; } = [];
    }
}
