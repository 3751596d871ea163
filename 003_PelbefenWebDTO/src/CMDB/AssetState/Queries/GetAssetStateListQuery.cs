/*
 * Asset state list query; includeDisabled is a plain bool, so it is false when omitted.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetState.Queries
{
    public class GetAssetStateListQuery : BaseListQuery
    {
        public bool includeDisabled { get; set; }



    }
}
