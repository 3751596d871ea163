/*
 * List query taking a non-nullable OrganizationId and an optional ParentId.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries
{
    public class GetOrganizationParentOrganizationalStructuresListQuery : BaseListQuery
    {
        public Guid OrganizationId { get; set; }
        public Guid? ParentId { get; set; }
    }
}
