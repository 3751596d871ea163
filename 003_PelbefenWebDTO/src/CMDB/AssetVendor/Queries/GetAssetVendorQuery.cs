/*
 * Single vendor lookup that declares nothing beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor.Queries
{
    public class GetAssetVendorQuery : BaseQuery
    {
    }
}
