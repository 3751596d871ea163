/*
 * Single-rate query keyed by an IssueId added to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries
{
    public class GetOrganizationContractBillingRateFirstForIssueQuery : BaseQuery
    {
        public Guid IssueId { get; set; }
    }
}
