/*
 * List query for organization billing results; BillingKind and BillingPeriod are 0 when unset,
 * while Month, Year and Quarter may stay null.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationBillingResultListQuery : BaseListQuery
  {
    public int BillingKind { get; set; }
    public int BillingPeriod { get; set; }
    public int? Month { get; set; }
    public int? Year { get; set; }
    public int? Quarter { get; set; }
  }
}
