/*
 * Sets up client-facing asset grid templates. It loads the existing default templates and all CI
 * types, then turns IsUser off on each loaded GridAssets template whose DefaultCode matches a
 * type. Next it adds a client template (agent off, user on) for each type usable as an asset. Last
 * it adds one default client template with an empty filter. Edits and additions share the single
 * commit at the end.
 */
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetClientTemplateViewDefinitionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var viewDefinitionRepositoryResult = await context.UIViewDefinition.GetAllDefaultTemplate();
            var views = viewDefinitionRepositoryResult.Data;

            var repositoryResult = await context.AssetCITypesRepository.GetAllAsync(new Utilities.DataQueries.DataQuery().AddWith("Name.Entries"));
            // The result is never used below; it is null if no user exists at all.
            Guid? firstUserId =
                (await context.UserIdentityRepository.GetFirstOrDefaultAsync("admin")).Data.FirstOrDefault()?.Id
                ?? (await context.UserIdentityRepository.GetAllAsync()).Data.FirstOrDefault()?.Id;

            var types = repositoryResult.Data;

            // Only the views loaded at the start are considered, so the client templates added
            // further down are not switched off by this loop.
            var toEdit = views.Where(x => types.Any(t => t.Id == x.DefaultCode) && x.ViewCode == Shared.HorizonGridKey.GridAssets);

            foreach (var view in toEdit)
            {
                view.IsUser = false;

                await context.UIViewDefinition.EditAsync(view);
            }

            // Configuration-item-only types, such as the ones AssetCITypeVMHostDataSeeder creates,
            // get no client template.
            var toAdd = types.Where(x => x.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.Asset || x.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem);

            foreach (var type in toAdd)
            {
                // The name comes from the English type name, so Laptop gives "Laptop client
                // template". The filter follows the agent template pattern, but the configuration
                // is the client asset one.
                var view = new UIViewDefinition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = $"{type.Name?.GetText(LanguageCode.EN_US)} client template",
                    ViewType = UIViewType.Grid,
                    ViewCode = HorizonGridKey.GridAssets,
                    DefaultCode = type.Id,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = false,
                    IsUser = true,

                    UIConfigurations =
                    [
                        new UIConfiguration
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            Key = HorizonGridKey.GridAssets,
                            Value = BaseUIViewData.UIViwConfigurationAssetClient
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

            // The fallback client template has IsDefault set to true. Its DefaultCode is a fresh
            // random Guid, so it is tied to no CI type, and its AssetDataFilter is built with no
            // type ids set.
            var defaultViewDefinition = new UIViewDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = $"Default client template",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridAssets,
                DefaultCode = Guid.NewGuid(),
                IsDefault = true,
                IsUserDefined = false,
                IsPredefined = true,
                IsAgent = false,
                IsUser = true,

                UIConfigurations =
                [
                    new UIConfiguration
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = HorizonGridKey.GridAssets,
                        Value = BaseUIViewData.UIViwConfigurationAssetClient
                    }
                ],

                UIViewDataFilters =
                [
                    new UIViewDataFilter
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,

                        Key = "AssetDataFilter",
                        Value = new AssetDataFilter().GetFormattedString()
                    }
                ],
            };

            await context.UIViewDefinition.AddAsync(defaultViewDefinition);

            await context.CommitAsync();
        }
    }
}
