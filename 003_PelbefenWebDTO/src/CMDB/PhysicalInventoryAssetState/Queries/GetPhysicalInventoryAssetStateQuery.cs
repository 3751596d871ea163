/*
 * Query for one asset state, adding no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Queries
{
    public class GetPhysicalInventoryAssetStateQuery : BaseQuery
    {
    }
}
