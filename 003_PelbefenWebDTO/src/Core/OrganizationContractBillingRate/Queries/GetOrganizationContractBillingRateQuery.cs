/*
 * Single billing-rate query that adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries
{
    public class GetOrganizationContractBillingRateQuery : BaseQuery
    {
    }
}
