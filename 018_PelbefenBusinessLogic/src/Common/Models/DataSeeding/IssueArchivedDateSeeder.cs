/*
 * Adds one system DateTime attribute that records when an issue was archived, then commits.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueArchivedDateSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            // Text order after the code name is Polish, English, German, Spanish, unlike the
            // English-first order used by the widget seeder.
            var ArchivedDateCMDBDefinition = AttributeDefinition
                .CreateSystem(context.DralaDexId, Shared.Common.MHModule.None, Shared.Common.BusinessObjectType.None, AttributeDataType.DateTime,
                AttributeControlType.DateTime, SystemAttributeCode.IssueArchivedDate, "IssueArchivedDate", "Data archiwizacji", "Archived date", "Archivierungsdatum", "Fecha de archivo");
            // Nothing is checked before the add.
            await context.AttributeDefinitionDAORepository.AddAsync(ArchivedDateCMDBDefinition);
            await context.CommitAsync();

        }
    }
}
