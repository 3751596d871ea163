/*
 * List query with three optional integer filters, for type, module and business object, matching
 * the template's own integer fields.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate.Queries
{
    public class GetNotificationTemplateListQuery : BaseListQuery
    {
        public int? NotificationType { get; set; }
        public int? Module { get; set; }
        public int? BusinessObject { get; set; }
    }
}
