/*
 * Adds the CMDB asset attribute for the support date, a date-time value with a date-time control,
 * once per context DralaDexId. It looks up an attribute id by this system code first and returns
 * at once when one exists, so running it again changes nothing.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionAssetSupportDateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            if ((await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetSupportDate)).HasValue)
                return;

            // The four labels are passed Polish, English, German, Spanish, in that order.
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset, AttributeDataType.DateTime, AttributeControlType.DateTime,
                SystemAttributeCode.AssetSupportDate, "AssetSupportDate", "Data wsparcia", "Support date", "Supportdatum", "Fecha de soporte", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            // Reached only when the lookup found nothing, so a commit happens only on a run that
            // adds the definition.
            await context.CommitAsync();
        }
    }
}
