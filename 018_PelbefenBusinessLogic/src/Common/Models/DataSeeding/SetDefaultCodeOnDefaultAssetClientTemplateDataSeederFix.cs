/*
 * Sets DefaultCode to the fixed GridDefaultCode.AssetDefaultClient value on default,
 * non-user-defined asset grid views meant for users who are not agents. Views whose code is an
 * asset CI type id are left as they are, and the edits are committed.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Sets the <see cref="UIViewDefinition.DefaultCode"/> to the default client code on the initial client <see cref="UIViewDefinition"/> for the asset grid
    /// </summary>
    public class SetDefaultCodeOnDefaultAssetClientTemplateDataSeederFix : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var uiViews = (await context.UIViewDefinition.GetByViewCode(
                        HorizonGridKey.GridAssets,
                        new DataQuery())).Data;
            // A view counts as a client template here when it is default, not user defined, a user
            // view and not an agent view.
            var defaultClientAssetViews = uiViews.Where(code => code.IsDefault && !code.IsUserDefined && code.IsUser && !code.IsAgent).ToList();

            var types = await context.AssetCITypesRepository.GetAllAssetCITypeIdWithName();
            // These ids are used to drop any view whose DefaultCode equals an asset CI type id, so
            // views tied to a type keep their codes.
            var assetTypeIds = types.Select(x=> x.Id).ToList();

            // filter out views for known resource types
            defaultClientAssetViews = defaultClientAssetViews.Where(x => !assetTypeIds.Contains(x.DefaultCode.GetValueOrDefault())).ToList();

            // Every remaining view gets this fixed value, including views that already had a code,
            // so a repeat run sets the same result.
            Guid newDefaultCode = GridDefaultCode.AssetDefaultClient;
            foreach (var uiView in defaultClientAssetViews)
            {
                uiView.DefaultCode = newDefaultCode;
                await context.UIViewDefinition.EditAsync(uiView);
            }
            await context.CommitAsync();
        }
    }
}
