/*
 * Queues an SMS about one document to each distinct number in PhoneNumbers through
 * NotificationQueueService, after the placeholders are filled. For the GSM modem method, the
 * default modem configuration id is looked up and passed along; other methods pass null. The
 * authorization user and password go with each message as serialized JSON custom params.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Notification;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// NotificationMethod stores a NotificationMethod enum value as an int; PhoneNumbers is separated
/// by ';' or ','.
/// </summary>
public class SendDocumentSMSActionParams
{
    public string PhoneNumbers { get; set; }
    public string Contents { get; set; }
    public int NotificationMethod { get; set; }
    public string AuthorizationUser { get; set; }
    public string AuthorizationPassword { get; set; }
}

public class SendDocumentSMSAction(Guid documentId, SendDocumentSMSActionParams _params, DAOContext context) : DocumentAction(documentId, context), IRuleAction
{
    protected SendDocumentSMSActionParams _params { get; private set; } = _params;

    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        return null;
    }

    public async Task DoActionAsync()
    {
        NotificationQueueService notificationQueueService = new NotificationQueueService(this.context);

        Guid? GSMConfigurationId = null;
        // Params are replaced by the filled result before use, so the numbers and contents reflect
        // the document's values.
        _params = await ReplacePlaceholderFields(_params);

        if (_params.NotificationMethod == (int)NotificationMethod.GSMModem)
        {
            GSMConfigurationId = await context.GSMModemConfiguration.GetDefaultConfigurationId();
        }

        // e.g. "111;222,111" gives 111 and 222, and each gets one message.
        var phonesSplit = _params.PhoneNumbers.Split([';', ','], StringSplitOptions.RemoveEmptyEntries).ToList().Distinct();

        foreach (var phone in phonesSplit)
        {
            await notificationQueueService.EnqueueSMSMessage((NotificationMethod)_params.NotificationMethod, phone, ClearSMSMessage(_params.Contents), GSMConfigurationId, JsonConvert.SerializeObject(new SendSMSActionCustomParams()
            {
                AuthorizationUser = _params.AuthorizationUser,
                AuthorizationPassword = _params.AuthorizationPassword,
            }));
        }
    }
}
