/*
 * Backfills predefined grid templates for CI types that lack them. It loads every CI type with its
 * name translations, along with the existing default templates. For each type usable as an asset
 * it adds an asset-grid template, and for each type usable as a configuration item it adds a
 * configuration-items grid template. A type that already has a loaded view with its Id as
 * DefaultCode and the matching ViewCode is skipped. All new views are saved by the one commit at
 * the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetCITypeViewDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Name.Entries is loaded so that Name.GetText can return the English text used in the
            // view names.
            var repositoryResult = await context.AssetCITypesRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
            var types = repositoryResult.Data;

            var viewDefinitionRepositoryResult = await context.UIViewDefinition.GetAllDefaultTemplate();
            var views = viewDefinitionRepositoryResult.Data;

            // A type gets an asset-grid template unless it is configuration-item only or a loaded
            // view already has its Id as DefaultCode with the GridAssets code. A type marked
            // AssetAndConfigurationItem can therefore land both here and in toAddCI.
            var typesWithoutView = types.Where(x => !views.Any(v => v.DefaultCode == x.Id && v.ViewCode == HorizonGridKey.GridAssets) && x.AwailableForAssetCI != (int)Pelbefen.Shared.AssetCIType.ConfigurationItem);
            // Mirror of the rule above for the configuration-items grid, with Asset-only types
            // excluded.
            var toAddCI = types.Where(x => !(views.Any(v => v.DefaultCode == x.Id && v.ViewCode == HorizonGridKey.GridConfigurationItems)) && x.AwailableForAssetCI != (int)Pelbefen.Shared.AssetCIType.Asset);

            foreach (var type in typesWithoutView)
            {
                // The name comes from the English type name, so Server gives "Server template". A
                // null Name or null text gives " template", because null interpolates as an empty
                // string.
                var view = new UIViewDefinition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = $"{type.Name?.GetText(LanguageCode.EN_US)} template",
                    ViewType = UIViewType.Grid,
                    ViewCode = HorizonGridKey.GridAssets,
                    DefaultCode = type.Id,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = true,
                    IsUser = true,

                    UIConfigurations =
                    [
                        new UIConfiguration
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            Key = HorizonGridKey.GridAssets,
                            Value = BaseUIViewData.UIViewConfigurationAssetType
                        }
                    ],

                    UIViewDataFilters =
                    [
                        new UIViewDataFilter
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            // asset type filter to translate to param keys
                            Key = "AssetDataFilter",
                            Value = new AssetDataFilter
                            {
                                AssetTypeIds = [type.Id]
                            }.GetFormattedString()
                        }
                    ],
                };

                await context.UIViewDefinition.AddAsync(view);
            }

            // Same shape as the asset template, but it uses the GridConfigurationItems key, the
            // default CI-type configuration, and a CIDataFilter holding only this type's Id.
            foreach (var type in toAddCI)
            {
                var view = new UIViewDefinition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = $"{type.Name?.GetText(LanguageCode.EN_US)} template",
                    ViewType = UIViewType.Grid,
                    ViewCode = HorizonGridKey.GridConfigurationItems,
                    DefaultCode = type.Id,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = true,
                    IsUser = true,

                    UIConfigurations =
                    [
                        new UIConfiguration
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            Key = HorizonGridKey.GridConfigurationItems,
                            Value = BaseUIViewData.UIViewConfigurationCITypeDefault
                        }
                    ],

                    UIViewDataFilters =
                    [
                        new UIViewDataFilter
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            // ci type filter to translate to param keys
                            Key = "CIDataFilter",
                            Value = new CIDataFilter
                            {
                                CiTypeIds = [type.Id]
                            }.GetFormattedString()
                        }
                    ],
                };

                await context.UIViewDefinition.AddAsync(view);
            }

            await context.CommitAsync();
        }
    }
}
