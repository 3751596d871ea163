/*
 * List query offering organization, billing kind and period, and year, quarter and month filters.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries
{
    public class GetOrganizationContractBillingRateListQuery : BaseListQuery
    {
        /// <summary>
        /// It has both a list of organization ids and a single non-nullable OrganizationId, so an
        /// unset single id is Guid.Empty rather than null.
        /// </summary>
        public List<Guid> OrganizationIds { get; set; }
        public Guid OrganizationId { get; set; }
        public int BillingKind { get; set; }
        public int BillingPeriod { get; set; }
        public int Year { get; set; }
        public int Quarter { get; set; }    //1-4
        public int Month { get; set; }
    }
}
