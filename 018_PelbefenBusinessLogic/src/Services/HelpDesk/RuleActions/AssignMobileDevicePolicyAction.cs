/*
 * Creates a policy task for one mobile agent and records the agent-policy link. DoActionAsync
 * loads the policy by id and adds a MobileDeviceTask whose Parameters JSON carries the policy id,
 * type and name. It throws if the agent already has that policy, and otherwise adds the relation
 * and commits both through the shared DAOContext. Only after that commit does it send a push
 * through FCMSender to the agent's stored token.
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
    public class AssignMobileDevicePolicyAction : MobileAgentAction, IRuleAction
    {
        protected AssignMobileDevicePolicyActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null!;

        public AssignMobileDevicePolicyAction(Guid agentId, AssignMobileDevicePolicyActionParams _params, DAOContext context) : base(agentId, context)
        {
            this._params = _params;
        }

        public async Task DoActionAsync()
        {
            // Takes the first row returned for PolicyId; its Id, PolicyType and Name feed both the
            // task parameters and the relation.
            var policy = (await context.MobileDevicePolicyRepository.GetAsync(_params.PolicyId)).Data.FirstOrDefault()!;

            // TaskType stores the enum as an int, and CreatedDate uses local time (DateTime.Now).
            Domain.Entities.AgentsInventory.Mobile.MobileDeviceTask task = new Domain.Entities.AgentsInventory.Mobile.MobileDeviceTask()
            {
                AgentId = agentId,
                TaskType = (int)MobileDeviceTaskType.Policy,
                Parameters = JsonConvert.SerializeObject(new { PolicyId = policy.Id, PolicyType = policy.PolicyType, PolicyName = policy.Name }),
                CreatedDate = DateTime.Now
            };

            await context.MobileDeviceTaskRepository.AddAsync(task);

            // The duplicate check runs after the task is added to the context but before
            // CommitAsync, so a throw here ends this call before anything is committed.
            if (context.MobileDevicePolicyRelationRepository.ExistsAgentPolicyRelation(agentId, policy.Id))
            {
                throw new Exception("The policy is already assigned to device!");
            }

            await AssignPolicy(agentId, policy.Id);

            // The task and the relation are saved by this one commit.
            await context.CommitAsync();

            // Runs only after the commit, so the task is already saved when the push goes out.
            await SendFCM();
        }
        /// <summary>
        /// Only stages the relation; DoActionAsync's commit persists it.
        /// </summary>
        private async Task AssignPolicy(Guid agentId, Guid policyId)
        {
            Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicyRelation policyRelation = new Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicyRelation();
            policyRelation.AgentId = agentId;
            policyRelation.MobileDevicePolicyId = policyId;

            await context.MobileDevicePolicyRelationRepository.AddAsync(policyRelation);

        }
        /// <summary>
        /// Sends a bare "NEW TASK" push; if the agent has a null or empty token, nothing is sent.
        /// </summary>
        private async Task SendFCM()
        {
            var token = await context.AgentRepository.GetAgentFCMToken(agentId);
            if (!string.IsNullOrEmpty(token))
            {
                // The sender id and server key are read from configuration on each call and passed
                // as the FCM header values.
                var appID = await context.Configuration.GetValueByKey(ConfigurationKey.FCMSenderId);
                var policyKey = await context.Configuration.GetValueByKey(ConfigurationKey.FCMServerKey);
                var fcm = new FCMSender();

                FCMMessage policyMessage = new FCMMessage(token, string.Empty, "NEW TASK");

                fcm.Send(policyMessage, new FCMHeaderValues(appID, policyKey), true);
            }
        }
    }
}
