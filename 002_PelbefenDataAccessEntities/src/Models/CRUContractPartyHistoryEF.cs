/*
 * Per-version copy of a contract party, with the same fields as CRUContractPartyEF. It is tied by
 * CRUContractHistoryId to one CRUContractHistoryEF and listed in that version's Parties, so a
 * party's data can be read as it stood in that version. A field added to one of the two party
 * classes needs the matching field on the other to keep them aligned.
 */
using Pelbefen.Shared;
using System;

namespace Pelbefen.DataAccess.Entities.Models
{

    public class CRUContractPartyHistoryEF : HorizonEntityBase
    {
        public Guid CRUContractHistoryId { get; set; }
        public CRUContractHistoryEF CRUContractHistory { get; set; }

        public string Name { get; set; }

        public string? AddressApartmentNumber { get; set; }
        public string? AddressPropertyNumber { get; set; }
        public string? AddressProvince { get; set; }
        public string? AddressCommune { get; set; }
        public string? AddressCounty { get; set; }
        public string? AddressCountry { get; set; }
        public string? AddressCity { get; set; }
        public string? AddressStreet { get; set; }
        public string? AddressZipCode { get; set; }

        public string? NIP { get; set; }
        public string? REGON { get; set; }
        public string? NationalIdNumber { get; set; }
        public string? PersonFirstName { get; set; }
        public string? PersonLastName { get; set; }

        public bool IsContractingOrganization { get; set; }
        public bool IsConsortium { get; set; }

        public int Index { get; set; }

        public CRUTypeOfContractParty PartyType { get; set; }

        /// <summary>
        /// Same three-field confidentiality pattern as on the contract's subject and value.
        /// </summary>
        public CRUContractDislocureType? InformationConfidentialityExclusionLegalBasis { get; set; }
        public string? InformationConfidentialityExclusionLegalBasisOther { get; set; }
        public string? InformationConfidentialityExclusionAuthority { get; set; }
    }
}
