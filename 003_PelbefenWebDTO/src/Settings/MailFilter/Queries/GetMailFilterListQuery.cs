/*
 * List query for mail filters, adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.MailFilter.Queries
{
    public class GetMailFilterListQuery : BaseListQuery
    {
    }
}
