/*
 * Grid row for a billing rate, with the same member names and types as
 * OrganizationContractBillingRateDto, listed in a different order.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate
{
    public class OrganizationContractBillingRateGridInlineDto: BaseDto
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
        public TimeSpan? HourlyBillingRounding { get; set; }
        /// <summary>
        /// The unit duration is an int count of minutes, for example 15 for quarter-hour units.
        /// </summary>
        public int UnitDurationInMinutes { get; set; }
    }
}
