/*
 * Model list query, optionally narrowed by a nullable VendorName.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor.Queries
{
    public class GetAssetVendorModelListQuery : BaseListQuery
    {
        public string? VendorName { get; set; }

    }
}
