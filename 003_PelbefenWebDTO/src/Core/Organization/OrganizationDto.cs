/*
 * Read model of one organization sent to clients, with its identity, registry numbers, address
 * parts, disabled flag and billing rate, plus nested references to its type, cost centers,
 * contacts, SLA contract documents and attribute values.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.OrganizationType;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Organization
{
  public class OrganizationDto : BaseDto
  {
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string Code { get; set; }

    public Guid? LogoFileResourceId { get; set; }

    /// <summary>
    /// NIP, KRS, REGON and NationalIdNumber are plain strings, so no format or length is enforced
    /// at this level.
    /// </summary>
    public string NIP { get; set; }

    public string KRS { get; set; }

    public string REGON { get; set; }

    public string NationalIdNumber { get; set; }

    public string AddressCity { get; set; }

    public string AddressStreet { get; set; }

    public string AddressZipCode { get; set; }

    public string AddressPropertyNumber { get; set; }

    public string AddressApartmentNumber { get; set; }

    public string AddressCommune { get; set; }

    public string AddressProvince { get; set; }

    public string AddressCounty { get; set; }

    public bool Disabled { get; set; }

    public string MemberEmailMask { get; set; }

    /// <summary>
    /// Held as a string rather than a number; no numeric format is checked here.
    /// </summary>
    public string OrganizationContractBillingRate { get; set; }

    public string ExternalKey { get; set; }

    #region References

    /// <summary>
    /// None of the reference properties has an initializer, so each stays null unless the producer
    /// fills it, and readers must allow for a null type or null lists.
    /// </summary>
    public OrganizationTypeDto OrganizationType { get; set; }
    public List<CostCenterDto> CostCenters { get; set; }
    public List<ContactDto> Contacts { get; set; }
    public List<DocumentDto> SLAContracts { get; set; }

    public List<AttributeValueDto> AttributeValues { get; set; }

    #endregion References
  }
}
