/*
 * List query for location structure types that adds no filters.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Queries
{
    public class GetLocationStructureTypesListQuery : BaseListQuery
    {
    }
}
