/*
 * Adds one system attribute definition for documents in the DocumentManagement module. It is shown
 * as a checkbox group of dictionary values under SystemAttributeCode.DocumentProcessingActivities,
 * with a code name and titles in several languages. The seeder then commits.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentProcessingActivitiyAttributeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The four trailing booleans are passed by position to AttributeDefinition.CreateSystem,
        // so their meaning depends on that method's parameter order; keep the order when changing
        // any of them.
        var attribute = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.DocumentManagement,
            BusinessObjectType.Document,
            AttributeDataType.DictionaryValue,
            AttributeControlType.CheckBoxGroup,
            SystemAttributeCode.DocumentProcessingActivities,
            "DocumentProcessingActivities",
            "Czynności przetwarzania",
            "Processing activities",
            "Verarbeitungstätigkeiten",
            "Actividades de procesamiento",
            false,
            true,
            true,
            false);
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        await context.CommitAsync();
    }
}
