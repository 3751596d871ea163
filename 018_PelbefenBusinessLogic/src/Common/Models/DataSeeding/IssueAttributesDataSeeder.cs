/*
 * Defines two seeders that add system attributes for issues, both single-select dictionary values
 * with no module or business object type. The first adds mailbox configuration and related persons
 * attributes in one commit. The second adds tags on its own. Each CreateSystem call passes the
 * code name, then Polish, English, German and Spanish texts.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueAttributesDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            //adds attributes for Issues
            var mailboxConfiguration = Domain.Entities.CMDB.Attributes.AttributeDefinition
                .CreateSystem(context.DralaDexId, Shared.Common.MHModule.None, Shared.Common.BusinessObjectType.None, AttributeDataType.DictionaryValue, AttributeControlType.SingleSelect, SystemAttributeCode.IssueMailboxConfiguration,
                "IssueMailboxConfiguration",
                "Konfiguracja poczty",
                "Mailbox configuration",
                "Mailbox-Konfiguration",
                "Configuración del buzón", required:false);

            // The required argument is left out here, so the attribute gets CreateSystem's
            // default, while mailbox configuration passes required:false.
            var persons = Domain.Entities.CMDB.Attributes.AttributeDefinition
                .CreateSystem(context.DralaDexId, Shared.Common.MHModule.None, Shared.Common.BusinessObjectType.None, AttributeDataType.DictionaryValue, AttributeControlType.SingleSelect, SystemAttributeCode.IssuePersons,
                "IssuePersons",
                "Powiązane osoby",
                "Persons",
                "Personen",
                "Personas");

            // Both attributes are staged before one commit, so they are saved together.
            await context.AttributeDefinitionDAORepository.AddAsync(mailboxConfiguration);
            await context.AttributeDefinitionDAORepository.AddAsync(persons);
            await context.CommitAsync();
        }
    }

    /// <summary>
    /// Tags live in their own seeder class, so they can be seeded apart from the mailbox and
    /// persons attributes.
    /// </summary>
    public class IssueAttributesDataSeeder_Tags : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Like the other two, this sets no dictionary link, unlike the permission action type
            // seeder.
            var tags = Domain.Entities.CMDB.Attributes.AttributeDefinition
                .CreateSystem(context.DralaDexId, Shared.Common.MHModule.None, Shared.Common.BusinessObjectType.None, AttributeDataType.DictionaryValue, AttributeControlType.SingleSelect, SystemAttributeCode.IssueTags,
                "IssueTags",
                "Tagi",
                "Tags",
                "Tags",
                "Etiquetas");

            // Adds without any existing-code check, then commits this one attribute.
            await context.AttributeDefinitionDAORepository.AddAsync(tags);
            await context.CommitAsync();

        }
    }
}
