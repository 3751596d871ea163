/*
 * Seeds the person identification number attribute definition once. An existing definition with
 * the same system code ends the method; otherwise a single-line text string attribute is created,
 * marked unique, added and committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonIdentificationNumberDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        if (await context.AttributeDefinitionDAORepository.ExistsBySystemCode(Shared.SystemAttributeCode.PersonIdentificationNumber))
        {
            return;
        }

        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Person, Shared.AttributeDataType.String, Shared.AttributeControlType.SingleLineText, Shared.SystemAttributeCode.PersonIdentificationNumber, "PersonIdentificationNumber", "Numer identyfikacyjny", "Identification number", "Identifikationsnummer", "Número de identificación", true, true, true, false);
        // Unique is set on the built object before AddAsync, so the flag goes in with the new
        // definition rather than as a later edit.
        attributeDefinition.Unique = true;

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
