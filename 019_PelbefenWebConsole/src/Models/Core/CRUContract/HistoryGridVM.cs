/*
 * Builds the version-history grid for one contract and the row model behind it. The grid fetches
 * rows by Ajax. Each row is built from a history DTO, copying its fields and turning its parties
 * into party view models. The row derives display text for the value and the contract period.
 * CRUContractHistoryPageVM pairs the contract form with this grid.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.CRUContract;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CRUContract
{
    public class CRUContractHistoryGridVM : GridReportVM<CRUContractHistoryInlineVM>
    {
        /// <summary>
        /// Rows are loaded by Ajax from the AllHistory action of CRUContracts, with the contract id
        /// passed as the route value "contractId".
        /// </summary>
        public CRUContractHistoryGridVM(Guid contractId) : base("CRUContractHistoryGrid")
        {
            this.DataSource = new AjaxGridDataSource(
                readAction: "AllHistory",
                readController: "CRUContracts",
                routeData: new { contractId },
                readData: ""
            );
        }

        /// <summary>
        /// Columns appear in this order, and none of them can be filtered or sorted. Each binds to
        /// a row property through nameof. Several render through a client template named by its
        /// string. The value column binds the raw SubjectValue rather than SubjectValueDisplay.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Version)).Filterable(false).Sortable(false);
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Author)).Filterable(false).Sortable(false);
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime).Filterable(false).Sortable(false);
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Number)).Filterable(false).Sortable(false).Template("cruNumberTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.WithoutContractNumber)).Filterable(false).Sortable(false).Template("cruWithoutContractNumberTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.DateOfConclusion)).Format(GridDataColumnFormat.ShortDate).Filterable(false).Sortable(false);
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Status)).Filterable(false).Sortable(false).Template("cruContractStatusTemplate");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.EndDate)).Format(GridDataColumnFormat.ShortDate).Filterable(false).Sortable(false);
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.ContractPeriod)).Filterable(false).Sortable(false).Template("cruContractPeriodTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Parties)).Filterable(false).Sortable(false).Template("cruContractPartyHistory");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Subject)).Filterable(false).Sortable(false).Template("cruSubjectTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.SubjectValue)).Filterable(false).Sortable(false).Template("cruSubjectValueTemplate");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.SubjectValueDescription)).Filterable(false).Sortable(false).Template("cruSubjectValueDescriptionTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.IsFinancedFromFunds)).Filterable(false).Sortable(false).Template("cruIsFinancedFromFundsTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.JSFPDepartment)).Filterable(false).Sortable(false).Template("cruJSFPDepartmentTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.Reason)).Filterable(false).Sortable(false).Template("cruReasonTempl");
            yield return new GridDataColumn(nameof(CRUContractHistoryInlineVM.OxStatus)).Filterable(false).Sortable(false).Template("cruContractOxStatusTemplate");
        }
    }

    /// <summary>
    /// One history row, that is one saved version of a contract. All values are set by the DTO
    /// constructor.
    /// </summary>
    public class CRUContractHistoryInlineVM
    {
        public Guid Id { get; set; }

        [Display(Name = nameof(Version))]
        public int Version { get; set; }

        public string Author { get; set; }

        public DateTime CreatedDate { get; set; }

        [Display(Name = nameof(Number))]
        public string Number { get; set; }

        [Display(Name = nameof(WithoutContractNumber))]
        public bool WithoutContractNumber { get; set; }

        [Display(Name = nameof(DateOfConclusion))]
        public DateOnly DateOfConclusion { get; set; }

        [Display(Name = nameof(JSFPDepartment))]
        public string JSFPDepartment { get; set; }

        [Display(Name = nameof(Subject))]
        public string Subject { get; set; }

        [Display(Name = nameof(SubjectValue))]
        public decimal? SubjectValue { get; set; }

        [Display(Name = nameof(SubjectValue))]
        public string SubjectValueDisplay => SubjectValue.HasValue ? $"{SubjectValue.Value:0.00} ZŁ" : "-";

        [Display(Name = nameof(SubjectValueDescription))]
        public string SubjectValueDescription { get; set; }

        [Display(Name = nameof(IsFinancedFromFunds))]
        public bool IsFinancedFromFunds { get; set; }

        [Display(Name = nameof(Status))]
        public CRUContractStatus Status { get; set; }

        [Display(Name = nameof(EndDate))]
        public DateTime? EndDate { get; set; }

        #region Czas obowiązywania
        public string ContractPeriod => FormatPeriod();

        /// <summary>
        /// The checks run in order: indefinite first, then the date range, then number plus unit.
        /// Only positive years, months and days are shown.
        /// </summary>
        public string FormatPeriod()
        {
            // IsIndefinitePeriod is set only when the number and both dates are all missing.
            if (IsIndefinitePeriod)
                return "nieoznaczony";

            NodaTime.Period period;

            if (PeriodType == CRUContractPeriodType.Range)
            {
                // A StartEndDate row with a missing start or end has no computable period and
                // shows "-".
                if (!ConclusionDateStart.HasValue || !ConclusionDateEnd.HasValue)
                    return "-";
                // Each DateOnly is taken at midnight and converted to a NodaTime LocalDate, so
                // only the calendar date counts.
                var startDate = NodaTime.LocalDate.FromDateTime(ConclusionDateStart.Value.ToDateTime(TimeOnly.MinValue));
                var endDate = NodaTime.LocalDate.FromDateTime(ConclusionDateEnd.Value.ToDateTime(TimeOnly.MinValue));
                // From 2024-01-15 to 2025-03-20 gives 1 year 2 months 5 days. An end before the
                // start yields negative parts, which the checks below skip.
                period = NodaTime.Period.Between(startDate, endDate, NodaTime.PeriodUnits.Days | NodaTime.PeriodUnits.Months | NodaTime.PeriodUnits.Years);
            }
            else
            {
                // A fixed base date turns a count and unit into a normalized period. 14 months
                // reaches 2001-03-01 and shows as 1 year 2 months. 400 days reaches 2001-02-04 and
                // shows as 1 year 1 month 3 days.
                var baseDate = new NodaTime.LocalDate(2000, 1, 1);
                // A missing number becomes -1, which moves the target before the base, so every
                // part is negative and the result is "0 dni". A null or unknown unit leaves the
                // target at the base, with the same result.
                var periodNum = PeriodNumber ?? -1;
                NodaTime.LocalDate targetDate = PeriodUnitTime switch {
                    CRUContractPeriodUnitType.Day => baseDate.PlusDays(periodNum),
                    CRUContractPeriodUnitType.Month => baseDate.PlusMonths(periodNum),
                    CRUContractPeriodUnitType.Year => baseDate.PlusYears(periodNum),
                    _ => baseDate
                };
                period = NodaTime.Period.Between(baseDate, targetDate, NodaTime.PeriodUnits.Days | NodaTime.PeriodUnits.Months | NodaTime.PeriodUnits.Years);
            }

            // The parts are joined by single spaces, largest unit first. Each number is followed
            // by the word the pluralizing helper returns for it.
            var parts = new List<string>();

            if (period.Years > 0)
                parts.Add($"{period.Years} {Pelbefen.Web.Console.Helpers.DateTimeHelper.PluralizeYear(period.Years, null)}");
            if (period.Months > 0)
                parts.Add($"{period.Months} {Pelbefen.Web.Console.Helpers.DateTimeHelper.PluralizeMonth(period.Months, null)}");
            if (period.Days > 0)
                parts.Add($"{period.Days} {Pelbefen.Web.Console.Helpers.DateTimeHelper.PluralizeDay(period.Days, null)}");

            // An all-zero or all-negative period gives "0 dni" rather than an empty string.
            return parts.Count > 0 ? string.Join(" ", parts) : "0 dni";
        }
        #endregion

        #region Konstruktor
        /// <summary>
        /// Copies the DTO field by field. Each call rebuilds the party list, so the row holds its
        /// own view models.
        /// </summary>
        public CRUContractHistoryInlineVM(CRUContractHistoryInlineDto dto)
        {
            Id = dto.Id;
            Version = dto.Version;
            Author = dto.Author;
            CreatedDate = dto.CreatedDate;
            Number = dto.Number;
            DateOfConclusion = dto.DateOfConclusion;
            Status = dto.Status;
            EndDate = dto.EndDate;
            Subject = dto.Subject;
            SubjectValue = dto.SubjectValue;
            SubjectValueDescription = dto.SubjectValueDescription;
            IsFinancedFromFunds = dto.IsFinancedFromFunds;
            JSFPDepartment = dto.JSFPDepartment;
            OxStatus = dto.OxStatus;
            Reason = dto.Reason;
            PeriodType = dto.PeriodType;
            ConclusionDateStart = dto.ConclusionDateStart;
            ConclusionDateEnd = dto.ConclusionDateEnd;
            PeriodNumber = dto.PeriodNumber;
            PeriodUnitTime = dto.PeriodUnitTime;
            // This is derived from the DTO rather than copied, so a period type alone does not
            // mark a row as indefinite.
            IsIndefinitePeriod = !dto.PeriodNumber.HasValue && !dto.ConclusionDateStart.HasValue && !dto.ConclusionDateEnd.HasValue;
            // The party DTO's Id goes into UniqueId, leaving Id null. Display values are seeded
            // from NIP and REGON. ExcludeDataDisclosure is true exactly when a legal basis is
            // present.
            CRUParties = dto.Parties.Select(p => new CRUContractPartyVM
            {
                UniqueId = p.Id,
                Index = p.Index,
                Name = p.Name,
                NIP = p.NIP,
                REGON = p.REGON,
                AddressCity = p.AddressCity,
                AddressStreet = p.AddressStreet,
                AddressZipCode = p.AddressZipCode,
                AddressApartmentNumber = p.AddressApartmentNumber,
                AddressPropertyNumber = p.AddressPropertyNumber,
                AddressProvince = p.AddressProvince,
                AddressCommune = p.AddressCommune,
                AddressCounty = p.AddressCounty,
                AddressCountry = p.AddressCountry,
                IsConsortium = p.IsConsortium,
                IsContractingOrganization = p.IsContractingOrganization,
                PartyType = p.PartyType,
                NationalIdNumber = p.NationalIdNumber,
                PersonFirstName = p.PersonFirstName,
                PersonLastName = p.PersonLastName,
                InformationConfidentialityExclusionLegalBasis = p.InformationConfidentialityExclusionLegalBasis,
                InformationConfidentialityExclusionLegalBasisOther = p.InformationConfidentialityExclusionLegalBasisOther,
                InformationConfidentialityExclusionAuthority = p.InformationConfidentialityExclusionAuthority,
                NIP_DisplayValue = p.NIP,
                REGON_DisplayValue = p.REGON,
                ExcludeDataDisclosure = p.InformationConfidentialityExclusionLegalBasis.HasValue,
                DataDisclosure = null,
                ContractPageType = null,
                SearchMode = null
            }).ToList();
            // Replaces the default empty list with whatever the DTO carries.
            ChangedFields = dto.ChangedFields;
        }
        #endregion

        public CRUContractPeriodType PeriodType { get; set; }
        public DateOnly? ConclusionDateStart { get; set; }
        public DateOnly? ConclusionDateEnd { get; set; }
        public int? PeriodNumber { get; set; }
        public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }
        public bool IsIndefinitePeriod { get; set; }
        /// <summary>
        /// Party view models built in the constructor. The Parties text column does not read them.
        /// </summary>
        public List<CRUContractPartyVM> CRUParties { get; set; }

        #region Strony umowy
        public string Parties => FormatParties();

        public string FormatParties()
        {
            return "";
        }
        #endregion

        public string Reason { get; set; }

        [Display(Name = nameof(OxStatus))]
        public CRUContractPelbefenStatus OxStatus { get; set; }

        /// <summary>
        /// Starts as an empty list so a row built outside the DTO constructor never has a null
        /// collection.
        /// </summary>
        public List<string> ChangedFields { get; set; } = new();
    }

    /// <summary>
    /// Holds the contract form shown above the history grid, together with that grid.
    /// </summary>
    public class CRUContractHistoryPageVM
    {
        public Core.Document.CRUContractFormVM CRUContract { get; set; }
        public CRUContractHistoryGridVM Grid { get; set; }
    }
}
