/*
 * Document selection model for the "Organizations/SelectOrganizationChildSLAContractView" partial,
 * adding an OrganizationId and an optional SLAContractTypeId to the base selection.
 */
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class SelectOrganizationChildSLAContractVM : SelectDocumentsVM
    {
        public Guid? SLAContractTypeId { get; set; }

        public Guid OrganizationId { get; set; }

        public SelectOrganizationChildSLAContractVM() : base("Organizations/SelectOrganizationChildSLAContractView")
        {

        }
    }
}
