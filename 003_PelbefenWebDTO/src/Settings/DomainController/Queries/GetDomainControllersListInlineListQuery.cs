/*
 * Inline list query for domain controllers, adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.DomainController.Queries
{
    public class GetDomainControllersListInlineListQuery : BaseListQuery
    {
    }
}
