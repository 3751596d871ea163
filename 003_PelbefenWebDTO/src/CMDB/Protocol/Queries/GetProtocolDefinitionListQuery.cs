/*
 * List query for definitions; ProtocolDataTypes is null unless the caller sets it.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetProtocolDefinitionListQuery : BaseListQuery
    {
        public List<ProtocolDataType> ProtocolDataTypes { get; set; }
    }
}
