/*
 * Adds a system attribute definition to CMDB assets for the date of return confirmation. It is
 * stored as DateTime, shown with a date control, and named in Polish, English, German and Spanish.
 * It is committed right after it is added.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class DefaultAttributeAssetReturnConfirmationDateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
    {
        // The three trailing flags, false, true and true, are the same as those passed in the
        // receipt confirmation seeder.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset, AttributeDataType.DateTime, AttributeControlType.Date, SystemAttributeCode.AssetReturnConfirmationDate, nameof(SystemAttributeCode.AssetReturnConfirmationDate), "Data potwierdzenia zwrotu", "Date of return confirmation", "Datum der Rücksendebestätigung", "Fecha de confirmación de devolución", false, true, true);
        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
