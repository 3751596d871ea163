/*
 * Queues outgoing notifications without sending them: each Enqueue method builds one
 * NotificationQueue row for its channel (email, web, mobile device, SMS, Google Chat or Microsoft
 * Teams). Every row is stamped with the context's DralaDexId and the local creation time, set to
 * Pending through ChangeStatus, added, and committed at once, so each call is its own save.
 * Channel data with no column of its own is packed into CustomParameters as "Key:value" pairs
 * separated by ";", with list values joined by ",". Web and mobile-device bodies are sanitized
 * before storage. The only shared state is the injected DAOContext.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Shared;
using Pelbefen.Shared.Notification;
using Pelbefen.Utilities.Others;

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.NotificationQueues;

public class NotificationQueueService(
    DAOContext context)
{

    public async Task EnqueueEmail(MailParameters parameters)
    {
        // Recipients must not be null, because string.Join throws on a null collection; null Cc
        // and Bcc lists are stored as empty strings instead.
        var message = new NotificationQueue()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            MailboxConfigurationId = parameters.MailboxConfigurationId,
            RecipientAddresses = string.Join(",", parameters.Recipients),
            CCRecipientAddresses = string.Join(",", parameters.RecipientsCc??new List<string>()),
            BCCRecipientAddresses = string.Join(",", parameters.RecipientsBcc??new List<string>()),
            Title = parameters.Title,
            Message = parameters.Message,
            NotificationType = NotificationType.EMail,
            CreationDate = DateTime.Now
        };

        // CustomParameters starts unset, so EmailId goes first. Each later block adds ";" only
        // when something already precedes it, so there is never a leading separator. For example,
        // EmailId "a" plus one file id g gives "EmailId:a;FileResourceIds:g".
        if(!string.IsNullOrWhiteSpace(parameters.EmailId))
        {
            message.CustomParameters = "EmailId:" + parameters.EmailId;
        }

        if (!string.IsNullOrWhiteSpace(parameters.ReplyToEmailId))
        {
            if (!string.IsNullOrWhiteSpace(message.CustomParameters))
            {
                message.CustomParameters += ";";
            }
            message.CustomParameters += "ReplyToEmailId:" + parameters.ReplyToEmailId;
        }

        // The "?.Any() ?? false" test treats null and empty lists alike, so neither writes a key.
        if (parameters.FileResourceIds?.Any() ?? false)
        {
            if (!string.IsNullOrWhiteSpace(message.CustomParameters))
            {
                message.CustomParameters += ";";
            }
            message.CustomParameters += "FileResourceIds:" + string.Join(",", parameters.FileResourceIds.ConvertAll(x => x.ToString()));
        }

        if (parameters.InlineFileResourceIds?.Any() ?? false)
        {
            if (!string.IsNullOrWhiteSpace(message.CustomParameters))
            {
                message.CustomParameters += ";";
            }
            message.CustomParameters += "FileResourceInlineIds:" + string.Join(",", parameters.InlineFileResourceIds.ConvertAll(x => x.ToString()));
        }

        if (parameters.Headers?.Any() ?? false)
        {
            if (!string.IsNullOrWhiteSpace(message.CustomParameters))
            {
                message.CustomParameters += ";";
            }
            // Each header is written as key, "+", value, and the headers are joined by commas. For
            // example, X-A=1 and X-B=2 give "MailHeaders:X-A+1,X-B+2".
            message.CustomParameters += "MailHeaders:" + string.Join(",", parameters.Headers.Select(x => x.Key + "+" + x.Value));
        }

        // The status is set before the add, so the row is first saved as Pending.
        message.ChangeStatus(NotificationStatus.Pending);
        await context.NotificationQueue.AddAsync(message);
        await context.CommitAsync();
    }

    /// <summary>
    /// Web notifications target a recipient id rather than an address, and carry no custom
    /// parameters.
    /// </summary>
    public async Task EnqueueWwwMessage(Guid recipientId, string title, string message)
    {
        var notification = new NotificationQueue()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RecipientId = recipientId,
            Title = title,
            Message = message,
            NotificationType = NotificationType.Www,
            CreationDate = DateTime.Now
        };

        // If sanitizing fails, the message is stored HTML-encoded, so raw markup is never stored and
        // the enqueue still succeeds.
        try
        {
            notification.Message = HtmlSanitizer.SanitizeHtmlMail(notification.Message);
        }
        catch { notification.Message = System.Net.WebUtility.HtmlEncode(notification.Message); }

        notification.ChangeStatus(NotificationStatus.Pending);
        await context.NotificationQueue.AddAsync(notification);
        await context.CommitAsync();
    }

    public async Task EnqueueMobileDeviceMessage(Guid recipientId, string title, string message)
    {
        var notification = new NotificationQueue()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RecipientId = recipientId,
            Title = title,
            Message = message,
            NotificationType = NotificationType.MobileDevice,
            CreationDate = DateTime.Now
        };

        // This uses the same fallback as the web message: if sanitizing fails, the body is stored
        // HTML-encoded.
        try
        {
            notification.Message = HtmlSanitizer.SanitizeHtmlMail(notification.Message);
        }
        catch { notification.Message = System.Net.WebUtility.HtmlEncode(notification.Message); }

        notification.ChangeStatus(NotificationStatus.Pending);
        await context.NotificationQueue.AddAsync(notification);
        await context.CommitAsync();
    }

    /// <summary>
    /// The recipient is stored unchanged in PhoneNumbers, and the message is not sanitized. The
    /// caller's customParameters are stored verbatim rather than built here, and the modem
    /// configuration may be null.
    /// </summary>
    public async Task EnqueueSMSMessage(NotificationMethod method, string recipient, string message, Guid? modemConfigurationId, string? customParameters = null)
    {
        var notification = new NotificationQueue()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            NotificationType = NotificationType.Sms,
            NotificationMethod = method,
            PhoneNumbers = recipient,
            Message = message,
            GSMModemConfigurationId = modemConfigurationId,
            CustomParameters = customParameters,
            CreationDate = DateTime.Now
        };
        notification.ChangeStatus(NotificationStatus.Pending);
        await context.NotificationQueue.AddAsync(notification);
        await context.CommitAsync();
    }

    /// <summary>
    /// Unlike email and Teams, null Recipients is allowed here and leaves RecipientAddresses null.
    /// </summary>
    public async Task EnqueueGoogleChatMessage(GoogleChatMessageParameters parameters)
    {
        var notification = new NotificationQueue()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RecipientAddresses = parameters.Recipients != null ? string.Join(",", parameters.Recipients) : null,
            Title = parameters.Title,
            Message = parameters.Message,
            NotificationType = NotificationType.GoogleChat,
            CreationDate = DateTime.Now
        };
        notification.ChangeStatus(NotificationStatus.Pending);
        // All five keys are always written, in a fixed order, even when a value is null (the value
        // after the colon is then empty). Semicolons in GroupRecipient become commas so they
        // cannot split the pairs; for example, "a;b" gives "RecipientGroup:a,b". SpaceType is
        // stored as its integer value.
        notification.CustomParameters = $"CredentialId:{parameters.CredentialId};RequestId:{parameters.RequestId};RecipientGroup:{parameters.GroupRecipient?.Replace(";", ",")};SpaceId:{parameters.SpaceId};SpaceType:{(int)parameters.SpaceType}";

        await context.NotificationQueue.AddAsync(notification);
        await context.CommitAsync();
    }

    /// <summary>
    /// Teams rows carry no title, and the message is stored without sanitizing. Recipients must not
    /// be null for the same string.Join reason as email.
    /// </summary>
    public async Task EnqueueMicrosoftTeamsMessage(MicrosoftTeamsMessageParameters parameters)
    {
        var notification = new NotificationQueue()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RecipientAddresses = string.Join(",", parameters.Recipients),
            Message = parameters.Message,
            NotificationType = NotificationType.MicrosoftTeams,
            CreationDate = DateTime.Now
        };

        notification.ChangeStatus(NotificationStatus.Pending);
        // IsHtml is written as "True" or "False". Because this line always fills CustomParameters,
        // the separator check below always adds ";" before the inline ids.
        notification.CustomParameters = $"CredentialId:{parameters.CredentialId};IsHtml:{parameters.IsHtml}";
        if (parameters.InlineFileResourceIds?.Any() ?? false)
        {
            if (!string.IsNullOrWhiteSpace(notification.CustomParameters))
            {
                notification.CustomParameters += ";";
            }
            notification.CustomParameters += "FileResourceInlineIds:" + string.Join(",", parameters.InlineFileResourceIds.ConvertAll(x => x.ToString()));
        }

        await context.NotificationQueue.AddAsync(notification);
        await context.CommitAsync();
    }
}
