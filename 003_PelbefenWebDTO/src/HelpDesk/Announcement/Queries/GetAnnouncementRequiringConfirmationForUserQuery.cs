/*
 * List query for announcements needing confirmation, with no members of its own.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Queries
{
    public class GetAnnouncementRequiringConfirmationForUserQuery : BaseListQuery
    {
    }
}
