/*
 * Creates the AssetCostCenter system attribute definition and commits it right away. It is a
 * String attribute with a single-line text control on the Asset business object in the CMDB
 * module, labelled in Polish, English, German and Spanish. No lookup for an existing definition
 * with the same system code runs before the add.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionAssetCostCenterDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Asset,
                AttributeDataType.String,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.AssetCostCenter,
                "AssetCostCenter",
                "Centrum kosztów",
                "Cost center",
                "Kostenstelle",
                "Centro de costos",
                false,
                true,
                true,
                false);
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        await context.CommitAsync();
    }
}
