/*
 * List query for mailbox configurations, adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries
{
    public class GetMailboxConfigurationsListQuery : BaseListQuery
    {
    }
}
