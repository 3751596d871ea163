/*
 * Flat row of billing results for one organization, placing the subscription or hourly figures and
 * the unit-based figures side by side.
 */
namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRate
{
    public class OrganizationBillingResultGridInlineDto
    {
        /// <summary>
        /// OrganizationId is nullable, so a row need not point to an organization.
        /// </summary>
        public Guid? OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public decimal TotalAmount { get; set; }

        //Subscription or Hourly
        public int TotalHoursInMinutes { get; set; }
        public decimal SubscriptionAmount { get; set; }
        public decimal HourlyAmount { get; set; }
        public decimal HourlyAmountOvertime { get; set; }   //overtime amount when taking subscription hours

        public int SubscriptionHoursLimitInMinutes { get; set; }
        /// <summary>
        /// The limit, remaining and overtime values are all in minutes, alongside the decimal
        /// amounts above.
        /// </summary>
        public int SubscriptionHoursRemainingInLimitInMinutes { get; set; }
        public int SubscriptionHoursAmountOvertimeInMinutes { get; set; }

        //Unit based
        public int UnitBasedUnitDurationInMinutes { get; set; }
        public decimal UnitBasedFlatFeeAmount { get; set; }
        /// <summary>
        /// Unit counts are decimal, so fractional units can be held.
        /// </summary>
        public decimal UnitBasedUnitsLimit { get; set; } 
        public decimal UnitBasedTotalUnits { get; set; }
        public decimal UnitBasedUnitsRemainingInLimit { get; set; }
        public decimal UnitBasedExtraUnits { get; set; }
        public decimal UnitBasedExtraUnitRate { get; set; }
        public decimal UnitBasedExtraUnitTotalAmount { get; set; }
        public decimal UnitBasedTotalAmount { get; set; }   //flatFee + UnitBasedExtraUnitTotalAmount
    }
}
