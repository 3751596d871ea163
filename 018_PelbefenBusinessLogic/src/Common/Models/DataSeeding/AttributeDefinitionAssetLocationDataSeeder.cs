/*
 * Adds the AssetLocation system attribute, a String with a single-line text control on the Asset
 * business object in the CMDB module, labelled in Polish, English, German and Spanish. It then
 * commits, and the add is not guarded by any existence lookup.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionAssetLocationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Asset,
                AttributeDataType.String,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.AssetLocation,
                "AssetLocation",
                "Lokalizacja",
                "Location",
                "Standort",
                "Ubicación",
                false,
                true,
                true,
                false);
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        await context.CommitAsync();
    }
}
