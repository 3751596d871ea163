/*
 * Single structure query with an optional hasChildren flag.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries
{
    public class GetOrganizationalStructureQuery : BaseQuery
    {
        public bool? hasChildren { get; set; }
    }
}
