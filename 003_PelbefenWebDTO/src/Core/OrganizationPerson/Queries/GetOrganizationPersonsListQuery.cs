/*
 * List query that can be narrowed by an optional PersonId.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Queries
{
    public class GetOrganizationPersonsListQuery : BaseListQuery
    {
        public Guid? PersonId { get; set; }
    }
}
