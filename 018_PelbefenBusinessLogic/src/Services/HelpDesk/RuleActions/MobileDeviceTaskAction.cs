/*
 * Queues a task for a mobile agent and then tries to wake the device. DoActionAsync first stores a
 * MobileDeviceTask built from the params and commits it. Only after that commit does it read the
 * agent's FCM token and, if one exists, send a push message. The sender id and server key for that
 * push come from configuration.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class MobileDeviceTaskActionParams
{
    public int 			TaskType 	{ get; set; }
	public string	        Parameters	{ get; set; }
}

public class MobileAgentTaskAction : MobileAgentAction, IRuleAction
{
    /// <summary>
    /// This text goes into every push message built below.
    /// </summary>
    public const string NEW_TASK = "NEW TASK";

    protected MobileDeviceTaskActionParams _params { get; private set; }

    public bool IsQueuable { get; set; } = false;

    public Task AddToQueueAsync()
    {
        return null;
    }

    public MobileAgentTaskAction(Guid agentId, 
            MobileDeviceTaskActionParams _params,
            DAOContext context)
        : base(agentId, context)
    {
        this._params = _params;
    }
    public async Task DoActionAsync()
    {
        var task = new MobileDeviceTask()
        {
            AgentId = agentId,
            TaskType	= _params.TaskType,
            Parameters	= _params.Parameters,
            CreatedDate = DateTime.Now,
        };

        await context.MobileDeviceTaskRepository.AddAsync(task);
        // The commit comes before the push, so the task is already stored when the device reacts
        // to the message.
        await context.CommitAsync();

        var fcmToken = await context.AgentRepository.GetAgentFCMToken(agentId);

        // If the agent has no token, or the token is empty, the task stays stored and no push is
        // sent.
        if (!string.IsNullOrEmpty(fcmToken))
        {
            var senderIdConfig = await context.Configuration.GetByKey(ConfigurationKey.FCMSenderId);
            // This is null when the configuration key or its data is missing, and it is passed on
            // to the sender as null.
            var senderId =senderIdConfig?.Data?.FirstOrDefault()?.Value;
            var authTokenConfig = await context.Configuration.GetByKey(ConfigurationKey.FCMServerKey);
            var authToken = authTokenConfig?.Data?.FirstOrDefault()?.Value;
            var fcmSender = new FCMSender();
            fcmSender.Send(new FCMMessage(fcmToken, string.Empty, NEW_TASK), new FCMHeaderValues(senderId, authToken), true);
        }
    }
}
