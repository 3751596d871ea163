/*
 * Delete command for an announcement that adds no members to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Commands
{
    public class RemoveAnnouncementCommand : DeleteCommand
    {
    }
}
