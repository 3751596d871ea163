using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.AssetManagement.Assets.Asset, Pelbefen.DataAccess.Entities.Models.AssetEF>
    {

        /// <summary>
        /// Search scanned device by serialNumber, return all found assets ids of the supplied product.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="serialNo"></param>
        /// <returns>List of possibly found assets</returns>
        public async Task<List<Guid>> FindAssetBySerialNoWithinProduct(Guid productId, string serialNo)
        {
            // Only values on the asset linked to the product count, and only when the attribute's
            // data type is SerialNb. The serial must match exactly as the database compares
            // strings.
            var dbResult = await this._context.AssetAttributeValue
                .Where(x =>
                x.AssetId == x.AttributeDefinition.Product.LinkedAsset.Id &&
                x.AttributeDefinition.Product.Id == productId &&
                x.AttributeDefinition.Attribute.DataType == AttributeDataTypeEF.SerialNb &&
                x.Value == serialNo)
                .Select(x => x.AssetId)
                .ToListAsync();
            return dbResult ?? new List<Guid>();
        }

        public async Task<Dictionary<Guid, List<Guid>>> FindAssetsBySerialNoWithinProducts(List<Guid> assetIds)
        {
            var tmp = await this._context.ProductOfferings.Where(x => x.LinkedAsset != null).Select(x => x.LinkedAsset.Id).ToListAsync();

            // Groups the given assets by each product with a linked asset whose SerialNb
            // attributes hold a value for them. An asset with no such value is absent from every
            // list, and an empty assetIds gives an empty dictionary.
            var dbResult = await this._context.ProductOfferings
                .Where(x => x.LinkedAsset != null)
                .SelectMany(x =>
                    x.AttributeDefinitions
                        .Where(x => x.Attribute.DataType == AttributeDataTypeEF.SerialNb)
                        .SelectMany(y => y.AssetAttributeValues)
                        .Where(y => assetIds.Contains(y.AssetId)),
                        (asset, attribute) => new { ProductId = asset.Id, AssetAttribute = attribute })
                .GroupBy(x => x.ProductId, x => x.AssetAttribute.AssetId)
                .Select(g => new { ProductId = g.Key, AssetIds = g.ToList() })
                .ToDictionaryAsync(x => x.ProductId, x => x.AssetIds);

            // An empty result is swapped for a new empty dictionary, so callers never see null.
            if (dbResult == null || dbResult.Count == 0)
            {
                return new Dictionary<Guid, List<Guid>>();
            }
            return dbResult;
        }
        /// <summary>
        /// assetTypeFullPath is not read; rows are chosen by assetId alone.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetAttributesForAsset(string assetTypeFullPath, Guid assetId)
        {
            var dbResult = await _context.AssetAttributeValue
                .Where(x => x.AssetId == assetId)
                .Include(x => x.AttributeDefinition.Entries)
                .Select(x => new AttributeDisplayValueDto()
                {
                    AttributeId = x.AttributeId,
                    Value = x.Value,
                    DisplayName = x.AttributeDefinition.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text
                }).ToListAsync();
            return dbResult ?? new List<AttributeDisplayValueDto>();
        }
        }
    }
