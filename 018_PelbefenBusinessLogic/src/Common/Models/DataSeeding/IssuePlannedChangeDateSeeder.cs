/*
 * Adds a system attribute for an issue's planned change date. It uses DateTime as both the data
 * type and the control, is not required, and is available for forms. Labels are passed in the
 * order Polish, English, German, Spanish.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssuePlannedChangeDateSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Pelbefen.Shared.Common.MHModule.CMDB,
                Pelbefen.Shared.Common.BusinessObjectType.Default,
                AttributeDataType.DateTime,
                AttributeControlType.DateTime,
                SystemAttributeCode.IssuePlannedChangeDate,
                "IssuePlannedChangeDate",
                "Planowana data zmiany",
                "Planned change date",
                "Geplantes Änderungsdatum",
                "Fecha prevista de cambio",
                required: false,
                awaiableForForm: true);
            // UserDefined is set to true after creation. This differs from the attributes built by
            // CreateAttribute in IssueLocationStructureOrganizationalStructureDataSeeder, which
            // use false.
            attribute.UserDefined = true;

            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.CommitAsync();
        }
    }
}
