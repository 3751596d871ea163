/*
 * Registers the system attribute definition for asset type on CMDB asset CIs, a reference-typed
 * single-select attribute with labels in Polish, English, German and Spanish, and commits it.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
public class AssetTypeAttributeDefinitionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {

        var attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.AssetCI, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                                                                   SystemAttributeCode.AssetType, "AssetType", "Typ zasobu", "Asset type", "Anlagentyp", "Tipo de activo",
                                                                   false, true, true, false);
        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);

        await context.CommitAsync();
    }
}
