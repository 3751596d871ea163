/*
 * Client for the help-desk rule action queue at /api/HelpDesk/RuleActionQueue. It adds one list
 * overload that stores an optional action code on the inherited _queryDto, then defers to the base
 * request-driven GetAllAsync and returns its ApiResponse wrapper.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class RuleActionQueueClient : NewBaseClient<RuleActionQueueDto,
        CreateRuleActionQueueCommand,
        UpdateRuleActionQueueCommand,
        GetRuleActionQueueListQuery>
    {
        public RuleActionQueueClient(global::Pelbefen.Web.ApiClient.Client.WebApiClient client)
        : base(client, "/api/HelpDesk/RuleActionQueue")
        {

        }
        public Task<ApiResponse<List<RuleActionQueueDto>>> GetAllAsync(HttpRequest request, int? actionCode)
        {
            // A null actionCode is stored as null, replacing any code set by an earlier call on
            // this instance.
            this._queryDto.ActionCode = actionCode;
            return base.GetAllAsync(request);
        }
    }
}
