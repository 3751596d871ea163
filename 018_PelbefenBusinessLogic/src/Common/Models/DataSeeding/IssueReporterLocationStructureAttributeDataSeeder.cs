/*
 * Adds a system attribute for the reporter's location structure. It is list-typed, uses the
 * location-structure control, is not required, and is available for forms. Labels are passed in
 * the order Polish, English, German, Spanish.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueReporterLocationStructureAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Pelbefen.Shared.Common.MHModule.CMDB,
                Pelbefen.Shared.Common.BusinessObjectType.Default,
                AttributeDataType.List,
                AttributeControlType.LocationStructure,
                SystemAttributeCode.IssueReporterLocationStructure,
                "IssueReporterLocationStructure",
                "Struktura lokalizacyjna zgłaszającego",
                "Reporter location structure",
                "Reporterstandortstruktur",
                "Estructura de ubicación del reportero",
                required: false,
                awaiableForForm: true);
            // UserDefined is set to true after creation, as in the other CreateSystem-based
            // seeders here.
            attribute.UserDefined = true;

            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.CommitAsync();
        }
    }
}
