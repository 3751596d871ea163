/*
 * Adds one system attribute definition for an asset color, saved with a single commit. It holds a
 * string value edited through a color control and is registered for the asset management module
 * and the CIA business object under SystemAttributeCode.AssetColor. It takes the key name
 * "AssetColor" with its translated labels.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetColorAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var createAssetColorAttribute = AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.AssetManagement,
                    BusinessObjectType.CIA,
                    AttributeDataType.String,
                    AttributeControlType.COLOR,
                    SystemAttributeCode.AssetColor,
                    "AssetColor",
                    "Kolor",
                    "Color",
                    "Farbe",
                    "Color",
                    false,
                    true,
                    true,
                    false);

            await context.AttributeDefinitionDAORepository.AddAsync(createAssetColorAttribute);
            await context.CommitAsync();
        }
    }
}
