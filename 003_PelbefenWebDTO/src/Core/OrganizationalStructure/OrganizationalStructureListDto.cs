/*
 * Slim list row for a structure node: its id, names, optional parent, organization and domain
 * controller links, and a hasChildren flag.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure
{
    public class OrganizationalStructureListDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FullPathName { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? DomainControllerId { get; set; }
        public Guid? ParentId { get; set; }
        public bool hasChildren { get; set; }
    }
}
