using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Document
{
    /// <summary>
    /// Fields shared by the create and update payloads of a document. Only the data annotations
    /// here are checked by model validation; any other rule is left to the handlers.
    /// </summary>
    public class DocumentForManipulationDto : DTO.Common.BaseDto
    {
        /// <summary>
        /// Gets or sets the sender identifier.
        /// </summary>
        /// <value>
        /// The sender identifier.
        /// </value>
        public Guid? SenderId { get; set; }
        /// <summary>
        /// Gets or sets the recipient identifier.
        /// </summary>
        /// <value>
        /// The recipient identifier.
        /// </value>
        public Guid? RecipientId { get; set; }
        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string? Number { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string? Name { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [MaxLength(512, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string? Description { get; set; }
        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public Guid DocumentTypeId { get; set; }
        /// <summary>
        /// Gets or sets the date of writing.
        /// </summary>
        /// <value>
        /// The date of writing.
        /// </value>
        public DateTime? DateOfWriting { get; set; }
        /// <summary>
        /// Gets or sets the received date.
        /// </summary>
        /// <value>
        /// The received date.
        /// </value>
        public DateTime? ReceivedDate { get; set; }
        /// <summary>
        /// Gets or sets the posted date.
        /// </summary>
        /// <value>
        /// The posted date.
        /// </value>
        public DateTime? PostedDate { get; set; }
        /// <summary>
        /// A null list and an empty list both reach the handler, and the shown code treats neither
        /// specially.
        /// </summary>
        public List<AttributeValueForManipulationDto>? AttributeValues { get; set; }
    }
    /// <summary>
    /// Adds nothing to the base class; it is kept as a separate type so update payloads can diverge
    /// later without touching creation.
    /// </summary>
    public class DocumentForUpdateDto : DocumentForManipulationDto
    {

    }
    /// <summary>
    /// Flat row shape for the document grid, with related entities reduced to id and name pairs.
    /// Unlike the other document DTOs it does not derive from BaseDto.
    /// </summary>
    public class DocumentGridInlineDto
    {
        /// <summary>
        /// Non-nullable, so every grid row carries an identifier.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string? Name { get; set; }
        /// <summary>
        /// Gets or sets the description of the document.
        /// </summary>
        /// <value>
        /// The description of the document.
        /// </value>
        public string? Description { get; set; }
        /// <summary>
        /// Gets or sets the subject of the document.
        /// </summary>
        /// <value>
        /// The subject of the document.
        /// </value>
        public string? Subject { get; set; } = default!;
        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public string? Number { get; set; }
        /// <summary>
        /// Gets or sets the auto number.
        /// </summary>
        /// <value>
        /// The auto number.
        /// </value>
        public int AutoNumber { get; set; }
        /// <summary>
        /// Gets or sets the position number.
        /// </summary>
        /// <value>
        /// The position number.
        /// </value>
        public int? PositionNumber { get; set; }
        /// <summary>
        /// Gets or sets the sub position number.
        /// </summary>
        /// <value>
        /// The sub position number.
        /// </value>
        public int? SubPositionNumber { get; set; }
        /// <summary>
        /// Gets or sets the net value.
        /// </summary>
        /// <value>
        /// The net value.
        /// </value>
        public decimal? NetValue { get; set; }
        /// <summary>
        /// Gets or sets the gross value.
        /// </summary>
        /// <value>
        /// The gross value.
        /// </value>
        public decimal? GrossValue { get; set; }
        /// <summary>
        /// Gets or sets the name of the sender.
        /// </summary>
        /// <value>
        /// The name of the sender.
        /// </value>
        public string? SenderName { get; set; }
        /// <summary>
        /// Gets or sets the name of the recipient.
        /// </summary>
        /// <value>
        /// The name of the recipient.
        /// </value>
        public string? RecipientName { get; set; }
        /// <summary>
        /// Gets or sets the name of the sender organization.
        /// </summary>
        /// <value>
        /// The name of the sender organization.
        /// </value>
        public string? SenderOrganizationName { get; set; }
        /// <summary>
        /// Gets or sets the name of the recipient organization.
        /// </summary>
        /// <value>
        /// The name of the recipient organization.
        /// </value>
        public string? RecipientOrganizationName { get; set; }
        /// <summary>
        /// Gets or sets the posted date.
        /// </summary>
        /// <value>
        /// The posted date.
        /// </value>
        public DateTime? PostedDate { get; set; }
        /// <summary>
        /// Gets or sets the date of writing.
        /// </summary>
        /// <value>
        /// The date of writing.
        /// </value>
        public DateTime? DateOfWriting { get; set; }
        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Gets or sets the created by identifier.
        /// </summary>
        /// <value>
        /// The created by identifier.
        /// </value>
        public Guid? CreatedById { get; set; }
        /// <summary>
        /// Gets or sets the name of the created by full.
        /// </summary>
        /// <value>
        /// The name of the created by full.
        /// </value>
        public string? CreatedByFullName { get; set; }
        /// <summary>
        /// Gets or sets the received date.
        /// </summary>
        /// <value>
        /// The received date.
        /// </value>
        public DateTime? ReceivedDate { get; set; }
        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public Guid DocumentTypeId { get; set; }
        /// <summary>
        /// Gets or sets the department.
        /// </summary>
        /// <value>
        /// The department.
        /// </value>
        public string? Department { get; set; }
        /// <summary>
        /// Gets or sets the document status identifier.
        /// </summary>
        /// <value>
        /// The document status identifier.
        /// </value>
        public Guid? DocumentStatusId { get; set; }
        /// <summary>
        /// Gets or sets from valid.
        /// </summary>
        /// <value>
        /// From valid.
        /// </value>
        public DateTime? ValidFrom { get; set; }
        /// <summary>
        /// Gets or sets to valid.
        /// </summary>
        /// <value>
        /// To valid.
        /// </value>
        public DateTime? ValidTo { get; set; }
        /// <summary>
        /// Gets or sets to valid2.
        /// </summary>
        /// <value>
        /// To valid2.
        /// </value>
        public DateTime? ValidTo2 { get; set; }
        /// <summary>
        /// Gets or sets to valid3.
        /// </summary>
        /// <value>
        /// To valid3.
        /// </value>
        public DateTime? ValidTo3 { get; set; }
        /// <summary>
        /// Gets or sets to valid4.
        /// </summary>
        /// <value>
        /// To valid4.
        /// </value>
        public DateTime? ValidTo4 { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [in valid].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [in valid]; otherwise, <c>false</c>.
        /// </value>
        public bool InValid { get; set; }
        /// <summary>
        /// Gets or sets the place of signature.
        /// </summary>
        /// <value>
        /// The place of signature.
        /// </value>
        public string? PlaceOfSignature { get; set; }
        /// <summary>
        /// Gets or sets the barcode.
        /// </summary>
        /// <value>
        /// The barcode.
        /// </value>
        public string? Barcode { get; set; }
        /// <summary>
        /// Gets or sets the reference number.
        /// </summary>
        /// <value>
        /// The reference number.
        /// </value>
        public string? ReferenceNumber { get; set; } = default!;
        /// <summary>
        /// Gets or sets the name of the location structure.
        /// </summary>
        /// <value>
        /// The name of the location structure.
        /// </value>
        public string? LocationStructureName { get; set; }
        /// <summary>
        /// Gets or sets the name of the organizational structure.
        /// </summary>
        /// <value>
        /// The name of the organizational structure.
        /// </value>
        public string? OrganizationalStructureName { get; set; }
        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>
        /// The phone number.
        /// </value>
        public string? PhoneNumber { get; set; }
        /// <summary>
        /// Each relation list stays null until it is filled, so consumers must handle null as well
        /// as empty.
        /// </summary>
        public List<DocumentRelatedElementGridInlineDto>? CostCenters { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? Persons { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? SLAs { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? Issues { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? Assets { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? ProcessingActivities { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? FileAttachments { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? ContractorOrganizations { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? ContractorOrganizationContact { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? ContractingOrganizations { get; set; }
        public List<DocumentRelatedElementGridInlineDto>? ContractingOrganizationContact { get; set; }
        /// <summary>
        /// Child, parent and related documents use a shape that carries Number, which the plain
        /// element shape lacks.
        /// </summary>
        public List<RelatedDocumentGridInLineDto>? ChildDocuments { get; set; }
        public List<RelatedDocumentGridInLineDto>? ParentDocuments { get; set; }
        public List<RelatedDocumentGridInLineDto>? RelatedDocuments { get; set; }
        /// <summary>
        /// Holds extra column values keyed by name, alongside the typed properties.
        /// </summary>
        public Dictionary<string, string>? Values { get; set; }
        public string? Color { get; set; }
    }
    /// <summary>
    /// Minimal id, number, type name and name shape for pick lists.
    /// </summary>
    public class DocumentListInlineDto : DTO.Common.BaseDto 
    {
        /// <summary>
        /// Nullable here, unlike the grid row, so a list entry may carry no identifier.
        /// </summary>
        public Guid? Id { get; set; }
        public string? Number { get; set; }
        public string? DocumentTypeName { get; set; }
        public string? Name { get; set; }

    }
    /// <summary>
    /// Compact document card. It adds the kind and attachment files, and keeps the four ValidTo
    /// dates and the InValid flag.
    /// </summary>
    public class DocumentMiniBlockDto : DTO.Common.BaseDto
    {
        public Guid? Id { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value arrives as the enum default.
        /// </summary>
        public DocumentKind DocumentKind { get; set; }
        public string? Name { get; set; }
        public string? Number { get; set; }
        public DateTime? DateOfWriting { get; set; }
        public DateTime? ReceivedDate { get; set; }
        public DateTime? PostedDate { get; set; }
        public string? SenderOrganizationName { get; set; }
        public string? RecipientOrganizationName { get; set; }
        public DateTime? ValidTo { get; set; }
        public DateTime? ValidTo2 { get; set; }
        public DateTime? ValidTo3 { get; set; }
        public DateTime? ValidTo4 { get; set; }
        public bool InValid { get; set; }
        public List<Core.FileResource.FileResourceDto>? Attachments { get; set; }
    }
    /// <summary>
    /// Lightweight id and name reference shared by all the relation lists on the grid row.
    /// </summary>
    public class DocumentRelatedElementGridInlineDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
    }
    /// <summary>
    /// Tree node for the attribute widget; each value may nest further values through
    /// SubAttributes.
    /// </summary>
    public class DocumentWidgetAttributeValueDto
    {
        public string? Label { get; set; }
        public string? Value { get; set; }
        /// <summary>
        /// Starts as an empty list, so a leaf node serialises as an empty array unless null is set
        /// explicitly.
        /// </summary>
        public List<DocumentWidgetAttributeValueDto>? SubAttributes { get; set; } = [];
    }
    /// <summary>
    /// Attribute widget payload, one per requested document.
    /// </summary>
    public class DocumentWidgetAttributeDto : DTO.Common.BaseDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Starts as an empty list; a document with no attribute values still returns an array.
        /// </summary>
        public List<DocumentWidgetAttributeValueDto>? Attributes { get; set; } = [];
        public bool IsActive { get; set; }
    }
    /// <summary>
    /// Document reference used for child, parent and related links.
    /// </summary>
    public class RelatedDocumentGridInLineDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Number { get; set; }
    }
}
