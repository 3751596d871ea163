/*
 * Holds a form tab's id, the id of its form and its translated label.
 */
namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class FormAttributeTabVM
    {
        public Guid? Id { get; set; }
        public Guid? FormId { get; set; }
        public string LabelTranslated { get; set; }
    }
}
