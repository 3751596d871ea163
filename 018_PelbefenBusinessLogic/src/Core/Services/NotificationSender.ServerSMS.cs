using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.ExternalCommunication.SMS;
using Pelbefen.Shared.Cryptography;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.NotificationQueues;
    public partial class NotificationSender
    {
        /// <summary>
        /// Sends the SMS through the ServerSMS.pl gateway with the provider settings queued in the
        /// custom parameters (JSON, as for the other gateways) and returns the gateway's response.
        /// </summary>
        private string SendByServerSMS(NotificationQueue n)
        {
            var c = JsonConvert.DeserializeObject<SendSMSActionCustomParams>(n.CustomParameters);
            var serverSms = new ServerSMSSender(c.AuthorizationUser, SecretCryptography.Decrypt(c.AuthorizationPassword));
            return serverSms.SendMessage(c.SenderNumber, n.PhoneNumbers, n.Message);
        }
    }
}
