/*
 * Vendor list query with an optional VendorName filter.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor.Queries
{
    public class GetAssetVendorListQuery : BaseListQuery
    {
        public string? VendorName { get; set; }

    }
}
