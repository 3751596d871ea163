/*
 * Adds the AssetExpiryDate system attribute, a DateTime value edited with a Date control on Asset
 * in the CMDB module, unless it is already present.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionAssetExpiryDateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Existence is tested by looking up the attribute Id for the system code. A null result
        // means not found, and any non-null Id returns early without creating anything or
        // committing.
        var existingId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetExpiryDate);

        if (existingId != null)
        {
            return;
        }

        var attribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Asset,
                AttributeDataType.DateTime,
                AttributeControlType.Date,
                SystemAttributeCode.AssetExpiryDate,
                "AssetExpiryDate",
                "Data wygaśnięcia",
                "Expiry date",
                "Verfallsdatum",
                "Fecha de expiración",
                false,
                true,
                true,
                false);
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        // The commit is reached only on the path that added the new definition.
        await context.CommitAsync();
    }
}
