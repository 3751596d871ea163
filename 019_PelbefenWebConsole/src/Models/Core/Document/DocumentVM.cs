/*
 * View model for one document in the web console. It holds the document's stored fields and
 * related lists, plus read-only properties that turn those lists, dates and flags into strings for
 * grids and views. Display attributes supply the labels, and the Required attributes on Number and
 * DocumentTypeId feed model validation. The file also holds small companion models: a widget
 * attribute value built recursively from its DTO, a widget that builds a file-attachment template
 * for its own id, and a related-document row copied from a DTO.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.DocumentType;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentVM : IStyled, IIdentifiable<Guid>
    {
        public Guid Id { get; set; }
        public DocumentKind DocumentKind { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings here, because the attribute
        /// does not allow empty strings by default.
        /// </summary>
        [Display(Name = "Number")]
        [Required(ErrorMessage = "Number is required!")]
        public string Number { get; set; }

        [Display(Name = "Name")]
        public string? Name { get; set; }

        public Guid? SenderId { get; set; }

        [Display(Name = "Sender")]
        public string? SenderName { get; set; }

        public Guid? RecipientId { get; set; }

        [Display(Name = "Recipient")]
        public string? RecipientName { get; set; }

        public Guid? SenderOrganizationId { get; set; }

        [Display(Name = "SenderOrganization")]
        public string? SenderOrganizationName { get; set; }

        public Guid? RecipientOrganizationId { get; set; }

        [Display(Name = "RecipientOrganization")]
        public string? RecipientOrganizationName { get; set; }
        public Guid? LocationStructureId { get; set; }

        public LocationStructureVM? LocationStructure { get; set; }

        [Display(Name = "Date of writing")]
        public DateTime? DateOfWriting { get; set; }

        [Display(Name = "Received date")]
        public DateTime? ReceivedDate { get; set; }

        [Display(Name = "Posted date")]
        public DateTime? PostedDate { get; set; }

        [Display(Name = "Description")]
        public string? Description { get; set; }

        [Display(Name = "Department")]
        public string? Department { get; set; }

        [Required(ErrorMessage = "Document type is required!")]
        [Display(Name = "Document type")]
        public Guid DocumentTypeId { get; set; }

        [Display(Name = "Document type name")]
        public string? DocumentTypeName { get; set; }

        [Display(Name = "Document type")]
        public DocumentTypeVM? DocumentType { get; set; }

        [Display(Name = "Valid from")]
        public DateTime? ValidFrom { get; set; }

        [Display(Name = "Valid to")]
        public DateTime? ValidTo { get; set; }

        [Display(Name = "Valid to 2")]
        public DateTime? ValidTo2 { get; set; }

        [Display(Name = "Valid to 3")]
        public DateTime? ValidTo3 { get; set; }

        [Display(Name = "Valid to 4")]
        public DateTime? ValidTo4 { get; set; }

        /// <summary>
        /// Only InValid is stored and IsValid below is its negation, so a new instance with the
        /// default false reports IsValid as true.
        /// </summary>
        [Display(Name = "InValid")]
        public bool InValid { get; set; }

        [Display(Name = "Is valid")]
        public bool IsValid => !InValid;

        [Display(Name = "Persons")]
        public List<PersonListDto>? Persons { get; set; }

        /// <summary>
        /// A null list gives an empty string, but null entries and null FullName values still take
        /// a slot, so names "A" and null give "A, ".
        /// </summary>
        [Display(Name = "Persons")]
        public string PersonsFormatted => Persons == null ? "" : string.Join(", ", Persons.Select(x => x?.FullName ?? string.Empty));

        /// <summary>
        /// Casting each Id to Guid? lets a null entry yield null, which string.Join writes as an
        /// empty string, so positions stay aligned with PersonsFormatted.
        /// </summary>
        public string PersonsFormattedIds => Persons == null ? "" : string.Join(", ", Persons?.Select(x => (Guid?)x?.Id));

        /// <summary>
        /// The ?? [] guard covers a null assigned through the setter, since the initializer only
        /// covers new instances; an empty list gives an empty string.
        /// </summary>
        public string ContractorOrganization => string.Join(", ", (ContractorOrganizations ?? []).Select(x => x.Name));

        [Display(Name = "Contractor organizations")]
        public List<OrganizationDto> ContractorOrganizations { get; set; } = [];

        [Display(Name = "Contracting organizations")]
        public List<OrganizationDto>? ContractingOrganizations { get; set; }

        public string ContractingOrganizationsInline => string.Join(", ", (ContractingOrganizations ?? []).Select(x => x.Name));

        [Display(Name = "Contractor organization contacts")]
        public List<ContactDto>? ContractorOrganizationContact { get; set; }

        [Display(Name = "Contracting organization contacts")]
        public List<ContactDto>? ContractingOrganizationContact { get; set; }

        [Display(Name = "Processing activities")]
        public List<ProcessingActivitiesRecordDto>? ProcessingActivities { get; set; }

        /// <summary>
        /// A null contact list gives null here, not the empty string that the Issues, CostCenters
        /// and Assets displays return.
        /// </summary>
        [Display(Name = "Contractor organization contacts")]
        public string? ContractorOrganizationContactDisplay =>
            ContractorOrganizationContact == null ? null : string.Join(", ", ContractorOrganizationContact.Select(x => x.Name));

        [Display(Name = "Contracting organization contacts")]
        public string? ContractingOrganizationContactDisplay =>
            ContractingOrganizationContact == null ? null : string.Join(", ", ContractingOrganizationContact.Select(x => x.Name));

        /// <summary>
        /// Names are separated by the two characters \n then \r, and a null list gives null. No
        /// entries are filtered, so a null Name adds an empty segment.
        /// </summary>
        [Display(Name = "Processing activities")]
        public string? ProcessingActivitiesDisplay =>
            ProcessingActivities == null ? null : string.Join("\n\r", ProcessingActivities.Select(x => x.Name));

        [Display(Name = "Place of signature")]
        public string? PlaceOfSignature { get; set; }

        [Display(Name = "Barcode")]
        public string? Barcode { get; set; }

        [Display(Name = "Reference number")]
        public string? ReferenceNumber { get; set; }

        [Display(Name = "Subject")]
        public string? Subject { get; set; }

        [Display(Name = "Net value")]
        public decimal? NetValue { get; set; }

        [Display(Name = "Status")]
        public Guid? DocumentStatusId { get; set; }

        [Display(Name = "Gross value")]
        public decimal? GrossValue { get; set; }

        /// <summary>
        /// Holds nested instances of this same model, so child documents carry all the display
        /// properties above.
        /// </summary>
        [Display(Name = "Child documents")]
        public List<DocumentVM>? ChildDocuments { get; set; }

        /// <summary>
        /// Starts as an empty list, and FileAttachmentsInline reads it without a null check, so it
        /// expects this list to stay non-null.
        /// </summary>
        [Display(Name = "File attachments")]
        public List<FileResourceVM> FileAttachments { get; set; } = [];

        public Dictionary<string, DocumentAttributeValueVM>? Values { get; set; }

        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }

        [Display(Name = "Auto number")]
        public int AutoNumber { get; set; }

        public int? PositionNumber { get; set; }

        public int? SubPositionNumber { get; set; }

        [Display(Name = "Created by")]
        public UserIdentityVM? CreatedByUser { get; set; }
        /// <summary>
        /// Prefers Number when it is neither null nor empty, then Name, then an empty string; for
        /// example Number "" and Name "X" give "X", and both null give "".
        /// </summary>
        public string NumberOrName
        {
            get
            {
                if (!string.IsNullOrEmpty(Number))
                {
                    return Number;
                }

                return Name ?? "";
            }
        }

        /// <summary>
        /// Each date display formats a set value as a four-digit year, month and day joined by
        /// hyphens, drops the time part, and shows "-" when the date is null.
        /// </summary>
        [Display(Name = "Date of writing")]
        public string? DateOfWritingDisplay => DateOfWriting != null ? DateOfWriting?.ToString("yyyy-MM-dd") : "-";

        [Display(Name = "Received date")]
        public string? ReceivedDateDisplay => ReceivedDate != null ? ReceivedDate?.ToString("yyyy-MM-dd") : "-";

        [Display(Name = "Posted date")]
        public string? PostedDateDisplay => PostedDate != null ? PostedDate?.ToString("yyyy-MM-dd") : "-";

        public List<IssueVM>? Issues { get; set; }

        /// <summary>
        /// A null list gives "" and issues whose Number is null or empty are skipped. The separator
        /// is a bare comma, so numbers "A1", "" and "B2" give "A1,B2".
        /// </summary>
        [Display(Name = "Related issues")]
        public string? IssuesNumbersFormatted => Issues == null ? "" : string.Join(',', Issues.Where(c => !string.IsNullOrEmpty(c.Number))
            .Select(x => x.Number));

        public List<CostCenterVM>? CostCenters { get; set; }

        /// <summary>
        /// Works like IssuesNumbersFormatted, keeping only cost centers with a non-empty Number.
        /// </summary>
        [Display(Name = "Related cost centers")]
        public string? CostCentersFormatted => CostCenters == null ? "" : string.Join(',', CostCenters.Where(c => !string.IsNullOrEmpty(c.Number))
            .Select(x => x.Number));

        /// <summary>
        /// Uses a semicolon separator and keeps every attachment, so ones with no name add empty
        /// segments.
        /// </summary>
        public string? FileAttachmentsInline => string.Join(';', FileAttachments.Select(x => x.Name));

        public List<AssetVM>? Assets { get; set; }

        /// <summary>
        /// Filters on Name rather than Number, skipping assets whose Name is null or empty.
        /// </summary>
        [Display(Name = "Related assets")]
        public string? AssetsFormatted => Assets == null ? "" : string.Join(',', Assets.Where(c => !string.IsNullOrEmpty(c.Name))
            .Select(x => x.Name));

        /// <summary>
        /// The c?. check skips null entries as well as empty translated names, so the following
        /// Select only sees items that have a NameTranslated value.
        /// </summary>
        public string? SLADefinitionName => SLADefinitions == null ? "" : string.Join(',', SLADefinitions.Where(c => !string.IsNullOrEmpty(c?.NameTranslated))
            .Select(x => x.NameTranslated));

        [Display(Name = "SLA definition")]
        public List<SLADefinitionVM>? SLADefinitions { get; set; }

        public string? Color { get; set; }

        [Display(Name = "Phone number")]
        public string? PhoneNumber { get; set; }

        public List<string>? Styles { get; set; }
    }

    /// <summary>
    /// Mirrors a widget attribute value DTO as a tree: this same constructor converts each
    /// SubAttributes entry, so the nesting depth matches the DTO's.
    /// </summary>
    public class DocumentWidgetAttributeValueVM
    {
        public string? Label { get; set; }
        public string? Value { get; set; }

        /// <summary>
        /// The constructor replaces this empty-list initializer, and it needs dto.SubAttributes to
        /// be non-null because Select throws on a null source.
        /// </summary>
        public List<DocumentWidgetAttributeValueVM> SubAttributes { get; set; } = [];

        public DocumentWidgetAttributeValueVM(DocumentWidgetAttributeValueDto dto)
        {
            Label = dto.Label;
            Value = dto.Value;
            SubAttributes = dto.SubAttributes.Select(x => new DocumentWidgetAttributeValueVM(x)).ToList();
        }
    }

    /// <summary>
    /// Plain data holder that pairs a document id and number with an active flag and its form
    /// attribute values.
    /// </summary>
    public class DocumentWidgetAttributeVM
    {
        public Guid Id { get; set; }
        public string? DocumentNumber { get; set; }
        public bool IsActive { get; set; }
        public List<FormAttributeValueVM>? Attributes { get; set; }
    }

    public class DocumentWidgetVM(Guid id, bool isActive)
    {
        public Guid Id { get; set; } = id;

        public bool IsActive { get; set; } = isActive;

        /// <summary>
        /// Builds the template from the current Id, pointing at the AllRelatedFileAttachments
        /// action of Documents with documentId set to Id. The fluent calls then set its name, its
        /// client template id and its server-operation flag.
        /// </summary>
        public FileAttachmentTemplateVM GetFileAttachmentTemplate()
        {
            return FileAttachmentTemplateVM.Create(Id, "AllRelatedFileAttachments", "Documents", new { documentId = Id })
                .WithName("ListViewFileAttachments")
                .WithClientTemplateId("fileAttachmentMiniBlockTemplate")
                .SetServerOperation(true);
        }
    }

    public class RelatedDocumentGridInLineVM
    {
        public RelatedDocumentGridInLineVM() { }

        /// <summary>
        /// Copies only Id, Name and Number from the DTO; the parameterless constructor above leaves
        /// all three at their defaults.
        /// </summary>
        public RelatedDocumentGridInLineVM(RelatedDocumentGridInLineDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            Number = dto.Number;
        }

        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Number { get; set; }
    }
}
