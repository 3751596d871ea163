/*
 * Adds a system attribute for the reporter's user group. It is list-typed, uses the
 * location-structure control, is not required, and is offered on forms. Labels are passed in
 * Polish, English, German and Spanish order.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueReporterUserGroupAttributeDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attributeDef = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Pelbefen.Shared.Common.MHModule.CMDB,
                Pelbefen.Shared.Common.BusinessObjectType.Default,
                AttributeDataType.List,
                AttributeControlType.LocationStructure,
                SystemAttributeCode.IssueReporterUserGroup,
                "IssueReporterUserGroup",
                "Grupa użytkowników zgłaszającego",
                "Reporter user group",
                "Benutzergruppe des meldenden Benutzers",
                "Grupo de usuarios del reportante",
                required: false,
                awaiableForForm: true);
            // UserDefined is set to true after creation, then the attribute is added and
            // committed.
            attributeDef.UserDefined = true;

            await context.AttributeDefinitionDAORepository.AddAsync(attributeDef);
            await context.CommitAsync();
        }
    }
}
