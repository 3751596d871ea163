/*
 * Picks four localized names from the context's user language, then adds one event definition per
 * name under a shared HelpDesk module constant and commits once. Other seeders leave
 * BusinessObject unset, but the private factory here takes the business object as an extra int and
 * writes it into the entity.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds four knowledge base event definitions: post status update, like, dislike and adding a
    /// new article, all tied to BusinessObjectType.KnowledgeBasePost.
    /// </summary>
    public class EventDefinitionKnowledgeBasePostStatusUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Held as a const so all four AddAsync calls cast the same module value. Changing it
            // moves every definition at once.
            const MHModule MODULE = MHModule.HelpDesk;

            // All four names start empty. A language other than EN_US, PL_PL and DE_DE leaves
            // every one of them at that initial value.
            string name = string.Empty;
            string nameLike = string.Empty;
            string nameDislike = string.Empty;
            string nameAddNewArticle = string.Empty;

            // Each name has its own block of three independent checks. Adding a language therefore
            // means adding a branch to all four blocks; a block without it leaves that name at its
            // initial value.
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Knowledgebase post status update";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Aktualizacja statusu artykułu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Wissensdatenbank-Beitragsstatusaktualisierung";
            }

            if (context.UserLanguage == LanguageCode.EN_US)
            {
                nameLike = "Knowledgebase post like";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                nameLike = "Polubienie artykułu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                nameLike = "Wissensdatenbank-Beitrag gefällt mir";
            }

            if (context.UserLanguage == LanguageCode.EN_US)
            {
                nameDislike = "Knowledgebase post dislike";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                nameDislike = "Niepolubienie artykułu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                nameDislike = "Abneigung gegen Wissensdatenbank-Beiträge";
            }

            if (context.UserLanguage == LanguageCode.EN_US)
            {
                nameAddNewArticle = "Addeding a new article";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                nameAddNewArticle = "Dodanie nowego artykułu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                nameAddNewArticle = "Hinzufügen eines neuen Artikels";
            }

            // The calls run in this order: status update, like, dislike, new article. Each
            // definition gets a fresh Guid and the same DralaDexId, module and business object,
            // differing only by event code and name.
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.KnowledgeBasePostStatusUpdate, (int)MODULE, (int)BusinessObjectType.KnowledgeBasePost, name, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.KnowledgeBasePostLike, (int)MODULE, (int)BusinessObjectType.KnowledgeBasePost, nameLike, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.KnowledgeBasePostDislike, (int)MODULE, (int)BusinessObjectType.KnowledgeBasePost, nameDislike, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.AddedNewKnowledgeBasePost, (int)MODULE, (int)BusinessObjectType.KnowledgeBasePost, nameAddNewArticle, context));
            // One commit after the four additions persists them together.
            await context.CommitAsync();
        }

        /// <summary>
        /// The caller does the casts, so eventCode, module and businessObject arrive as ints taken
        /// from the EventType, MHModule and BusinessObjectType enums.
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
