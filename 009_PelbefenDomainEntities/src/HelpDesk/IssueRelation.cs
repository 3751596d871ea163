/*
 * Links one issue to a related record, such as an organization, person, asset, configuration item,
 * document, product or user group, through nullable keys and matching navigation properties, and
 * carries custom attribute values for that link. UpdateAttributeValue writes one incoming value
 * into AttributeValues. Attributes with any control other than Date or MultiSelect keep a single
 * row per attribute. Date and MultiSelect attributes with dictionary or string data keep one row
 * per selected value. MapDictionaryAttribute goes the other way and folds those per-value rows
 * into one row per attribute that holds the whole list. New rows copy the relation's DralaDexId so
 * they stay in its scope.
 */
using Pelbefen.Domain.Entities.Common;

using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.UserGroups;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueRelation : BaseModel
    {
        public Guid? IssueId { get; set; }
        public Guid? ParentIssueId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? ContactId { get; set; }
        public Guid? CostCenterId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? AssetId { get; set; }
        public Guid? ConfigurationItemId { get; set; }
        public Guid? ServiceCatalogItemId { get; set; }
        public Guid? IssueRelationContextId { get; set; }
        public Guid? FileAttachmentId { get; set; }
        public Guid? TaskId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? AttributeId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? WarehouseDocumentId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? LocationStructureId { get; set; }
        public String? EmailAddress { get; set; }
        public Boolean ExistingAccessPermissionRelation { get; set; }
        public Guid? AbsentPersonId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public Guid? UserGroupId { get; set; }

        public Issue? Issue { get; set; }
        public Issue? ParentIssue { get; set; }
        public Organization? Organization { get; set; }
        public Person? Person { get; set; }
        public CostCenter? CostCenter { get; set; }
        public Document? Document { get; set; }
        public Asset? Asset { get; set; }
        public ConfigurationItem? ConfigurationItem { get; set; }
        public IssueRelationContext? IssueRelationContext { get; set; }
        public FileResource? FileAttachment { get; set; }
        public IssueChecklistItem? TaskDO { get; set; }
        public Product? Product { get; set; }
        public Core.Project? Project { get; set; }
        public Contact? Contact { get; set; }
        public LocationStructure? LocationStructure { get; set; }
        public OrganizationalStructure? OrganizationalStructure { get; set; }
        /// <summary>
        /// Set to an empty list by the constructor; UpdateAttributeValue reads and adds to it
        /// without a null check.
        /// </summary>
        public List<IssueRelationAttributeValue> AttributeValues { get; set; }
        public Person? AbsentPerson { get; set; }
        public KnowledgeBasePost? KnowledgeBasePost { get; set; }
        public UserGroup? UserGroup { get; set; }
        /// <summary>
        /// The Id is assigned at construction, so attribute rows created before the relation is
        /// saved can already use it as their ParentId.
        /// </summary>
        public IssueRelation()
        {
            this.Id = Guid.NewGuid();
            this.AttributeValues = new List<IssueRelationAttributeValue>();
        }

        /// <summary>
        /// Merges the value in a into AttributeValues according to the definition's control type
        /// and data type. A Date or MultiSelect attribute whose data type is neither
        /// DictionaryValue nor String matches none of the branches, and nothing changes.
        /// </summary>
        public void UpdateAttributeValue(AttributeDefinition attributeDefinition, AttributeValueForManipulationDto a)
        {
            // Single-valued case: one row per AttributeId, updated in place if found, otherwise
            // created.
            if (attributeDefinition.ControlType != AttributeControlType.Date && attributeDefinition.ControlType != AttributeControlType.MultiSelect)
            {
                // If several rows share the AttributeId, only the first is updated.
                var existingValue = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId);
                if (existingValue == null)
                {
                    // A new row takes the relation's DralaDexId and Id, so it belongs to the
                    // same scope and parent.
                    existingValue = new IssueRelationAttributeValue();
                    existingValue.Id = Guid.NewGuid();
                    existingValue.DralaDexId = DralaDexId;
                    existingValue.ParentId = Id;
                }

                // Each of these value columns is overwritten, including with nulls from a, so a
                // value left over from another type is cleared. DecimalValue is not touched.
                existingValue.BitValue = a.BitValue;
                existingValue.AttributeId = a.AttributeId;
                existingValue.DataType = (AttributeDataType)a.DataType;
                existingValue.DateTimeValue = a.DateTimeValue;
                existingValue.DictionaryValueId = a.DictionaryValueId;
                existingValue.NumericValue = a.NumericValue;
                existingValue.StringValue = a.StringValue;

                // An existing row already came from the list, so this adds only a newly created
                // row; its AttributeId was set just above.
                if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId))
                    this.AttributeValues.Add(existingValue);
            }
            else if (attributeDefinition.DataType == AttributeDataType.DictionaryValue)
            {
                // Snapshot of the rows to drop, taken before any rows are added: rows for this
                // attribute whose DictionaryValueId is not in the incoming list. A null list
                // counts as empty and drops every row for the attribute. Example: existing A and
                // B, incoming B and C: A is removed, B is kept and C is added.
                var valuesToRemove = this.AttributeValues
                .Where(c =>
                    c.AttributeId == a.AttributeId &&
                    !(a.DictionaryValueIds ?? new List<Guid>())
                        .Any(y => y == c.DictionaryValueId)
                )
                .ToList();
                // If an id appears twice in the incoming list, the second pass finds the row added
                // by the first, so no duplicate row is created.
                foreach (var id in a.DictionaryValueIds ?? new List<Guid>())
                {
                    var existingValue = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id);

                    if (existingValue == null)
                    {
                        existingValue = new IssueRelationAttributeValue();
                        existingValue.Id = Guid.NewGuid();
                        existingValue.DralaDexId = DralaDexId;
                        existingValue.ParentId = Id;
                    }

                    existingValue.AttributeId = a.AttributeId;
                    existingValue.DataType = (AttributeDataType)a.DataType;
                    existingValue.DictionaryValueId = id;

                    if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                        this.AttributeValues.Add(existingValue);
                }

                // Removal runs after the loop and uses the snapshot list, so the collection is not
                // changed while it is being queried.
                foreach (var v in valuesToRemove)
                {
                    this.AttributeValues.Remove(v);
                }
            }
            else if (attributeDefinition.DataType == AttributeDataType.String)
            {
                // Same pattern as the dictionary branch, keyed by StringValue. Rows whose string
                // is no longer in StringValueList are dropped, and a null list drops them all.
                var valuesToRemove = this.AttributeValues
                .Where(c =>
                    c.AttributeId == a.AttributeId &&
                    !(a.StringValueList ?? new List<string>())
                        .Any(y => y == c.StringValue)
                )
                .ToList();

                foreach (var val in a.StringValueList ?? new List<string>())
                {
                    var existingValue = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);

                    if (existingValue == null)
                    {
                        existingValue = new IssueRelationAttributeValue();
                        existingValue.Id = Guid.NewGuid();
                        existingValue.DralaDexId = DralaDexId;
                        existingValue.ParentId = Id;
                    }

                    existingValue.AttributeId = a.AttributeId;
                    existingValue.DataType = (AttributeDataType)a.DataType;
                    existingValue.StringValue = val;

                    if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                        this.AttributeValues.Add(existingValue);
                }

                foreach (var v in valuesToRemove)
                {
                    this.AttributeValues.Remove(v);
                }
            }
        }

        /// <summary>
        /// Folds per-value rows into one row per attribute: three rows for attribute X holding
        /// values A, B and C become one row with DictionaryValueIds A, B, C. Every row's Attribute
        /// must be loaded, because its ControlType is read without a null check.
        /// </summary>
        public void MapDictionaryAttribute()
        {
            if (this.AttributeValues != null)
            {
                // Distinct attribute ids to merge. A second list, taken before any row is added,
                // holds the rows to delete afterwards.
                var attIdsWithDataType4 = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.Date) && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId).Distinct().ToList();
                var datavaluetoremove = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.Date) && x.DataType == AttributeDataType.DictionaryValue).ToList();
                foreach (var attId in attIdsWithDataType4)
                {
                    // The merged row takes its Attribute from the first matching row and collects
                    // DictionaryValueId from every row with that AttributeId. It gets no ParentId.
                    IssueRelationAttributeValue valueToAdd = new IssueRelationAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = DralaDexId,
                        AttributeId = attId,
                        Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                        DictionaryValueIds = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => (Guid)x.DictionaryValueId!).ToList()
                    };

                    // The data type comes from the attribute definition, not from the folded rows.
                    valueToAdd.DataType = valueToAdd.Attribute.DataType;
                    this.AttributeValues.Add(valueToAdd);
                }

                foreach (var item in datavaluetoremove)
                {
                    this.AttributeValues.Remove(item);
                }

                // The string pass runs after the dictionary rows have been replaced. It builds
                // StringValueList the same way for String-typed Date and MultiSelect rows.
                var attIdsWithDataType5 = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.Date) && x.DataType == AttributeDataType.String).Select(x => x.AttributeId).Distinct().ToList();
                var datavaluetoremove2 = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.Date) && x.DataType == AttributeDataType.String).ToList();
                foreach (var attId in attIdsWithDataType5)
                {
                    IssueRelationAttributeValue valueToAdd = new IssueRelationAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = DralaDexId,
                        AttributeId = attId,
                        Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                        StringValueList = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue).ToList()

                    };
                    valueToAdd.DataType = valueToAdd.Attribute.DataType;
                    this.AttributeValues.Add(valueToAdd);
                }

                foreach (var item in datavaluetoremove2)
                {
                    this.AttributeValues.Remove(item);
                }
            }

        }
    }
}
