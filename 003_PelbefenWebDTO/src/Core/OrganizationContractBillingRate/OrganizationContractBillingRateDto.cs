/*
 * Read model of a contract billing rate. Its kind and period are integers, its amounts are
 * decimals, and its limits and unit length are integer counts.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate
{
    public class OrganizationContractBillingRateDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int BillingKind { get; set; }
        public int BillingPeriod { get; set; }
        public decimal SubscriptionAmount { get; set; }
        public decimal HourlyAmount { get; set; }
        public decimal HourlyAmountOvertime { get; set; }
        public int HoursLimit { get; set; } //value of 0 means unlimited
        public int SubscriptionHoursLimit { get; set; } //value of 0 means unlimited
        public int UnitDurationInMinutes { get; set; }
        /// <summary>
        /// Rounding is an optional TimeSpan, so a rate may carry none.
        /// </summary>
        public TimeSpan? HourlyBillingRounding { get; set; }
    }
}
