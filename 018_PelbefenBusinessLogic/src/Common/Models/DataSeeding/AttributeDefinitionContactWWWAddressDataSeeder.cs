/*
 * Adds a single-line text attribute for a contact's website address under the Structures module.
 * It checks by system code first and returns without committing when the attribute already exists.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionContactWWWAddressDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var exists = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(SystemAttributeCode.ContactWWWAddress);
            if (exists)
                return;

            // Labels in order: Polish, English, German, Spanish.
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.Structures, BusinessObjectType.Contact, AttributeDataType.String, AttributeControlType.SingleLineText,
                SystemAttributeCode.ContactWWWAddress, "ContactWWWAddress", "Adres witryny WWW", "Website address", "Website-Adresse", "Dirección del sitio web", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.CommitAsync();
        }
    }
}
