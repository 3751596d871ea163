/*
 * Binds the generic create, read and update client base to the AI prompt definition route,
 * supplying its DTO, create and update commands and list query; nothing is added.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AI.AIPromptDefinition;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class AIPromptDefinitionClient : NewBaseClient<AIPromptDefinitionDto,
    CreateAIPromptDefinitionCommand, UpdateAIPromptDefinitionCommand,
    GetAIPromptDefinitionListQuery>
{
    public AIPromptDefinitionClient(WebApiClient client) : base(client, "api/AI/AIPromptDefinitions")
    {
    }
}
