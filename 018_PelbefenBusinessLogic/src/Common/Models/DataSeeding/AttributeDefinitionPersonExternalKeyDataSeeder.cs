/*
 * Seeds the CMDB attribute definition for a person's external key. If a definition with that
 * system code already exists, the method returns; otherwise it builds one through
 * AttributeDefinition.CreateSystem, adds it and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonExternalKeyDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Checking by system code means later runs add no second definition.
        if (await context.AttributeDefinitionDAORepository.ExistsBySystemCode(Shared.SystemAttributeCode.PersonExternalKey))
        {
            return;
        }

        // The four strings after the name are the Polish, English, German and Spanish labels.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Person, Shared.AttributeDataType.String, Shared.AttributeControlType.SingleLineText, Shared.SystemAttributeCode.PersonExternalKey, "PersonExternalKey", "Klucz zewnętrzny", "External key", "Externer Schlüssel", "Clave externa", false, true, true, false);
        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
