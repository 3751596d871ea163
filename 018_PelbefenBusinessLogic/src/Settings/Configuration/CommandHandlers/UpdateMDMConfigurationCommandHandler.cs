/*
 * Saves the mobile agent automatic-update flag and current version code, and sends an FCM topic
 * message when the automatic-update value changed.
 */
using MediatR;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;

namespace Pelbefen.BusinessLogic.Settings.Configuration.CommandHandlers
{
    public class UpdateMDMConfigurationCommandHandler : IRequestHandler<UpdateMDMConfigurationCommand, bool>
    {
        private readonly DAOContext context;

        public UpdateMDMConfigurationCommandHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<bool> Handle(UpdateMDMConfigurationCommand request, CancellationToken cancellationToken)
        {
            // A non-zero return from AddOrUpdateConfiguration is taken as a change, and only then
            // is the message sent; the version code is saved either way and the handler always
            // returns true.
            var result = await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.MobileAgentAutomaticUpdate, request.MobileAgentAutomaticUpdate.ToString() ?? "");

            // Automatic Update Changed
            if (result != 0)
            {
                await SendFCM_OnMobileAgentAutomaticUpdate_Changed();
            }

            await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.MobileAgentCurrentVersionCode, request.MobileAgentCurrentVersionCode);
            return true;
        }

        private async Task SendFCM_OnMobileAgentAutomaticUpdate_Changed()
        {
            // The topic name is read from configuration, defaulting to empty, and passed as both
            // of the first two message arguments.
            var topic = await context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentAutomaticUpdateChangedTopic, "");
            var fcs = new FCMSender();
            await fcs.SendOnTopic(new FCMMessage(topic.ToString(), topic.ToString(), "MobileAgentAutomaticUpdateChanged"), true);
        }
    }
}
