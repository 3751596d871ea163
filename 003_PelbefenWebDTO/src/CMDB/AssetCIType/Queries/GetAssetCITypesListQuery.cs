/*
 * CI type list query with three optional filters; each is nullable, so a null value leaves that
 * filter unset.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType.Queries
{
    public class GetAssetCITypesListQuery : BaseListQuery
    {
        public Guid? SystemCode { get; set; }
        public int? AwaiableFor { get; set; }

        public bool? ForClient { get; set; }
    }
}
