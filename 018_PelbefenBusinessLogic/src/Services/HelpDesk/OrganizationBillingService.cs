/*
 * Computes per-organization billing amounts for one contract billing kind and period, from
 * contract rate records and logged worktime. GetBilling loads rates for every organization of a
 * kind, while GetFirstOrganizationBillingByKind wraps one organization's first rate in the same
 * dictionary shape; both then dispatch to a per-kind calculator. Subscription billing runs a
 * flat-fee pass and an overtime pass and merges them by organization id, summing totals. Each
 * calculator looks up the organization name and worktime for every organization through repository
 * calls, and worktime is bounded by a date range built from the billing period.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Organization;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk
{
    /// <summary>
    /// Holds one organization's billing figures; each calculator fills only its own group of
    /// properties, so the rest keep their default of zero or null.
    /// </summary>
    public class OrganizationBillingResult
    {
        public Guid OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public decimal TotalAmount { get; set; }
        public int TotalHoursInMinutes { get; set; }

        public decimal SubscriptionAmount { get; set; }
        public decimal HourlyAmount { get; set; }
        public decimal HourlyAmountOvertime { get; set; }
        public int SubscriptionHoursLimitInMinutes { get; set; }
        /// <summary>
        /// Minutes still available under the limit, clamped at zero: a limit of 600 with 450 worked
        /// gives 150, and 700 worked gives 0.
        /// </summary>
        public int SubscriptionHoursRemainingInLimitInMinutes 
        { 
            get { return Math.Max(0, this.SubscriptionHoursLimitInMinutes - TotalHoursInMinutes); }
        }
        /// <summary>
        /// Minutes past the limit, clamped at zero: a limit of 600 with 700 worked gives 100.
        /// </summary>
        public int SubscriptionHoursAmountOvertimeInMinutes 
        { 
            get { return Math.Max(0, TotalHoursInMinutes - this.SubscriptionHoursLimitInMinutes);  }
        }
        public int UnitBasedUnitDurationInMinutes { get; set; }
        public decimal UnitBasedFlatFeeAmount { get; set; }
        /// <summary>
        /// Filled from the rate's SubscriptionHoursLimit, but counted in units of
        /// UnitBasedUnitDurationInMinutes rather than hours.
        /// </summary>
        public decimal UnitBasedUnitsLimit { get; set; }
        public decimal UnitBasedTotalUnits { get; set; }
        public decimal UnitBasedUnitsRemainingInLimit { get; set; }
        public decimal UnitBasedExtraUnits { get; set; }
        public decimal UnitBasedExtraUnitRate { get; set; }
        public decimal UnitBasedExtraUnitTotalAmount { get; set; }
        public decimal UnitBasedTotalAmount { get; set; }
    }

    public class OrganizationBillingService
    {
        private readonly DAOContext _context;
        public OrganizationBillingService(DAOContext context)
        { 
            this._context = context;
        }

        /// <summary>
        /// Missing month, year or quarter default to the current UTC values, which set the worktime
        /// date range; any billing kind without a branch here returns null.
        /// </summary>
        public async Task<List<OrganizationBillingResult>?> GetBilling(OrganizationContractBillingKind billingKind, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter)
        {
            // Rates come keyed by organization id, each key holding a list of rate records for
            // that organization.
            var rates = await this._context.OrganizationContractBillingRateRepository.GetOrganizationContractBillingRateDictionaryByKind(billingKind, billingPeriod);

            if (billingKind == OrganizationContractBillingKind.Subscription)
                return await CalculateForSubscriptionAndOvertime(rates, billingPeriod, month ?? DateTime.UtcNow.Month, year ?? DateTime.UtcNow.Year, quarter ?? DateTime.UtcNow.GetCurrentQuarterNumber());

            if (billingKind == OrganizationContractBillingKind.Hourly)
                return await CalculateForHourly(rates, billingPeriod, month ?? DateTime.UtcNow.Month, year ?? DateTime.UtcNow.Year, quarter ?? DateTime.UtcNow.GetCurrentQuarterNumber());

            if (billingKind == OrganizationContractBillingKind.UnitBased)
            {
                // Unit-based billing uses only the first rate per organization; an empty list maps
                // to null, and that organization is skipped later.
                var rateDict = rates.ToDictionary(x => x.Key, x => x.Value.FirstOrDefault());
                return await CalculateForUnitBased(rateDict, billingPeriod, month ?? DateTime.UtcNow.Month, year ?? DateTime.UtcNow.Year, quarter ?? DateTime.UtcNow.GetCurrentQuarterNumber());
            }

            return null;
        }
        /// <summary>
        /// Uses the rate's own BillingPeriod and the current UTC month, year and quarter; returns
        /// null when the organization has no rate of this kind or the kind has no branch.
        /// </summary>
        public async Task<OrganizationBillingResult?> GetFirstOrganizationBillingByKind(Guid organizationId, OrganizationContractBillingKind billingKind)
        {
            var rate = await this._context.OrganizationContractBillingRateRepository.GetFirstOrganizationContractBillingRateByKind(organizationId, billingKind);
            if (rate == null)
                return null;

            // Puts the single rate into the dictionary shape the calculators expect, so the same
            // code paths serve one organization or all of them.
            var rates = new Dictionary<Guid, List<OrganizationContractBillingRate>>() { { organizationId, new List<OrganizationContractBillingRate> { rate } } };

            if (billingKind == OrganizationContractBillingKind.Subscription)
                return (await CalculateForSubscriptionAndOvertime(rates, (OrganizationContractBillingPeriod)rate.BillingPeriod, DateTime.UtcNow.Month, DateTime.UtcNow.Year, DateTime.UtcNow.GetCurrentQuarterNumber())).FirstOrDefault();

            if (billingKind == OrganizationContractBillingKind.Hourly)
                return (await CalculateForHourly(rates, (OrganizationContractBillingPeriod)rate.BillingPeriod, DateTime.UtcNow.Month, DateTime.UtcNow.Year, DateTime.UtcNow.GetCurrentQuarterNumber())).FirstOrDefault();

            if (billingKind == OrganizationContractBillingKind.UnitBased)
            {
                var rateDict = rates.ToDictionary(x => x.Key, x => x.Value.FirstOrDefault());
                return (await CalculateForUnitBased(rateDict, (OrganizationContractBillingPeriod)rate.BillingPeriod, DateTime.UtcNow.Month, DateTime.UtcNow.Year, DateTime.UtcNow.GetCurrentQuarterNumber())).FirstOrDefault();
            }

            return null;
        }

        #region Private Methods
        /// <summary>
        /// Bills the flat subscription fee: the SubscriptionAmount of every rate is summed and
        /// scaled by the period multiplier, so rates of 100 and 50 on a quarterly period give 450.
        /// The displayed fee, overtime rate and hour limit come from the first rate only.
        /// </summary>
        private async Task<List<OrganizationBillingResult>> CalculateForSubscription(Dictionary<Guid, List<OrganizationContractBillingRate>> rates, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter)
        {
            var result = new List<OrganizationBillingResult>();
            foreach (var rate in rates)
            {
                var orgName = await this.GetOrganizationName(rate.Key);
                var totalAmount = rate.Value.Select(x => x.SubscriptionAmount).Sum() * GetAmountMultiplier(billingPeriod);

                result.Add(new OrganizationBillingResult()
                {
                    OrganizationId = rate.Key,
                    OrganizationName = orgName,
                    TotalAmount = totalAmount,
                    TotalHoursInMinutes = (int)await this.GetOrganizationHoursWorktime(rate.Key, billingPeriod, month, year, quarter),
                    SubscriptionAmount = rate.Value.FirstOrDefault()?.SubscriptionAmount ?? 0,
                    HourlyAmountOvertime = rate.Value.FirstOrDefault()?.HourlyAmountOvertime ?? 0,
                    SubscriptionHoursLimitInMinutes = (rate.Value.FirstOrDefault()?.SubscriptionHoursLimit ?? 0) * 60
                });
            }
            return result;
        }

        /// <summary>
        /// Bills hours beyond the subscription limit for each rate. The limit is scaled by the
        /// period multiplier, so a 10-hour limit becomes 30 hours for a quarter. Example, monthly:
        /// 750 minutes is 12.5 hours; with a 10-hour limit and an overtime rate of 40, that is 2.5
        /// × 40 = 100.
        /// </summary>
        private async Task<List<OrganizationBillingResult>> CalculateForSubscriptionOvertime(Dictionary<Guid, List<OrganizationContractBillingRate>> rates, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter)
        {
            var result = new List<OrganizationBillingResult>();
            foreach (var rate in rates)
            {
                decimal amount = 0;
                // The int cast drops any fractional minutes before conversion to hours.
                var orgWorktimeMinutes = (int)await this.GetOrganizationHoursWorktime(rate.Key, billingPeriod, month, year, quarter);
                var orgWorktimeHours = (decimal)orgWorktimeMinutes / 60;

                foreach (var r in rate.Value)
                {
                    var subscriptionLimit = (decimal)(GetAmountMultiplier(billingPeriod) * r.SubscriptionHoursLimit);
                    var overHours = orgWorktimeHours - subscriptionLimit;

                    // Worktime at or under the limit adds nothing, so overtime is never negative.
                    if (overHours > 0)
                        amount += overHours * r.HourlyAmountOvertime;
                }

                var orgName = await this.GetOrganizationName(rate.Key);
                result.Add(new OrganizationBillingResult() 
                    {
                        OrganizationId = rate.Key,
                        OrganizationName = orgName, 
                        TotalAmount = amount,
                        TotalHoursInMinutes = orgWorktimeMinutes,
                        SubscriptionAmount = rate.Value.FirstOrDefault()?.SubscriptionAmount ?? 0,
                        HourlyAmountOvertime = rate.Value.FirstOrDefault()?.HourlyAmountOvertime ?? 0,
                        SubscriptionHoursLimitInMinutes = (rate.Value.FirstOrDefault()?.SubscriptionHoursLimit ?? 0) * 60
                    });
            }
            return result;
        }

        /// <summary>
        /// The flat-fee list is the base, so its display fields survive the merge, and the overtime
        /// pass adds only its TotalAmount. Both passes query names and worktime separately.
        /// </summary>
        private async Task<List<OrganizationBillingResult>> CalculateForSubscriptionAndOvertime(Dictionary<Guid, List<OrganizationContractBillingRate>> rates, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter)
        {
            var result1 = await this.CalculateForSubscription(rates, billingPeriod, month, year, quarter);
            var result2 = await this.CalculateForSubscriptionOvertime(rates, billingPeriod, month, year, quarter);

            return JoinBillingResults(result1, result2);
        }

        /// <summary>
        /// Bills a flat fee plus extra units beyond an allowance, using worktime fetched with
        /// userMultiplier set. Every step is rounded to two decimals, away from zero. Example: 390
        /// worked minutes with 30-minute units gives 13 units; with a limit of 10, that is 3 extra;
        /// at a rate of 25 that is 75, and a fee of 200 makes 275. TotalHoursInMinutes is not set
        /// here.
        /// </summary>
        private async Task<List<OrganizationBillingResult>> CalculateForUnitBased(Dictionary<Guid, OrganizationContractBillingRate?> rates, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter)
        {
            var result = new List<OrganizationBillingResult>();

            foreach (var rate in rates)
            {
                if (rate.Value == null)
                    continue;

                var orgName = await this.GetOrganizationName(rate.Key);
                // A zero or negative unit duration falls back to 60, which also keeps the division
                // below from dividing by zero.
                var unitDurationMinutes = rate.Value.UnitDurationInMinutes > 0 ? rate.Value.UnitDurationInMinutes : 60;
                var totalHoursWorked = await this.GetOrganizationHoursWorktime(rate.Key, billingPeriod, month, year, quarter, userMultiplier: true);
                // The worktime value is divided by minutes per unit, so 100 minutes with 60-minute
                // units gives 1.666…, rounded to 1.67.
                var totalUnits = Math.Round(totalHoursWorked / unitDurationMinutes, 2, MidpointRounding.AwayFromZero);

                var flatFeeAmount = Math.Round(rate.Value.SubscriptionAmount, 2, MidpointRounding.AwayFromZero);
                var unitsLimit = (decimal)rate.Value.SubscriptionHoursLimit;

                // At most one of extraUnits and unitsRemainingInLimit is above zero, because both
                // are clamped at zero from opposite differences.
                var extraUnits = Math.Round(Math.Max(0, totalUnits - unitsLimit), 2, MidpointRounding.AwayFromZero);
                var unitsRemainingInLimit = Math.Round(Math.Max(0, unitsLimit - totalUnits), 2, MidpointRounding.AwayFromZero);

                var extraUnitRate = Math.Round(rate.Value.HourlyAmountOvertime, 2, MidpointRounding.AwayFromZero);
                // Multiplies values that were already rounded, then rounds the product again.
                var extraUnitTotalAmount = Math.Round(extraUnits * extraUnitRate, 2, MidpointRounding.AwayFromZero);
                var unitBasedTotalAmount = Math.Round(flatFeeAmount + extraUnitTotalAmount, 2, MidpointRounding.AwayFromZero);

                result.Add(new OrganizationBillingResult
                {
                    OrganizationId = rate.Key,
                    OrganizationName = orgName,
                    TotalAmount = unitBasedTotalAmount,
                    UnitBasedUnitDurationInMinutes = unitDurationMinutes,
                    UnitBasedFlatFeeAmount = flatFeeAmount,
                    UnitBasedUnitsLimit = unitsLimit,
                    UnitBasedTotalUnits = totalUnits,
                    UnitBasedUnitsRemainingInLimit = unitsRemainingInLimit,
                    UnitBasedExtraUnits = extraUnits,
                    UnitBasedExtraUnitRate = extraUnitRate,
                    UnitBasedExtraUnitTotalAmount = extraUnitTotalAmount,
                    UnitBasedTotalAmount = unitBasedTotalAmount
                });
            }

            return result;
        }

        /// <summary>
        /// Charges worked hours at each rate's HourlyAmount and sums over all rates, with no period
        /// multiplier: 90 minutes is 1.5 hours, which at 40 gives 60. An empty rate list yields an
        /// amount and HourlyAmount of 0.
        /// </summary>
        private async Task<List<OrganizationBillingResult>> CalculateForHourly(Dictionary<Guid, List<OrganizationContractBillingRate>> rates, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter)
        {
            var result = new List<OrganizationBillingResult>();
            foreach (var rate in rates)
            {
                decimal amount = 0;
                var orgWorktimeMinutes = (int)await this.GetOrganizationHoursWorktime(rate.Key, billingPeriod, month, year, quarter);
                var orgWorktimeHours = (decimal)orgWorktimeMinutes / 60;

                foreach (var r in rate.Value)
                {
                    amount += orgWorktimeHours * r.HourlyAmount;
                }

                var orgName = await this.GetOrganizationName(rate.Key);
                result.Add(new OrganizationBillingResult() 
                    { 
                        OrganizationId = rate.Key, 
                        OrganizationName = orgName, 
                        TotalAmount = amount,
                        TotalHoursInMinutes = orgWorktimeMinutes,
                        HourlyAmount = rate.Value.FirstOrDefault()?.HourlyAmount ?? 0
                    });
            }
            return result;
        }

        /// <summary>
        /// Mutates and returns result1 itself, because joinedResults is the same list reference.
        /// Each overtime entry is added to the first flat-fee entry with the same organization id,
        /// or appended if there is none.
        /// </summary>
        private List<OrganizationBillingResult> JoinBillingResults(List<OrganizationBillingResult> result1, List<OrganizationBillingResult> result2)
        {
            var joinedResults = result1;
            foreach (var r2 in result2)
            {
                var existingResult = joinedResults.Where(x => x.OrganizationId == r2.OrganizationId).FirstOrDefault();
                if (existingResult != null)
                    existingResult.TotalAmount += r2.TotalAmount;
                else
                    joinedResults.Add(r2);
            }
            return joinedResults;
        }

        private async Task<string> GetOrganizationName(Guid organizationId)
        {
            // Loads the whole name dictionary on each call, so callers make one repository call
            // per organization.
            var nameIdDict = await this._context.OrganizationsRepository.GetOrganizationNameIdDictionary();

            if (nameIdDict.ContainsKey(organizationId))
                return nameIdDict[organizationId];

            // An unknown organization id gives an empty name rather than an error.
            return string.Empty;
        }

        /// <summary>
        /// Converts the period selectors into a date range. A null year, month or quarter throws at
        /// .Value, and an out-of-range month throws from the DateTime constructor. Public callers
        /// always pass values.
        /// </summary>
        private async Task<decimal> GetOrganizationHoursWorktime(Guid organizationId, OrganizationContractBillingPeriod billingPeriod, int? month, int? year, int? quarter, bool userMultiplier = false)
        {
            // These initial values remain only for a period value with no case, which leaves a
            // range that starts and ends at the current local time.
            var startDate = DateTime.Now;
            var endDate = DateTime.Now;
            switch (billingPeriod)
            {
                case OrganizationContractBillingPeriod.Monthly:
                    {
                        // Both bounds are midnight dates; whether the last day counts in full
                        // depends on how the repository compares them.
                        startDate = new(year!.Value, month!.Value, 1);
                        endDate = startDate.GetLastDayDateOfCurrentMonth();
                        break;
                    }
                case OrganizationContractBillingPeriod.Quarterly:
                    {
                        // The quarter's first day is derived from January 1 of the year through
                        // the extension, and its last day from that start.
                        startDate = new DateTime(year!.Value, 1, 1).GetFirstDayDateOfQuarter(quarter!.Value);
                        endDate = startDate.GetLastDayDateOfQuarter(quarter!.Value);
                        break;
                    }
                case OrganizationContractBillingPeriod.Annual:
                    {
                        startDate = new(year!.Value, 1, 1);
                        endDate = new(year!.Value, 12, DateTime.DaysInMonth(year!.Value, 12));
                        break;
                    }
            }

            return await this.GetOrganizationHoursWorktime(organizationId, startDate, endDate, userMultiplier);
        }

        /// <summary>
        /// Callers treat the returned value as minutes; an organization with no logged worktime in
        /// the range gets 0.
        /// </summary>
        private async Task<decimal> GetOrganizationHoursWorktime(Guid organizationId, DateTime startDate, DateTime endDate, bool userMultiplier)
        {
            var worktimeDict = await this._context.IssueWorkLogRepository.GetReporterOrganizationWorktimeToBillingDictionary(startDate, endDate, userMultiplier);

            if (worktimeDict.ContainsKey(organizationId))
                return worktimeDict[organizationId];

            return 0;
        }

        /// <summary>
        /// Scales per-month amounts and limits to the billing period: 3 for quarterly and 12 for
        /// annual. Monthly and any other value use 1.
        /// </summary>
        private int GetAmountMultiplier(OrganizationContractBillingPeriod billingPeriod)
        {
            switch (billingPeriod)
            {
                case OrganizationContractBillingPeriod.Monthly:
                    return 1;
                case OrganizationContractBillingPeriod.Quarterly:
                    return 3;
                case OrganizationContractBillingPeriod.Annual:
                    return 12;
                default:
                    return 1;
            }
        }
        #endregion
    }
}
