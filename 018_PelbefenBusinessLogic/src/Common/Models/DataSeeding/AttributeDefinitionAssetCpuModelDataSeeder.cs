/*
 * Seeds the AssetCpuModel system attribute, a String with a single-line text control on Asset in
 * the CMDB module. It is added only when no definition with that system code exists, and the
 * commit runs afterwards either way. The list holds one entry, so the loop body runs once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionAssetCpuModelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attributes = new List<AttributeDefinition>
        {

            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Asset,
                AttributeDataType.String,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.AssetCpuModel,
                "AssetCpuModel",
                "Cpu model",
                "Cpu model",
                "CPU-Modell",
                "Modelo de CPU",
                false,
                true,
                true,
                false),
        };
        foreach (var attribute in attributes)
        {
            bool exists = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode.Value);

            if (!exists)
            {
                // Unique and UserDefined are set after CreateSystem and only on the branch that
                // adds the attribute. An already existing definition is left unchanged.
                attribute.Unique = true;
                attribute.UserDefined = false;
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            }
        }
        await context.CommitAsync();
    }
}
