/*
 * Client for help-desk rule action definitions. Its list methods write filters such as rule,
 * module, business object and action code onto the inherited _queryDto, then delegate to the base
 * GetAllAsync overloads. The grid variant builds its own inline query instead. It merges
 * data-source parameters derived from the incoming HTTP request with view, module and
 * business-object filters, and widens the HTTP timeout before calling.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class RuleActionDefinitionClient : NewBaseClient<RuleActionDefinitionDto,
        CreateRuleActionDefinitionCommand,
        UpdateRuleActionDefinitionCommand,
        GetRuleActionDefinitionListQuery>
    {
        private readonly WebApiClient client;

        public RuleActionDefinitionClient(WebApiClient client)
            : base(client, "api/HelpDesk/RuleActionDefinitions")
        {
            this.client = client;

        }

        public async Task<List<RuleActionDefinitionDto>> GetAllRelatedToRule(Guid id)
        {
            // Only AssignedToRuleId is set here. Filters left on _queryDto by earlier calls on
            // this instance are not cleared.
            this._queryDto.AssignedToRuleId = id;
            return await base.GetAllAsync();
        }
        public Task<ApiResponse<List<RuleActionDefinitionDto>>> GetAll(HttpRequest request, MHModule module, int? businessObject, int? actionCode)
        {
            // MHModule is cast to its underlying int, and null businessObject or actionCode values
            // pass through as null.
            this._queryDto.Module = (int)module;
            this._queryDto.BusinessObject = businessObject;
            this._queryDto.ActionCode = actionCode;

            return base.GetAllAsync(request);
        }
        public Task<List<RuleActionDefinitionDto>> GetAllForModule(MHModule module, Int32? businessObject)
        {
            this._queryDto.Module = (int)module;
            this._queryDto.BusinessObject = businessObject;
            return base.GetAllAsync();
        }
        public async Task<ApiResponse<List<RuleActionDefinitionGridInlineDto>>> GetAllForGrid(HttpRequest request, MHModule module, int? businessObject)
        {
            var q = new GetRuleActionDefinitionInlineListQuery();
            Guid? viewDefinitionId = null;
            // viewDefinitionId stays null unless the request carries this key with a value that
            // IsGuid accepts. This way a malformed value is dropped rather than making new Guid
            // throw.
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                var s = (string)request.Query["viewDefinitionId"] ?? "";
                if (s.IsGuid())
                {
                    viewDefinitionId = new Guid(s);
                }
            }

            // Serialize object into query string "?prop=value&prop=value"

            var queryString = request.GetDataSourceRequestAsQueryParams();
            // NullValueHandling.Remove omits null entries, so only parameters that have values
            // reach the URL.
            var p = (this._routeUri + "/GetAllForGrid").SetQueryParams(queryString, NullValueHandling.Remove);
            q.ViewDefinitionId = viewDefinitionId;
            q.Module = (int)module;
            q.BusinessObject = businessObject;
            try
            {
                // The timeout is set on the HttpClient of the shared WebApiClient, so it stays at
                // 10 minutes for later calls through it. HttpClient throws
                // InvalidOperationException once it has sent a request, and the empty catch lets
                // the call go on with the existing timeout.
                this._client.httpClient.Timeout = TimeSpan.FromMinutes(10);
            }
            catch
            {
            }
            // The inline query's properties are added on top of the request parameters. With
            // Remove, a null viewDefinitionId or businessObject is left out of the URL.
            return await this._client.GetAsync<List<RuleActionDefinitionGridInlineDto>>(p.SetQueryParams(q, NullValueHandling.Remove));

        }
    }
}
