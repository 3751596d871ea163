/*
 * Two modal view models for attribute definitions. The first collects attribute, parent and form
 * ids plus a tab name; the second collects the default-value choice for one form attribute. Each
 * passes a fixed view path to ModalContentVM from its parameterless constructor.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class SelectAttributesToFormsVM : ModalContentVM
    {
        /// <summary>
        /// Required fails only when the list is null; an empty list still passes validation.
        /// </summary>
        [Display(Name = "Attribute")]
        [Required(ErrorMessage = "Attribute is required.")]
        public List<Guid> AttributeIds { get; set; }
        
        /// <summary>
        /// These lists have no initialiser, so they start null and must be assigned before use.
        /// </summary>
        public List<Guid> ParentIds { get; set; }
        public List<Guid> FormIds { get; set; }   
        
        [Display(Name = "Tab")]
        public string? TabName { get; set; }
        public List<AttributeDefinitionVM> Attributes { get; set; }
        public List<FormAttributeTabVM> Tabs { get; set; }
        public string? ControllerName { get; set; }
        public SelectAttributesToFormsVM() : base("AttributeDefinition/SelectAttributesToFormsView")
        {
        }
    }

    public class SelectFormAttributeDefaultValueVM : ModalContentVM
    {
        public BusinessObjectType BusinessObjectType { get; set; }
        /// <summary>
        /// null! only silences nullable warnings; the property still starts null until set.
        /// </summary>
        public FormAttributeValueVM Attribute { get; set; } = null!;
        public Guid? AttributeCode { get; set; }

        [Display(Name = "Logged user as default value")] 
        public bool LoggedInUserAsDefaultValue { get; set; } = false;
        
        [Display(Name = "Set initial value to current date and time")]
        public bool SetInitialValueToCurrentDateTime { get; set; }

        [Display(Name = "Clear default value")]
        public bool ClearDefaultValue { get; set; } = false;
        
        public SelectFormAttributeDefaultValueVM() : base("AttributeDefinition/SelectFormAttributeDefaultValueView")
        {
        }
    }
}
