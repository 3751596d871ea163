/*
 * Lookup of a single diagram; it adds no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemDiagramQuery : BaseQuery
    {
    }

}
