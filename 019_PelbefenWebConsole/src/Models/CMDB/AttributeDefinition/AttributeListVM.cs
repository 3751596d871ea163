/*
 * Groups the attribute definition grid models for documents, cost centers, contacts,
 * organizations, persons and location structures into one model. Every grid is nullable, so a
 * caller can fill only the grids it needs and leave the rest null.
 */
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.ContactAttribute;
using Pelbefen.Web.Console.Models.Core.CostCenterAttribute;
using Pelbefen.Web.Console.Models.Core.LocationStructureAttribute;
using Pelbefen.Web.Console.Models.Core.OrganizationAttribute;
using Pelbefen.Web.Console.Models.Core.PersonAttribute;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class AttributeListVM
    {
        public DocumentAttributeDefinitionGridVM? DocumentAttributeDefinitionGrid { get; set; }
        public CostCenterAttributeDefinitionGridVM? CostCenterAttributeDefinitionGrid { get; set; }
        public ContactAttributeDefinitionGridVM? ContactAttributeDefinitionGrid { get; set; }
        public OrganizationAttributeDefinitionGridVM? OrganizationAttributeDefinitionGrid { get; set; }
        public PersonAttributeDefinitionGridVM? PersonAttributeDefinitionGrid { get; set; }
        public LocationStructureAttributeDefinitionGridVM? LocationStructureAttributeDefinitionGrid { get; set; }
    }
}
