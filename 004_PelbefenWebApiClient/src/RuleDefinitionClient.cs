using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Client for automation rules under "api/HelpDesk/RuleDefinitions": the CRUD routes, the
    /// action assignments and the manual runs of a rule.
    /// </summary>
    public class RuleDefinitionClient : NewBaseClient<RuleDefinitionDto, CreateRuleDefinitionCommand, UpdateRuleDefinitionCommand, GetRuleDefinitionListQuery>
    {
        public RuleDefinitionClient(WebApiClient client) : base(client, "api/HelpDesk/RuleDefinitions") { }

        /// <summary>
        /// Reads include each rule's action relations.
        /// </summary>
        public RuleDefinitionClient WithActions()
        {
            AddWith("RuleActionRelation");
            return this;
        }

        /// <summary>
        /// Grid page of the rules of a module; the filters stay on this instance's query.
        /// </summary>
        public Task<ApiResponse<List<RuleDefinitionDto>>> GetAll(HttpRequest request, MHModule module, int? businessObject)
        {
            _queryDto.Module = (int)module;
            _queryDto.BusinessObject = businessObject;
            return base.GetAllAsync(request);
        }

        public Task<List<RuleDefinitionDto>> GetAllWithEventType(EventType type)
        {
            _queryDto.TriggeringEventCode = (int)type;
            return base.GetAllAsync();
        }

        /// <summary>
        /// Rules for lists and pickers; ruleDefinitionIds, when given, limits the list to those
        /// rules.
        /// </summary>
        public async Task<ApiResponse<List<RuleDefinitionListInlineDto>>> GetAllForList(HttpRequest request, List<Guid>? ruleDefinitionIds = null)
        {
            var query = new GetRuleDefinitionListInlineListQuery()
            {
                RuleDefinitionIds = ruleDefinitionIds
            };
            var uri = (_routeUri + "/AllForList")
                .SetQueryParams(request.GetDataSourceRequestAsQueryParams(), NullValueHandling.Remove)
                .SetQueryParams(query, NullValueHandling.Remove);
            return await _client.GetAsync<List<RuleDefinitionListInlineDto>>(uri.ToString());
        }

        /// <summary>
        /// Names of the rules that use the action; empty when none does.
        /// </summary>
        public async Task<string> GetExistingRuleNameForAction(Guid actionId)
        {
            var uri = (_routeUri + "/GetExistingRuleNameForAction")
                .SetQueryParams(new GetExistingRuleNameForActionQuery() { ActionId = actionId });
            return (await _client.GetAsync<string>(uri.ToString())).Content;
        }

        public async Task<ApiResponse> AssignActions(AssignActionsToRuleCommand command)
        {
            var response = await _client.PostAsync(_routeUri + "/AssignActions", command);
            response.ActionType = ApiActionType.Update;
            return response;
        }

        /// <summary>
        /// Moves the action one place forward or back within the rule, or within the condition
        /// when conditionId is given.
        /// </summary>
        public async Task<ApiResponse> MoveAction(Guid ruleId, Guid? conditionId, Guid actionId, bool directionForward)
        {
            var command = new MoveActionCommand()
            {
                RuleId = ruleId,
                ConditionId = conditionId,
                ActionId = actionId,
                DirectionFoward = directionForward
            };
            var response = await _client.PostAsync((_routeUri + "/MoveAction").SetQueryParams(command, NullValueHandling.Remove).ToString());
            response.ActionType = ApiActionType.Update;
            return response;
        }

        public async Task<ApiResponse> RemoveActionAssignment(Guid ruleId, Guid actionId, Guid? conditionId)
        {
            var uri = (_routeUri + "/RemoveActionAssignment")
                .SetQueryParams(new { ruleId, actionId, conditionId }, NullValueHandling.Remove);
            var response = await _client.DeleteAsync(uri.ToString());
            response.ActionType = ApiActionType.Delete;
            return response;
        }

        /// <summary>
        /// Runs the rule on the issue now; the API answers 409 when the issue is closed.
        /// </summary>
        public async Task<ApiResponse> InvokeRule(Guid ruleId, Guid issueId)
        {
            var uri = (_routeUri + "/InvokeRule").SetQueryParams(new { ruleId, issueId });
            var response = await _client.PostAsync(uri.ToString());
            response.ActionType = ApiActionType.Other;
            return response;
        }

        public async Task<ApiResponse> InvokeAssetRule(Guid ruleId, Guid assetId)
        {
            var uri = (_routeUri + "/InvokeAssetRule").SetQueryParams(new { ruleId, assetId });
            var response = await _client.PostAsync(uri.ToString());
            response.ActionType = ApiActionType.Other;
            return response;
        }

        /// <summary>
        /// Runs the rule on the document now; the response's info and error messages say what
        /// the rule did.
        /// </summary>
        public async Task<ApiResponse> InvokeDocumentRule(Guid ruleId, Guid documentId)
        {
            var command = new InvokeDocumentRuleCommand()
            {
                RuleId = ruleId,
                DocumentId = documentId
            };
            var response = await _client.PostAsync(_routeUri + "/InvokeDocumentRule", command);
            response.ActionType = ApiActionType.Other;
            return response;
        }

        /// <summary>
        /// Queues the rule to run on its own schedule.
        /// </summary>
        public async Task<ApiResponse> ScheduleRule(Guid id)
        {
            var response = await _client.PostAsync(_routeUri + "/ScheduleRule", new ScheduleRuleCommand() { RuleId = id });
            response.ActionType = ApiActionType.Other;
            return response;
        }
    }
}
