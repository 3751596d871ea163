using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions.QueryableExtensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Builds only the top tree level: one root node per distinct organization among the
        /// matching assets, with unassigned assets grouped under a single null-organization node.
        /// </summary>
        private static async Task<List<AssetTreeGridNodeDto>> GetAssetTreeGridNodesAsync(IQueryable<AssetEF> matchingAssets)
        {
            // Distinct runs in the database on the (Id, Name) pair, so assets without an
            // organization collapse into one row with a null Id and an empty name, which sorts
            // first.
            var organizations = await matchingAssets
                .Select(x => new
                {
                    Id = x.OrganizationId,
                    Name = x.OrganizationId.HasValue ? x.Organization.Name : ""
                })
                .Distinct()
                .OrderBy(x => x.Name)
                .ToListAsync();

            // HasChildren is always true because every listed organization owns at least one
            // matching asset.
            return organizations
                .Select(x => new AssetTreeGridNodeDto
                {
                    NodeId = OrganizationNodeId(x.Id),
                    ParentNodeId = null,
                    Kind = AssetTreeNodeKind.Organization,
                    OrganizationId = x.Id,
                    Label = x.Id.HasValue ? x.Name : "Bez organizacji",
                    HasChildren = true
                })
                .ToList();
        }

        /// <summary>
        /// Replaces Values on every asset in the list; assets with no custom values get an empty
        /// dictionary rather than keeping old values or null.
        /// </summary>
        public async Task FillAssetValuesAsync(List<AssetGridInlineDto> assets)
        {
            var assetIds = assets.Select(x => x.Id).Distinct().ToList();
            // Skips the database query when the list is empty.
            if (assetIds.Count == 0)
            {
                return;
            }

            // Attributes with a SystemAttributeCode are excluded, so only custom attributes are
            // shown. Each value is turned into text in the query; unknown data types become an
            // empty string.
            var values = await _context.AssetAttributeValue
                .AsNoTracking()
                .Where(x => assetIds.Contains(x.ParentId) && !x.Definition.SystemAttributeCode.HasValue)
                .Select(x => new
                {
                    x.ParentId,
                    AttributeName = x.Definition.Name,
                    Value = x.DataType == RegisterValueTypeSelector.Boolean ? (x.BitValue ?? false).ToString() :
                        x.DataType == RegisterValueTypeSelector.DateTime ? (x.DateTimeValue.HasValue ? x.DateTimeValue.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty) :
                        x.DataType == RegisterValueTypeSelector.MultiDictionary ? x.DictionaryValue.FullPathValue :
                        x.DataType == RegisterValueTypeSelector.MultiString ? x.StringValue :
                        x.DataType == RegisterValueTypeSelector.Numeric ? x.DecimalValue.ToString() :
                        x.DataType == RegisterValueTypeSelector.NumericRanged ? x.NumericValue.ToString() :
                        x.DataType == RegisterValueTypeSelector.SingleString ? x.StringValue : string.Empty
                })
                .ToListAsync();

            // Several values for the same attribute name are joined with commas, for example
            // "A","B" becomes "A,B". The order follows the query results, which have no ORDER BY.
            var valuesByAssetId = values
                .GroupBy(x => x.ParentId)
                .ToDictionary(
                    assetGroup => assetGroup.Key,
                    assetGroup => assetGroup
                        .GroupBy(x => x.AttributeName)
                        .ToDictionary(
                            attributeGroup => attributeGroup.Key,
                            attributeGroup => string.Join(",", attributeGroup.Select(x => x.Value))));

            foreach (var asset in assets)
            {
                asset.Values = valuesByAssetId.TryGetValue(asset.Id, out var attributes)
                    ? attributes
                    : new Dictionary<string, string>();
            }
        }
    }
}
