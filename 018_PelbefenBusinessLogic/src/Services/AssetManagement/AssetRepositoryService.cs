/*
 * Saves an asset through the context's asset repository after recomputing its display value, for
 * both adding and editing. The display mask comes first from the asset's type and then from the
 * global configuration. A missing or default mask hands the work to AssetBuilder. Any other mask
 * is filled in by the inherited replacer using attribute definitions, which are loaded once and
 * then kept for the instance.
 */
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.AssetManagement
{
    public class AssetRepositoryService : AssetAction
    {
        const string AssetDisplayValueMaskDefault = "{AssetName} ({AssetSerialNo})";
        Asset asset;
        /// <summary>
        /// Optional; when null, the definitions are fetched on the first custom-mask update and
        /// reused on later updates.
        /// </summary>
        List<AttributeDefinition> attributeDefinitions;

        public AssetRepositoryService(DAOContext context, Asset asset) : base(asset.Id, context)
        {
            this.asset = asset;
        }
        public AssetRepositoryService(DAOContext context, Asset asset, List<AttributeDefinition> attributeDefinition) : base(asset.Id, context)
        {
            this.asset = asset;
            this.attributeDefinitions = attributeDefinition;
        }

        public async Task AddAsync()
        {
            // The display value is set before the write so the stored asset already carries it;
            // EditAsync follows the same order.
            await UpdateAssetDisplayValue();
            await context.AssetRepository.AddAsync(asset);
        }
        public async Task EditAsync()
        {
            await UpdateAssetDisplayValue();
            await context.AssetRepository.EditAsync(asset);
        }

        private async Task UpdateAssetDisplayValue()
        {
            var mask = await context.AssetCITypesRepository.GetAssetListDisplayValueMask(asset.AssetTypeId);
            if(string.IsNullOrEmpty(mask))
            {
                mask = await context.Configuration.GetValueByKey(ConfigurationKey.AssetListDisplayValueMask);
            }

            // A mask equal to the built-in default, for example a global setting holding exactly
            // that string, is treated like no mask at all.
            if(string.IsNullOrEmpty(mask) || mask == AssetDisplayValueMaskDefault)
            {
                var assetBuilder = new AssetBuilder(context);
                assetBuilder.GenerateDefaultDisplayValue(asset);
                return;
            }else
            {
                attributeDefinitions ??= (await context.AttributeDefinitionDAORepository.GetAllAsync(1, 1, new DataQuery())).Data;
                
                var displayValue = await assetReplacer.Replace(defaultPlaceholderPrefix, mask, attributeDefinitions, asset);
                asset.DisplayValue = displayValue;
            }
        }
    }
}
