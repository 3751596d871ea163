using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common {
    /// <summary>
    /// Represents an action to create CI relations for a given issue based on configured conditions.
    /// </summary>
    public class IssueCIRelationAction : IssueAction {
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueCIRelationAction"/> class.
        /// </summary>
        /// <param name="issueId">The ID of the issue for which CI relation action is performed.</param>
        /// <param name="context">The context object providing access to the database and other application services.</param>
        /// <param name="serviceProvider">The service provider for dependency injection.</param>
        public IssueCIRelationAction(Guid issueId, DAOContext context, IServiceProvider serviceProvider) : base(issueId, context) {
            this.serviceProvider = serviceProvider;
        }
        #region - ConfigurationItems -
        /// <summary>
        /// Retrieves the IDs of the configuration items based on the specified criteria.
        /// </summary>
        /// <param name="_parameterCI">The source of the configuration items (issue reporter, author, new person, service recipient or issue CIs).</param>
        /// <param name="_paramaterCIId">The configuration item ID.</param>
        /// <param name="_parameterCITypeId">The configuration item type ID used to filter the issue CIs.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        protected async Task<List<Guid>> GetCIIds(string _parameterCI, Guid? _paramaterCIId, Guid? _parameterCITypeId) {
            List<Guid> ciIds = new List<Guid>();
            // An explicit item Id overrides the source name; otherwise an unknown source name
            // returns an empty list.
            if(_paramaterCIId != null) {
                ciIds.Add((Guid)_paramaterCIId);
            } else if(_parameterCI == "IssueReporter") {
                Guid? personId = await context.IssueRepository.GetIssueReporterId(issueId);
                await AddCIPersonIfExists(ciIds, personId);
            } else if(_parameterCI == "IssueAuthor") {
                Guid? personId = await context.IssueRepository.GetIssueAuthorId(issueId);
                await AddCIPersonIfExists(ciIds, personId);
            } else if(_parameterCI == "NewPerson") {
                // Only the first new person of the issue is used.
                Guid? personId = (await context.PersonDAORepository.GetAllNewPersonIdsOfIssue(issueId)).FirstOrDefault();
                await AddCIPersonIfExists(ciIds, personId);
            } else if(_parameterCI == "IssueServiceRecipient") {
                Guid? personId = await context.IssueRepository.GetIssueServiceRecipientId(issueId);
                await AddCIPersonIfExists(ciIds, personId);
            } else if(_parameterCI == "IssueCIs") {
                List<Guid> childCITypeIds = null;
                if(_parameterCITypeId != null) {
                    // Includes the whole subtree of item types under the given type, plus the type
                    // itself.
                    childCITypeIds = context.AssetCITypesRepository.GetChildIdsRecursive((Guid)_parameterCITypeId);
                    (childCITypeIds ?? new List<Guid>()).Add((Guid)_parameterCITypeId);
                      (await context.IssueRelationRepository.GetApprovedIssueConfigurationItemsRelations(issueId, childCITypeIds))
                        .Data.ForEach(x => ciIds.Add((Guid)x.ConfigurationItemId));
                } else {
                    (await context.IssueRelationRepository.GetApprovedIssueConfigurationItemsRelations(issueId))
                        .Data.ForEach(x => ciIds.Add((Guid)x.ConfigurationItemId));
                }
            }
            return ciIds;
        }
        /// <summary>
        /// Asynchronously retrieves a list of configuration items based on the provided list of configuration item IDs.
        /// </summary>
        /// <param name="ciIds">The list of configuration item IDs.</param>
        /// <returns>A list of configuration items.</returns>
        protected async Task<List<ConfigurationItem>> GetCI(List<Guid> ciIds) {
            // Duplicates are removed before loading, since several sources may yield the same
            // item.
            return (await context.ConfigurationItemRepository.GetAsync(ciIds.Distinct().ToList())).Data;
        }
        /// <summary>
        /// Asynchronously adds the configuration item ID associated with a person ID to the list of CI IDs if the person ID is not null.
        /// </summary>
        /// <param name="ciIds">The list of configuration item IDs.</param>
        /// <param name="personId">The person ID.</param>
        protected async Task AddCIPersonIfExists(List<Guid> ciIds, Guid? personId) {
            if(personId != null) {
                // A person without an item adds nothing, so the list may stay empty.
                if(await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId((Guid)personId) is Guid ciId) {
                    ciIds.Add(ciId);
                }
            }
        }
        #endregion

        #region - CIRelation -
        /// <summary>
        /// Creates a relation between two configuration items.
        /// </summary>
        /// <param name="parentId">The ID of the parent config item.</param>
        /// <param name="relationTypeId">The ID of the relation.</param>
        /// <param name="childId">The ID of the child conifguration item.</param>
        /// <param name="issue">Issue creation relation with.</param>
        /// <param name="_params">The parameters for the create or update CI relation action.</param>
        protected async Task CreateRelation(Guid parentId, Guid relationTypeId, Guid childId, Issue issue, CIRelationActionParams _params) {
            CIRelation ciRelation = new CIRelation() {Id = Guid.NewGuid(), DralaDexId = context.DralaDexId ,
                ParentCIId = parentId, ChildCIId = childId, RelationTypeId = relationTypeId};
            ciRelation.CreatingIssueId = issue.Id;
            // Links the relation to the issue link of whichever end is attached to the issue, the
            // first one found; stays null if neither end is linked.
            ciRelation.CreatingIssueRelationId = issue.IssueRelationIssue
                .Where(x => x.ConfigurationItemId.HasValue && (x.ConfigurationItemId.Value == parentId || x.ConfigurationItemId.Value == childId))
                ?.FirstOrDefault()?.Id;

            // The relation is added before its attributes so that the single commit below writes
            // them together.
            await context.CIRelationRepository.AddAsync(ciRelation);

            List<CIRelationAttributeValue> attributes = await PrepareCIRelationAttributes(issue, ciRelation, _params);

             foreach(CIRelationAttributeValue attribute in attributes) {
                await context.CIRelationAttributeValueDAORepository.AddAsync(attribute);
            }

            // Rules run only when the commit actually wrote rows; a stub carrying just the Id is
            // passed as the event subject.
            if(await context.CommitAsync() != 0) {
                await new RulesInvoker(EventType.AddedNewCIRelation, new CIRelation() { Id = ciRelation.Id }, context, serviceProvider).Invoke();
            }

            // Permission inheritance runs after the commit so the new relation is already stored
            // when it is looked up.
            if(await context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled)) {
                AttributeService attributeService = new AttributeService(context, MHModule.CMDB, BusinessObjectType.CIRelation);
                Guid parentConfigurationItemTypeId = await context.ConfigurationItemRepository.GetConfigurationItemTypeId(parentId);
                await new AccessPermissionCIRelationInheriteService(context, serviceProvider, attributeService).InheriteIfRequired(parentId, parentConfigurationItemTypeId, relationTypeId);
            }
        }
        /// <summary>
        /// Asynchronously updates the given CI relation with the specified parameters.
        /// </summary>
        /// <param name="r">The CI relation to be updated.</param>
        /// <param name="issue">Issue creation relation with.</param>
        /// <param name="_params">The parameters for the create or update CI relation action.</param>
        protected async Task UpdateRelation(CIRelation r, Issue issue, CIRelationActionParams _params) {
            // Stored values are loaded before preparing new ones so each attribute can be matched
            // by AttributeId.
            List<CIRelationAttributeValue> relationAttributes = (await context.CIRelationAttributeValueDAORepository.GetAllForCIRelationAsync(r.Id)).Data;
            List<CIRelationAttributeValue> attributes = await PrepareCIRelationAttributes(issue, r, _params);
            List<CIRelationAttributeValue> attributesToRemove = new List<CIRelationAttributeValue>();

            foreach(CIRelationAttributeValue a in attributes) {
                if(relationAttributes.Any(x => x.AttributeId == a.AttributeId)) {
                    // More than one prepared value for this attribute means it is multi-valued, so
                    // stored rows cannot be edited one-to-one and are replaced instead.
                    bool issueAttributeConfigured = attributes.Where(x => x.AttributeId == a.AttributeId).Count() > 1;
                    List<CIRelationAttributeValue> relationAttributesWithSameId = relationAttributes.Where(x => x.AttributeId == a.AttributeId).ToList();

                    // The non-short-circuit "|" evaluates both sides; either condition sends the
                    // attribute to the replace path. Example: stored values A1, A2 for one
                    // attribute and one new value means both stored rows are queued for removal
                    // and the new row is added.
                    if(relationAttributesWithSameId.Count() > 1 | issueAttributeConfigured) {
                        foreach(CIRelationAttributeValue at in relationAttributesWithSameId) {
                            // Guards against queuing the same stored row twice when several
                            // prepared values share one attribute, since each of them reaches this
                            // loop.
                            if(!attributesToRemove.Any(x => x.Id == at.Id)) {
                                attributesToRemove.Add(at);
                            }
                        }
                        // Each prepared value of a multi-valued attribute is added here, once per
                        // iteration, so all of them end up stored.
                        await context.CIRelationAttributeValueDAORepository.AddAsync(a);
                    } else {
                        // Exactly one stored and one prepared value exist here, so the stored row
                        // is edited in place and keeps its Id.
                        var attributeToEdit = relationAttributesWithSameId.FirstOrDefault();
                        attributeToEdit.BitValue = a.BitValue;
                        attributeToEdit.DateTimeValue = a.DateTimeValue;
                        attributeToEdit.NumericValue = a.NumericValue;
                        attributeToEdit.StringValue = a.StringValue;
                        attributeToEdit.DictionaryValueId = a.DictionaryValueId;
                        attributeToEdit.Parent = r;
                        await context.CIRelationAttributeValueDAORepository.EditAsync(attributeToEdit);
                    }
                } else {
                    await context.CIRelationAttributeValueDAORepository.AddAsync(a);
                }
            }

            // Removal runs after all adds and edits so the lookups above still see every stored
            // row; the list holds no duplicates by construction.
            foreach(CIRelationAttributeValue a in attributesToRemove) {
                await context.CIRelationAttributeValueDAORepository.RemoveAsync(a.Id);
            }

            // All adds, edits and removals are written in one commit.
            await context.CommitAsync();

            if(await context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled)) {
                AttributeService attributeService = new AttributeService(context, MHModule.CMDB, BusinessObjectType.CIRelation);
                Guid parentConfigurationItemTypeId = await context.ConfigurationItemRepository.GetConfigurationItemTypeId(r.ParentCIId);
                await new AccessPermissionCIRelationInheriteService(context, serviceProvider, attributeService).InheriteIfRequired(r.ParentCIId, parentConfigurationItemTypeId, r.RelationTypeId);
            }

        }
        #endregion

        #region - Action -
        /// <summary>
        /// Prepares the attributes for a configuration item (CI) relation based on the provided issue and relation.
        /// </summary>
        /// <param name="issue">The issue for which the CI relation attributes are being prepared.</param>
        /// <param name="relation">The CI relation for which the attributes are being prepared.</param>
        /// <param name="_params">The parameters for creating a CI relation.</param>
        /// <returns>A list of <see cref="CIRelationAttributeValue"/> representing the prepared attributes.</returns>
        private async Task<List<CIRelationAttributeValue>> PrepareCIRelationAttributes(Issue issue, CIRelation relation, CIRelationActionParams _params) {
            List<CIRelationAttributeValue> attributes = new List<CIRelationAttributeValue>();
            // Collects every issue link whose item is either end of the relation, so attributes
            // from both parent and child links are merged and may repeat per attribute.
            var relations = issue.IssueRelationIssue.Where(x => x.ConfigurationItemId == relation.ParentCIId || x.ConfigurationItemId == relation.ChildCIId);
            if(relations.Any()) {
                var issueRelationAttributes = new List<IssueRelationAttributeValue>();
                foreach(var item in relations) {
                    issueRelationAttributes.AddRange((await context.IssueRelationAttributeValueRepository.GetAllForIssueRelationWithoutAttributesNotVisibleOutsideForm(item.Id, new DataQuery())).Data);
                }

                foreach(var attribute in issueRelationAttributes) {
                    attributes.Add(new CIRelationAttributeValue() {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        DataType = attribute.DataType,
                        BitValue = attribute.BitValue,
                        DateTimeValue = attribute.DateTimeValue,
                        NumericValue = attribute.NumericValue,
                        StringValue = attribute.StringValue,
                        DictionaryValueId = attribute.DictionaryValueId,
                        AttributeId = attribute.AttributeId,
                        Parent = relation
                    });
                }
            }


            // Issue attribute definitions are loaded once here and reused for every parameter
            // below.
            var issueAttributes = (await context.AttributeDefinitionDAORepository.GetAllIssueAttributesWithoutNotVisibleOutsideForm(null, new DataQuery())).Data;

            foreach(CIRelationAttributeParams param in _params.Attributes) {
                List<CIRelationAttributeValue> same = new List<CIRelationAttributeValue>();

                // Existing values copied from issue links for this attribute are dropped only when
                // the parameter supplies a replacement, either a valid issue attribute or a
                // literal value; otherwise the copied values are kept.
                if(attributes.Any(x => x.AttributeId == param.Attribute.Id && (!(param.Attribute.HasValue()) && param.IssueAttributeId != null && issueAttributes.Any(d => d.Id == param.IssueAttributeId) || param.Attribute.HasValue()))) {
                    same = attributes.Where(x => x.AttributeId == param.Attribute.Id).ToList();
                }
                foreach(CIRelationAttributeValue a in same) {
                    attributes.Remove(a);
                }
                // An issue-attribute mapping takes precedence over a literal value when both are
                // set.
                if(param.IssueAttributeId != null && issueAttributes.Any(x => x.Id == param.IssueAttributeId)) {
                    attributes.AddRange(GetIssueAttributeValue(issue, relation, issueAttributes.FirstOrDefault(x => x.Id == param.IssueAttributeId), param.Attribute.Id.GetValueOrDefault()));
                } else if(param.Attribute.HasValue()) {
                    // A dictionary value list yields one row per entry, and a string list one row
                    // per string; only when both are empty is a single scalar row built.
                    if((param.Attribute.DictionaryValueIds != null && param.Attribute.DictionaryValueIds.Any())) {
                        foreach(Guid dictValue in param.Attribute.DictionaryValueIds) {
                            attributes.Add(new CIRelationAttributeValue() {
                                Id = Guid.NewGuid(),
                                DralaDexId = context.DralaDexId,
                                DataType = param.Attribute.DataType,
                                DictionaryValueId = dictValue,
                                AttributeId = param.Attribute.Id.GetValueOrDefault(),
                                Parent = relation
                            });
                        }
                    } else if(param.Attribute.StringValueList != null && param.Attribute.StringValueList.Any()) {
                        foreach(string value in param.Attribute.StringValueList) {
                            attributes.Add(new CIRelationAttributeValue() {
                                Id = Guid.NewGuid(),
                                DralaDexId = context.DralaDexId,
                                DataType = param.Attribute.DataType,
                                StringValue = value,
                                AttributeId = param.Attribute.Id.GetValueOrDefault(),
                                Parent = relation
                            });
                        }
                    } else {
                        attributes.Add(new CIRelationAttributeValue() {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            DataType = param.Attribute.DataType,
                            BitValue = param.Attribute.BitValue,
                            DateTimeValue = param.Attribute.DateTimeValue,
                            NumericValue = param.Attribute.NumericValue,
                            StringValue = param.Attribute.StringValue,
                            DictionaryValueId = param.Attribute.DictionaryValueId ?? param.Attribute.IdValue,
                            AttributeId = param.Attribute.Id.GetValueOrDefault(),
                            Parent = relation
                        });
                    }
                }

            }
            return attributes;
        }
        /// <summary>
        /// Retrieves the issue attribute value based on the provided issue and relation.
        /// </summary>
        /// <param name="issue">The issue.</param>
        /// <param name="relation">The CI relation.</param>
        /// <param name="attribute">The attribute of the relation.</param>
        /// <param name="ciRelationAtrributeId">The ID of the attribute</param>
        /// <returns>A list of CI relation attribute values.</returns>
        private List<CIRelationAttributeValue> GetIssueAttributeValue(Issue issue, CIRelation relation, AttributeDefinition attribute, Guid ciRelationAtrributeId) {
            List<CIRelationAttributeValue> values = new List<CIRelationAttributeValue>();
            // Subject, description and due date are plain issue fields rather than attribute
            // values, so they are read directly.
            if(attribute.SystemAttributeCode == SystemAttributeCode.IssueSubject) {
                values.Add(new CIRelationAttributeValue() {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    AttributeId = ciRelationAtrributeId,
                    StringValue = issue.Subject,
                    DataType = attribute.DataType,
                    Parent = relation
                });
            } else if(attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription) {
                values.Add(new CIRelationAttributeValue() {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    AttributeId = ciRelationAtrributeId,
                    StringValue = issue.Description,
                    DataType = attribute.DataType,
                    Parent = relation
                });
            } else if(attribute.SystemAttributeCode == SystemAttributeCode.IssueDueDate) {
                values.Add(new CIRelationAttributeValue() {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    AttributeId = ciRelationAtrributeId,
                    DateTimeValue = issue.DueDate,
                    DataType = attribute.DataType,
                    Parent = relation
                });
            } else if(attribute.SystemAttributeCode is null && issue.AttributeValues.Any(x => x.AttributeId == attribute.Id)) {
                values.AddRange(issue.AttributeValues.Where(x => x.AttributeId == attribute.Id).Select(x => {
                    return new CIRelationAttributeValue() {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        DataType = x.DataType,
                        BitValue = x.BitValue,
                        DateTimeValue = x.DateTimeValue,
                        NumericValue = x.NumericValue,
                        StringValue = x.StringValue,
                        StringValueList = x.StringValueList,
                        DictionaryValueId = x.DictionaryValueId,
                        DictionaryValueIds = x.DictionaryValueIds,
                        AttributeId = ciRelationAtrributeId,
                        Parent = relation
                    };
                }));
            }
            return values;
        }
        #endregion
    }
}
