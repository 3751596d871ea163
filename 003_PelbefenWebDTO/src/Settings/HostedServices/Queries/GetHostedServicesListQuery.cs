/*
 * List query for hosted services, adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.HostedServices.Queries
{
    public class GetHostedServicesListQuery : BaseListQuery
    {
    }
}
