/*
 * Creates an app-installation task for a mobile agent and then notifies the device. DoActionAsync
 * stores a MobileDeviceTask that carries the app file id and name as JSON and commits it. SendFCM
 * then pushes a "NEW TASK" message to the agent's FCM token.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Both values are copied into the task JSON as given, and a null AppFileId is serialized as
    /// null.
    /// </summary>
    public class InstallMobileDeviceAppActionParams
    {
        public Guid? AppFileId { get; set; }
        public string AppFileName{ get; set; }
    }

    public class InstallMobileDeviceAppAction : MobileAgentAction, IRuleAction
    {
        protected InstallMobileDeviceAppActionParams _params { get; private set; }

        public InstallMobileDeviceAppAction(Guid agentId, InstallMobileDeviceAppActionParams _params, DAOContext context) : base(agentId, context)
        {
            this._params = _params;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public async Task DoActionAsync()
        {
            // The task parameters keep AppFileId and AppFileName under those JSON keys.
            // CreatedDate uses the server's local time.
            MobileDeviceTask task = new MobileDeviceTask
            {
                AgentId = agentId,
                TaskType = 17,
                Parameters = JsonConvert.SerializeObject(new
                {
                    AppFileId = _params.AppFileId,
                    AppFileName= _params.AppFileName,
                }),
                CreatedDate = DateTime.Now
            };

            await context.MobileDeviceTaskRepository.AddAsync(task);

            await context.CommitAsync();

            await SendFCM();
        }
        /// <summary>
        /// When the agent has no FCM token, nothing is sent and the stored task remains. The sender
        /// id and server key are read from configuration on every call.
        /// </summary>
        private async Task SendFCM()
        {
            string to = await context.AgentRepository.GetAgentFCMToken(agentId);

            if (!String.IsNullOrEmpty(to))
            {
                var senderId = await context.Configuration.GetValueByKey(ConfigurationKey.FCMSenderId);
                var serverKey = await context.Configuration.GetValueByKey(ConfigurationKey.FCMServerKey);
                var fcmSender = new FCMSender();
                var fcmMessage = new FCMMessage(to, string.Empty, "NEW TASK");
                var headerValues = new FCMHeaderValues(senderId, serverKey);
                fcmSender.Send(fcmMessage, headerValues, true);
            }
        }
    }
}
