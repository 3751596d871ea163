/*
 * Seeds the system first-name and last-name attribute definitions for the Person business object
 * in the CMDB module. Both are required single-line string fields, and each is keyed by its
 * SystemAttributeCode. They are staged one after another and saved in one commit.
 */
using Pelbefen.DataAccess.Core.Context;

using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PersonAttributeDefinitionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each definition's name is the nameof its attribute code, for example "PersonFirstName".
        // The labels are passed in the order Polish, English, German, Spanish, which differs from
        // PersonAbsenceDataSeeder, where English comes first.
        var attributeDefinitions = new[]
        {
            // First name
            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Person,
                AttributeDataType.String,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.PersonFirstName,
                nameof(SystemAttributeCode.PersonFirstName),
                "Imię",
                "First name",
                "Vorname",
                "Nombre",
                required: true),

            // Last name
            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Person,
                AttributeDataType.String,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.PersonLastName,
                nameof(SystemAttributeCode.PersonLastName),
                "Nazwisko",
                "Surname",
                "Nachname",
                "Apellido",
                required: true)
        };

        // AddAsync only stages each definition, so neither reaches the database until the commit
        // below.
        foreach (var def in attributeDefinitions)
        {
            await context.AttributeDefinitionDAORepository.AddAsync(def);
        }

        await context.CommitAsync();
    }
}
