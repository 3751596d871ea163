/*
 * List query carrying a list of ChildIds, much like the Ids that GetPathToRootCommand carries.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries
{
    public class GetPathToRootListQuery : BaseListQuery
    {
        public List<Guid> ChildIds { get; set; }
    }
}
