/*
 * List query for location grid rows, optionally limited to one organization.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Queries
{
    public class GetLocationStructureGridInLineListQuery : BaseListQuery
    {
        public Guid? OrganizationId { get; set; }
    }
}
