/*
 * Applies a status report from a mobile device to a stored task and performs the follow-up it
 * implies. Handle loads the task, sets its status, then branches. Error stores the raw result and,
 * for assignment tasks, removes the relation named in the task parameters. Completed either
 * reshapes a JSON result or, when the result is empty, carries out the task's side effect.
 * Received refreshes the agent's last-seen time. The helpers call no CommitAsync; the single
 * commit at the end of Handle follows all of them and the task edit.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Mobile.TaskResults;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource;
using TaskStatus = Pelbefen.Shared.AgentsInventory.MobileDeviceTaskStatus;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class UpdateMobileDeviceTaskCommandHandler : UpdateCommandHandler<UpdateMobileDeviceTaskCommand, MobileDeviceTask>
    {
        private readonly ILogger logger;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Shape for reading task.Parameters of policy tasks; Json.NET fills PolicyId and ignores
        /// any other JSON properties.
        /// </summary>
        public class PolicyParams()
        {
            public Guid PolicyId { get; set; }
        }

        /// <summary>
        /// Same as PolicyParams, for profile tasks.
        /// </summary>
        public class ProfileParams()
        {
            public Guid ProfileId { get; set; }
        }

        public UpdateMobileDeviceTaskCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
            : base(context, mapper)
        {
            logger = serviceProvider.GetService<ILogger>();
            this.serviceProvider = serviceProvider;
        }

        protected override ICRUDDAORepository<MobileDeviceTask> GetCRUDDAORepository()
        {
            return _context.MobileDeviceTaskRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateMobileDeviceTaskCommand request, CancellationToken cancellationToken)
        {
            var taskDAOResult = await _context.MobileDeviceTaskRepository.GetAsync(request.Id);
            var taskDAO = taskDAOResult.Data.FirstOrDefault();
            // An unknown task id returns NotFound with an empty message and changes nothing.
            if (taskDAO == null)
                return new CommandResult(ResultStatus.NotFound, string.Empty);
            // Set for every status; statuses other than Error, Completed and Received change only
            // this field before the edit and commit.
            taskDAO.Status = request.Status;
            if (request.Status == (int)TaskStatus.Error)
            {
                await UpdateTaskErrorResult(taskDAO, request.Result);
            }
            else if (request.Status == (int)TaskStatus.Completed)
            {
                // A non-empty result is reshaped, and a null or empty one triggers the side
                // effect. For example, a Completed Deactivation task with an empty result
                // deactivates the agent. The same task with a non-empty result goes to
                // UpdateTaskResult, which handles only Screenshot and GetLogs, so the agent and
                // task.Result stay as they were.
                if (!string.IsNullOrEmpty(request.Result))
                {
                    UpdateTaskResult(taskDAO, request.Result);
                }
                else
                {
                    await UpdateTaskWithEmptyResult(taskDAO, request.Result, request.Status);
                }
            }
            // A separate if rather than another else branch, so it is checked on its own after the
            // Error and Completed handling.
            if(request.Status == (int)TaskStatus.Received)
            {
                await UpdateLastSeenDate(taskDAO.AgentId);
            }
            // The task edit follows every helper call, and this commit is the only one in the
            // handler.
            await _context.MobileDeviceTaskRepository.EditAsync(taskDAO);
            await _context.CommitAsync();
            // Wraps the lookup result from GetAsync rather than the request id.
            return new CommandResult(taskDAOResult);
        }

        /// <summary>
        /// Rewrites task.Result from the device's JSON. A Screenshot result is cut down to an
        /// object with FileId and FileName. A GetLogs result is round-tripped through its DTO,
        /// which keeps only the DTO's properties. Any other task type leaves task.Result unchanged,
        /// so the reported text is not stored.
        /// </summary>
        private void UpdateTaskResult(MobileDeviceTask task, string result)
        {
            if (task.TaskType == (int)MobileDeviceTaskType.Screenshot)
            {
                var takeScreenshotDto = JsonConvert.DeserializeObject<MobileDeviceTakeScreenshotTaskResultDto>(result);

                var takeScreenshotResult = new
                {
                    FileId = takeScreenshotDto.ScreenshotFileId,
                    FileName = takeScreenshotDto.ScreenshotFileName
                };

                task.Result = JsonConvert.SerializeObject(takeScreenshotResult);
            }
            else if (task.TaskType == (int)MobileDeviceTaskType.GetLogs)
            {
                var getAgentLogsDto = JsonConvert.DeserializeObject<MobileDeviceGetAgentLogsTaskResultDto>(result);
                task.Result = JsonConvert.SerializeObject(getAgentLogsDto);
            }
        }

        /// <summary>
        /// Keeps the raw error text as the result. For AssignPolicy and AssignProfile it also
        /// removes the agent's relation to the policy or profile id in task.Parameters, so a failed
        /// assignment leaves no relation for that pair.
        /// </summary>
        private async Task UpdateTaskErrorResult(MobileDeviceTask task, string result)
        {
            task.Result = result;
            if (task.TaskType == (int)MobileDeviceTaskType.AssignPolicy)
            {
                var policyParams = JsonConvert.DeserializeObject<PolicyParams>(task.Parameters);
                await RemovePolicy(task.AgentId, policyParams.PolicyId);
            }
            else if (task.TaskType == (int)MobileDeviceTaskType.AssignProfile)
            {
                var profileParams = JsonConvert.DeserializeObject<ProfileParams>(task.Parameters);
                await RemoveProfile(task.AgentId, profileParams.ProfileId);
            }
        }

        /// <summary>
        /// Handles Completed with no result. Deactivation deactivates the agent. AssignPolicy and
        /// AssignProfile do nothing, so their relation stays. RemovePolicy and RemoveProfile delete
        /// the relation named in task.Parameters. Other task types change nothing here.
        /// </summary>
        private async Task UpdateTaskWithEmptyResult(MobileDeviceTask task, string result, int status)
        {
            if (task.TaskType == (int)MobileDeviceTaskType.Deactivation)
            {
                await DeactivateAgent(task.AgentId);
            }
            else if (task.TaskType == (int)MobileDeviceTaskType.AssignPolicy || task.TaskType == (int)MobileDeviceTaskType.AssignProfile)
            {
            }
            else if (task.TaskType == (int)MobileDeviceTaskType.RemovePolicy)
            {
                var policyParams = JsonConvert.DeserializeObject<PolicyParams>(task.Parameters);
                await RemovePolicy(task.AgentId, policyParams.PolicyId);
            }
            else if (task.TaskType == (int)MobileDeviceTaskType.RemoveProfile)
            {
                var profileParams = JsonConvert.DeserializeObject<ProfileParams>(task.Parameters);
                await RemoveProfile(task.AgentId, profileParams.ProfileId);
            }
        }

        /// <summary>
        /// Decodes the base64 content, gives the file a new id, takes ContentLength from the
        /// decoded bytes and fixes ContentType to image/jpeg; content "AAAA" decodes to three
        /// bytes, so ContentLength is 3.
        /// </summary>
        private async Task<FileResource> AddImageFileResource(FileResourceToCreateDto file)
        {
            var content = Convert.FromBase64String(file.Content);
            var fileToSave = new FileResource()
            {
                Id = Guid.NewGuid(),
                Name = file.Name,
                Content = content,
                ContentLength = content.Length,
                ContentType = "image/jpeg"
            };

            var fileResourceService = new FileResourceService(_context, logger);
            fileToSave = await fileResourceService.SaveFileResource(fileToSave);

            return fileToSave;
        }

        /// <summary>
        /// Same as AddImageFileResource but for a list and with text/plain; files are saved one by
        /// one in list order, and an empty list returns an empty list.
        /// </summary>
        private async Task<List<FileResource>> AddTextFileResourceList(List<FileResourceToCreateDto> fileList)
        {
            var result = new List<FileResource>();
            var fileResourceService = new FileResourceService(_context, logger);

            foreach (var item in fileList)
            {
                var content = Convert.FromBase64String(item.Content);
                var fileToSave = new FileResource()
                {
                    Id = Guid.NewGuid(),
                    Name = item.Name,
                    Content = content,
                    ContentLength = content.Length,
                    ContentType = "text/plain"
                };

                fileToSave = await fileResourceService.SaveFileResource(fileToSave);
                result.Add(fileToSave);
            }

            return result;
        }

        /// <summary>
        /// Sets only IsActive; unlike RemoveAgentCommandHandler, it records no removal date or
        /// remover.
        /// </summary>
        private async Task DeactivateAgent(Guid agentId)
        {
            var agent = (await _context.AgentRepository.GetAsync(agentId)).Data.FirstOrDefault();
            agent.IsActive = false;
            await _context.AgentRepository.EditAsync(agent);
        }

        /// <summary>
        /// Shared by the Error path of AssignPolicy and the completion of RemovePolicy; a missing
        /// relation is a no-op.
        /// </summary>
        private async Task RemovePolicy(Guid agentId, Guid policyId)
        {
            var existingRelation = (await _context.MobileDevicePolicyRelationRepository.GetAgentRelation(agentId, policyId)).Data.FirstOrDefault();
            if (existingRelation != null)
            {
                await _context.MobileDevicePolicyRelationRepository.RemoveAsync(existingRelation.Id);
            }
        }

        private async Task RemoveProfile(Guid agentId, Guid profileId)
        {
            var existingRelation = (await _context.MobileDeviceProfileRelationRepository.GetAgentRelation(agentId, profileId)).Data.FirstOrDefault();
            if (existingRelation != null)
            {
                await _context.MobileDeviceProfileRelationRepository.RemoveAsync(existingRelation.Id);
            }
        }
        
        private async Task UpdateLastSeenDate(Guid agentId)
        {
            var agent = (await _context.AgentRepository.GetAsync(agentId)).Data.FirstOrDefault();
            // DateTime.Now is the server's local time, whereas RemoveAgentCommandHandler stamps
            // RemovedDate in UTC.
            agent.LastSeenDate = DateTime.Now;
            await _context.AgentRepository.EditAsync(agent);
        }
    }
}
