/*
 * View model for one contract party: it holds the party's name and address, with error messages
 * for the mandatory fields, plus its position and role flags. The six-argument constructor copies
 * the name and address from an institution creation command, so the form opens prefilled from that
 * record. Two helpers build a name variant with a trailing "a" and return the text for a fixed
 * party type.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.Console.Models.Core.Document;

namespace Pelbefen.Web.Console.Models.Core.CRUContract;

public class CRUContractPartyVM
{
    [Required]
    public int Index { get; set; }
    public CRUContractInstitutionCreationCommand Institution { get; set; }
    public bool IsOurOrganization { get; set; }
    public bool IsTheOnly { get; set; }
    public CRUTypeOfContractParty ContractPageType { get; set; }


    /// <summary>
    /// With AllowEmptyStrings set to false, validation rejects null, empty and whitespace-only
    /// values.
    /// </summary>
    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string Name { get; set; }

    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string AddressStreet { get; set; }

    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string AddressCity { get; set; }

    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string AddressPropertyNumber { get; set; }

    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string AddressCommune { get; set; }
    /// <summary>
    /// AddressCounty and AddressProvince carry no Required attribute, so validation lets them stay
    /// empty.
    /// </summary>
    public string AddressCounty { get; set; }

    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string AddressZipCode { get; set; }
    public string AddressProvince { get; set; }

    /// <summary>
    /// The nullable annotation does not relax validation, because Required still fails on null.
    /// </summary>
    [Required(
        AllowEmptyStrings = false,
        ErrorMessage = "To pole jest wymagane"
    )]
    public string? AddressCountry { get; set; }


    public CRUContractPartyVM() { }

    public CRUContractPartyVM(CRUContractFormVM form) { }

    /// <summary>
    /// If org is null, the null-conditional reads leave the name and every address field null, and
    /// the Required checks then report each one.
    /// </summary>
    public CRUContractPartyVM(CRUContractInstitutionCreationCommand org, int idx, bool ourOrg, bool only, CRUTypeOfContractParty cpt, LanguageCode lang) {
        IsOurOrganization = ourOrg;
        IsTheOnly = only;
        Institution = org;
        ContractPageType = cpt;
        Index = idx;
        AddressCity = org?.AddressCity;
        AddressCommune = org?.AddressCommune;
        AddressCountry = org?.AddressCountry;
        AddressCounty = org?.AddressCounty;
        AddressPropertyNumber = org?.AddressPropertyNumber;
        AddressProvince = org?.AddressProvince;
        AddressStreet = org?.AddressStreet;
        AddressZipCode = org?.AddressZipCode;
        Name = org?.Name;
    }

    public string GetPossessiveAdjective() {
        // Appends "a" unless Name already ends with lowercase "a", so "Firm" gives "Firma" and
        // "Firma" stays unchanged. A null Name throws.
        return Name + (Name.EndsWith("a") ? "" : "a");
    }

    public string GetPartyType() {
        // Ignores the instance's state and returns the Contractor description even when
        // IsOurOrganization is set.
        return PartyTypeIdentifier.Contractor.GetDescription();
    }
}
