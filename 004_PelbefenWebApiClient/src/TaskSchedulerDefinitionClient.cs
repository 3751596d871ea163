/*
 * Binds the task scheduler definition DTO, its create and update commands and its list query to
 * the generic base client under the core taskSchedulerDefinitions route. It adds no members, so
 * every request goes through the inherited calls.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using System.Net.Http;

namespace Pelbefen.Web.ApiClient
{
    public class TaskSchedulerDefinitionClient : NewBaseClient<TaskSchedulerDefinitionDto, CreateTaskSchedulerDefinitionCommand, UpdateTaskSchedulerDefinitionCommand, GetTaskSchedulerDefinitionsListQuery>
    {
        public TaskSchedulerDefinitionClient(WebApiClient apiClient) : base(apiClient, "api/core/taskSchedulerDefinitions") { }
    }
}
