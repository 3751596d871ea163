using Pelbefen.DataAccess.Core.Context;

using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the required first-name and surname system attributes for Person in the CMDB module.
/// </summary>
public class PersonAttributeDefinitionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attributeDefinitions = new[]
        {
            // First name
            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Person,
                AttributeDataType.String,
                AttributeControlType.Input,
                SystemAttributeCode.PersonFirstName,
                nameof(SystemAttributeCode.PersonFirstName),
                "Imię",
                "First name",
                "Vorname",
                "Nombre",
                isRequired: true,
                isVisibleOnClientWebCard: true,
                isVisibleInTile: true,
                isDefaultInClientForm: false),

            // Last name
            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Person,
                AttributeDataType.String,
                AttributeControlType.Input,
                SystemAttributeCode.PersonLastName,
                nameof(SystemAttributeCode.PersonLastName),
                "Nazwisko",
                "Surname",
                "Nachname",
                "Apellido",
                isRequired: true,
                isVisibleOnClientWebCard: true,
                isVisibleInTile: true,
                isDefaultInClientForm: false)
        };

        // All the definitions are saved in one commit, so a failure stores neither of them.
        foreach (var def in attributeDefinitions)
        {
            await context.AttributeDefinitionDAORepository.AddAsync(def);
        }

        await context.CommitAsync();
    }
}
