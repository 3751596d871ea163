using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a CRUContractPartyHistory entity.
/// </summary>
public class CRUContractPartyHistory : BaseModel
{
    /// <summary>
    /// Gets or sets the unique identifier of the associated CRU contract history.
    /// </summary>
    public Guid CRUContractHistoryId { get; set; }

    /// <summary>
    /// Gets or sets the associated CRU contract history.
    /// </summary>
    public CRUContractHistory CRUContractHistory { get; set; }

    /// <summary>
    /// Gets or sets the name of the party.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the apartment number of the party's address.
    /// </summary>
    public string AddressApartmentNumber { get; set; }

    /// <summary>
    /// Gets or sets the property number of the party's address.
    /// </summary>
    public string AddressPropertyNumber { get; set; }

    /// <summary>
    /// Gets or sets the province of the party's address.
    /// </summary>
    public string AddressProvince { get; set; }

    /// <summary>
    /// Gets or sets the commune of the party's address.
    /// </summary>
    public string AddressCommune { get; set; }

    /// <summary>
    /// Gets or sets the county of the party's address.
    /// </summary>
    public string AddressCounty { get; set; }

    /// <summary>
    /// Gets or sets the country of the party's address.
    /// </summary>
    public string AddressCountry { get; set; }

    /// <summary>
    /// Gets or sets the city of the party's address.
    /// </summary>
    public string AddressCity { get; set; }

    /// <summary>
    /// Gets or sets the street of the party's address.
    /// </summary>
    public string AddressStreet { get; set; }

    /// <summary>
    /// Gets or sets the zip code of the party's address.
    /// </summary>
    public string AddressZipCode { get; set; }

    /// <summary>
    /// Gets or sets the NIP (tax identification number) of the party.
    /// </summary>
    public string NIP { get; set; }

    /// <summary>
    /// Gets or sets the REGON (business identification number) of the party.
    /// </summary>
    public string REGON { get; set; }

    /// <summary>
    /// Gets or sets the national ID number of the party.
    /// </summary>
    public string NationalIdNumber { get; set; }

    /// <summary>
    /// Gets or sets the first name of the party.
    /// </summary>
    public string PersonFirstName { get; set; }

    /// <summary>
    /// Gets or sets the last name of the party.
    /// </summary>
    public string PersonLastName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the party is a contracting organization.
    /// </summary>
    public bool IsContractingOrganization { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the party is a consortium.
    /// </summary>
    public bool IsConsortium { get; set; }

    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the type of party.
    /// </summary>
    public CRUTypeOfContractParty PartyType { get; set; }

    /// <summary>
    /// Gets or sets the legal basis for information confidentiality exclusion.
    /// </summary>
    public CRUContractDislocureType? InformationConfidentialityExclusionLegalBasis { get; set; }

    /// <summary>
    /// Gets or sets other information regarding legal basis for information confidentiality exclusion.
    /// </summary>
    public string InformationConfidentialityExclusionLegalBasisOther { get; set; }

    /// <summary>
    /// Gets or sets the authority for information confidentiality exclusion.
    /// </summary>
    public string InformationConfidentialityExclusionAuthority { get; set; }
}
