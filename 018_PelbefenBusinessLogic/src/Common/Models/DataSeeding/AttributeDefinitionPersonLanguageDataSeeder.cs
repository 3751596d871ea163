/*
 * Creates the CMDB person language attribute definition, using the Bit data type with a
 * single-select control, then adds it and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonLanguageDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {      
        // No ExistsBySystemCode check comes first, so each call creates and adds a new definition
        // with the PersonLanguage system code.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem
        (
            context.DralaDexId,
            MHModule.CMDB,
            BusinessObjectType.Person,
            Shared.AttributeDataType.Bit,
            Shared.AttributeControlType.SingleSelect,
            Shared.SystemAttributeCode.PersonLanguage,
            "PersonLanguage",
            "Preferowany  język",
            "Language",
            "Sprache",
            "Idioma",
            false, true, true, false
        );

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
