/*
 * Seeds four system DateTime attribute definitions for knowledge base posts in the HelpDesk
 * module: publish, expiration, last review and next review dates. Each definition is built with
 * AttributeDefinition.CreateSystem for the context's DralaDexId. Each gets a system attribute
 * code, a key name, and labels in Polish, English, German and Spanish, in that argument order. All
 * four are then added to the attribute definition repository and saved by one CommitAsync.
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
    public class KnowledgeBasePostDateAttributeDefinitionDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Each run adds new definitions. Nothing here checks whether the codes already exist, so
        /// the seeder is meant to run once per DralaDexId.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The four CreateSystem calls differ only in the system attribute code, the key name
            // and the four labels. Module, business object type, data type, control type and the
            // trailing flags are the same in all of them. A new date attribute of the same kind
            // follows this pattern.
            var publishDateAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.KnowledgeBasePostAttribute,
                AttributeDataType.DateTime,
                AttributeControlType.DateTime,
                SystemAttributeCode.KnowledgeBasePostPublishDate,
                "KnowledgeBasePostPublishDate",
                "Data publikacji", "Publish date", "Veröffentlichungsdatum", "Fecha de publicación",
                false, false, true, false);

            var expirationDateAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.KnowledgeBasePostAttribute,
                AttributeDataType.DateTime,
                AttributeControlType.DateTime,
                SystemAttributeCode.KnowledgeBasePostExpirationDate,
                "KnowledgeBasePostExpirationDate",
                "Data wygaśnięcia", "Expiration date", "Ablaufdatum", "Fecha de expiración",
                false, false, true, false);

            var lastReviewDateAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.KnowledgeBasePostAttribute,
                AttributeDataType.DateTime,
                AttributeControlType.DateTime,
                SystemAttributeCode.KnowledgeBasePostLastReviewDate,
                "KnowledgeBasePostLastReviewDate",
                "Data ostatniej recencji", "Last review date", "Letztes Überprüfungsdatum", "Fecha de última revisión",
                false, false, true, false);

            var nextReviewDateAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.KnowledgeBasePostAttribute,
                AttributeDataType.DateTime,
                AttributeControlType.DateTime,
                SystemAttributeCode.KnowledgeBasePostNextReviewDate,
                "KnowledgeBasePostNextReviewDate",
                "Data następnej recenzji", "Next review date", "Nächstes Überprüfungsdatum", "Fecha de próxima revisión",
                false, false, true, false);

            // The adds are awaited one after another, and nothing is written until the CommitAsync
            // that follows. All four definitions are saved by that single commit rather than one
            // at a time.
            await context.AttributeDefinitionDAORepository.AddAsync(publishDateAttribute);
            await context.AttributeDefinitionDAORepository.AddAsync(expirationDateAttribute);
            await context.AttributeDefinitionDAORepository.AddAsync(lastReviewDateAttribute);
            await context.AttributeDefinitionDAORepository.AddAsync(nextReviewDateAttribute);
            await context.CommitAsync();
        }
    }
}
