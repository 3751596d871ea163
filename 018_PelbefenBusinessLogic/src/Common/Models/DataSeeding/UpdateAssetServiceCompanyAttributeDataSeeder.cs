/*
 * Switches the AssetServiceComapnies system attribute to the Reference data type with a
 * single-select control, then edits and commits it.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

public class UpdateAssetServiceCompanyAttributeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var att = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.AssetServiceComapnies);
        // Both properties are changed on the loaded object before the single EditAsync and commit.
        att.DataType = AttributeDataType.Reference;
        att.ControlType = AttributeControlType.SingleSelect;
        await context.AttributeDefinitionDAORepository.EditAsync(att);

        await context.CommitAsync();
    }
}
