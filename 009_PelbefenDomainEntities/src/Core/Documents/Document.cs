/*
 * Holds a document record whose scalar fields double as tracked attributes. Each logged setter
 * goes through UpdateAttribute and ChangeAttribute, which compare the old and new values and
 * append an AttributeChange to the in-memory changes list before writing the backing field.
 * UpdateAttributeValue takes an attribute definition and a manipulation DTO and does one of three
 * things: assigns the matching system property, replaces or synchronises an Id-only collection, or
 * edits rows in AttributeValues for custom attributes, logging creates, updates and deletes as it
 * goes. Select-type custom attributes are stored one row per chosen value, and
 * MapDictionaryAttributes folds those rows back into one row per attribute that carries the value
 * list. Navigation objects, the created, updated and removed fields, and the collection sync
 * methods change state without adding to the log.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Linq;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    /// <summary>
    /// The change log lives on the instance, so changes made on one instance are not visible from
    /// another copy of the same document. this.DralaDexId is copied onto every attribute row this
    /// class creates.
    /// </summary>
    public class Document : BaseModel
    {
        /// <summary>
        /// Only ChangeAttribute writes to this list, and nothing in this class clears it. Entries
        /// from every tracked assignment since construction therefore accumulate, including the
        /// first assignment of a value onto a default field.
        /// </summary>
        private readonly List<AttributeChange> changes = [];
        /// <summary>
        /// Returns the live list rather than a copy, so a caller that clears or edits it changes
        /// the same log that ChangeAttribute keeps appending to.
        /// </summary>
        public List<AttributeChange> Changes => changes;
        /// <summary>
        /// Pre-creates seven collections. AttributeValues must be non-null for the custom-attribute
        /// branch of UpdateAttributeValue, which has no ??= guard. ContractorOrganization,
        /// ContractingOrganizations, both contact lists, ProcessingActivities, ParentDocuments,
        /// ChildDocuments and Persons stay null until assigned.
        /// </summary>
        public Document()
        {
            AttributeValues = [];
            CostCenters = [];
            Issues = [];
            DocumentRelationDocument = [];
            FileAttachments = [];
            Assets = [];
            SLADefinitions = [];
        }
        #region system defined properties

        Guid? senderId;
        /// <summary>
        /// Like every UpdateAttribute-backed setter, assigning a value equal to the current one
        /// writes nothing and logs nothing. Assigning a different one, such as a Guid where the
        /// field was null, appends an Update entry tagged with the DocumentSender code, with null
        /// PreviousValueText and the Guid's text as ValueText.
        /// </summary>
        public Guid? SenderId { get => senderId; set => UpdateAttribute(ref senderId, value, SystemAttributeCode.DocumentSender); }
        Person sender;
        /// <summary>
        /// Navigation setters write the field directly, so changing Sender leaves both SenderId and
        /// the log untouched.
        /// </summary>
        public Person Sender { get => sender; set => sender = value; }
        Guid? recipientId;
        public Guid? RecipientId { get => recipientId; set => UpdateAttribute(ref recipientId, value, SystemAttributeCode.DocumentRecipient); }
        Person recipient;
        public Person Recipient { get => recipient; set => recipient = value; }
        Guid? senderOrganizationId;
        public Guid? SenderOrganizationId { get => senderOrganizationId; set => UpdateAttribute(ref senderOrganizationId, value, SystemAttributeCode.DocumentSenderOrganization);
        }
        Organization senderOrganization;
        public Organization SenderOrganization { get => senderOrganization; set => senderOrganization = value; }
        Guid? recipientOrganizationId;
        public Guid? RecipientOrganizationId
        {
            get => recipientOrganizationId;
            set => UpdateAttribute(ref recipientOrganizationId, value, SystemAttributeCode.DocumentRecipientOrganization);
        }
        Organization recipientOrganization;
        public Organization RecipientOrganization { get => recipientOrganization; set => recipientOrganization = value; }
        string number;
        /// <summary>
        /// Strings compare by value through Equals in ChangeAttribute, so reassigning an equal
        /// string held in a different instance does not log.
        /// </summary>
        public string Number { get => number; set => UpdateAttribute(ref number, value, SystemAttributeCode.DocumentNumber); }
        string name;
        public string Name { get => name; set => UpdateAttribute(ref name, value, SystemAttributeCode.DocumentName); }
        string description;
        public string Description { get => description; set => UpdateAttribute(ref description, value, SystemAttributeCode.DocumentDescription); }
        string color;
        /// <summary>
        /// This setter logs under SystemAttributeCode.DocumentColor, the same code through which
        /// UpdateAttributeValue reaches it. History entries for this field therefore carry the
        /// DocumentColor code.
        /// </summary>
        public string Color { get => color; set => UpdateAttribute(ref color, value, SystemAttributeCode.DocumentColor); }
        string phoneNumber;
        public string PhoneNumber { get => phoneNumber; set => UpdateAttribute(ref phoneNumber, value, SystemAttributeCode.DocumentPhoneNumber); }
        DateTime? dateOfWriting;
        /// <summary>
        /// Logged text comes from DateTime.ToString, so the recorded text for date fields depends
        /// on the thread culture at the time of assignment.
        /// </summary>
        public DateTime? DateOfWriting { get => dateOfWriting; set => UpdateAttribute(ref dateOfWriting, value, SystemAttributeCode.DocumentDateOfWriting); }
        DateTime? receivedDate;
        public DateTime? ReceivedDate { get => receivedDate; set => UpdateAttribute(ref receivedDate, value, SystemAttributeCode.DocumentReceivedDate); }
        DateTime? postedDate;
        public DateTime? PostedDate { get => postedDate; set => UpdateAttribute(ref postedDate, value, SystemAttributeCode.DocumentPostedDate); }
        #endregion

        #region advanced properties
        /// <summary>
        /// Plain auto-property: UpdateAttributeValue assigns it for the DocumentType code without
        /// any log entry.
        /// </summary>
        public Guid DocumentTypeId { get; set; }
        #endregion

        #region attribute custom properties
        public DocumentType DocumentType { get; set; }
        public List<CostCenter> CostCenters { get; set; }
        /// <summary>
        /// UpdateAttributeValue keeps one row per AttributeId for non-select attributes and one row
        /// per chosen value for select attributes. MapDictionaryAttributes folds the select rows
        /// into one row per attribute.
        /// </summary>
        public List<DocumentAttributeValue> AttributeValues { get; set; }
        public List<Issue> Issues { get; set; }
        public List<FileResource> FileAttachments { get; set; }
        public List<DocumentRelation> DocumentRelationDocument { get; set; }

        public List<Asset> Assets { get; set; }

        public List<SLADefinition> SLADefinitions { get; set; }

        /// <summary>
        /// Not created by the constructor. UpdateAttributeValue replaces it with a fresh list of
        /// Id-only Organization stubs for the DocumentContractorOrganization code.
        /// </summary>
        public List<Organization> ContractorOrganization { get; set; }

        public List<Organization> ContractingOrganizations { get; set; }

        public List<Contact> ContractorOrganizationContact { get; set; }

        public List<Contact> ContractingOrganizationContact { get; set; }

        public List<ProcessingActivitiesRecord> ProcessingActivities { get; set; }
        /// <summary>
        /// Only ParentDocuments is written in this class, with at most one Id-only stub.
        /// ChildDocuments is never assigned here.
        /// </summary>
        public List<Document> ParentDocuments { get; set; }
        public List<Document> ChildDocuments { get; set; }

        public List<Person> Persons { get; set; }
        #endregion

        #region system defined modifyable properties
        /// <summary>
        /// In this region, the created, updated and removed fields, AutoNumber and the navigation
        /// objects write their fields directly and never reach the change log.
        /// </summary>
        string createdBy;
        public string CreatedBy { get => createdBy; set => createdBy = value; }
        Guid? createdByUserId;
        public Guid? CreatedByUserId { get => createdByUserId; set => createdByUserId = value; }
        UserIdentity createdByUser;
        public UserIdentity CreatedByUser { get => createdByUser; set => createdByUser = value; }
        DateTime createdDate;
        public DateTime CreatedDate { get => createdDate; set => createdDate = value; }
        string updatedBy;
        public string UpdatedBy { get => updatedBy; set => updatedBy = value; }
        Guid? updatedByUserId;
        public Guid? UpdatedByUserId { get => updatedByUserId; set => updatedByUserId = value; }
        DateTime updatedDate;
        public DateTime UpdatedDate { get => updatedDate; set => updatedDate = value; }
        string removedBy;
        public string RemovedBy { get => removedBy; set => removedBy = value; }
        Guid? removedByUserId;
        public Guid? RemovedByUserId { get => removedByUserId; set => removedByUserId = value; }
        DateTime? removedDate;
        public DateTime? RemovedDate { get => removedDate; set => removedDate = value; }
        int autoNumber;
        public int AutoNumber { get => autoNumber; set => autoNumber = value; }
        int? positionNumber;
        /// <summary>
        /// PositionNumber and SubPositionNumber are tracked. UpdateAttributeValue fills them by
        /// casting NumericValue, so a null NumericValue clears them.
        /// </summary>
        public int? PositionNumber { get => positionNumber; set => UpdateAttribute(ref positionNumber, value, SystemAttributeCode.DocumentPositionNo); }
        int? subPositionNumber;
        public int? SubPositionNumber { get => subPositionNumber; set => UpdateAttribute(ref subPositionNumber, value, SystemAttributeCode.DocumentSubPositionNo); }
        OrganizationalStructure organizationalStructure;
        public OrganizationalStructure OrganizationalStructure { get => organizationalStructure; set => organizationalStructure = value; }
        Guid? organizationalStructureId;
        public Guid? OrganizationalStructureId { get => organizationalStructureId; set => UpdateAttribute(ref organizationalStructureId, value, SystemAttributeCode.DocumentOrganizationalStructure); }
        LocationStructure locationStructure;
        public LocationStructure LocationStructure { get => locationStructure; set => locationStructure = value; }
        Guid? locationStructureId;
        public Guid? LocationStructureId { get => locationStructureId; set => UpdateAttribute(ref locationStructureId, value, SystemAttributeCode.DocumentLocationStructure); }
        DocumentStatus documentStatus;
        public DocumentStatus DocumentStatus { get => documentStatus; set => documentStatus = value; }
        Guid? documentStatusId;
        public Guid? DocumentStatusId { get => documentStatusId; set => UpdateAttribute(ref documentStatusId, value, SystemAttributeCode.DocumentStatus); }
        DateTime? validFrom;
        public DateTime? ValidFrom { get => validFrom; set => UpdateAttribute(ref validFrom, value, SystemAttributeCode.DocumentValidFrom); }
        DateTime? validTo;
        public DateTime? ValidTo { get => validTo; set => UpdateAttribute(ref validTo, value, SystemAttributeCode.DocumentValidTo); }
        DateTime? validTo2;
        public DateTime? ValidTo2 { get => validTo2; set => UpdateAttribute(ref validTo2, value, SystemAttributeCode.DocumentValidTo2); }
        DateTime? validTo3;
        public DateTime? ValidTo3 { get => validTo3; set => UpdateAttribute(ref validTo3, value, SystemAttributeCode.DocumentValidTo3); }
        DateTime? validTo4;
        public DateTime? ValidTo4 { get => validTo4; set => UpdateAttribute(ref validTo4, value, SystemAttributeCode.DocumentValidTo4); }
        bool inValid;
        /// <summary>
        /// A bool is never null, so only the Equals test in ChangeAttribute can fire. Flipping
        /// false to true logs "False" as the previous text and "True" as the new one.
        /// </summary>
        public bool InValid { get => inValid; set => UpdateAttribute(ref inValid, value, SystemAttributeCode.DocumentInValid); }
        DateTime? dateOfSignature;
        public DateTime? DateOfSignature { get => dateOfSignature; set => UpdateAttribute(ref dateOfSignature, value, SystemAttributeCode.DocumentDateOfSignature); }
        string placeOfSignature;
        public string PlaceOfSignature { get => placeOfSignature; set => UpdateAttribute(ref placeOfSignature, value, SystemAttributeCode.DocumentPlaceOfSignature); }
        string barcode;
        public string Barcode { get => barcode; set => UpdateAttribute(ref barcode, value, SystemAttributeCode.DocumentBarcode); }
        string referenceNumber;
        public string ReferenceNumber { get => referenceNumber; set => UpdateAttribute(ref referenceNumber, value, SystemAttributeCode.DocumentReferenceNumber); }
        decimal? netValue;
        public decimal? NetValue { get => netValue; set => UpdateAttribute(ref netValue, value, SystemAttributeCode.DocumentNetValue); }
        decimal? grossValue;
        public decimal? GrossValue { get => grossValue; set => UpdateAttribute(ref grossValue, value, SystemAttributeCode.DocumentGrossValue); }
        string department;
        public string Department { get => department; set => UpdateAttribute(ref department, value, SystemAttributeCode.DocumentDepartment); }
        string subject;
        public string Subject { get => subject; set => UpdateAttribute(ref subject, value, SystemAttributeCode.DocumentSubject); }
        /// <summary>
        /// Untracked auto-property. For the contracting-organization code, UpdateAttributeValue
        /// writes the ContractingOrganizations list and never this Id.
        /// </summary>
        [Obsolete]
        public Guid? ContractingOrganizationId { get; set; }
        /// <summary>
        /// Read-only lookup into AttributeValues by system code, not a stored field.
        /// </summary>
        public string DocumentContractTypeValue
        {
            get
            {
                // Returns an empty string when the collection is null or empty, but null when rows
                // exist and none matches or the match has no StringValue. Callers therefore see
                // two different no-value results.
                if (AttributeValues == null || AttributeValues.Count == 0)
                {
                    return string.Empty;
                }
                // Rows whose Attribute is not loaded are skipped by the null-conditional, and the
                // first match wins when several rows carry the code.
                return AttributeValues.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.DocumentContractType).FirstOrDefault()?.StringValue;
            }
        }
        public string DocumentContractKindValue
        {
            get
            {
                if (AttributeValues == null || AttributeValues.Count == 0)
                {
                    return string.Empty;
                }
                // Same lookup keyed on DocumentcontractKind, with the same empty-versus-null
                // results.
                return AttributeValues.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.DocumentcontractKind).FirstOrDefault()?.StringValue;
            }
        }
        #endregion

        #region UpdateMethods
        /// <summary>
        /// Synchronises CostCenters to exactly the given Ids, adding Id-only stubs for new ones and
        /// dropping entries whose Id is absent. Entries that stay are kept as they are rather than
        /// replaced, and nothing is logged. Example: current {A, B} with input {B, C} adds C and
        /// removes A, leaving {B, C}.
        /// </summary>
        public void UpdateCostCenters(IEnumerable<Guid> costCenterIds)
        {
            // Recreates the list if a caller set it to null. A null costCenterIds makes the LINQ
            // calls throw ArgumentNullException.
            CostCenters ??= [];
            // Left lazy on purpose, since it is enumerated during the add loop. Each Any therefore
            // sees the stubs already added, so an Id repeated in the input is added only once.
            var costCenterstToAdd = costCenterIds.Where(i => !CostCenters.Any(d => d.Id == i));
            // Materialised before the loops so that removing from CostCenters does not invalidate
            // an enumerator over it. The stubs added just before are never in this list.
            var costTocentersToRemove = CostCenters.Where(d => !costCenterIds.Any(i => d.Id == i)).ToList();
            foreach (var costCenter in costCenterstToAdd)
            {
                CostCenters.Add(new CostCenter() { Id = costCenter });
            }
            foreach (var costCenter in costTocentersToRemove)
            {
                CostCenters.Remove(costCenter);
            }
        }
        /// <summary>
        /// Same sync pattern for Issues, including the lazy add list (duplicate input Ids are added
        /// once) and the materialised removal list.
        /// </summary>
        public void UpdateIssues(IEnumerable<Guid> issueIds)
        {
            Issues ??= [];
            var issuestToAdd = issueIds.Where(i => !Issues.Any(d => d.Id == i));
            var issuestToRemove = Issues.Where(d => !issueIds.Any(i => d.Id == i)).ToList();
            foreach (var issue in issuestToAdd)
            {
                Issues.Add(new Issue() { Id = issue });
            }
            foreach (var issue in issuestToRemove)
            {
                Issues.Remove(issue);
            }
        }
        /// <summary>
        /// Same sync pattern for Assets. UpdateAttributeValue routes the DocumentAssets code here,
        /// so for assets, unlike cost centers, existing loaded entries survive an attribute update.
        /// </summary>
        public void UpdateAssets(IEnumerable<Guid> assetIds)
        {
            Assets ??= [];
            var ToAdd = assetIds.Where(i => !Assets.Any(c => c.Id == i));
            var ToRemove = Assets.Where(c => !assetIds.Any(i => c.Id == i)).ToList();
            foreach (var asset in ToAdd)
            {
                Assets.Add(new Asset() { Id = asset });
            }
            foreach (var asset in ToRemove)
            {
                Assets.Remove(asset);
            }
        }
        /// <summary>
        /// Same sync pattern for SLADefinitions. The DocumentSLADefinition branch of
        /// UpdateAttributeValue rebuilds that list from scratch instead of calling this.
        /// </summary>
        public void UpdateSLADefinitions(IEnumerable<Guid> slaDefinitionsIds)
        {
            SLADefinitions ??= [];
            var ToAdd = slaDefinitionsIds.Where(i => !SLADefinitions.Any(c => c.Id == i));
            var ToRemove = SLADefinitions.Where(c => !slaDefinitionsIds.Any(i => c.Id == i)).ToList();
            foreach (var sla in ToAdd)
            {
                SLADefinitions.Add(new SLADefinition() { Id = sla });
            }
            foreach (var sla in ToRemove)
            {
                SLADefinitions.Remove(sla);
            }
        }
        /// <summary>
        /// Same sync pattern for Persons. The ??= matters here because the constructor leaves
        /// Persons null.
        /// </summary>
        public void UpdatePersons(IEnumerable<Guid> personIds)
        {
            Persons ??= [];
            var ToAdd = personIds.Where(i => !Persons.Any(c => c.Id == i));
            var ToRemove = Persons.Where(c => !personIds.Any(i => c.Id == i)).ToList();
            foreach (var sla in ToAdd)
            {
                Persons.Add(new Person() { Id = sla });
            }
            foreach (var sla in ToRemove)
            {
                Persons.Remove(sla);
            }
        }
        /// <summary>
        /// Applies one attribute edit. The definition's system code picks a branch that assigns a
        /// tracked property, replaces or syncs an Id-only collection, or sets DocumentTypeId or
        /// ParentDocuments. When no code matches, the DTO is written into AttributeValues rows
        /// according to control type and data type. Which DTO member is read depends on the branch:
        /// StringValue for text fields, IdValue for single Ids, IdValueList for multi-Id codes.
        /// </summary>
        public void UpdateAttributeValue(AttributeDefinition attributeDefinition, AttributeValueForManipulationDto a)
        {
            // A definition without a system code yields the default value here, which is compared
            // against the same constants as any other code. Anything that matches none of them
            // falls through to the final custom-attribute branch.
            var code = attributeDefinition.SystemAttributeCode.GetValueOrDefault();
            if (code == SystemAttributeCode.DocumentType)
            {
                // Not logged. IdValue.Value throws InvalidOperationException when IdValue is null.
                DocumentTypeId = a.IdValue.Value;
            }
            else if (code == SystemAttributeCode.DocumentName)
            {
                Name = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentDescription)
            {
                Description = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentNumber)
            {
                Number = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentPositionNo)
            {
                // The explicit nullable cast keeps null as null, which clears the position through
                // the tracked setter.
                PositionNumber = (int?)a.NumericValue;
            }
            else if (code == SystemAttributeCode.DocumentSubPositionNo)
            {
                SubPositionNumber = (int?)a.NumericValue;
            }
            else if (code == SystemAttributeCode.DocumentDateOfWriting)
            {
                DateOfWriting = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentPostedDate)
            {
                PostedDate = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentReceivedDate)
            {
                ReceivedDate = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentRecipient)
            {
                RecipientId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentSender)
            {
                SenderId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentDepartment)
            {
                Department = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentOrganizationalStructure)
            {
                OrganizationalStructureId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentLocationStructure)
            {
                LocationStructureId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentStatus)
            {
                DocumentStatusId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentValidFrom)
            {
                ValidFrom = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentValidTo)
            {
                ValidTo = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentValidTo2)
            {
                ValidTo2 = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentValidTo3)
            {
                ValidTo3 = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentValidTo4)
            {
                ValidTo4 = a.DateTimeValue;
            }
            else if (code == SystemAttributeCode.DocumentInValid)
            {
                // A missing BitValue is treated as false, so a null here sets InValid to false
                // rather than leaving it unchanged.
                InValid = a.BitValue ?? false;
            }
            else if (code == SystemAttributeCode.DocumentNetValue)
            {
                NetValue = a.DecimalValue;
            }
            else if (code == SystemAttributeCode.DocumentGrossValue)
            {
                GrossValue = a.DecimalValue;
            }
            else if (code == SystemAttributeCode.DocumentSubject)
            {
                Subject = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentPlaceOfSignature)
            {
                PlaceOfSignature = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentBarcode)
            {
                Barcode = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentReferenceNumber)
            {
                ReferenceNumber = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentContractorOrganization)
            {
                // Multi-Id codes such as this one discard the existing list and rebuild it from
                // stubs that carry only Id, so any loaded organizations are replaced. Nothing is
                // logged.
                ContractorOrganization = [];
                a.IdValueList.ForEach(x =>
                {
                    ContractorOrganization.Add(new Organization() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentContractingOrganization)
            {
                ContractingOrganizations = [];
                a.IdValueList.ForEach(x =>
                {
                    ContractingOrganizations.Add(new Organization() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentContractorOrganizationContact)
            {
                ContractorOrganizationContact = [];
                a.IdValueList.ForEach(x =>
                {
                    ContractorOrganizationContact.Add(new Contact() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentContractingOrganizationContact)
            {
                ContractingOrganizationContact = [];
                a.IdValueList.ForEach(x =>
                {
                    ContractingOrganizationContact.Add(new Contact() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentProcessingActivities)
            {
                ProcessingActivities = [];
                a.IdValueList.ForEach(x =>
                {
                    ProcessingActivities.Add(new ProcessingActivitiesRecord() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentRecipientOrganization)
            {
                RecipientOrganizationId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentSenderOrganization)
            {
                SenderOrganizationId = a.IdValue;
            }
            else if (code == SystemAttributeCode.DocumentColor)
            {
                Color = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentPhoneNumber)
            {
                PhoneNumber = a.StringValue;
            }
            else if (code == SystemAttributeCode.DocumentCostCenters)
            {
                // Rebuilds CostCenters rather than calling UpdateCostCenters, so existing entries
                // are swapped for new stubs even when their Id is unchanged.
                CostCenters = [];
                a.IdValueList.ForEach(x =>
                {
                    CostCenters.Add(new CostCenter() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentAttachments)
            {
                // Attachments, and assets below, go through the sync methods instead, so entries
                // whose Id is still listed keep their loaded objects.
                UpdateAttachments(a.IdValueList);
            }
            else if (code == SystemAttributeCode.DocumentSLADefinition)
            {
                SLADefinitions = [];
                a.IdValueList.ForEach(x =>
                {
                    SLADefinitions.Add(new SLADefinition() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentPersons)
            {
                Persons = [];
                a.IdValueList.ForEach(x =>
                {
                    Persons.Add(new Person() { Id = x });
                });
            }
            else if (code == SystemAttributeCode.DocumentParentDocument)
            {
                // Clears parents first, so a null IdValue leaves the document with no parent. At
                // most one parent stub is ever set.
                ParentDocuments = [];
                if (a.IdValue != null)
                {
                    ParentDocuments.Add(new Document() { Id = a.IdValue.Value });
                }
            }
            else if (code == SystemAttributeCode.DocumentAssets)
            {
                UpdateAssets(a.IdValueList);
            }
            else
            {
                // For custom attributes, any control type other than single or multi select stores
                // one row per AttributeId. The select types store one row per chosen value.
                if (attributeDefinition.ControlType != AttributeControlType.MultiSelect && attributeDefinition.ControlType != AttributeControlType.SingleSelect)
                {
                    // Reuses the existing row for this AttributeId, otherwise builds a new one
                    // with a fresh Id and this document's DralaDexId.
                    var currentAttribute = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId) ?? new DocumentAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId
                    };

                    // Captures the previous value as text before overwriting, taking the first
                    // non-null of BitValue, DateTimeValue, DictionaryValueId, NumericValue and
                    // StringValue; DecimalValue is not in the chain. Example: a row with only
                    // StringValue "A" gives "A", while a row with BitValue false and StringValue
                    // "A" gives "False".
                    var oldV = currentAttribute.BitValue?.ToString() ?? currentAttribute.DateTimeValue?.ToString() ?? currentAttribute.DictionaryValueId?.ToString() ?? currentAttribute.NumericValue?.ToString() ?? currentAttribute.StringValue?.ToString();
                    currentAttribute.BitValue = a.BitValue;
                    currentAttribute.AttributeId = a.AttributeId;
                    // Every value member is copied, nulls included, so the row ends up mirroring
                    // the DTO exactly rather than merging with its old values.
                    currentAttribute.DataType = (AttributeDataType)a.DataType;
                    currentAttribute.DateTimeValue = a.DateTimeValue;
                    currentAttribute.DictionaryValueId = a.DictionaryValueId;
                    currentAttribute.NumericValue = a.NumericValue;
                    currentAttribute.DecimalValue = a.DecimalValue;
                    currentAttribute.StringValue = a.StringValue;

                    // Built with the same precedence as the old text. Example: replacing
                    // StringValue "A" with "B" yields "B", while a change only in DecimalValue
                    // yields equal texts and therefore no log entry.
                    var newV = a.BitValue?.ToString() ?? a.DateTimeValue?.ToString() ?? a.DictionaryValueId?.ToString() ?? a.NumericValue?.ToString() ?? a.StringValue?.ToString();

                    // The new row is not yet in the list at this point, so this test separates
                    // create from update. A created row logs a Create entry with null previous
                    // text, unless every compared member is null: ChangeAttribute then sees null
                    // to null and logs nothing.
                    if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId))
                    {
                        AttributeValues.Add(currentAttribute);
                        AddAttribute(newV, attributeDefinitionId: attributeDefinition.Id);
                    }
                    else
                    {
                        // oldV is a local, so the ref write-back touches only that local. The row
                        // itself was already updated above; this call only records an Update entry
                        // when the texts differ.
                        UpdateAttribute(ref oldV, newV, attributeDefinitionId: attributeDefinition.Id);
                    }
                }
                else
                {
                    // Select controls are handled for the DictionaryValue and String data types
                    // only. Any other data type leaves AttributeValues and the log unchanged.
                    if (attributeDefinition.DataType == AttributeDataType.DictionaryValue)
                    {

                        // Computed before any additions: the existing rows of this attribute whose
                        // DictionaryValueId is not in the incoming set. A null DictionaryValueIds
                        // counts as empty, so every row of the attribute is removed.
                        var toRemove = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !(a.DictionaryValueIds ?? []).Any(y => y == c.DictionaryValueId)).ToList();
                        // Example: with rows for X and Y and incoming {Y, Z}, X goes into
                        // toRemove, Y's row is found and refreshed without logging, and Z gets a
                        // new row plus a Create entry with Z's text. A repeated Z in the input
                        // finds the row just added and is skipped.
                        foreach (var id in (a.DictionaryValueIds ?? []))
                        {
                            var currentAttribute = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id) ?? new DocumentAttributeValue()
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = this.DralaDexId
                            };

                            currentAttribute.AttributeId = a.AttributeId;
                            currentAttribute.DataType = (AttributeDataType)a.DataType;
                            currentAttribute.DictionaryValueId = id;
                            var val = id.ToString();
                            if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                            {
                                AttributeValues.Add(currentAttribute);
                                AddAttribute(val, attributeDefinitionId: attributeDefinition.Id);
                            }
                        }

                        foreach (var attachment in toRemove)
                        {
                            var val = attachment.DictionaryValueId?.ToString();
                            AttributeValues.Remove(attachment);
                            // RemoveAttribute passes the removed value as the new value against a
                            // null old one. The Delete entry therefore carries the removed Id in
                            // ValueText and null in PreviousValueText.
                            RemoveAttribute(val, attributeDefinitionId: attributeDefinition.Id);
                        }
                    }
                    else if (attributeDefinition.DataType == AttributeDataType.String)
                    {

                        // Same reconciliation keyed on StringValue, using ordinal string equality.
                        // A null StringValueList clears every row of the attribute.
                        var toRemove = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !(a.StringValueList ?? []).Any(y => y == c.StringValue)).ToList();
                        foreach (var val in (a.StringValueList ?? []))
                        {
                            var currentAttribute = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val) ?? new DocumentAttributeValue()
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = this.DralaDexId
                            };

                            currentAttribute.AttributeId = a.AttributeId;
                            currentAttribute.DataType = (AttributeDataType)a.DataType;
                            currentAttribute.StringValue = val;
                            var val2 = val;
                            // A null string in the list still gets its row added, but nothing is
                            // logged on Create because null to null is not a change.
                            if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                            {
                                AttributeValues.Add(currentAttribute);
                                AddAttribute(val2, attributeDefinitionId: attributeDefinition.Id);
                            }
                        }

                        foreach (var attachment in toRemove)
                        {
                            var val = attachment.StringValue;
                            AttributeValues.Remove(attachment);
                            // Removed strings are logged as Delete with the string in ValueText. A
                            // removed row whose StringValue is null is dropped without an entry.
                            RemoveAttribute(val, attributeDefinitionId: attributeDefinition.Id);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Synchronises FileAttachments with the given Ids like the other sync methods, keeping
        /// entries that stay and adding Id-only FileResource stubs. It is also the
        /// DocumentAttachments branch of UpdateAttributeValue.
        /// </summary>
        public void UpdateAttachments(IEnumerable<Guid> attachmentIds)
        {
            FileAttachments ??= [];
            // Materialised against the list as it stood on entry, so every input Id missing from
            // it is queued, repeats included.
            var attachmentsToAdd = attachmentIds.Where(i => !FileAttachments.Any(d => d.Id == i)).ToList();
            var attachmentsToRemove = FileAttachments.Where(d => !attachmentIds.Any(i => d.Id == i)).ToList();
            foreach (var attachment in attachmentsToAdd)
            {
                FileAttachments.Add(new FileResource() { Id = attachment });
            }
            foreach (var attachment in attachmentsToRemove)
            {
                FileAttachments.Remove(attachment);
            }
        }
        /// <summary>
        /// Reshapes select-type attribute rows for reading: all per-value rows of one attribute
        /// become a single row holding DictionaryValueIds or StringValueList, with a fresh Id and
        /// no log entry. Every row's Attribute must be loaded, because x.Attribute is dereferenced
        /// on each row.
        /// </summary>
        public void MapDictionaryAttributes()
        {
            if (this.AttributeValues != null)
            {

                // Distinct attribute Ids to collapse. The rows themselves are captured separately
                // on the next line so they can be removed after the aggregated rows are added.
                var attIdsMap = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect)
                    && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId).Distinct().ToList();
                var aatributesToMove = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue).ToList();
                foreach (var attId in attIdsMap)
                {
                    // Example: rows (A, d1), (A, d2) and (B, d3) produce two rows, A with [d1, d2]
                    // and B with [d3]. The Attribute is taken from the first row with that Id.
                    var newAtt = new DocumentAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId,
                        AttributeId = attId,
                        Attribute = this.AttributeValues.Where(x => x.AttributeId == attId)?.FirstOrDefault()?.Attribute,
                        DictionaryValueIds = this.AttributeValues.Where(x => x.AttributeId == attId && x.DictionaryValueId.HasValue).Select(x => x.DictionaryValueId.Value).ToList()
                    };
                    // DataType comes from the attribute definition rather than from the collapsed
                    // rows.
                    newAtt.DataType = newAtt.Attribute.DataType;
                    this.AttributeValues.Add(newAtt);
                }
                // Removal works on the captured row references, so the aggregated rows just added
                // stay in the list.
                foreach (var at in aatributesToMove)
                {
                    this.AttributeValues.Remove(at);
                }

                // Second pass for the String data type, run after the dictionary rows are gone.
                // StringValueList takes StringValue from every row with that AttributeId, nulls
                // included.
                var attIdsStringMap = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect)
                    && x.DataType == AttributeDataType.String).Select(x => x.AttributeId).Distinct().ToList();
                var aatributesStringToMove = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String).ToList();
                foreach (var attId in attIdsStringMap)
                {
                    var newAtt = new DocumentAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId,
                        AttributeId = attId,
                        Attribute = this.AttributeValues.Where(x => x.AttributeId == attId)?.FirstOrDefault()?.Attribute,
                        StringValueList = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue).ToList()
                    };
                    newAtt.DataType = newAtt.Attribute.DataType;
                    this.AttributeValues.Add(newAtt);
                }
                // Removes the original String rows, leaving one aggregated row per attribute.
                foreach (var at in aatributesStringToMove)
                {
                    this.AttributeValues.Remove(at);
                }
            }
        }
        #endregion

        #region ChangeAttribute
        /// <summary>
        /// Logs a Delete whose old side is default (null for reference types) and whose new side is
        /// the removed value, so ValueText carries what was removed.
        /// </summary>
        private bool RemoveAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            T oldValue = default;
            return this.ChangeAttribute<T>(ref oldValue, val, AttributeChangeType.Delete, systemAttributeCode, attributeDefinitionId);
        }
        /// <summary>
        /// Logs a Create from default to val. For a value type such as int, a val equal to the
        /// default, for example 0, logs nothing.
        /// </summary>
        private bool AddAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            T oldValue = default;
            return this.ChangeAttribute<T>(ref oldValue, val, AttributeChangeType.Create, systemAttributeCode, attributeDefinitionId);
        }
        /// <summary>
        /// Used by every tracked setter with a system code and by the custom-attribute path with a
        /// definition Id. Callers here ignore the returned flag.
        /// </summary>
        private bool UpdateAttribute<T>(ref T oldValue, T newValue, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            return this.ChangeAttribute<T>(ref oldValue, newValue, AttributeChangeType.Update, systemAttributeCode, attributeDefinitionId);
        }

        /// <summary>
        /// Single entry point for the log. It writes the change record and the new value together,
        /// so for tracked setters the field and the log stay in step. Returns true only when a
        /// change was recorded.
        /// </summary>
        private bool ChangeAttribute<T>(ref T oldValue, T newValue, AttributeChangeType changeType, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            // Three cases count as a change: null to a value, a value to null, and two non-null
            // values that Equals reports as different. Non-nullable value types never compare
            // equal to null, so they reach only the third test.
            if ((oldValue == null && newValue != null) || (oldValue != null && newValue == null) || (oldValue != null && newValue != null && !oldValue.Equals(newValue)))
            {
                // Values are stored as ToString text, not as typed values. The record carries
                // whichever of system code or definition Id the caller passed.
                changes.Add(new AttributeChange() { SystemAttributeCode = systemAttributeCode, AttributeDefinitionId = attributeDefinitionId, PreviousValueText = oldValue?.ToString(), ValueText = newValue?.ToString(), ChangeType = changeType });
                // Assigned only when a change was logged. For setters this ref is the backing
                // field, so an equal value leaves the field as it was.
                oldValue = newValue;
                return true;
            }
            return false;
        }
        #endregion
    }
}
