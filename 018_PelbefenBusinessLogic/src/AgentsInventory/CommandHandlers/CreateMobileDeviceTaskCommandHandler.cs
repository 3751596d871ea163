/*
 * Creates a task for a mobile device agent, links a policy or profile to the agent when the task
 * asks for it, and notifies the device with an FCM push. The push token and both FCM header values
 * are read before anything is saved. UpdateConfiguration tasks are stored as Completed, committed,
 * and answered with a pushed configuration code. Other tasks are committed together with any new
 * relation, then trigger a NEW TASK push with an empty body.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class CreateMobileDeviceTaskCommandHandler : CreateCommandHandler<CreateMobileDeviceTaskCommand, MobileDeviceTask>
    {
        private readonly ICallingUserService CallingUserService;
        /// <summary>
        /// These are the two message types placed in an FCMMessage: NEW_TASK for ordinary tasks,
        /// and UPDATE_CONFIGURATION when a configuration code is pushed.
        /// </summary>
        public const string NEW_TASK = "NEW TASK";
        public const string UPDATE_CONFIGURATION = "UPDATE_CONFIGURATION";

        public CreateMobileDeviceTaskCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper)
        {
            // The caller's UserId is recorded as RequestedById and is also passed to the
            // configuration code generator.
            CallingUserService = serviceProvider.GetService<ICallingUserService>();
        }

        protected override ICRUDDAORepository<MobileDeviceTask> GetCRUDDAORepository()
        {
            return _context.MobileDeviceTaskRepository;
        }

        public override async Task<ICommandResult> Handle(CreateMobileDeviceTaskCommand request, CancellationToken cancellationToken)
        {
            var entity = new MobileDeviceTask()
            {
                AgentId = request.AgentId,
                TaskType = request.TaskType,
                Parameters = request.Parameters,
                CreatedDate = DateTime.Now,
                RequestedById = CallingUserService.UserId
            };

            // A null or empty token only skips the push; the task is still stored and committed.
            var token = await _context.AgentRepository.GetAgentFCMToken(request.AgentId);
            // This value is read from the FCMSenderId configuration entry. The null-conditional
            // chain yields null when the key or its data is missing, and both values go into
            // FCMHeaderValues.
            var firebaseFcmToken = (await _context.Configuration.GetByKey(ConfigurationKey.FCMSenderId))?.Data?.FirstOrDefault()?.Value;
            var fcmServerKey = (await _context.Configuration.GetByKey(ConfigurationKey.FCMServerKey))?.Data?.FirstOrDefault()?.Value;
            var fcmSenderServices = new FCMSender();

            // When sending UpdateConfiguration command, simply generate configuration code and send it with the push notification
            if (request.TaskType == (short)MobileDeviceTaskType.UpdateConfiguration)
            {
                // The task is saved directly as Completed and committed before the code is
                // generated, and this push carries the code itself instead of an empty body.
                entity.Status = (short)MobileDeviceTaskStatus.Completed;
                await _context.MobileDeviceTaskRepository.AddAsync(entity);
                await _context.CommitAsync();
                var code = await new MobileConfigurationCodeGenerator(_context, CallingUserService).GenerateStandardCode(AgentActivationType.Standard);
                if (!string.IsNullOrEmpty(token))
                    await fcmSenderServices.Send(new FCMMessage(token, code, UPDATE_CONFIGURATION), new FCMHeaderValues(firebaseFcmToken, fcmServerKey), true);
                return new CommandResult(entity.Id);
            }

            var agentId = entity.AgentId;
            // The task is only staged here. The commit further down saves it together with any
            // relation added below, and the Conflict returns skip that commit.
            await _context.MobileDeviceTaskRepository.AddAsync(entity);

            if (entity.TaskType == (short)MobileDeviceTaskType.AssignPolicy)
            {
                // Parameters are read as JSON into PolicyParams, and only its PolicyId is used.
                var parameters = JsonConvert.DeserializeObject<PolicyParams>(entity.Parameters);
                await AssignPolicy(agentId, parameters.PolicyId);
            }
            else if (entity.TaskType == (short)MobileDeviceTaskType.AssignProfile)
            {
                var parameters = JsonConvert.DeserializeObject<ProfileParams>(entity.Parameters);

                var profile = (await _context.MobileDeviceProfileRepository.GetAsync(parameters.ProfileId)).Data.FirstOrDefault();
                if (profile == null)
                {
                    return new CommandResult(ResultStatus.Conflict, "Profile does not exist");
                }

                // Localization, KioskMode and APN profiles may be assigned once per agent, so a
                // second profile of the same type is refused with Conflict.
                var assignUniqueProfileType = await IsUniqueProfileAssignedToAgent(agentId, profile);

                if (assignUniqueProfileType)
                {
                    return new CommandResult(ResultStatus.Conflict, "This is a unique profile and profile of this type is already assigned to device");
                }
                await AssignProfile(agentId, parameters.ProfileId);
            }

            await _context.CommitAsync();
            if (!string.IsNullOrEmpty(token))
                await fcmSenderServices.Send(new FCMMessage(token, string.Empty, NEW_TASK), new FCMHeaderValues(firebaseFcmToken, fcmServerKey), false);

            return new CommandResult(entity.Id);
        }

        private async Task AssignPolicy(Guid agentId, Guid policyId)
        {
            // The existence check is synchronous. An existing link is left as it is, so repeating
            // the task adds no duplicate relation.
            var relationExists = _context.MobileDevicePolicyRelationRepository.ExistsAgentPolicyRelation(agentId, policyId);
            if (!relationExists)
            {
                var relation = new MobileDevicePolicyRelation()
                {
                    AgentId = agentId,
                    MobileDevicePolicyId = policyId
                };
                await _context.MobileDevicePolicyRelationRepository.AddAsync(relation);
            }
        }

        private async Task AssignProfile(Guid agentId, Guid profileId)
        {
            var relationExists = _context.MobileDeviceProfileRelationRepository.ExistsAgentProfileRelation(agentId, profileId);
            if (!relationExists)
            {
                var relation = new MobileDeviceProfileRelation()
                {
                    AgentId = agentId,
                    MobileDeviceProfileId = profileId
                };
                await _context.MobileDeviceProfileRelationRepository.AddAsync(relation);
            }
        }

        private async Task<bool> IsUniqueProfileAssignedToAgent(Guid agentId, MobileDeviceProfile profile)
        {
            // Because && binds tighter than ||, each profile type is paired with its own
            // repository query, and only the query for this profile's type runs. For example, a
            // KioskMode profile for an agent that already has a kiosk profile gives true, while
            // any other profile type gives false without a query.
            var isUnique = profile.ProfileType == (short)MobileDeviceProfileType.Localization && await _context.MobileDeviceProfileRelationRepository.AnyLocalizationProfileAssignedToAgent(agentId)
                      || profile.ProfileType == (short)MobileDeviceProfileType.KioskMode && await _context.MobileDeviceProfileRelationRepository.AnyKioskProfileAssignedToAgent(agentId)
                      || profile.ProfileType == (short)MobileDeviceProfileType.APN && await _context.MobileDeviceProfileRelationRepository.AnyAPNProfileAssignedToAgent(agentId);
            return isUnique;

        }

        /// <summary>
        /// These are the shapes into which a task's Parameters JSON is read for AssignPolicy and
        /// AssignProfile tasks.
        /// </summary>
        public class PolicyParams
        {
            public Guid PolicyId { get; set; }
        }

        public class ProfileParams
        {
            public Guid ProfileId { get; set; }
        }
    }
}
