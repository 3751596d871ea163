/*
 * Seeds the three system relation contexts that link a person to a knowledge base post:
 * contributor, reviewer and editor. CreateRelationContext builds each one for the context's
 * DralaDexId. The three are added to the repository and saved with one CommitAsync.
 */
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBasePostRelationContextDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // All three contexts use PersonToKnowledgeBasePostRelation. They differ only in the
            // display name and the Guid system code taken from
            // KnowledgeBasePostPersonRelationContextCode. Code that looks these contexts up should
            // go by SystemCode, since Id is new on every run.
            var contributorContext = CreateRelationContext(context, "Contributor", KnowledgeBasePostPersonRelationContextCode.Contributor, KnowledgeBasePostRelationType.PersonToKnowledgeBasePostRelation);
            var reviewerContext = CreateRelationContext(context, "Reviewer", KnowledgeBasePostPersonRelationContextCode.Reviewer, KnowledgeBasePostRelationType.PersonToKnowledgeBasePostRelation);
            var editorContext = CreateRelationContext(context, "Editor", KnowledgeBasePostPersonRelationContextCode.Editor, KnowledgeBasePostRelationType.PersonToKnowledgeBasePostRelation);

            // The contexts are added in the order contributor, reviewer, editor, and nothing is
            // written until the commit below.
            await context.KnowledgeBasePostRelationContextRepository.AddAsync(contributorContext);
            await context.KnowledgeBasePostRelationContextRepository.AddAsync(reviewerContext);
            await context.KnowledgeBasePostRelationContextRepository.AddAsync(editorContext);

            await context.CommitAsync();
        }

        /// <summary>
        /// Builds a non-user-defined context for the current DralaDexId with a fresh Id. The
        /// relation type is stored as a nullable byte, so its enum values must stay within 0–255.
        /// </summary>
        private KnowledgeBasePostRelationContext CreateRelationContext(DAOContext context, string name, System.Guid systemCode, KnowledgeBasePostRelationType type)
        {
            return new KnowledgeBasePostRelationContext
            {
                Id = System.Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                UserDefined = false,
                SystemCode = systemCode,
                RelationType = (byte?)(int)type
            };
        }
    }
}
