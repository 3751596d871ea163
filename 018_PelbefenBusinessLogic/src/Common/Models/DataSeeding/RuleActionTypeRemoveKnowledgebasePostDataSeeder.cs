/*
 * Registers one help desk module rule action type whose business object is KnowledgeBasePost
 * rather than Issue, then commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the knowledge base action that removes a knowledge base post.
/// </summary>
public class RuleActionTypeRemoveKnowledgebasePostDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The string key RemoveKnowledgeBasePostArticle differs from the class name but matches
        // the enum member passed next. The labels follow in English, Polish, German and Spanish.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "RemoveKnowledgeBasePostArticle",
            RuleActionTypeEnum.RemoveKnowledgeBasePostArticle,
            MHModule.HelpDesk,
            BusinessObjectType.KnowledgeBasePost,
            "Remove knowledge base post",
            "Usuń artykuł bazy wiedzy",
            "Wissensdatenbankartikel entfernen",
            "Eliminar artículo de la base de conocimiento",
            7100,
            false));

        await context.CommitAsync();
    }
}
