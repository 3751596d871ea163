/*
 * List query for parent locations related to an organization, given optionally by OrganizationId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Queries
{
    public class GetParentLocationStructureRelatedToOrganizationListQuery : BaseListQuery
    {
        public Guid? OrganizationId { get; set; }
    }
}
