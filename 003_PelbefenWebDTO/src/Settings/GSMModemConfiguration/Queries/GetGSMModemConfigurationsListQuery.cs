/*
 * List query for GSM modem configurations with nothing beyond BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Queries
{
    public class GetGSMModemConfigurationsListQuery : BaseListQuery
    {
    }
}
