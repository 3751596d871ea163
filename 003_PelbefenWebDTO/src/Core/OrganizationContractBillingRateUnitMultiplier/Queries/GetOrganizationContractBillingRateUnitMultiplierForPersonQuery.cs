/*
 * Single multiplier query that adds a non-nullable PersonId Guid to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries
{
    public class GetOrganizationContractBillingRateUnitMultiplierForPersonQuery : BaseQuery
    {
        public Guid PersonId { get; set; }
    }
}
