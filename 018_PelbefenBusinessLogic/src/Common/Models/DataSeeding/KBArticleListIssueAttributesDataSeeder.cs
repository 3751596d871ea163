/*
 * Adds one system attribute definition to HelpDesk issues, with code IssueKnowledgeBaseArticleList
 * and a dictionary-value data type, then commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KBArticleListIssueAttributesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var repo = context.AttributeDefinitionDAORepository;
            // The display strings here go Polish, English, German, Spanish, unlike
            // RuleActionType.CreateSystem, which takes English first. The four trailing booleans
            // are positional, so their meaning follows CreateSystem's parameter order.
            AttributeDefinition attrDef = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.Issue,
                AttributeDataType.DictionaryValue,
                AttributeControlType.Common,
                SystemAttributeCode.IssueKnowledgeBaseArticleList,
                "IssueKnowledgeBaseArticleList",
                "Lista artykułów bazy wiedzy",
                "Knowledge base article list",
                "Artikelliste der Wissensdatenbank",
                "Lista de artículos de la base de conocimiento",
                false,
                true,
                true,
                false);

            await repo.AddAsync(attrDef);

            await context.CommitAsync();
        }
    }
}
