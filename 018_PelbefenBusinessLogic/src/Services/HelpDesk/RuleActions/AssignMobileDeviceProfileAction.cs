/*
 * Creates a profile task for one mobile agent and links the agent to the profile. DoActionAsync
 * loads the profile by id and adds a MobileDeviceTask whose Parameters JSON carries the profile
 * id, type and name. It throws if the agent already has a localization profile, and otherwise adds
 * the relation and commits both through the shared DAOContext. After the commit it pushes a "NEW
 * TASK" message through FCMSender to the agent's token.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignMobileDeviceProfileActionParams
    {
        public Guid ProfileId { get; set; }
    }
    public class AssignMobileDeviceProfileAction : MobileAgentAction, IRuleAction
    {
        protected AssignMobileDeviceProfileActionParams _params { get; private set; }

        public AssignMobileDeviceProfileAction(Guid agentId, AssignMobileDeviceProfileActionParams _params, DAOContext context) : base(agentId, context)
        {
            this._params = _params;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null!;

        public async Task DoActionAsync()
        {
            // Takes the first row returned for ProfileId; its Id, ProfileType and Name go into the
            // task parameters.
            var profile = (await context.MobileDeviceProfileRepository.GetAsync(_params.ProfileId)).Data.FirstOrDefault()!;

            // TaskType stores the enum as an int, and CreatedDate uses local time.
            Domain.Entities.AgentsInventory.Mobile.MobileDeviceTask task = new Domain.Entities.AgentsInventory.Mobile.MobileDeviceTask()
            {
                AgentId = agentId,
                TaskType = (int)MobileDeviceTaskType.Profile,
                Parameters = JsonConvert.SerializeObject(new { ProfileId = profile.Id, ProfileType = profile.ProfileType, ProfileName = profile.Name }),
                CreatedDate = DateTime.Now
            };

            await context.MobileDeviceTaskRepository.AddAsync(task);

            // This check does not look at the profile being assigned: it throws whenever the
            // repository finds any localization profile already assigned to the agent, whatever
            // ProfileId is.
            if (await context.MobileDeviceProfileRelationRepository.AnyLocalizationProfileAssignedToAgent(agentId))
            {
                throw new Exception("Localization profile is already assigned to device!");
            }

            // The relation uses _params.ProfileId, the same id used for the lookup above.
            await AssignProfile(agentId, _params.ProfileId);

            await context.CommitAsync();

            // Runs after the commit, so the task is saved before the device is notified.
            await SendFCM();
        }
        /// <summary>
        /// Only stages the relation; the commit in DoActionAsync saves it.
        /// </summary>
        private async Task AssignProfile(Guid agentId, Guid profileId)
        {
            Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfileRelation profileRelation = new Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfileRelation();
            profileRelation.AgentId = agentId;
            profileRelation.MobileDeviceProfileId = profileId;

            await context.MobileDeviceProfileRelationRepository.AddAsync(profileRelation);

        }
        /// <summary>
        /// With no token stored for the agent (null or empty), no push is sent.
        /// </summary>
        private async Task SendFCM()
        {
            var token = await context.AgentRepository.GetAgentFCMToken(agentId);
            if (!string.IsNullOrEmpty(token))
            {
                var appID = await context.Configuration.GetValueByKey(ConfigurationKey.FCMSenderId);
                var policyKey = await context.Configuration.GetValueByKey(ConfigurationKey.FCMServerKey);
                var fcm = new FCMSender();

                FCMMessage policyMessage = new FCMMessage(token, string.Empty, "NEW TASK");

                fcm.Send(policyMessage, new FCMHeaderValues(appID, policyKey), true);
            }
        }
    }
}
