/*
 * One party to a live CRU contract, linked by the required CRUContractId. The contract holds no
 * collection of its parties, so they are found from this side. A party is described by a required
 * Name and optional address parts. It can also carry optional personal-name fields and the NIP,
 * REGON and NationalIdNumber identifiers; nothing here requires any of them.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class CRUContractPartyEF : HorizonEntityBase
    {
        public Guid CRUContractId { get; set; }
        public CRUContractEF CRUContract { get; set; }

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

        /// <summary>
        /// Two independent flags, and this class does not stop both from being true.
        /// </summary>
        public bool IsContractingOrganization { get; set; }
        public bool IsConsortium { get; set; }

        public int Index { get; set; }

        public CRUTypeOfContractParty PartyType { get; set; }

        public CRUContractDislocureType? InformationConfidentialityExclusionLegalBasis { get; set; }
        public string? InformationConfidentialityExclusionLegalBasisOther { get; set; }
        public string? InformationConfidentialityExclusionAuthority { get; set; }
    }
}
