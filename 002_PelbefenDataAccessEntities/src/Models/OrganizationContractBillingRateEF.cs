/*
 * Holds one billing rate as plain stored values: a name, integer kind and period codes,
 * subscription and hourly amounts, hour limits, a unit length in minutes and an optional rounding
 * interval. OrganizationRelationEF points to it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class OrganizationContractBillingRateEF : HorizonEntityBase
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
}
