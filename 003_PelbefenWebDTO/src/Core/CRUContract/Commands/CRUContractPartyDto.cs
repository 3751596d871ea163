using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

/// <summary>
/// One party to a contract. Index sets its order within the contract's parties.
/// </summary>
public class CRUContractPartyDto : BaseDto
{
    /// <summary>
    /// ID
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// CRUContractId
    /// </summary>
    public Guid CRUContractId { get; set; }

    /// <summary>
    /// Party Name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Apartment Number
    /// </summary>
    public string? AddressApartmentNumber { get; set; }

    /// <summary>
    /// Property Number
    /// </summary>
    public string? AddressPropertyNumber { get; set; }

    /// <summary>
    /// Province
    /// </summary>
    public string? AddressProvince { get; set; }

    /// <summary>
    /// Community (Gmina)
    /// </summary>
    public string? AddressCommune { get; set; }

    /// <summary>
    /// County
    /// </summary>
    public string? AddressCounty { get; set; }

    /// <summary>
    /// Country
    /// </summary>
    public string? AddressCountry { get; set; }

    /// <summary>
    /// City
    /// </summary>
    public string? AddressCity { get; set; }

    /// <summary>
    /// Street
    /// </summary>
    public string? AddressStreet { get; set; }

    /// <summary>
    /// Postal Code
    /// </summary>
    public string? AddressZipCode { get; set; }

    /// <summary>
    /// Tax ID (NIP)
    /// </summary>
    public string? NIP { get; set; }

    /// <summary>
    /// Business Registry No (REGON)
    /// </summary>
    public string? REGON { get; set; }

    /// <summary>
    /// National Registry ID (PESEL)
    /// </summary>
    public string? NationalIdNumber { get; set; }

    /// <summary>
    /// First Name
    /// </summary>
    public string? PersonFirstName { get; set; }
    /// <summary>
    /// Last Name
    /// </summary>
    public string? PersonLastName { get; set; }

    /// <summary>
    /// Is Contracting Party - Yes
    /// </summary>
    public bool IsContractingOrganization { get; set; }

    /// <summary>
    /// Is Joint Venture
    /// </summary>
    public bool IsConsortium { get; set; }

    /// <summary>
    /// Party Type
    /// </summary>
    public CRUTypeOfContractParty PartyType { get; set; }

    /// <summary>
    /// Index
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Detailed Legal Basis for Excluding Public Disclosure (Party)
    /// </summary>
    public CRUContractDislocureType? InformationConfidentialityExclusionLegalBasis { get; set; }
    /// <summary>
    /// Free text that goes with the party legal basis enum.
    /// </summary>
    public string? InformationConfidentialityExclusionLegalBasisOther { get; set; }
    /// <summary>
    /// The Authority Excluding Public Disclosure (Party)
    /// </summary>
    public string? InformationConfidentialityExclusionAuthority { get; set; }
}
