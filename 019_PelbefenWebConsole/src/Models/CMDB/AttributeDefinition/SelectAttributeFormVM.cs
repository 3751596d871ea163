/*
 * Backs a modal in which attributes are picked from Attributes. ParentAttributeId, FormId and
 * TabId carry optional context, and ControllerName names a controller.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class SelectAttributeFormVM : ModalContentVM
    {
        public SelectAttributeFormVM() : base("AttributeDefinition/SelectAttributeFormView")
        { 
        }

        /// <summary>
        /// Required only rejects a null list, so an empty list still passes validation.
        /// </summary>
        [Display(Name = "Attribute")]
        [Required(ErrorMessage = "Attribute is required.")]
        public List<Guid>? AttributeIds { get; set; }

        public Guid? ParentAttributeId { get; set; }
        public Guid? FormId { get; set; }
        public Guid? TabId { get; set; }

        public List<AttributeDefinitionVM> Attributes { get; set; }
        public string ControllerName { get; set; }
    }
}
