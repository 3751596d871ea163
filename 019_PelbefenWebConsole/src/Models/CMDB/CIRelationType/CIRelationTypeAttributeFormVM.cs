/*
 * Holds the modal data for linking one attribute definition to a CI relation type, chosen from the
 * given Attributes list.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeAttributeFormVM : ModalContentVM
    {
        public Guid? CIRelationTypeId { get; set; }

        [Display(Name = "Attribute")]
        [Required(ErrorMessage = "Attribute is required.")]
        public Guid? AttributeId { get; set; }
        public List<AttributeDefinitionVM> Attributes { get; set; }

        public CIRelationTypeAttributeFormVM() : base("CIRelationTypeAttributes/CIRelationTypeAttributeView")
        {
        }
    }
}
