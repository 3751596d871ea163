/*
 * Lookup of a single history entry using only BaseQuery fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries
{
    public class GetConfigurationItemHistoryQuery : BaseQuery
    {
    }

}
