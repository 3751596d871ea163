/*
 * Read-only client for help-desk rule action types built on NewBaseReadClient. It offers a
 * request-driven list and a list filtered by module and an optional business object.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class RuleActionTypeClient : NewBaseReadClient<RuleActionTypeDto, GetRuleActionTypeListQuery>
    {
        public RuleActionTypeClient(global::Pelbefen.Web.ApiClient.Client.WebApiClient client)
            : base(client, "api/HelpDesk/RuleActionTypes")
        {
        }
        public Task<ApiResponse<List<RuleActionTypeDto>>> GetAll(HttpRequest request)
        {
            // Forwards the request unchanged, without touching _queryDto.
            return base.GetAllAsync(request);
        }
        public Task<List<RuleActionTypeDto>> GetAllForModule(MHModule module, int? businessObject)
        {
            // Module and business object overwrite earlier values on the instance's _queryDto
            // before the parameterless base list call.
            this._queryDto.Module = (int)module;
            this._queryDto.BusinessObject = businessObject;
            return base.GetAllAsync();
        }

    }
}
