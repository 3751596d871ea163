/*
 * Grid list query whose only added filter is an optional OrganizationId, which may be left null.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries
{
    public class GetOrganizationContractBillingRateGridInlineListQuery : BaseListQuery
    {
        public Guid? OrganizationId { get; set; }
    }
}
