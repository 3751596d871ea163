using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Document;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    /// <summary>
    /// Represents inline document data optimized for grid display.
    /// This class provides a flattened, grid-friendly structure with pre-formatted related element strings.
    /// </summary>
    public class DocumentGridInlineVM : IStyled, Utilities.Others.IIdentifiable<Guid>, ITranslatable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentGridInlineVM"/> class.
        /// </summary>
        public DocumentGridInlineVM()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentGridInlineVM"/> class with data from a DTO.
        /// </summary>
        /// <param name="dto">The document grid inline DTO to map from.</param>
        public DocumentGridInlineVM(DocumentGridInlineDto dto)
        {
            // Every field is copied directly from the DTO without any null checks on the DTO
            // itself, so passing a null dto throws a NullReferenceException on this first access.
            Id = dto.Id;
            Name = dto.Name;
            Description = dto.Description;
            Subject = dto.Subject;
            Number = dto.Number;
            AutoNumber = dto.AutoNumber;
            PositionNumber = dto.PositionNumber;
            SubPositionNumber = dto.SubPositionNumber;
            NetValue = dto.NetValue;
            GrossValue = dto.GrossValue;
            SenderName = dto.SenderName;
            RecipientName = dto.RecipientName;
            SenderOrganizationName = dto.SenderOrganizationName;
            RecipientOrganizationName = dto.RecipientOrganizationName;
            PostedDate = dto.PostedDate;
            DateOfWriting = dto.DateOfWriting;
            CreatedDate = dto.CreatedDate;
            CreatedById = dto.CreatedById;
            CreatedByFullName = dto.CreatedByFullName;
            ReceivedDate = dto.ReceivedDate;
            DocumentTypeId = dto.DocumentTypeId;
            Department = dto.Department;
            DocumentStatusId = dto.DocumentStatusId;
            ValidFrom = dto.ValidFrom;
            ValidTo = dto.ValidTo;
            // The four valid-to dates are copied independently of each other. No ordering between
            // them, or against ValidFrom, is enforced here.
            ValidTo2 = dto.ValidTo2;
            ValidTo3 = dto.ValidTo3;
            ValidTo4 = dto.ValidTo4;
            InValid = dto.InValid;
            // IsValid is always the negation of InValid at construction time. Both setters are
            // public, though, so later assignments are not kept in step.
            IsValid = !dto.InValid;
            PlaceOfSignature = dto.PlaceOfSignature;
            Barcode = dto.Barcode;
            LocationStructureName = dto.LocationStructureName;
            OrganizationalStructureName = dto.OrganizationalStructureName;
            PhoneNumber = dto.PhoneNumber;
            ReferenceNumber = dto.ReferenceNumber;
            // The two contact lists are joined with ", " (comma and space), while every other
            // related element list below is joined with a bare ",". For example, contacts named A
            // and B give "A, B", but assets named A and B give "A,B".
            ContractorOrganizationContactDisplay = dto.ContractorOrganizationContact?.Any() == true
                ? string.Join(", ", dto.ContractorOrganizationContact.Select(x => x.Name))
                : null;
            ContractingOrganizationContactDisplay = dto.ContractingOrganizationContact?.Any() == true
                ? string.Join(", ", dto.ContractingOrganizationContact.Select(x => x.Name))
                : null;

            // The ?.Any() == true test yields null both when the list is missing and when it is
            // empty, so the grid cell stays blank instead of showing an empty string. A list with
            // a single item yields just that item's name with no separator.
            CostCentersFormatted =
                dto.CostCenters?.Any() == true ? string.Join(",", dto.CostCenters.Select(x => x.Name)) : null;

            // Set formatted related elements
            SLADefinitionName =
                dto.SLAs?.Any() == true ? string.Join(",", dto.SLAs.Select(x => x.Name)) : null;
            // Names are joined in the order the DTO supplies them, without sorting or removing
            // duplicates. A name that itself contains a comma cannot be told apart from the
            // separator.
            PersonsFormatted =
                dto.Persons?.Any() == true ? string.Join(",", dto.Persons.Select(x => x.Name)) : null;
            ProcessingActivitiesDisplay =
                dto.ProcessingActivities?.Any() == true ? string.Join(",", dto.ProcessingActivities.Select(x => x.Name)) : null;
            // This is built from the Name of each issue, even though the property name suggests
            // issue numbers.
            IssuesNumbersFormatted =
                dto.Issues?.Any() == true ? string.Join(",", dto.Issues.Select(x => x.Name)) : null;
            AssetsFormatted =
                dto.Assets?.Any() == true ? string.Join(",", dto.Assets.Select(x => x.Name)) : null;
            // The Formatted, Display and Inline properties are all built the same way: a
            // comma-joined list of names, or null when the source list is null or empty.
            FileAttachmentsInline =
                dto.FileAttachments?.Any() == true ? string.Join(",", dto.FileAttachments.Select(x => x.Name)) : null;
            ContractingOrganizationsInline =
                dto.ContractingOrganizations?.Any() == true ? string.Join(",", dto.ContractingOrganizations.Select(x => x.Name)) : null;
            ContractorOrganizationsInline =
                dto.ContractorOrganizations?.Any() == true ? string.Join(",", dto.ContractorOrganizations.Select(x => x.Name)) : null;


            // Set complex related elements
            SLAs = dto.SLAs?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();
            // The element lists keep the DTO's nullness. A null source list stays null here, but
            // an empty source list becomes an empty list. The joined strings above turn both of
            // these cases into null.
            Persons = dto.Persons?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();
            Issues = dto.Issues?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();
            Assets = dto.Assets?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();
            FileAttachments = dto.FileAttachments?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();
            ContractingOrganizations = dto.ContractingOrganizations?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();
            ContractorOrganizations = dto.ContractorOrganizations?.Select(x => new DocumentRelatedElementGridInlineVM(x)).ToList();

            // Document relations
            ChildDocuments = dto.ChildDocuments?.Select(x => new RelatedDocumentGridInLineVM(x)).ToList();
            // Parent, child and related documents are mapped one by one, so each list keeps the
            // order and count of its source, including any duplicates.
            ParentDocuments = dto.ParentDocuments?.Select(x => new RelatedDocumentGridInLineVM(x)).ToList();
            RelatedDocuments = dto.RelatedDocuments?.Select(x => new RelatedDocumentGridInLineVM(x)).ToList();

            // The DTO's attribute values are rekeyed into a dictionary, so two entries with the
            // same key make ToDictionary throw and the whole row fails to build. A null source
            // collection leaves Values null rather than empty, and Translate relies on that null
            // check.
            Values = dto.Values?.ToDictionary(x => x.Key, x => new DocumentAttributeGridInlineValueVM { Value = x.Value });
            // Styles is never set by this constructor and stays null until a caller assigns it.
            Color = dto.Color;
        }

        /// <summary>
        /// Gets or sets the unique identifier for the document.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the document.
        /// </summary>
        [Display(Name = nameof(Name))]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the document description.
        /// </summary>
        [Display(Name = nameof(Description))]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the document subject.
        /// </summary>
        [Display(Name = nameof(Subject))]
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the document number.
        /// </summary>
        [Display(Name = nameof(Number))]
        public string Number { get; set; }

        /// <summary>
        /// Gets or sets the auto-generated number.
        /// </summary>
        [Display(Name = "Auto number")]
        public int AutoNumber { get; set; }

        /// <summary>
        /// Gets or sets the position number.
        /// </summary>
        [Display(Name = "Position number")]
        public int? PositionNumber { get; set; }

        /// <summary>
        /// Gets or sets the sub-position number.
        /// </summary>
        [Display(Name = "Subposition number")]
        public int? SubPositionNumber { get; set; }

        /// <summary>
        /// Gets or sets the net value (optional monetary amount).
        /// </summary>
        [Display(Name = "Net value")]
        public decimal? NetValue { get; set; }

        /// <summary>
        /// Gets or sets the gross value (optional monetary amount).
        /// </summary>
        [Display(Name = "Gross value")]
        public decimal? GrossValue { get; set; }

        /// <summary>
        /// Gets or sets the sender person name (optional).
        /// </summary>
        [Display(Name = "Sender")]
        public string SenderName { get; set; }

        /// <summary>
        /// Gets or sets the recipient person name (optional).
        /// </summary>
        [Display(Name = "Recipient")]
        public string RecipientName { get; set; }

        /// <summary>
        /// Gets or sets the sender organization name (optional).
        /// </summary>
        [Display(Name = "SenderOrganization")]
        public string SenderOrganizationName { get; set; }

        /// <summary>
        /// Gets or sets the recipient organization name (optional).
        /// </summary>
        [Display(Name = "RecipientOrganization")]
        public string RecipientOrganizationName { get; set; }

        /// <summary>
        /// Gets or sets the posted date (optional).
        /// </summary>
        [Display(Name = "Posted date")]
        public DateTime? PostedDate { get; set; }

        /// <summary>
        /// Gets or sets the date of writing (optional).
        /// </summary>
        [Display(Name = "Date of writing")]
        public DateTime? DateOfWriting { get; set; }

        /// <summary>
        /// Gets or sets the created date of the document.
        /// </summary>
        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the created by user's unique identifier.
        /// </summary>
        [Display(Name = "Created by")]
        public Guid? CreatedById { get; set; }

        /// <summary>
        /// Gets or sets the full name of the user who created the document, if available.
        /// </summary>
        [Display(Name = "Created by")]
        public string CreatedByFullName { get; set; }

        /// <summary>
        /// Gets or sets the received date (optional).
        /// </summary>
        [Display(Name = "Received date")]
        public DateTime? ReceivedDate { get; set; }

        /// <summary>
        /// Gets or sets the document type unique identifier.
        /// </summary>
        [Display(Name = "Document type")]
        public Guid DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the formatted display string for related cost centers.
        /// </summary>
        [Display(Name = "Related cost centers")]
        public string CostCentersFormatted { get; set; }

        /// <summary>
        /// Gets or sets the department information.
        /// </summary>
        [Display(Name = nameof(Department))]
        public string Department { get; set; }

        /// <summary>
        /// Gets or sets the document status unique identifier (optional).
        /// </summary>
        [Display(Name = "Status")]
        public Guid? DocumentStatusId { get; set; }

        /// <summary>
        /// Gets or sets the valid from date (optional).
        /// </summary>
        [Display(Name = "Valid from")]
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the valid to date (optional).
        /// </summary>
        [Display(Name = "Valid to")]
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// Gets or sets the second valid to date (optional).
        /// </summary>
        [Display(Name = "Valid to 2")]
        public DateTime? ValidTo2 { get; set; }

        /// <summary>
        /// Gets or sets the third valid to date (optional).
        /// </summary>
        [Display(Name = "Valid to 3")]
        public DateTime? ValidTo3 { get; set; }

        /// <summary>
        /// Gets or sets the fourth valid to date (optional).
        /// </summary>
        [Display(Name = "Valid to 4")]
        public DateTime? ValidTo4 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the document validity has been marked as invalid.
        /// </summary>
        [Display(Name = nameof(InValid))]
        public bool InValid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the document is valid.
        /// </summary>
        [Display(Name = "Is valid")]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the place of signature (optional).
        /// </summary>
        [Display(Name = "Place of signature")]
        public string PlaceOfSignature { get; set; }

        /// <summary>
        /// Gets or sets the barcode (optional).
        /// </summary>
        [Display(Name = nameof(Barcode))]
        public string Barcode { get; set; }

        /// <summary>
        /// Gets or sets the reference number (optional).
        /// </summary>
        [Display(Name = "Reference number")]
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the formatted display for contractor organization contacts.
        /// </summary>
        [Display(Name = "Contractor organization contacts")]
        public string ContractorOrganizationContactDisplay { get; set; }

        /// <summary>
        /// Gets or sets the formatted display for contracting organization contacts.
        /// </summary>
        [Display(Name = "Contracting organization contacts")]
        public string ContractingOrganizationContactDisplay { get; set; }

        /// <summary>
        /// Gets or sets the location structure name.
        /// </summary>
        [Display(Name = "Location structure")]
        public string LocationStructureName { get; set; }

        /// <summary>
        /// Gets or sets the organizational structure name.
        /// </summary>
        public string OrganizationalStructureName { get; set; }

        /// <summary>
        /// Gets or sets the formatted display for processing activities.
        /// </summary>
        [Display(Name = "Processing activities")]
        public string ProcessingActivitiesDisplay { get; set; }

        /// <summary>
        /// Gets or sets the phone number (optional).
        /// </summary>
        [Display(Name = "Phone number")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the formatted issue numbers string.
        /// </summary>
        [Display(Name = "Related issues")]
        public string IssuesNumbersFormatted { get; set; }

        /// <summary>
        /// Gets or sets the collection of related issues.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> Issues { get; set; }

        /// <summary>
        /// Gets or sets the formatted related assets string.
        /// </summary>
        [Display(Name = "Related assets")]
        public string AssetsFormatted { get; set; }

        /// <summary>
        /// Gets or sets the collection of related assets.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> Assets { get; set; }

        /// <summary>
        /// Gets or sets the formatted file attachments string.
        /// </summary>
        [Display(Name = "File attachments")]
        public string FileAttachmentsInline { get; set; }

        /// <summary>
        /// Gets or sets the collection of related file attachments.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> FileAttachments { get; set; }

        /// <summary>
        /// Gets or sets the formatted contracting organizations string.
        /// </summary>
        [Display(Name = "Contracting organizations")]
        public string ContractingOrganizationsInline { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of contracting organizations.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> ContractingOrganizations { get; set; }

        /// <summary>
        /// Gets or sets the formatted contractor organizations string.
        /// </summary>
        [Display(Name = "Contractor organizations")]
        public string ContractorOrganizationsInline { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of contractor organizations.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> ContractorOrganizations { get; set; }

        /// <summary>
        /// Gets or sets the formatted SLA (Service Level Agreement) string.
        /// </summary>
        [Display(Name = "SLA definition name")]
        public string SLADefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the collection of related SLAs.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> SLAs { get; set; }

        /// <summary>
        /// Gets or sets the formatted persons string.
        /// </summary>
        [Display(Name = "Persons")]
        public string PersonsFormatted { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of related persons.
        /// </summary>
        public List<DocumentRelatedElementGridInlineVM> Persons { get; set; }

        /// <summary>
        /// Gets or sets the collection of child documents.
        /// </summary>
        [Display(Name = "Child documents")]
        public List<RelatedDocumentGridInLineVM> ChildDocuments { get; set; }

        /// <summary>
        /// Gets or sets the collection of parent documents.
        /// </summary>
        [Display(Name = "Parent documents")]
        public List<RelatedDocumentGridInLineVM> ParentDocuments { get; set; }

        /// <summary>
        /// Gets or sets the collection of related documents.
        /// </summary>
        [Display(Name = "Related documents")]
        public List<RelatedDocumentGridInLineVM> RelatedDocuments { get; set; }

        /// <summary>
        /// Gets or sets the dynamic attribute values as key-value pairs.
        /// </summary>
        public Dictionary<string, DocumentAttributeGridInlineValueVM> Values { get; set; }

        /// <summary>
        /// Gets or sets the color associated with the document.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets a list of CSS classes to be applied to the element.
        /// </summary>
        public List<string> Styles { get; set; }

        /// <summary>
        /// Replaces each attribute value in place with the text returned by the translation
        /// service, one awaited call per entry, so the calls run one after another. Nothing is
        /// added to or removed from the dictionary while it is enumerated; only the Value property
        /// of each existing entry object is reassigned, which keeps the foreach valid.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            // A row whose DTO carried no attribute values keeps Values as null, so there is
            // nothing to translate.
            if (Values is null) return;
            foreach (var item in Values)
            {
                // This looks up the same entry object the loop is already holding in item.Value.
                // The name "key" refers to that value object, not to the dictionary key.
                var key = Values[item.Key];
                // Whatever the service returns, including null, overwrites the original value, so
                // running Translate twice translates the already translated text again.
                var text = await translationService.Translate(item.Value.Value);
                
                key.Value = text;
            }
        }
    }
}
