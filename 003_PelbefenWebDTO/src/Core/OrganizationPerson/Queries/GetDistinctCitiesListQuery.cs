/*
 * Distinct cities list query that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Queries
{
    public class GetDistinctCitiesListQuery : BaseListQuery
    {

    }
}
