/*
 * Lists one asset's attribute values; AssetId is nullable, so [Required] rejects requests that
 * omit it.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Queries
{
    public class GetAssetAttributeValuesListQuery: BaseListQuery
    {
        [Required]
        public Guid? AssetId { get; set; }
    }
}
