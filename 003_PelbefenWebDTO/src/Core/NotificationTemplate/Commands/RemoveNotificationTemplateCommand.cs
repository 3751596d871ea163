/*
 * Delete request for a template that adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate.Commands
{
    public class RemoveNotificationTemplateCommand : DeleteCommand
    {
    }
}
