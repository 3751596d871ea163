/*
 * List query narrowed by the Guid of one widget definition.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Queries
{
    public class GetAnnouncementListForWidgetQuery : BaseListQuery
    {
        public Guid WidgetDefinitionId { get; set; }
    }
}
