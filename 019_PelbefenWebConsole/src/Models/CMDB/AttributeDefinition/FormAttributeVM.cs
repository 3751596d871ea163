using Pelbefen.Shared;
namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    /// <summary>
    /// Placement and configuration of one attribute within a form.
    /// </summary>
    public class FormAttributeVM
    {
        public Guid? Id { get; set; }
        public Guid? ParentId { get; set; }
        /// <summary>
        /// If value is null, then attribute does not belog to tab but directly to form.
        /// </summary>
        public Guid? FormAttributeTabId { get; set; }
        /// <summary>
        /// Order of attribute within FormAttribute sections. If some attrs have same order index - sort it by their order on screen.
        /// </summary>
        public int Index { get; set; }
        public bool Required { get; set; }
        /// <summary>
        /// Relative position within a section.
        /// </summary>
        public int LayoutOrderIndex { get; set; }
        /// <summary>
        /// Absolute section index. If 0, then attribute is not displayed on screen and not its conditions are used in testing.
        /// </summary>
        public int LayoutSectionNumber { get; set; }
        /// <summary>
        /// Base attribute of which this attribute is a specialization.
        /// </summary>
        public AttributeDefinitionVM Attribute { get; set; }
        public bool HasCondition { get; set; }
        public bool HasAnySubFormAttribute { get; set; }
        public string DefaultValue { get; set; }
        public string DataFilter { get; set; }
        public string ControlOptions { get; set; }
        public Guid? SelectViewDefinitionId { get; set; }
        public string Label { get; set; }

        /// <summary>
        /// Only top-level asset or configuration-item attributes can nest sub-attributes. Throws
        /// when Attribute is null and ParentId is null.
        /// </summary>
        public bool CanHaveSubAttributes
        {
            get
            {
                if (ParentId == null && (Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets 
                    || Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems))
                    return true;
                return false;
            }
        }
    }
}
