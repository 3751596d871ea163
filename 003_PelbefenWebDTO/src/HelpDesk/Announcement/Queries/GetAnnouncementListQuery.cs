/*
 * Announcement list query that adds no members to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Queries
{
    public class GetAnnouncementListQuery : BaseListQuery
    {
    }
}
