/*
 * Hierarchy query rooted at ParentCITypeId, which is marked [Required], on top of BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType.Queries
{
    public class GetAssetCITypeFullHierarchyQuery: BaseQuery
    {
        [Required]
        public Guid ParentCITypeId { get; set; }
    }
}
