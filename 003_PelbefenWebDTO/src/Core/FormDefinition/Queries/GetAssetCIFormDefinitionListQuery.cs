/*
 * List query for form definitions, optionally narrowed to one asset CI type.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetAssetCIFormDefinitionListQuery : BaseListQuery
    {
        public Guid? AssetCITypeId { get; set; }
    }
}
