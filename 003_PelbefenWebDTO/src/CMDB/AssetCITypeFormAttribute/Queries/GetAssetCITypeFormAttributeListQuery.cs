/*
 * Form attribute list filtered by ciTypeId; the new modifier makes SystemCode hide the inherited
 * member of that name.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Queries
{
    public class GetAssetCITypeFormAttributeListQuery : BaseListQuery
    {
        public Guid? ciTypeId { get; set; }
        public new Guid? SystemCode { get; set; }

    }
}
