/*
 * Seeds three HelpDesk rule action types for knowledge base posts: publish, archive and set
 * article status. CreateType builds each one with a new Guid, the context's DralaDexId, an action
 * name and a code from RuleActionTypeEnum. It also sets a display order, a hidden flag and a
 * system translation of the name. All three are added one by one and saved with one CommitAsync.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class KnowledgebasePostStatusRuleActionTypesDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The name arguments go English, Polish, German, Spanish, and CreateType passes them on in
        // that same order. OrderIndex rises by 1000 per entry (16000, 17000, 18000), and all three
        // are visible (hidden is false).
        var types = new List<RuleActionType>
        {
            CreateType(context, "PublishKnowledgeBasePostArticle",   (int)Pelbefen.Shared.RuleActionTypeEnum.PublishKbPost,     MHModule.HelpDesk,     BusinessObjectType.KnowledgeBasePost,    "Publish article",    "Opublikuj artykuł",          "Artikel veröffentlichen",    "Publicar artículo",    16000, false),
            CreateType(context, "ArchiveKnowledgeBasePostArticle",   (int)Pelbefen.Shared.RuleActionTypeEnum.ArchiveKbPost,     MHModule.HelpDesk,     BusinessObjectType.KnowledgeBasePost,    "Archive article",    "Archiwizuj artykuł",         "Archivartikel",              "Archivar artículo",    17000, false),
            CreateType(context, "SetKnowledgeBasePostArticleStatus", (int)Pelbefen.Shared.RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus,  MHModule.HelpDesk,     BusinessObjectType.KnowledgeBasePost,    "Set article status", "Ustaw status artykułu",      "Artikelstatus festlegen",    "Establecer estado del artículo", 18000, false),
        };

        foreach (var type in types)
            await context.RuleActionTypeRepository.AddAsync(type);

        await context.CommitAsync();
    }

    /// <summary>
    /// The order index is a decimal and module is kept as MHModule, while the business object is
    /// stored as an int.
    /// </summary>
    private RuleActionType CreateType(DAOContext context, string actName, int actCode, MHModule module, BusinessObjectType businessObject,
        string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden)
    {
        return new RuleActionType
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ActionName = actName,
            ActionCode = actCode,
            Module = module,
            BusinessObject = (int)businessObject,
            OrderIndex = orderIndex,
            Hidden = hidden,
            Name = Pelbefen.Domain.Entities.Translations.Translation.CreateSystem(
                $"RuleActionType_Name_{actCode}", nameEn, namePl, nameDe, nameEs)
        };
    }
}
