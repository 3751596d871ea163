/*
 * Picks a pair of names from the context's user language and adds the published definition before
 * the archived one, then commits both with one CommitAsync. The private factory receives the
 * business object as an int and stores it. Both entities therefore carry the same module, business
 * object and DralaDexId, and differ only in code and name.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the published and archived knowledge base post definitions, tied to
    /// BusinessObjectType.KnowledgeBasePost, and also covers ES.
    /// </summary>
    public class EventDefinitionPublishedArchivedDeletedKnowledgeBasePostDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            // Each language branch sets both names together, so the pair always comes from the
            // same language. A language outside EN_US, PL_PL, DE_DE and ES_ES leaves both empty.
            string name = string.Empty;
            string archivedKbPost = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Published knowledgebase post";
                archivedKbPost = "Archived knowledgebase post";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Publikacja artykułu";
                archivedKbPost = "Archiwizacja artykułu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Veröffentlichter Wissensdatenbankbeitrag";
                archivedKbPost = "Archivierter Wissensdatenbank-Post";
            }
            if (context.UserLanguage == LanguageCode.ES_ES)
            {
                name = "Publicación del artículo";
                archivedKbPost = "Archivación del artículo";
            }

            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.PublishedKnowledgeBasePost, (int)MHModule.HelpDesk, (int)BusinessObjectType.KnowledgeBasePost, name, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.ArchivedKnowledgeBasePost, (int)MHModule.HelpDesk, (int)BusinessObjectType.KnowledgeBasePost, archivedKbPost, context));
            // A single commit after both AddAsync calls persists the two definitions together.
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds the entity with a fresh Guid and an empty description. Callers pass enum values
        /// already cast to int.
        /// </summary>
        private static EventDefinition CreateEventObject(int eventCode, int module, int businessObject, string name, DAOContext context) => new EventDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = module,
            BusinessObject = businessObject,
            Code = eventCode,
            Name = name,
            Description = string.Empty
        };
    }
}
