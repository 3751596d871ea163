/*
 * Typed client for the core AgentConditionalGroup API. Its body is empty, so all behaviour comes
 * from the generic base, given the DTO, command and query types and the route.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries;

namespace Pelbefen.Web.ApiClient;

public class AgentConditionalGroupClient
    : NewBaseClient<AgentConditionalGroupDto, CreateAgentConditionalGroupCommand, UpdateAgentConditionalGroupCommand, GetAgentConditionalGroupListQuery>
{
    public AgentConditionalGroupClient(WebApiClient client)
        : base(client, "api/core/AgentConditionalGroup")
    {
    }
}
