/*
 * Wraps the HelpDesk rule-condition-definition REST resource. Reads go through the inherited list
 * machinery. Writes build URLs from the inherited _routeUri and send commands through the shared
 * WebApiClient. GetAll loads its three filters into the inherited _queryDto and then defers to the
 * base GetAllAsync. WithActions adds a relation name through AddWith and returns the same
 * instance, so it can be chained before a read. Create and Update pick an endpoint from the
 * runtime type of the command they receive and return the pending request task, or null when no
 * case matches; deletion and condition-to-condition relations use fixed routes.
 */
using System.Collections.Generic;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient.Client;
using System;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Typed client for one resource; the generic arguments tie the inherited read methods to
    /// RuleConditionDefinitionDto results and to a list query type whose filter fields GetAll sets
    /// on the inherited _queryDto. That query object belongs to the client instance, not to a
    /// single call, so two overlapping GetAll calls on one instance write into the same fields. A
    /// caller that needs different filters at the same time should use separate instances.
    /// </summary>
    public class RuleConditionDefinitionClient : NewBaseReadClient<RuleConditionDefinitionDto, GetRuleConditionDefinitionListQuery>
    {
        /// <summary>
        /// Hands the shared WebApiClient and the resource's relative route to the base. Each
        /// create, update, relation and delete URL built in this class appends a further
        /// slash-separated segment to the inherited _routeUri; for example, an issue-status create
        /// is posted to _routeUri followed by /CreateIssueStatusCondition.
        /// </summary>
        public RuleConditionDefinitionClient(WebApiClient client) : base(client, "api/HelpDesk/RuleConditionDefinitions") { }

        /// <summary>
        /// Fetches the condition list for one rule, optionally narrowed by module and business
        /// object. ruleId has no default and must be passed, but it may be null, in which case null
        /// is written as the rule filter just like the two optional arguments. The list itself, and
        /// any failure handling, come from GetAllAsync unchanged. Example: GetAll(id, module: 3)
        /// sets AssignedToRuleId to id, Module to 3 and BusinessObject to null before the request
        /// is made.
        /// </summary>
        public async Task<List<RuleConditionDefinitionDto>> GetAll(Guid? ruleId, int? module = null, int? businessObject = null)
        {
            // All three filters are assigned on every call, even when an argument is null, so a
            // filter left by an earlier GetAll on the same instance is overwritten rather than
            // carried into this request.
            _queryDto.AssignedToRuleId = ruleId;
            // Module is a nullable int passed through without checks; no range is enforced here,
            // so zero, negative numbers or any other value reach the query object exactly as
            // given.
            _queryDto.Module = module;
            // BusinessObject follows the same rule as Module: omitting the argument writes null,
            // which clears any value set by a previous call on this instance.
            _queryDto.BusinessObject = businessObject;
            // The explicit base. call binds to the inherited GetAllAsync even if this class later
            // declares a member with the same name, so the filters set above are read by the base
            // implementation.
            return await base.GetAllAsync();
        }

        /// <summary>
        /// Fluent option that registers the action relation of each condition through the inherited
        /// AddWith. It returns the same instance, so a chained read such as
        /// client.WithActions().GetAll(ruleId) runs on the object that AddWith was just called on.
        /// </summary>
        public RuleConditionDefinitionClient WithActions()
        {
            // The relation name is a plain string, so the compiler cannot check it; any change
            // must match a name the API accepts.
            AddWith("RuleConditionActionRelation");
            // Returning this rather than a new client is what makes chaining work; calling
            // WithActions again invokes AddWith again on the same instance.
            return this;
        }

        /// <summary>
        /// Posts c to a create endpoint chosen by its runtime type. Type patterns are tested top to
        /// bottom and the first match wins, so a command class derived from one listed earlier
        /// would take the earlier route; a case for a subclass belongs above its base. A null c
        /// matches no type pattern and, like any unlisted type, reaches the discard arm, returning
        /// a null Task instead of throwing; awaiting it throws NullReferenceException. Routes do
        /// not always mirror command names: CreateAssetTypeRuleConditionCommand posts to
        /// CreateCITypeCondition.
        /// </summary>
        public Task<ApiResponse<RuleConditionDefinitionDto>> Create(CreateConditionCommand c) =>
            c switch
            {
                CreateIssueCategoryRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueCategoryCondition", c),
                CreateIssueStatusRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueStatusCondition", c),
                CreateIssueStatusOfRelatedIssuesRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueStatusOfRelatedIssuesCondition", c),
                CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueStatusLastChangedDateDifferenceCondition", c),
                CreateIssueImpactRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueImpactCondition", c),
                CreateIssuePriorityRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssuePriorityCondition", c),
                CreateIssueUrgencyRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueUrgencyCondition", c),
                CreateIssueTextFieldRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueTextFieldCondition", c),
                CreateIssueRelatedPersonRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueRelatedPersonCondition", c),
                CreateIssueReporterOrganizationRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueReporterOrganizationCondition", c),
                CreateIssueReporterOrganizationBitRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueReporterOrganizationBitCondition", c),
                CreateIssueReporterOrganizationNumericRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueReporterOrganizationNumericCondition", c),
                CreateIssueReporterOrganizationDictionaryRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueReporterOrganizationDictionaryCondition", c),
                CreateIssueSLARemainingTimeConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueSLARemainingTimeCondition", c),
                CreateIssueServiceCompanyRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueServiceCompanyCondition", c),
                CreateIssueTypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueTypeCondition", c),
                CreateCommunicationChannelRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateCommunicationChannelCondition", c),
                CreateIssueMailBoxConfigurationRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueMailBoxConfigurationCondition", c),
                CreateIssueLastCommentRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCommentCondition", c),
                CreateIssueLastCommentContentRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCommentContentCondition", c),
                CreateAssetTypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateCITypeCondition", c),
                CreateIssueDictionaryRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueDictionaryCondition", c),
                CreateIssueRelationDictionaryRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueRelationDictionaryCondition", c),
                CreateIssueBitAttributeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueBitAttributeCondition", c),
                CreateIssueDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueDateDifferenceCondition", c),
                CreateIssueCreatedDateRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueCreatedDateCondition", c),
                CreateIssueCreatedWeekDayRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueCreatedWeekDayCondition", c),
                CreateIssueCreateTypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueCreateTypeCondition", c),
                CreateIssueAssigneeGroupRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAssigneeGroupCondition", c),
                CreateIssueCostCenterRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueCostCenterCondition", c),
                CreateIssueAssigneeIsLoggedUserRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAssigneeIsLoggedUserCondition", c),
                CreateIssueLastCommentIsInternalEntryRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCommentIsInternalEntryCondition", c),
                CreateIssueLastCommentTypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCommentTypeCondition", c),
                CreateIssueAssetTypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAssetTypeCondition", c),
                CreateIssueCITypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueCITypeCondition", c),
                CreateIssueAssetRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAssetCondition", c),
                CreateIssueRelatedCIsRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueRelatedCIsCondition", c),
                CreateIssueNumericAttributeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueNumericAttributeCondition", c),
                CreateAssetDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateAssetDateDifferenceCondition", c),
                CreateDocumentDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateDocumentDateDifferenceCondition", c),
                CreateDocumentTypeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateDocumentTypeCondition", c),
                CreateDocumentStatusRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateDocumentStatusCondition", c),
                CreateDocumentDictionaryRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateDocumentDictionaryCondition", c),
                CreateIssueReporterParamsRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueReporterParamsCondition", c),
                CreateIssueAuthorParamsRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAuthorParamsCondition", c),
                CreateIssueAuthorEmailRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAuthorEmailCondition", c),
                CreateIssueRecipientEmailRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueRecipientEmailCondition", c),
                CreateIssueRecipientEmailCcRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueRecipientEmailCcCondition", c),
                CreateIssueAuthorManagerRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAuthorManagerCondition", c),
                CreateIssueAuthorCCRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAuthorCostCenterCondition", c),
                CreateIssueApprovalRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueApprovalCondition", c),
                DTO.AgentsInventory.RuleConditionDefinitions.Commands.CreateMobileDeviceTextFieldRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateMobileDeviceTextFieldCondition", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.CreateCIRelationTypeConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateCIRelationTypeCondition", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.CreateCIRelationDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateCIRelationDateDifferenceCondition", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.CreateCIRelationIsActiveConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateCIRelationIsActiveCondition", c),
                CreateAssetManagmentTextFieldConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateAssetManagmentTextFieldCondition", c),
                DTO.Core.Person.Commands.CreatePersonHasAnyAssignAssetConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreatePersonHasAnyAssignAssetCondition", c),
                DTO.Core.Person.Commands.CreatePersonHasAssignedAssetOfTypeConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreatePersonHasAnyAssignAssetOfTypeCondition", c),
                DTO.Core.Person.Commands.CreatePersonHasAnyOpenedIssueConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreatePersonHasAnyOpenedIssueCondition", c),
                CreateAssetBitAttributeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateAssetBitAttributeRuleCondition", c),
                CreateAssetStateRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateAssetStateRuleCondition", c),
                CreateConfirmationForAssetsRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateConfirmationForAssetsRuleCondition", c),
                CreateIssueWorkflowStageRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueWorkflowStageCondition", c),
                CreateLastGeneratedAssetProtocolConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateLastGeneratedAssetProtocolCondition", c),
                CreateLastUpdatedAssetAttributeConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateLastUpdatedAssetAttributeCondition", c),
                CreateIssueHasRelatedIssueRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueHasRelatedIssueCondition", c),
                CreateIssueHasStageActionsTobeProcessedRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueHasStageActionsTobeProcessedCondition", c),
                CreateIssueLastAddedStageActionNameRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastAddedStageActionNameRuleCondition", c),
                CreateIssueLastCalledStageActionRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCalledStageActionRuleCondition", c),
                CreateIssueLastCategoryChangeAuthorRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCategoryChangeAuthorRuleCondition", c),
                CreateAssetDateTimeAttributesRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateAssetDateTimeAttributesCondition", c),
                CreateKnowledgeBasePostStatusRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateKnowledgeBasePostStatusRuleCondition", c),
                CreateKnowledgeBasePostLastRateValueConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateKnowledgeBasePostLastRateValueCondition", c),
                CreateKnowledgeBasePostDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateKnowledgeBasePostDateDifferenceRuleCondition", c),
                CreateIssueLastCommentAuthorEmailRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastCommentAuthorEmailRuleCondition", c),
                CreateIssueLastStatusChangeAuthorRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueLastStatusChangeAuthorRuleCondition", c),
                CreateIssueAllTaskTemplatesDoneRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAllTaskTemplatesDoneRuleCondition", c),
                CreateIssueIsInJiraRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueIsInJiraRuleCondition", c),
                CreateJiraIssuePriorityRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateJiraIssuePriorityRuleCondition", c),
                CreateJiraIssueStatusRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateJiraIssueStatusRuleCondition", c),
                CreateDocumentDepartmentRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateDocumentDepartmentCondition", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.CreateCIDateDifferenceRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateCIDateDifferenceCondition", c),
                CreateJiraIssueProjectRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateJiraIssueProjectCondition", c),
                DTO.HelpDesk.WorkflowCondition.Commands.CreateExistsDocumentToPersonRelationRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateExistsDocumentToPersonRelationRuleCondition", c),
                CreateIssuePersonHasAnySubordinatesRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssuePersonHasAnySubordinatesRuleCondition", c),
                CreateIssueRelatedPersonIsAbsentRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueRelatedPersonIsAbsentRuleCondition", c),
                CreateUserGroupExistsWithMembersRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateUserGroupExistsWithMembersRuleCondition", c),
                CreateSubscriptionTimeRemainingConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateSubscriptionTimeRemainingCondition", c),
                CreateIssueAttributeValueExistsInContextRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueAttributeValueExistsInContextCondition", c),
                CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssueHttpRequestHistoryStatusCodeRuleCondition", c),
                CreateIssuePreviousStatusRuleConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateIssuePreviousStatusRuleCondition", c),
                CreateAssetOrganizationalStructureConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateAssetOrganizationalStructureCondition", c),
                _ => null,
            };

        /// <summary>
        /// Sends c as the body of an update for the condition with the given id. The route is
        /// chosen by the runtime type of c, with the same first-match order and the same null
        /// result as Create. The id is the last path segment in the default 36-character hyphenated
        /// Guid format and is not checked here. Route names must be copied exactly:
        /// UpdateIssueAuthorCCConditionCommand goes to UpdateIssueAuthorCostCenterCondition, and
        /// several update routes end in Condition where the matching create route ends in
        /// RuleCondition, as with IssuePreviousStatus.
        /// </summary>
        public Task<ApiResponse<RuleConditionDefinitionDto>> Update(UpdateConditionCommand c, Guid id) =>
            c switch
            {
                UpdateIssueCategoryConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueCategoryCondition/{id}", c),
                UpdateIssueStatusConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueStatusCondition/{id}", c),
                UpdateIssueStatusOfRelatedIssuesConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueStatusOfRelatedIssuesCondition/{id}", c),
                UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueStatusLastChangedDateDifferenceCondition/{id}", c),
                UpdateIssueImpactConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueImpactCondition/{id}", c),
                UpdateIssuePriorityConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssuePriorityCondition/{id}", c),
                UpdateIssueUrgencyConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueUrgencyCondition/{id}", c),
                UpdateIssueTextFieldConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueTextFieldCondition/{id}", c),
                UpdateIssueRelatedPersonRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueRelatedPersonCondition/{id}", c),
                UpdateIssueReporterOrganizationConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueReporterOrganizationCondition/{id}", c),
                UpdateIssueReporterOrganizationBitConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueReporterOrganizationBitCondition/{id}", c),
                UpdateIssueReporterOrganizationNumericConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueReporterOrganizationNumericCondition/{id}", c),
                UpdateIssueReporterOrganizationDictionaryConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueReporterOrganizationDictionaryCondition/{id}", c),
                UpdateIssueSLARemainingTimeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueSLARemainingTimeCondition/{id}", c),
                UpdateIssueServiceCompanyConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueServiceCompanyCondition/{id}", c),
                UpdateIssueTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueTypeCondition/{id}", c),
                UpdateCommunicationChannelConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateCommunicationChannelCondition/{id}", c),
                UpdateIssueMailBoxConfigurationConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueMailBoxConfigurationCondition/{id}", c),
                UpdateIssueLastCommentConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCommentCondition/{id}", c),
                UpdateIssueLastCommentContentConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCommentContentCondition/{id}", c),
                UpdateAssetTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateCITypeCondition/{id}", c),
                UpdateIssueDictionaryConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueDictionaryCondition/{id}", c),
                UpdateIssueRelationDictionaryConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueRelationDictionaryCondition/{id}", c),
                UpdateIssueBitAttributeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueBitAttributeCondition/{id}", c),
                UpdateIssueDateDifferenceConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueDateDifferenceCondition/{id}", c),
                UpdateIssueCreatedDateConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueCreatedDateCondition/{id}", c),
                UpdateIssueCreatedWeekDayConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueCreatedWeekDayCondition/{id}", c),
                UpdateIssueAssigneeGroupConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAssigneeGroupCondition/{id}", c),
                UpdateIssueCreateTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueCreateTypeCondition/{id}", c),
                UpdateIssueCostCenterConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueCostCenterCondition/{id}", c),
                UpdateIssueAssigneeIsLoggedUserConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAssigneeIsLoggedUserCondition/{id}", c),
                UpdateIssueLastCommentIsInternalEntryConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCommentIsInternalEntryCondition/{id}", c),
                UpdateIssueLastCommentTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCommentTypeCondition/{id}", c),
                UpdateIssueAssetTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAssetTypeCondition/{id}", c),
                UpdateIssueCITypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueCITypeCondition/{id}", c),
                UpdateIssueAssetConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAssetCondition/{id}", c),
                UpdateIssueRelatedCIsConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueRelatedCIsCondition/{id}", c),
                UpdateIssueNumericAttributeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueNumericAttributeCondition/{id}", c),
                UpdateAssetDateDifferenceConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateAssetDateDifferenceCondition/{id}", c),
                UpdateDocumentDateDifferenceConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateDocumentDateDifferenceCondition/{id}", c),
                UpdateDocumentTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateDocumentTypeCondition/{id}", c),
                UpdateDocumentStatusConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateDocumentStatusCondition/{id}", c),
                UpdateDocumentDictionaryConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateDocumentDictionaryCondition/{id}", c),
                UpdateIssueReporterParamsConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueReporterParamsCondition/{id}", c),
                UpdateIssueAuthorParamsConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAuthorParamsCondition/{id}", c),
                UpdateIssueAuthorEmailConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAuthorEmailCondition/{id}", c),
                UpdateIssueRecipientEmailConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueRecipientEmailCondition/{id}", c),
                UpdateIssueRecipientEmailCcConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueRecipientEmailCcCondition/{id}", c),
                UpdateIssueAuthorManagerConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAuthorManagerCondition/{id}", c),
                UpdateIssueAuthorCCConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAuthorCostCenterCondition/{id}", c),
                UpdateIssueApprovalConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueApprovalCondition/{id}", c),
                DTO.AgentsInventory.RuleConditionDefinitions.Commands.UpdateMobileDeviceTextFieldConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateMobileDeviceTextFieldCondition/{id}", c),
                UpdateCIRelationTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateCIRelationTypeCondition/{id}", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.UpdateCIRelationDateDifferenceRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateCIRelationDateDifferenceCondition/{id}", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.UpdateCIRelationIsActiveConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateCIRelationIsActiveCondition/{id}", c),
                UpdateAssetManagmentTextFieldConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateAssetManagmentTextFieldCondition/{id}", c),
                DTO.Core.Person.Commands.UpdatePersonHasAnyAssignAssetConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdatePersonHasAnyAssignAssetCondition/{id}", c),
                DTO.Core.Person.Commands.UpdatePersonHasAssignedAssetOfTypeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdatePersonHasAnyAssignAssetOfTypeCondition/{id}", c),
                DTO.Core.Person.Commands.UpdatePersonHasAnyOpenedIssueConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdatePersonHasAnyOpenedIssueCondition/{id}", c),
                UpdateAssetBitAttributeRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateAssetBitAttributeRuleCondition/{id}", c),
                UpdateAssetStateRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateAssetStateRuleCondition/{id}", c),
                UpdateConfirmationForAssetsRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateConfirmationForAssetsRuleCondition/{id}", c),
                UpdateIssueWorkflowStageConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueWorkflowStageCondition/{id}", c),
                UpdateLastGeneratedAssetProtocolConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateLastGeneratedAssetProtocolCondition/{id}", c),
                UpdateLastUpdatedAssetAttributeConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateLastUpdatedAssetAttributeCondition/{id}", c),
                UpdateIssueHasRelatedIssueConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueHasRelatedIssueCondition/{id}", c),
                UpdateIssueHasStageActionsTobeProcessedConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueHasStageActionsTobeProcessedCondition/{id}", c),
                UpdateIssueLastAddedStageActionNameConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastAddedStageActionNameCondition/{id}", c),
                UpdateIssueLastCalledStageActionConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCalledStageActionCondition/{id}", c),
                UpdateIssueLastCategoryChangeAuthorConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCategoryChangeAuthorCondition/{id}", c),
                UpdateAssetDateTimeAttributesConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateAssetDateTimeAttributesCondition/{id}", c),
                UpdateKnowledgeBasePostStatusRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateKnowledgeBasePostStatusRuleCondition/{id}", c),
                UpdateKnowledgeBasePostLastRateValueConditionCommand => _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateKnowledgeBasePostLastRateValueCondition/{id}", c),
                UpdateKnowledgeBasePostDateDifferenceConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateKnowledgeBasePostDateDifferenceCondition/{id}", c),
                UpdateIssueLastCommentAuthorEmailRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastCommentAuthorEmailRuleCondition/{id}", c),
                UpdateIssueLastStatusChangeAuthorConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueLastStatusChangeAuthorCondition/{id}", c),
                UpdateIssueAllTaskTemplatesDoneRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAllTaskTemplatesDoneRuleCondition/{id}", c),
                UpdateIssueIsInJiraRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueIsInJiraRuleCondition/{id}", c),
                UpdateJiraIssuePriorityConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateJiraIssuePriorityCondition/{id}", c),
                UpdateJiraIssueStatusConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateJiraIssueStatusCondition/{id}", c),
                UpdateDocumentDepartmentConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateDocumentDepartmentCondition/{id}", c),
                DTO.CMDB.RuleConditionDefinitions.Commands.UpdateCIDateDifferenceRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateCIDateDifferenceCondition/{id}", c),
                UpdateJiraIssueProjectRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateJiraIssueProjectCondition/{id}", c),
                DTO.HelpDesk.WorkflowCondition.Commands.UpdateExistsDocumentToPersonRelationRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateExistsDocumentToPersonRelationRuleCondition/{id}", c),
                UpdateIssuePersonHasAnySubordinatesRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssuePersonHasAnySubordinatesRuleCondition/{id}", c),
                UpdateIssueRelatedPersonIsAbsentRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueRelatedPersonIsAbsentRuleCondition/{id}", c),
                UpdateUserGroupExistsWithMembersConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateUserGroupExistsWithMembersCondition/{id}", c),
                UpdateSubscriptionTimeRemainingConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateSubscriptionTimeRemainingCondition/{id}", c),
                UpdateIssueAttributeValueExistsInContextRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueAttributeValueExistsInContextCondition/{id}", c),
                UpdateIssueHttpRequestHistoryStatusCodeRuleConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssueHttpRequestHistoryStatusCodeRuleCondition/{id}", c),
                UpdateIssuePreviousStatusConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateIssuePreviousStatusCondition/{id}", c),
                UpdateAssetOrganizationalStructureConditionCommand => _client.PutAsync<RuleConditionDefinitionDto>($"{_routeUri}/UpdateAssetOrganizationalStructureCondition/{id}", c),
                _ => null
            };

        /// <summary>
        /// Posts a command that links two conditions to one fixed route with no type switch, so any
        /// CreateConditionConditionRelationCommand instance, including derived ones, goes to the
        /// same endpoint. Like Create, it reads the reply as RuleConditionDefinitionDto. The task
        /// from PostAsync is returned without being awaited here, so failures carried by that task
        /// surface only where the caller awaits it.
        /// </summary>
        public Task<ApiResponse<RuleConditionDefinitionDto>> CreateConditionConditionRelation(CreateConditionConditionRelationCommand c) =>
            _client.PostAsync<RuleConditionDefinitionDto>($"{_routeUri}/CreateConditionConditionRelation", c);

        /// <summary>
        /// Deletes one condition by id and returns the response with its action type filled in.
        /// Unlike the other write methods it is async and awaits the call, because it has to modify
        /// the response after it arrives; the non-generic ApiResponse carries no DTO.
        /// </summary>
        public async Task<ApiResponse> RemoveAsync(Guid id)
        {
            // The id is the only segment after _routeUri, with no action name, so this route has a
            // different shape from the create and update routes: _routeUri followed by a slash and
            // the Guid.
            var resp = await _client.DeleteAsync($"{_routeUri}/{id}");
            // Marks the response as coming from a delete, so code that receives only the
            // ApiResponse can tell which operation produced it; the other methods here do not set
            // this property.
            resp.ActionType = ApiActionType.Delete;
            return resp;
        }
    }
}
