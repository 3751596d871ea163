/*
 * Full path name lookup for a CI type that declares nothing beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType.Queries
{
    public class GetAssetCITypeFullPathNameQuery : BaseQuery
    {
    }
}
