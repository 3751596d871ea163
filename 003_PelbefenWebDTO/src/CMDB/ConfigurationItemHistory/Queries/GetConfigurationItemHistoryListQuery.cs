/*
 * History list query that adds nothing to BaseListQuery.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries
{
    public class GetConfigurationItemHistoryListQuery : BaseListQuery
    {

    }
}
