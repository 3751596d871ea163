/*
 * Exposes task template definitions for reading only: it binds the DTO and list query to the base
 * read client under the Automation route and adds no members.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Automation;
using Pelbefen.Web.DTO.Automation.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class TaskTemplateDefinitionClient : NewBaseReadClient<TaskTemplateDefinitionDto, GetTaskTemplateDefinitionListQuery>
    {
        public TaskTemplateDefinitionClient(WebApiClient client) : base(client, "api/Automation/TaskTemplateDefinitions") { }
    }
}
