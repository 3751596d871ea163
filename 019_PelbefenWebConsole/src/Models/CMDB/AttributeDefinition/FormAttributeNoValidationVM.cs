/*
 * Describes one attribute placed on a form. It holds the attribute's position (index, layout
 * order, section number and optional tab), whether it is required, and its default value, data
 * filter, selection view, control options and label. It wraps an
 * AttributeDefinitionNoValidationVM.
 */
namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class FormAttributeNoValidationVM
    {
        public Guid? Id { get; set; }
        public int Index { get; set; }
        public bool Required { get; set; }
        public int LayoutOrderIndex { get; set; }
        public int LayoutSectionNumber { get; set; }
        public Guid? FormAttributeTabId { get; set; }
        public AttributeDefinitionNoValidationVM Attribute { get; set; }
        public bool HasCondition { get; set; }
        public string DefaultValue { get; set; }
        public FormAttributeControlOptionsVM ControlOptionsObject { get; set; }
        public string DataFilter { get; set; }
        public Guid? SelectViewDefinitionId { get; set; }
        public string Label { get; set; }
    }
}
