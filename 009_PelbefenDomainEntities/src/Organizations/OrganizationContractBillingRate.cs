/*
 * Billing settings for a contract: subscription and hourly amounts, an overtime hourly amount,
 * hour limits, unit length in minutes and an optional rounding of billed time. BillingKind and
 * BillingPeriod are stored as plain integers.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Organizations;

public class OrganizationContractBillingRate : BaseModel
{
    public string Name { get; set; }
    public int BillingKind { get; set; }
    public int BillingPeriod { get; set; }
    public decimal SubscriptionAmount { get; set; }
    public decimal HourlyAmount { get; set; }
    public decimal HourlyAmountOvertime { get; set; }
    public int HoursLimit { get; set; }
    public int SubscriptionHoursLimit { get; set; }
    public int UnitDurationInMinutes { get; set; }
    public TimeSpan? HourlyBillingRounding { get; set; }
}
