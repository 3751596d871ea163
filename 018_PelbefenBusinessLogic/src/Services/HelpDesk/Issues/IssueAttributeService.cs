/*
 * Copies attribute values between two issues in memory, and no commit is made here.
 * InheritAttributes loads each attribute definition and tries three stores in turn: a single
 * system field of the issue, then relations to other objects, then plain attribute values. The
 * first store that applies handles the attribute. The helpers only read source and only change
 * target's AttributeValues and IssueRelationIssue lists.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues
{
    /// <summary>
    /// Copies chosen attribute values from one issue to another (a new sub-issue from its parent,
    /// or an issue from a related one). For each inherited attribute the target takes the source's
    /// value; where the source has none, the attribute's DefaultValue is used, if given.
    /// </summary>
    public class IssueAttributeService
    {
        private readonly DAOContext context;

        public IssueAttributeService(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// A null argument makes the call do nothing. Attributes are handled one at a time, in list
        /// order.
        /// </summary>
        public async Task InheritAttributes(Issue target, Issue source, List<InheritedAttribute> inheritedAttributes)
        {
            if (target == null || source == null || inheritedAttributes == null)
            {
                return;
            }

            // Both target lists must exist before the helpers call Add, RemoveAll and Any on them.
            target.AttributeValues ??= new List<IssueAttributeValue>();
            target.IssueRelationIssue ??= new List<IssueRelation>();

            foreach (var inherited in inheritedAttributes)
            {
                // Takes the first row of the lookup result; a null result or an empty list means
                // the attribute is skipped.
                var definition = (await context.AttributeDefinitionDAORepository.GetAsync(inherited.Id)).Data?.FirstOrDefault();
                if (definition == null)
                {
                    continue;
                }

                // A system code that is not a single issue field returns false here and falls
                // through to the relation and custom stores below.
                if (definition.SystemAttributeCode.HasValue && InheritSystemValue(target, source, definition, inherited.DefaultValue))
                {
                    continue;
                }

                // When the source has any relation under this attribute, only relations are
                // inherited and custom values are left alone, even if every relation was already
                // on the target.
                if (InheritRelations(target, source, definition.Id))
                {
                    continue;
                }

                // Reached only for attributes with no source relations, including system codes
                // that matched no issue field.
                InheritCustomValues(target, source, definition, inherited.DefaultValue);
            }
        }

        /// <summary>
        /// Single-value system attributes held in issue fields. Returns false for a system code that
        /// is not a single field (lists are held as relations).
        /// </summary>
        private static bool InheritSystemValue(Issue target, Issue source, AttributeDefinition definition, string defaultValue)
        {
            var code = definition.SystemAttributeCode.Value;
            // For id fields the default counts only when it parses as a Guid: "abc" gives null,
            // while a Guid string gives that id.
            Guid? defaultId = Guid.TryParse(defaultValue, out var parsed) ? parsed : null;
            // Exactly one of IdValue, StringValue or DateTimeValue is set, and the code decides
            // which one.
            var item = new AttributeValueForManipulationDto { AttributeId = definition.Id };

            // A source id wins when present; otherwise the parsed default is used, which can leave
            // IdValue null. String fields treat an empty source as missing, so a source Subject of
            // "" takes the default instead.
            if (code == SystemAttributeCode.IssueType) item.IdValue = source.IssueTypeId ?? defaultId;
            else if (code == SystemAttributeCode.IssueCategory) item.IdValue = source.IssueCategoryId ?? defaultId;
            else if (code == SystemAttributeCode.IssueStatus) item.IdValue = source.IssueStatusId ?? defaultId;
            else if (code == SystemAttributeCode.IssuePriority) item.IdValue = source.IssuePriorityId ?? defaultId;
            else if (code == SystemAttributeCode.IssueUrgency) item.IdValue = source.IssueUrgencyId ?? defaultId;
            else if (code == SystemAttributeCode.IssueImpact) item.IdValue = source.IssueImpactId ?? defaultId;
            else if (code == SystemAttributeCode.IssueReporter) item.IdValue = source.ReporterId ?? defaultId;
            else if (code == SystemAttributeCode.IssueServiceRecipient) item.IdValue = source.ServiceRecipientId ?? defaultId;
            else if (code == SystemAttributeCode.IssueReporterOrganization) item.IdValue = source.ReporterOrganizationId ?? defaultId;
            else if (code == SystemAttributeCode.IssueReporterLocationStructure) item.IdValue = source.ReporterLocationStructureId ?? defaultId;
            else if (code == SystemAttributeCode.IssueReporterUserGroup) item.IdValue = source.ReporterUserGroupId ?? defaultId;
            else if (code == SystemAttributeCode.IssueAssigneeGroup) item.IdValue = source.AssigneeGroupId ?? defaultId;
            else if (code == SystemAttributeCode.IssueCommunicationChannel) item.IdValue = source.CommunicationChannelId ?? defaultId;
            else if (code == SystemAttributeCode.IssueSubject) item.StringValue = string.IsNullOrEmpty(source.Subject) ? defaultValue : source.Subject;
            else if (code == SystemAttributeCode.IssueDescription) item.StringValue = string.IsNullOrEmpty(source.Description) ? defaultValue : source.Description;
            else if (code == SystemAttributeCode.IssueReporterEmail) item.StringValue = string.IsNullOrEmpty(source.ReporterEmail) ? defaultValue : source.ReporterEmail;
            else if (code == SystemAttributeCode.IssueReporterPhoneNumber) item.StringValue = string.IsNullOrEmpty(source.ReporterPhoneNumber) ? defaultValue : source.ReporterPhoneNumber;
            else if (code == SystemAttributeCode.IssueReporterLocation) item.StringValue = string.IsNullOrEmpty(source.ReporterLocation) ? defaultValue : source.ReporterLocation;
            else if (code == SystemAttributeCode.IssueReporterCostCenter) item.StringValue = string.IsNullOrEmpty(source.ReporterCostCenter) ? defaultValue : source.ReporterCostCenter;
            else if (code == SystemAttributeCode.IssueDueDate) item.DateTimeValue = source.DueDate ?? ParseDate(defaultValue);
            else return false;

            // Reached for every matched code, even when both the source value and the default are
            // missing, so the item can carry a null value.
            target.UpdateAttributeValue(definition, item, 0);
            return true;
        }

        /// <summary>
        /// Values held as relations of the issue to other objects under this attribute (persons,
        /// assets, configuration items, structures): the target gets a copy of each source relation
        /// it does not have yet.
        /// </summary>
        private static bool InheritRelations(Issue target, Issue source, Guid attributeId)
        {
            // Only relations tagged with this attribute id count, and a null source list is
            // treated as empty.
            var sourceRelations = source.IssueRelationIssue?.Where(r => r.AttributeId == attributeId).ToList() ?? new List<IssueRelation>();
            if (sourceRelations.Count == 0)
            {
                return false;
            }

            foreach (var relation in sourceRelations)
            {
                // Two relations count as the same when the attribute and every id compared here
                // match. The context, knowledge base post and email are copied below but not
                // compared, so a relation that differs only in those is not added again.
                bool exists = target.IssueRelationIssue.Any(r => r.AttributeId == attributeId
                    && r.PersonId == relation.PersonId && r.AssetId == relation.AssetId
                    && r.ConfigurationItemId == relation.ConfigurationItemId && r.OrganizationId == relation.OrganizationId
                    && r.LocationStructureId == relation.LocationStructureId && r.OrganizationalStructureId == relation.OrganizationalStructureId
                    && r.DocumentId == relation.DocumentId && r.CostCenterId == relation.CostCenterId && r.ProductId == relation.ProductId
                    && r.ProjectId == relation.ProjectId && r.ContactId == relation.ContactId && r.UserGroupId == relation.UserGroupId);
                if (exists)
                {
                    continue;
                }

                // The copy gets a new id, the target's DralaDexId and Id, and a UTC creation time,
                // so it belongs to the target and does not point back at the source.
                target.IssueRelationIssue.Add(new IssueRelation
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = target.DralaDexId,
                    IssueId = target.Id,
                    AttributeId = attributeId,
                    CreatedDate = DateTime.UtcNow,
                    PersonId = relation.PersonId,
                    AssetId = relation.AssetId,
                    ConfigurationItemId = relation.ConfigurationItemId,
                    OrganizationId = relation.OrganizationId,
                    LocationStructureId = relation.LocationStructureId,
                    OrganizationalStructureId = relation.OrganizationalStructureId,
                    DocumentId = relation.DocumentId,
                    CostCenterId = relation.CostCenterId,
                    ProductId = relation.ProductId,
                    ProjectId = relation.ProjectId,
                    ContactId = relation.ContactId,
                    UserGroupId = relation.UserGroupId,
                    IssueRelationContextId = relation.IssueRelationContextId,
                    KnowledgeBasePostId = relation.KnowledgeBasePostId,
                    EmailAddress = relation.EmailAddress,
                });
            }

            // Returns true even when nothing new was added, which still keeps custom values from
            // being inherited.
            return true;
        }

        /// <summary>
        /// Custom attribute values: the target's values of the attribute are replaced by copies of
        /// the source's, or by the default value when the source has none.
        /// </summary>
        private static void InheritCustomValues(Issue target, Issue source, AttributeDefinition definition, string defaultValue)
        {
            // Source values for this attribute; a null list counts as empty.
            var sourceValues = source.AttributeValues?.Where(v => v.AttributeId == definition.Id).ToList() ?? new List<IssueAttributeValue>();
            // With nothing to copy and no default, the target's existing values for this attribute
            // are kept as they are.
            if (sourceValues.Count == 0 && string.IsNullOrEmpty(defaultValue))
            {
                return;
            }

            // Existing target values for this attribute are dropped before new ones are added, so
            // the result replaces them rather than merging with them.
            target.AttributeValues.RemoveAll(v => v.AttributeId == definition.Id);

            if (sourceValues.Count == 0)
            {
                var value = new IssueAttributeValue { Id = Guid.NewGuid(), AttributeId = definition.Id, DataType = definition.DataType, Parent = target };
                // A Guid-shaped default always becomes DictionaryValueId, whatever the data type;
                // after that the data type decides. For a Numeric attribute "3.5" gives
                // NumericValue 3.5 in invariant culture. For a Bit attribute "true" gives BitValue
                // true, but "yes" falls through to StringValue "yes". For a DateTime attribute an
                // unparseable default leaves DateTimeValue null and does not fall back to a
                // string.
                if (Guid.TryParse(defaultValue, out var id)) value.DictionaryValueId = id;
                else if (definition.DataType == AttributeDataType.DateTime) value.DateTimeValue = ParseDate(defaultValue);
                else if (definition.DataType == AttributeDataType.Bit && bool.TryParse(defaultValue, out var bit)) value.BitValue = bit;
                else if (definition.DataType == AttributeDataType.Numeric && double.TryParse(defaultValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var number)) value.NumericValue = number;
                else value.StringValue = defaultValue;
                target.AttributeValues.Add(value);
                return;
            }

            // Each source value is copied with a fresh id and with Parent set to target. Both
            // value lists are copied with ToList, so the target never shares a list with the
            // source.
            foreach (var sourceValue in sourceValues)
            {
                target.AttributeValues.Add(new IssueAttributeValue
                {
                    Id = Guid.NewGuid(),
                    AttributeId = sourceValue.AttributeId,
                    DataType = sourceValue.DataType,
                    BitValue = sourceValue.BitValue,
                    DateTimeValue = sourceValue.DateTimeValue,
                    NumericValue = sourceValue.NumericValue,
                    DecimalValue = sourceValue.DecimalValue,
                    StringValue = sourceValue.StringValue,
                    StringValueList = sourceValue.StringValueList?.ToList(),
                    DictionaryValueId = sourceValue.DictionaryValueId,
                    DictionaryValueIds = sourceValue.DictionaryValueIds?.ToList(),
                    OrderIndex = sourceValue.OrderIndex,
                    Parent = target,
                });
            }
        }

        private static DateTime? ParseDate(string value)
        {
            // Parses in invariant culture with no styles; null or unparseable text gives null
            // rather than throwing.
            return DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date) ? date : null;
        }
    }
}
