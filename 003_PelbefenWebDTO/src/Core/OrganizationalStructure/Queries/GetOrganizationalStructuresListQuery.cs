/*
 * List query adding optional OrganizationId and ParentId filters to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries
{
    public class GetOrganizationalStructuresListQuery : BaseListQuery
    {
        public Guid? OrganizationId { get; set; }
        public Guid? ParentId { get; set; }
    }
}
