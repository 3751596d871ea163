/*
 * Holds one contract party and checks it. Validate yields one result per missing field, keyed
 * "Organizations[{UniqueId}].Member" when UniqueId is set. A natural person needs only first and
 * last name. Other party types need name, zip code, country, city and property number. Polish
 * parties also need county, commune, province, and NIP or REGON as SearchMode selects.
 * ApplyModelErrors clears values that do not apply and removes their ModelState entries under the
 * same prefix. GetName chooses the label by party type.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CRUContract
{
    /// <summary>
    /// ViewModel reprezentujący stronę umowy
    /// </summary>
    public class CRUContractPartyVM : IValidatableObject, IErrorModelApplicable
    {
        public Guid? Id { get; set; }

        public Guid? UniqueId { get; set; }

        public int Index { get; set; }

        public string Name { get; set; }

        [Display(Name = nameof(NIP))]
        [MaxLength(10)]
        public string NIP { get; set; }

        /// <summary>
        /// When NIP is blank, Validate copies this value into NIP for Polish parties.
        /// ApplyModelErrors clears it for non-Polish parties.
        /// </summary>
        public string NIP_DisplayValue { get; set; }

        public string REGON { get; set; }

        public string REGON_DisplayValue { get; set; }

        #region Dane adresowe
        [Display(Name = "City")]
        public string AddressCity { get; set; }

        [Display(Name = "Street")]
        public string AddressStreet { get; set; }

        [Display(Name = "ZipCode")]
        public string AddressZipCode { get; set; }

        [Display(Name = "Apartment number")]
        public string AddressApartmentNumber { get; set; }

        [Display(Name = "Property number")]
        public string AddressPropertyNumber { get; set; }

        [Display(Name = "Province")]
        public string AddressProvince { get; set; }

        [Display(Name = "Commune")]
        public string AddressCommune { get; set; }

        [Display(Name = "County")]
        public string AddressCounty { get; set; }

        /// <summary>
        /// Defaults to "PL", so a new party counts as Polish and gets the Polish-only checks until
        /// the country changes.
        /// </summary>
        [Display(Name = "Country")]
        public string AddressCountry { get; set; } = "PL";
        #endregion Dane adresowe

        public bool IsConsortium { get; set; }

        public bool IsContractingOrganization { get; set; }

        [Display(Name = "Type of contract party")]
        public Shared.CRUTypeOfContractParty PartyType { get; set; }

        [Display(Name = "Contract page type")]
        public string ContractPageType { get; set; }

        public string NationalIdNumber { get; set; }

        public string PersonFirstName { get; set; }

        public string PersonLastName { get; set; }

        public bool ExcludeDataDisclosure { get; set; }

        public CRUContractSelectDisclosureVM DataDisclosure { get; set; }

        public Shared.CRUContractDislocureType? InformationConfidentialityExclusionLegalBasis { get; set; }

        public string InformationConfidentialityExclusionLegalBasisOther { get; set; }

        /// <summary>Organ który wyłączył dostęp do informacji publicznej.</summary>
        public string InformationConfidentialityExclusionAuthority { get; set; }

        public string SearchMode { get; set; }

        /// <summary>
        /// Removing a ModelState entry drops any errors already recorded for that key, so fields
        /// cleared here no longer make the form invalid.
        /// </summary>
        public void ApplyModelErrors(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            // With no disclosure exclusion, the nested DataDisclosure object is discarded together
            // with the errors for its Type, Subject and OtherDisclosureSubject fields.
            if (!ExcludeDataDisclosure)
            {
                DataDisclosure = null;
                modelState.Remove($"Organizations[{UniqueId}].{nameof(DataDisclosure)}.Type");
                modelState.Remove($"Organizations[{UniqueId}].{nameof(DataDisclosure)}.{nameof(CRUContractSelectDisclosureVM.Subject)}");
                modelState.Remove($"Organizations[{UniqueId}].{nameof(DataDisclosure)}.{nameof(CRUContractSelectDisclosureVM.OtherDisclosureSubject)}");
            }
            // Outside Poland, the Polish administrative divisions, both registry numbers with
            // their display values, and SearchMode are nulled.
            if (!IsPoland)
            {
                AddressCommune = null;
                AddressCounty = null;
                AddressProvince = null;
                NIP = null;
                NIP_DisplayValue = null;
                REGON = null;
                REGON_DisplayValue = null;
                SearchMode = null;
                foreach (var p in new string[] {
                    nameof(AddressCommune),
                    nameof(AddressCounty),
                    nameof(AddressProvince),
                    nameof(NIP),
                    nameof(NIP_DisplayValue),
                    nameof(REGON),
                    nameof(REGON_DisplayValue),
                    nameof(SearchMode),
                })
                    modelState.Remove($"Organizations[{UniqueId}].{p}");
            }
        }

        /// <summary>Custom validation that enforces unified citizen vs. organization requirements.</summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A party with ExcludeDataDisclosure set yields no results at all, including no name
            // or address checks.
            if (this.ExcludeDataDisclosure) yield break;
            // The localizer comes from the validation context's service provider and is looked up
            // only after the early exit.
            var localizer = (IStringLocalizer<CRUContractPartyVM>)validationContext.GetService(typeof(IStringLocalizer<CRUContractPartyVM>));
            // With UniqueId set, a missing city is reported under
            // "Organizations[<guid>].AddressCity". Without it, the key is just "AddressCity".
            var prefix = UniqueId.HasValue ? $"Organizations[{UniqueId}]" : null;

            // For natural persons only the two name fields are checked. Address and registry
            // fields are never required on this branch.
            if (this.PartyType == Shared.CRUTypeOfContractParty.NaturalPerson)
            {
                if (string.IsNullOrWhiteSpace(PersonFirstName))
                    yield return CreateResult(localizer["FirstName Required"], nameof(PersonFirstName), prefix);
                if (string.IsNullOrWhiteSpace(PersonLastName))
                    yield return CreateResult(localizer["LastName Required"], nameof(PersonLastName), prefix);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(Name))
                    yield return CreateResult(localizer["NameRequired"], nameof(Name), prefix);
                if (string.IsNullOrWhiteSpace(AddressZipCode))
                    yield return CreateResult(localizer["AddressZipCodeRequired"], nameof(AddressZipCode), prefix);
                if (string.IsNullOrWhiteSpace(AddressCountry))
                    yield return CreateResult(localizer["AddressCountryRequired"], nameof(AddressCountry), prefix);
                if (string.IsNullOrWhiteSpace(AddressCity))
                    yield return CreateResult(localizer["AddressCity Required"], nameof(AddressCity), prefix);
                if (string.IsNullOrWhiteSpace(AddressPropertyNumber))
                    yield return CreateResult(localizer["AddressPropertyNumber Required"], nameof(AddressPropertyNumber), prefix);

                if (IsPoland)
                {
                    // The display values are copied before the SearchMode checks, so a number held
                    // only in the display field satisfies them. Validation therefore changes the
                    // model.
                    if (string.IsNullOrWhiteSpace(REGON))
                        this.REGON = REGON_DisplayValue;
                    if (string.IsNullOrWhiteSpace(NIP))
                        this.NIP = NIP_DisplayValue;
                    // SearchMode is compared case-sensitively with "REGON" and "NIP". Any other
                    // value, including null, makes neither number required.
                    if (SearchMode == "REGON" && string.IsNullOrWhiteSpace(REGON))
                        yield return CreateResult(localizer["REGON Required"], nameof(REGON), prefix);
                    if (SearchMode == "NIP" && string.IsNullOrWhiteSpace(NIP))
                        yield return CreateResult(localizer["NIP Required"], nameof(NIP), prefix);
                    if (string.IsNullOrWhiteSpace(AddressCounty))
                        yield return CreateResult(localizer["CountyRequired"], nameof(AddressCounty), prefix);
                    if (string.IsNullOrWhiteSpace(AddressCommune))
                        yield return CreateResult(localizer["AddressCommuneRequired"], nameof(AddressCommune), prefix);
                    if (string.IsNullOrWhiteSpace(AddressProvince))
                        yield return CreateResult(localizer["AddressProvinceRequired"], nameof(AddressProvince), prefix);
                }
            }
        }

        /// <summary>
        /// The comparison ignores case, so "pl" counts too. A null country gives false.
        /// </summary>
        public bool IsPoland => string.Equals(this.AddressCountry, "PL", StringComparison.OrdinalIgnoreCase);

        private ValidationResult CreateResult(string message, string memberName, string prefix)
        {
            // The prefix and member are joined with a dot to match the ModelState key of a nested
            // collection item.
            var fullName = prefix != null ? $"{prefix}.{memberName}" : memberName;
            return new ValidationResult(message, new[] { fullName });
        }

        public string GetName()
        {
            // For a natural person this gives "First Last". A missing part leaves a stray space.
            // Every other type returns Name.
            return this.PartyType switch {
                Shared.CRUTypeOfContractParty.NaturalPerson => $"{PersonFirstName} {PersonLastName}",
                _ => Name
            };
        }
    }
}
