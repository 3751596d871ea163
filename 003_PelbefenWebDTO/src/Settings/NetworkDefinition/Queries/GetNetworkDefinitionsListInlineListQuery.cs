/*
 * Inline list query for network definitions, adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries
{
    public class GetNetworkDefinitionsListInlineListQuery : BaseListQuery
    {
    }
}
