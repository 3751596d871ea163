/*
 * List query for locations, optionally limited to one organization through organizationId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Queries
{
    public class GetLocationStructureListQuery : BaseListQuery
    {
        public Guid? organizationId { get; set; }
    }
}
