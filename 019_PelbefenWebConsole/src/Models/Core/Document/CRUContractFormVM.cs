/*
 * Holds the state of a contract edit form and converts it to and from the API types. FromDto fills
 * the model from a CRUContractDto, splitting the parties into OurOrganization and Organizations
 * and rebuilding the disclosure sub-objects from flat fields. After binding, ApplyModelErrors
 * adjusts ModelState and also nulls fields that the chosen period type or disclosure flags make
 * irrelevant. ToCreateCommand and ToUpdateCommand read those cleaned fields, so ApplyModelErrors
 * should run first; both commands append OurOrganization as the party with index 0. FormatPeriod
 * renders the contract length as years, months and days text.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using NodaTime;
using NodaTime.Text;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    /// <summary>
    /// Form model for creating or editing a contract, rendered through the view path passed to the
    /// base class in the constructor.
    /// </summary>
    public class CRUContractFormVM : ModalContentVM, IErrorModelApplicable
    {
        public Guid Id { get; set; }
        /// <summary>
        /// A new form keeps the default Guid.Empty, so IsEdit is false until an Id is loaded by
        /// FromDto or bound from the form.
        /// </summary>
        public bool IsEdit => Id != Guid.Empty;
        /// <summary>
        /// Only the other contract parties; the contracting organization is kept separately in
        /// OurOrganization and is appended by the command builders.
        /// </summary>
        public List<CRUContractPartyVM> Organizations { get; set; } = new List<CRUContractPartyVM>();

        /// <summary>
        /// The list position of each change becomes its Index when the commands are built.
        /// </summary>
        public List<CRUContractChangeVM> Changes { get; set; } = new List<CRUContractChangeVM>();

        public CRUContractFormVM() : base("CRUContracts/EditableCRUContractView") { }

        [Required]
        [Display(Name = "Number")]
        public string? Number { get; set; }
        public string? CRUSystemNumber { get; set; }
        /// <summary>
        /// When true, ApplyModelErrors removes the Required error on Number; FromDto sets it when
        /// the stored number is blank or a single "-".
        /// </summary>
        public bool WithoutContractNumber { get; set; }

        /// <summary>
        /// Data zawarcia
        /// </summary>
        [Display(Name = "Date of conclusion")]
        [Required]
        public DateOnly? DateOfConclusion { get; set; }

        /// <summary>
        /// FromDto sets this when the period number and both dates are all null; ApplyModelErrors
        /// then forces Count type, and both commands send null dates and number.
        /// </summary>
        public bool IsIndefinitePeriod { get; set; }
        public int? OxOrdinalNumber { get; set; }

        /// <summary>
        /// Range uses ConclusionDateStart and ConclusionDateEnd; Count uses PeriodNumber with
        /// PeriodUnitTime. ApplyModelErrors nulls the fields of the mode not chosen.
        /// </summary>
        [Required]
        [Display(Name = "Period type")]
        public CRUContractPeriodType PeriodType { get; set; }
        [Display(Name = "Conslusion date start")]
        public DateOnly? ConclusionDateStart { get; set; }
        [Display(Name = "Conslusion date end")]
        public DateOnly? ConclusionDateEnd { get; set; }
        /// <summary>
        /// The Required check applies only to Count, because ApplyModelErrors removes this key for
        /// Range and for indefinite contracts.
        /// </summary>
        [Required]
        [Display(Name = "Period number")]
        public int? PeriodNumber { get; set; }
        /// <summary>
        /// Has no attribute; ApplyModelErrors adds a manual error when it is missing and PeriodType
        /// is Count.
        /// </summary>
        public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }
        public string? JSFPDepartment { get; set; }



        /// <summary>
        /// Set by InitializeAsync for a new form or by FromDto from the contracting party; both
        /// command builders read its members directly, so it must be set before they are called.
        /// </summary>
        public CRUContractPartyVM OurOrganization { get; set; }
        /// <summary>
        /// When true, Subject is no longer required and SubjectDisclosure carries the legal basis
        /// for withholding it.
        /// </summary>
        public bool ExcludeSubjectDisclosure { get; set; }
        [Required]
        [Display(Name = "Subject")]
        public string Subject { get; set; }

        public CRUContractSelectDisclosureVM SubjectDisclosure { get; set; }

        /// <summary>
        /// Same pattern as ExcludeSubjectDisclosure, applied to SubjectValue and
        /// SubjectValueDisclosure.
        /// </summary>
        public bool ExcludeSubjectValueDisclosure { get; set; }
        [Required]
        [Display(Name = "Subject value")]
        public decimal? SubjectValue { get; set; }

        public CRUContractSelectDisclosureVM SubjectValueDisclosure { get; set; }
        public string? SubjectValueDescription { get; set; }

        public bool IsFinancedFromFunds { get; set; }

        /// <summary>
        /// Status umowy
        /// </summary>
        public CRUContractStatus Status { get; set; }
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Status umowy w obiegu systemowym
        /// </summary>
        public CRUContractPelbefenStatus OxStatus { get; set; }
        public DateTime? OxStatusChangeDate { get; set; }
        /// <summary>
        /// Recomputed on every access from the current OxStatus.
        /// </summary>
        public List<CRUContractAction> AvailableActions => CRUContractPermissions.GetActions(this.OxStatus);

        public DateTime? PublishDate { get; set; }
        public DateTime? UpdatedDate { get; set; }


        /// <summary>
        /// Apply manual model errors.
        /// </summary>
        public void ApplyModelErrors(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState, Microsoft.Extensions.Localization.IStringLocalizer localizer)
        {
            // A contract without a number must not fail on the Required attribute of Number.
            if (WithoutContractNumber)
            {
                modelState.Remove("Number");
            }
            // In range mode the count field is unused, and both dates become mandatory through
            // manual errors.
            if (PeriodType == CRUContractPeriodType.Range)
            {
                modelState.Remove("PeriodNumber");
                if (!ConclusionDateStart.HasValue)
                {
                    modelState.AddModelError(nameof(ConclusionDateStart), localizer["Conslusion date start is required"]);
                }
                if (!ConclusionDateEnd.HasValue)
                {
                    modelState.AddModelError(nameof(ConclusionDateEnd), localizer["Conslusion date end is required"]);
                }
                // Comparing nullable DateOnly values is false when either side is null, so this
                // adds no second error when a date is already missing. For example, a start on the
                // 10th and an end on the 5th of the same month adds the error.
                if (ConclusionDateStart > ConclusionDateEnd)
                {
                    modelState.AddModelError(nameof(ConclusionDateEnd), localizer["Conslusion date end must not be less than starting"]);
                }
            }

            // In count mode a unit is required, so a number alone such as 12 cannot be read as
            // days, months or years.
            if (!PeriodUnitTime.HasValue && PeriodType == CRUContractPeriodType.Count)
            {
                modelState.AddModelError(nameof(PeriodUnitTime), localizer["Unit time is required"]);
            }

            // This runs after the range and unit checks. Removing the PeriodUnitTime key also
            // discards the unit error added above, and resetting the type to Count lets the block
            // further down clear both dates.
            if (IsIndefinitePeriod)
            {
                PeriodNumber = null!;
                PeriodType = CRUContractPeriodType.Count;
                modelState.Remove("PeriodType");
                modelState.Remove("PeriodNumber");
                modelState.Remove("PeriodUnitTime");
            }
            // At least one party other than OurOrganization is required.
            if (!Organizations.Any())
            {
                modelState.AddModelError(nameof(this.Organizations), localizer["Add atleast 1 contract party!"]);
            }

            // An excluded subject may stay empty, so its Required error is removed; the same
            // applies to the subject value below.
            if (ExcludeSubjectDisclosure)
            {
                modelState.Remove(nameof(Subject));
            }
            if (ExcludeSubjectValueDisclosure)
            {
                modelState.Remove(nameof(SubjectValue));
            }

            // When nothing is excluded, the disclosure sub-form is dropped and its nested
            // validation keys are removed so hidden inputs cannot block the save. Nulling it also
            // makes the command builders send null legal-basis fields through the ?. access.
            if (!ExcludeSubjectDisclosure)
            {
                SubjectDisclosure = null!;
                modelState.Remove(nameof(SubjectDisclosure));
                modelState.Remove($"{nameof(SubjectDisclosure)}.Type");
                modelState.Remove($"{nameof(SubjectDisclosure)}.Subject");
                modelState.Remove($"{nameof(SubjectDisclosure)}.OtherDisclosureSubject");
            }
            if (!ExcludeSubjectValueDisclosure)
            {
                SubjectValueDisclosure = null!;
                modelState.Remove(nameof(SubjectValueDisclosure));
                modelState.Remove($"{nameof(SubjectValueDisclosure)}.Type");
                modelState.Remove($"{nameof(SubjectValueDisclosure)}.Subject");
                modelState.Remove($"{nameof(SubjectValueDisclosure)}.OtherDisclosureSubject");
            }

            // Clearing the fields of the mode not chosen stops stale values typed before a mode
            // switch from reaching the commands.
            if (PeriodType == CRUContractPeriodType.Count)
            {
                ConclusionDateStart = null;
                ConclusionDateEnd = null!;
            }
            if (PeriodType == CRUContractPeriodType.Range)
            {
                PeriodNumber = null!;
            }

            // Each party then validates its own fields against the same ModelState and localizer.
            foreach (var item in Organizations)
            {
                item.ApplyModelErrors(modelState, localizer);
            }
        }

        /// <summary>
        /// Loads the organization of type OurOrganization from the API and maps it into the
        /// contracting-party slot, which a new form needs before a command can be built.
        /// </summary>
        public async Task InitializeAsync(ApiContext apiContext, IMapper mapper)
        {
            var ourOrganization = await apiContext.Organizations.GetByTypeCode(OrganizationTypeCode.OurOrganization);
            OurOrganization = mapper.Map<CRUContractPartyVM>(ourOrganization);
        }

        /// <summary>
        /// Builds an edit model from a stored contract, deriving the form flags from the stored
        /// data instead of reading them from the DTO.
        /// </summary>
        public static CRUContractFormVM FromDto(CRUContractDto dto, IMapper mapper)
        {
            // PeriodUnitTime is loaded with GetValueOrDefault, so a missing unit becomes the
            // enum's default value rather than null. A disclosure object is created only when a
            // legal basis is stored, and each Exclude flag mirrors that same null check.
            var model = new CRUContractFormVM
            {
                Id = dto.Id,
                Number = dto.Number,
                CRUSystemNumber = dto.CRUSystemNumber,
                WithoutContractNumber = string.IsNullOrWhiteSpace(dto.Number) || dto.Number == "-",
                DateOfConclusion = dto.DateOfConclusion,
                IsIndefinitePeriod = dto.PeriodNumber == null && dto.ConclusionDateStart == null && dto.ConclusionDateEnd == null,
                OxOrdinalNumber = dto.OxOrdinalNumber,
                PeriodType = dto.PeriodType,
                ConclusionDateStart = dto.ConclusionDateStart,
                ConclusionDateEnd = dto.ConclusionDateEnd,
                PeriodNumber = dto.PeriodNumber,
                PeriodUnitTime = dto.PeriodUnitTime.GetValueOrDefault(),
                JSFPDepartment = dto.JSFPDepartment,

                ExcludeSubjectDisclosure = dto.SubjectConfidentialityExclusionLegalBasis != null,
                Subject = dto.Subject!,
                SubjectDisclosure = dto.SubjectConfidentialityExclusionLegalBasis == null ? null! : new CRUContractSelectDisclosureVM()
                {
                    Type = dto.SubjectConfidentialityExclusionLegalBasis.Value,
                    Subject = dto.SubjectConfidentialityExclusionAuthority,
                    OtherDisclosureSubject = dto.SubjectConfidentialityExclusionLegalBasisOther
                },
                ExcludeSubjectValueDisclosure = dto.SubjectValueConfidentialityExclusionLegalBasis != null,
                SubjectValue = dto.SubjectValue,
                SubjectValueDisclosure = dto.SubjectValueConfidentialityExclusionLegalBasis == null ? null! : new CRUContractSelectDisclosureVM()
                {
                    Type = dto.SubjectValueConfidentialityExclusionLegalBasis.Value,
                    Subject = dto.SubjectValueConfidentialityExclusionAuthority,
                    OtherDisclosureSubject = dto.SubjectValueConfidentialityExclusionLegalBasisOther
                },

                SubjectValueDescription = dto.SubjectValueDescription,
                IsFinancedFromFunds = dto.IsFinancedFromFunds,
                Status = dto.Status,
                EndDate = dto.EndDate,
                OxStatus = dto.OxStatus,
                OxStatusChangeDate = dto.OxStatusChangeDate,
                PublishDate = dto.PublishDate,
                UpdatedDate = dto.UpdatedDate,
            };

            // The contracting organization is picked by its flag; with no flagged party,
            // FirstOrDefault passes null to the mapper.
            model.OurOrganization = mapper.Map<CRUContractPartyVM>(dto.Parties.FirstOrDefault(x => x.IsContractingOrganization));
            // All remaining parties keep their DTO order, which is their display order in the
            // form.
            model.Organizations = mapper.Map<List<CRUContractPartyVM>>(dto.Parties.Where(x => !x.IsContractingOrganization));
            // Each party's disclosure sub-form is rebuilt from its flat fields, and NIP and REGON
            // are copied into the display fields the form shows.
            foreach (var item in model.Organizations)
            {
                item.ExcludeDataDisclosure = item.InformationConfidentialityExclusionLegalBasis != null;
                item.DataDisclosure = item.InformationConfidentialityExclusionLegalBasis == null ? null! : new CRUContractSelectDisclosureVM()
                {
                    Type = item.InformationConfidentialityExclusionLegalBasis.Value,
                    Subject = item.InformationConfidentialityExclusionAuthority,
                    OtherDisclosureSubject = item.InformationConfidentialityExclusionLegalBasisOther
                };
                item.NIP_DisplayValue = item.NIP;
                item.REGON_DisplayValue = item.REGON;
            }
            // Loaded changes are marked as existing so the form treats them as edits rather than
            // new rows.
            model.Changes = mapper.Map<List<CRUContractChangeVM>>(dto.Changes);
            foreach (var item in model.Changes)
            {
                item.IsEdit = true;
            }
            return model;
        }

        /// <summary>
        /// organizationPerson supplies the Ox department, location and structure id; with null, all
        /// three are sent as null.
        /// </summary>
        public CreateCRUContractCommand ToCreateCommand(OrganizationPersonDto? organizationPerson)
        {
            // Defaults applied during mapping: a missing DateOfConclusion becomes the local
            // current date, a null SubjectValue becomes 0, and Subject line endings go from CRLF
            // to LF. A change without an Id gets a new Guid, a missing change date becomes today,
            // and a missing description becomes "". Other parties are indexed from 1 by list
            // position.
            var model = new CreateCRUContractCommand
            {
                Number = this.Number,
                WithoutContractNumber = this.WithoutContractNumber,
                DateOfConclusion = this.DateOfConclusion ?? DateOnly.FromDateTime(DateTime.Now),
                IsIndefinitePeriod = this.IsIndefinitePeriod,
                PeriodType = this.PeriodType,
                ConclusionDateStart = this.IsIndefinitePeriod == true ? null! : this.ConclusionDateStart,
                ConclusionDateEnd = this.IsIndefinitePeriod == true ? null! : this.ConclusionDateEnd,
                PeriodNumber = this.IsIndefinitePeriod == true ? null! : this.PeriodNumber,
                PeriodUnitTime = this.PeriodUnitTime.GetValueOrDefault(),
                JSFPDepartment = this.JSFPDepartment,
                ExcludeSubjectDisclosure = this.ExcludeSubjectDisclosure,
                SubjectConfidentialityExclusionLegalBasis = this.SubjectDisclosure?.Type,
                SubjectConfidentialityExclusionLegalBasisOther = this.SubjectDisclosure?.OtherDisclosureSubject,
                SubjectConfidentialityExclusionAuthority = this.SubjectDisclosure?.Subject,
                Subject = this.Subject?.Replace("\r\n","\n"),
                ExcludeSubjectValueDisclosure = this.ExcludeSubjectValueDisclosure,
                SubjectValueConfidentialityExclusionLegalBasis = this.SubjectValueDisclosure?.Type,
                SubjectValueConfidentialityExclusionLegalBasisOther = this.SubjectValueDisclosure?.OtherDisclosureSubject,
                SubjectValueConfidentialityExclusionAuthority = this.SubjectValueDisclosure?.Subject,
                SubjectValue = this.SubjectValue.GetValueOrDefault(),
                SubjectValueDescription = this.SubjectValueDescription,
                IsFinancedFromFunds = this.IsFinancedFromFunds,
                Status = this.Status,
                EndDate = this.EndDate,
                Changes =
                    Changes.Select((x, index) => new CRUContractChangeDto
                    {
                        Id = x.Id ?? Guid.NewGuid(),
                        Index = index,
                        ChangeDate = x.ChangeDate ?? DateOnly.FromDateTime(DateTime.Now),
                        ChangeReason = x.ChangeReason.GetValueOrDefault(),
                        Description = x.Description ?? ""
                    }).ToList(),
                Parties =
                [
                    .. Organizations.Select((x, index) => new CRUContractPartyDto
                    {
                        Id = x.Id ?? Guid.NewGuid(),
                        Name = x.Name,
                        AddressApartmentNumber = x.AddressApartmentNumber,
                        AddressPropertyNumber = x.AddressPropertyNumber,
                        AddressProvince = x.AddressProvince,
                        AddressCommune = x.AddressCommune,
                        AddressCounty = x.AddressCounty,
                        AddressCountry = x.AddressCountry,
                        AddressCity = x.AddressCity,
                        AddressStreet = x.AddressStreet,
                        AddressZipCode = x.AddressZipCode,
                        NIP = x.NIP,
                        REGON = x.REGON,
                        NationalIdNumber = x.NationalIdNumber,
                        PersonFirstName = x.PersonFirstName,
                        PersonLastName = x.PersonLastName,
                        PartyType = x.PartyType,
                        IsContractingOrganization = false,
                        IsConsortium = x.IsConsortium,
                        Index = index + 1,
                        InformationConfidentialityExclusionLegalBasis = x.DataDisclosure?.Type,
                        InformationConfidentialityExclusionLegalBasisOther = x.DataDisclosure?.OtherDisclosureSubject,
                        InformationConfidentialityExclusionAuthority = x.DataDisclosure?.Subject
                    })
                ],
                OxDepartment = organizationPerson?.Department,
                OxLocation = organizationPerson?.Location,
                OxOrganizationalStructureId = organizationPerson?.OrganizationalStructureId
            };

            // The contracting organization is added last but with Index 0. For example, with
            // parties A and B the list is A(1), B(2), Our(0). Its Id falls back to a new Guid when
            // the mapped party has none.
            model.Parties.Add(new CRUContractPartyDto
            {
                Id = OurOrganization.Id ?? Guid.NewGuid(),
                Name = OurOrganization.Name,
                AddressApartmentNumber = OurOrganization.AddressApartmentNumber,
                AddressPropertyNumber = OurOrganization.AddressPropertyNumber,
                AddressProvince = OurOrganization.AddressProvince,
                AddressCommune = OurOrganization.AddressCommune,
                AddressCounty = OurOrganization.AddressCounty,
                AddressCountry = OurOrganization.AddressCountry,
                AddressCity = OurOrganization.AddressCity,
                AddressStreet = OurOrganization.AddressStreet,
                AddressZipCode = OurOrganization.AddressZipCode,
                NIP = OurOrganization.NIP,
                REGON = OurOrganization.REGON,
                NationalIdNumber = OurOrganization.NationalIdNumber,
                PersonFirstName = OurOrganization.PersonFirstName,
                PersonLastName = OurOrganization.PersonLastName,
                PartyType = OurOrganization.PartyType,
                IsContractingOrganization = true,
                IsConsortium = OurOrganization.IsConsortium,
                Index = 0
            });

            return model;
        }


        /// <summary>
        /// Uses the same mapping as ToCreateCommand, but sets no Ox department, location or
        /// structure fields, and does not put the contract Id on the command.
        /// </summary>
        public UpdateCRUContractCommand ToUpdateCommand()
        {
            var model = new UpdateCRUContractCommand
            {
                Number = this.Number,
                WithoutContractNumber = this.WithoutContractNumber,
                DateOfConclusion = this.DateOfConclusion ?? DateOnly.FromDateTime(DateTime.Now),
                IsIndefinitePeriod = this.IsIndefinitePeriod,
                PeriodType = this.PeriodType,
                ConclusionDateStart = this.IsIndefinitePeriod == true ? null! : this.ConclusionDateStart,
                ConclusionDateEnd = this.IsIndefinitePeriod == true ? null! : this.ConclusionDateEnd,
                PeriodNumber = this.IsIndefinitePeriod == true ? null! : this.PeriodNumber,
                PeriodUnitTime = this.PeriodUnitTime.GetValueOrDefault(),
                JSFPDepartment = this.JSFPDepartment,
                ExcludeSubjectDisclosure = this.ExcludeSubjectDisclosure,
                SubjectConfidentialityExclusionLegalBasis = this.SubjectDisclosure?.Type,
                SubjectConfidentialityExclusionLegalBasisOther = this.SubjectDisclosure?.OtherDisclosureSubject,
                SubjectConfidentialityExclusionAuthority = this.SubjectDisclosure?.Subject,
                Subject = this.Subject?.Replace("\r\n", "\n"),
                ExcludeSubjectValueDisclosure = this.ExcludeSubjectValueDisclosure,
                SubjectValueConfidentialityExclusionLegalBasis = this.SubjectValueDisclosure?.Type,
                SubjectValueConfidentialityExclusionLegalBasisOther = this.SubjectValueDisclosure?.OtherDisclosureSubject,
                SubjectValueConfidentialityExclusionAuthority = this.SubjectValueDisclosure?.Subject,
                SubjectValue = this.SubjectValue.GetValueOrDefault(),
                SubjectValueDescription = this.SubjectValueDescription,
                IsFinancedFromFunds = this.IsFinancedFromFunds,
                Status = this.Status,
                EndDate = this.EndDate,
                Changes =
                    Changes.Select((x, index) => new CRUContractChangeDto
                    {
                        Id = x.Id ?? Guid.NewGuid(),
                        Index = index,
                        ChangeDate = x.ChangeDate ?? DateOnly.FromDateTime(DateTime.Now),
                        ChangeReason = x.ChangeReason.GetValueOrDefault(),
                        Description = x.Description ?? ""
                    }).ToList(),
                Parties =
                [
                    .. Organizations.Select((x, index) => new CRUContractPartyDto
                    {
                        Id = x.Id ?? Guid.NewGuid(),
                        Name = x.Name,
                        AddressApartmentNumber = x.AddressApartmentNumber,
                        AddressPropertyNumber = x.AddressPropertyNumber,
                        AddressProvince = x.AddressProvince,
                        AddressCommune = x.AddressCommune,
                        AddressCounty = x.AddressCounty,
                        AddressCountry = x.AddressCountry,
                        AddressCity = x.AddressCity,
                        AddressStreet = x.AddressStreet,
                        AddressZipCode = x.AddressZipCode,
                        NIP = x.NIP,
                        REGON = x.REGON,
                        NationalIdNumber = x.NationalIdNumber,
                        PersonFirstName = x.PersonFirstName,
                        PersonLastName = x.PersonLastName,
                        PartyType = x.PartyType,
                        IsContractingOrganization = false,
                        IsConsortium = x.IsConsortium,
                        Index = index + 1,
                        InformationConfidentialityExclusionLegalBasis = x.DataDisclosure?.Type,
                        InformationConfidentialityExclusionLegalBasisOther = x.DataDisclosure?.OtherDisclosureSubject,
                        InformationConfidentialityExclusionAuthority = x.DataDisclosure?.Subject
                    })
                ]
            };

            // The contracting organization is appended with Index 0 here too, after the other
            // parties indexed 1..n.
            model.Parties.Add(new CRUContractPartyDto
            {
                Id = OurOrganization.Id ?? Guid.NewGuid(),
                Name = OurOrganization.Name,
                AddressApartmentNumber = OurOrganization.AddressApartmentNumber,
                AddressPropertyNumber = OurOrganization.AddressPropertyNumber,
                AddressProvince = OurOrganization.AddressProvince,
                AddressCommune = OurOrganization.AddressCommune,
                AddressCounty = OurOrganization.AddressCounty,
                AddressCountry = OurOrganization.AddressCountry,
                AddressCity = OurOrganization.AddressCity,
                AddressStreet = OurOrganization.AddressStreet,
                AddressZipCode = OurOrganization.AddressZipCode,
                NIP = OurOrganization.NIP,
                REGON = OurOrganization.REGON,
                NationalIdNumber = OurOrganization.NationalIdNumber,
                PersonFirstName = OurOrganization.PersonFirstName,
                PersonLastName = OurOrganization.PersonLastName,
                PartyType = OurOrganization.PartyType,
                IsContractingOrganization = true,
                IsConsortium = OurOrganization.IsConsortium,
                Index = 0
            });
            return model;
        }

        /// <summary>
        /// Format period - days, months or years
        /// </summary>
        public string FormatPeriod(bool inclusive, IStringLocalizer? localizer = null)
        {
            // An indefinite contract never reaches the date arithmetic below.
            if (this.IsIndefinitePeriod)
            {
                return localizer?["indefinite"].Value ?? "indefinite";
            }

            Period period;
            if (PeriodType == CRUContractPeriodType.Range)
            {
                // DateOnly is turned into a NodaTime LocalDate through a midnight DateTime so that
                // Period.Between can split the span into calendar units.
                LocalDate start = LocalDate.FromDateTime(ConclusionDateStart!.Value.ToDateTime(TimeOnly.MinValue));
                LocalDate end = LocalDate.FromDateTime(ConclusionDateEnd!.Value.ToDateTime(TimeOnly.MinValue));
                // Inclusive counts the end day as well. For example, 1 Jan to 31 Dec gives 1 year
                // when inclusive and 11 months 30 days when not.
                if (inclusive) end = end.PlusDays(1);
                period = Period.Between(start, end, PeriodUnits.YearMonthDay);
            }
            else
            {
                // A fixed anchor turns a count into calendar units, so overflow is normalised. For
                // example, 14 months gives 1 year 2 months, and 45 days lands on 15 Feb 2000,
                // giving 1 month 14 days.
                LocalDate start = new LocalDate(2000, 1, 1);
                // A missing number becomes -1, which puts the end before the anchor. The resulting
                // components are negative, are filtered out below, and the text falls back to "0
                // days". An unknown unit keeps end equal to start, with the same result.
                int count = PeriodNumber ?? -1;
                var end =
                    PeriodUnitTime switch
                    {
                        CRUContractPeriodUnitType.Day => start.PlusDays(count),
                        CRUContractPeriodUnitType.Month => start.PlusMonths(count),
                        CRUContractPeriodUnitType.Year => start.PlusYears(count),
                        _ => start,
                    };
                period = Period.Between(start, end, PeriodUnits.YearMonthDay);
            }
            // Only positive components are listed, each pluralised through DateTimeHelper with the
            // optional localizer, then joined with spaces, such as "1 year 2 months".
            var list = new List<string>();
            if (period.Years > 0) list.Add($"{period.Years} {DateTimeHelper.PluralizeYear(period.Years, localizer)}");
            if (period.Months > 0) list.Add($"{period.Months} {DateTimeHelper.PluralizeMonth(period.Months, localizer)}");
            if (period.Days > 0) list.Add($"{period.Days} {DateTimeHelper.PluralizeDay(period.Days, localizer)}");

            // A zero-length or negative period still yields text instead of an empty string.
            if (list.Count <= 0)
            {
                return $"0 {(localizer?["days"].Value ?? "days")}";
            }
            return string.Join(" ", list);
        }
    }
}
