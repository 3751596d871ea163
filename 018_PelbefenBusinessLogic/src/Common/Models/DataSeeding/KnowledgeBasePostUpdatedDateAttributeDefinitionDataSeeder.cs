/*
 * Seeds one system DateTime attribute definition, the updated date of a knowledge base post, for
 * the HelpDesk module and the context's DralaDexId. It has labels in Polish, English, German and
 * Spanish, and is saved with its own CommitAsync.
 */
using System.Threading.Tasks;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBasePostUpdatedDateAttributeDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The arguments match the other knowledge base post date attributes except for the
            // system attribute code, the key name and the four labels.
            var updatedDateAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.KnowledgeBasePostAttribute,
                AttributeDataType.DateTime,
                AttributeControlType.DateTime,
                SystemAttributeCode.KnowledgeBasePostUpdatedDate,
                "KnowledgeBasePostUpdatedDate",
                "Data aktualizacji", "Updated date", "Aktualisiertes Datum", "Fecha de actualización",
                false, false, true, false);
            
            await context.AttributeDefinitionDAORepository.AddAsync(updatedDateAttribute);
            await context.CommitAsync();
        }
    }
}
