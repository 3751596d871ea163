/*
 * Sends an issue rule's SMS text to each listed phone number by queueing one SMS per distinct
 * number. Placeholders are replaced first, in the calling user's language. When NotificationMethod
 * is 0, the default GSM modem configuration id is looked up and passed along; otherwise null is
 * passed. The gateway credentials, sender number and modem number are serialized to JSON as
 * SendSMSActionCustomParams and attached to every queued message. AddToQueueAsync is a stub that
 * returns null.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Shared.Notification;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;



namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{

    /// <summary>
    /// Serialized to JSON with each queued SMS, so its property names form the stored shape of
    /// those extra settings.
    /// </summary>
    public class SendSMSActionCustomParams
    {
  
        public string AuthorizationUser { get; set; }
        public string AuthorizationPassword { get; set; }
        public string SenderNumber { get; set; }
        public int ModemNo { get; set; }
    }
    public class SendSMSActionParams
    {
        public string PhoneNumbers { get; set; }
        public string Contents { get; set; }
        /// <summary>
        /// Cast to the NotificationMethod enum when queueing; the value 0 also triggers the default
        /// modem lookup.
        /// </summary>
        public int NotificationMethod { get; set; }

        // For Mobile

        public string AuthorizationUser { get; set; }
        public string AuthorizationPassword { get; set; }
        public string SenderNumber { get; set; }

        // For Modem

        public int ModemNo { get; set; }
    }
    public class SendSMSAction : IssueAction, IRuleAction
    {
        protected SendSMSActionParams _params { get; private set; }
        public bool IsQueuable { get; set; } = false;
        public Task AddToQueueAsync()
        {
            // Does not support queueing
            return null;
        }
        public SendSMSAction(Guid issueId, SendSMSActionParams _params, DAOContext context)
               : base(issueId, context)
        {
            this._params = _params;
        }

        public async Task DoActionAsync()
        {
            var queueService = new NotificationQueueService(context);

            // Remains null for every method other than 0.
            Guid? GSMConfigurationId = null;
            _params = await ReplacePlaceholderFields(_params, context.UserLanguage);
            if (_params.NotificationMethod == 0)
            {
                GSMConfigurationId = await context.GSMModemConfiguration.GetDefaultConfigurationId();
            }
            // Splits on ';' or ',', drops empty entries and removes exact duplicates, with no
            // trimming. For example "123;456,123" yields "123" and "456".
            var phones = _params.PhoneNumbers.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();
            foreach (var phone in phones)
            {
                await queueService.EnqueueSMSMessage(
                  (NotificationMethod)_params.NotificationMethod,
                  phone,
                  ClearSMSMessage(_params.Contents),
                  GSMConfigurationId,
                  JsonConvert.SerializeObject(new SendSMSActionCustomParams()
                  {
                      AuthorizationUser = _params.AuthorizationUser,
                      AuthorizationPassword = _params.AuthorizationPassword,
                      SenderNumber = _params.SenderNumber,
                      ModemNo = _params.ModemNo
                  })
                );
            }
        }
    }
}
