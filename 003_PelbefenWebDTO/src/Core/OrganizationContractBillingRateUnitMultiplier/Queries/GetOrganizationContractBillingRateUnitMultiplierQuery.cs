/*
 * Single multiplier query with no members beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries
{
    public class GetOrganizationContractBillingRateUnitMultiplierQuery : BaseQuery
    {
    }
}
