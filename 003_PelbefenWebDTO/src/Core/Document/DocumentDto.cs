/*
 * Carries one document together with its people, organizations, structures, status, attribute
 * values, attachments and linked records as a single object graph derived from BaseDto. Several
 * references come as a pair of a Guid key and an optional nested DTO, so the key can be read even
 * when the nested object is not filled. Only Id, DocumentTypeId, InValid, CreatedDate and
 * AutoNumber are non-nullable, so callers must check every other member before use.
 */
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.DocumentStatus;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord;

namespace Pelbefen.Web.DTO.Core.Document;

public class DocumentDto : BaseDto
{
    public Guid Id { get; set; }

    public PersonDto? Sender { get; set; }

    public PersonDto? Recipient { get; set; }

    public string? Number { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public DateTime? DateOfWriting { get; set; }

    public DateTime? ReceivedDate { get; set; }

    public DateTime? PostedDate { get; set; }

    /// <summary>
    /// Unlike the other foreign keys here this is not nullable, so a type key value is always
    /// present even when DocumentType is null.
    /// </summary>
    public Guid DocumentTypeId { get; set; }

    public DocumentTypeDto? DocumentType { get; set; }

    public OrganizationDto? SenderOrganization { get; set; }

    public OrganizationDto? RecipientOrganization { get; set; }

    public OrganizationalStructureDto? OrganizationalStructure { get; set; }

    public Guid? OrganizationalStructureId { get; set; }

    public LocationStructureDto? LocationStructure { get; set; }

    public Guid? LocationStructureId { get; set; }

    public DocumentStatusDto? DocumentStatus { get; set; }

    public Guid? DocumentStatusId { get; set; }

    public string? Department { get; set; }

    public DateTime? ValidFrom { get; set; }

    public DateTime? ValidTo { get; set; }

    /// <summary>
    /// ValidTo through ValidTo4 are four independent nullable dates; nothing in this class ties
    /// them to each other or to ValidFrom.
    /// </summary>
    public DateTime? ValidTo2 { get; set; }

    public DateTime? ValidTo3 { get; set; }

    public DateTime? ValidTo4 { get; set; }

    /// <summary>
    /// A plain stored flag, not computed here from the validity dates.
    /// </summary>
    public bool InValid { get; set; }

    public string? PlaceOfSignature { get; set; }

    public string? Barcode { get; set; }

    public string? ReferenceNumber { get; set; }

    public string? Subject { get; set; }

    public decimal? NetValue { get; set; }

    public decimal? GrossValue { get; set; }

    public DateTime CreatedDate { get; set; }

    public int AutoNumber { get; set; }

    public int? PositionNumber { get; set; }

    public int? SubPositionNumber { get; set; }

    public UserIdentityDto? CreatedByUser { get; set; }

    public string? Color { get; set; }

    public string? PhoneNumber { get; set; }

    /// <summary>
    /// A null list and an empty list are distinct states, as with every list member below.
    /// </summary>
    public List<AttributeValueDto>? AttributeValues { get; set; }

    public List<CostCenterDto>? CostCenters { get; set; }

    public List<IssueDto>? Issues { get; set; }

    public List<FileResourceDto>? FileAttachments { get; set; }

    public List<AssetDto>? Assets { get; set; }

    public List<SLADefinitionDto>? SLADefinitions { get; set; }

    /// <summary>
    /// Both link lists hold DocumentDto itself, so each linked document can carry its own parents
    /// and children and the graph has no fixed depth.
    /// </summary>
    public List<DocumentDto>? ParentDocuments { get; set; }

    public List<DocumentDto>? ChildDocuments { get; set; }

    public List<PersonListDto>? Persons { get; set; }

    public List<OrganizationDto>? ContractingOrganizations { get; set; }

    public List<OrganizationDto>? ContractorOrganization { get; set; }

    public List<ContactDto>? ContractorOrganizationContact { get; set; }

    public List<ContactDto>? ContractingOrganizationContact { get; set; }

    public List<ProcessingActivitiesRecordDto>? ProcessingActivities { get; set; }
}
