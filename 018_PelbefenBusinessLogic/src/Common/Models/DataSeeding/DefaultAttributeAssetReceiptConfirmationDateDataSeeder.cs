/*
 * Adds a system attribute definition to CMDB assets for the date of receipt confirmation and
 * commits it at once. The attribute is stored as DateTime and edited through a date control. Its
 * code name comes from nameof on the enum member, and it has Polish, English, German and Spanish
 * display names.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class DefaultAttributeAssetReceiptConfirmationDateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
    {
        await context.AttributeDefinitionDAORepository.AddAsync(AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset, AttributeDataType.DateTime, AttributeControlType.Date, SystemAttributeCode.AssetReceiptConfirmationDate, nameof(SystemAttributeCode.AssetReceiptConfirmationDate), "Data potwierdzenia odbioru", "Date of receipt confirmation", "Datum der Empfangsbestätigung", "Fecha de confirmación de recepción", false, true, true));
        await context.CommitAsync();
    }
}
