/*
 * Delivers an issue rule's message to a list of people as portal messages, mobile messages, or
 * both, depending on Destinations. DoActionAsync first replaces placeholders in the calling user's
 * language and stores the result back into _params. Destination code 0, or no destinations at all,
 * selects the portal message. Code 1 selects the mobile message, followed by an FCM topic push for
 * each person. AddToQueueAsync is a stub that returns null.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared.Notification;
using Pelbefen.Utilities;
using System.Net.Mail;




using System.Collections.Generic;

using Google.Apis.Auth.OAuth2;


using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using System.Web;

using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement;
using System.Security.Claims;
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Destinations holds channel codes read by DoActionAsync: 0 for the portal message and 1 for
    /// the mobile message. To is not read by this action.
    /// </summary>
    public class SendPortalMessageActionParams
    {
        public string To { get; set; }
        public string Title { get; set; }
        public List<Guid> PersonIds { get; set; }
        public string Contents { get; set; }
        public List<int> Destinations { get; set; }
    }
    public class SendPortalMessageAction : IssueAction, IRuleAction
    {
        protected SendPortalMessageActionParams _params { get; private set; }
        public bool IsQueuable { get; set; } = false;
        public Task AddToQueueAsync()
        {
            // Does not support queueing
            return null;
        }
        public SendPortalMessageAction(Guid issueId, SendPortalMessageActionParams _params, DAOContext context)
               : base(issueId, context)
        {
            this._params = _params;
        }

        public async Task DoActionAsync()
        {
            var queueService = new NotificationQueueService(context);
            // Overwrites _params, so any later call works on text whose placeholders were already
            // replaced.
            _params = await ReplacePlaceholderFields(_params, context.UserLanguage);
            // Portal delivery is the default. For example, [1] sends only mobile, [0,1] sends
            // both, and null or [] sends only portal.
            if (_params.Destinations?.Any() != true || _params.Destinations.Any(x => x == 0))
            {
                // PersonIds must be non-null here; a repeated id is messaged once.
                foreach (var personId in _params.PersonIds.Distinct())
                {
                    await queueService.EnqueueWwwMessage(personId, _params.Title, _params.Contents);
                }
            }
            if (_params.Destinations?.Any(x => x == 1) == true)
            {
                foreach (var id in _params.PersonIds.Distinct())
                {
                    await queueService.EnqueueMobileDeviceMessage(id, _params.Title, _params.Contents);
                    // Each mobile message is followed by its own push, one per distinct person.
                    await SendFCM(id);
                }
            }
        }
        /// <summary>
        /// Publishes to the person-specific topic "mobile_service_desk_notification-{personId}",
        /// passing the topic string twice and a fixed label. The push carries neither the title nor
        /// the contents.
        /// </summary>
        async Task SendFCM(Guid personId)
        {
            string target = $"mobile_service_desk_notification-{personId}";
            FCMSender sender = new FCMSender();
            await sender.SendOnTopic(new FCMMessage(target, target, "MobileServiceDeskNofification"), false);
        }
    }
}
