/*
 * Reads one localized text for a knowledge base post, either its summary or its title, in the
 * requested language. Each lookup is a single query that filters by post id, takes the first
 * translation entry whose language code matches, and returns that entry's Text.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System.Security.Cryptography;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository 
        : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {

        private async Task<string?> GetSummary(Guid postId, LanguageCode userLanguage)
        {
            // Both language codes are cast to int, so they match when their numeric values are
            // equal. Null comes back when the post is missing or has no entry in that language.
            return await GetEntityRepository()
                .Where(x => x.Id == postId)
                .Select(x => x.Summary.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)userLanguage))
                .Select(x => x.Text)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Yields null when the post does not exist.
        /// </summary>
        private async Task<string?> GetTitle(Guid postId, LanguageCode userLanguage)
        {
            // This reads the post set from _context directly instead of going through
            // GetEntityRepository(), but the filter and the language match are the same as in
            // GetSummary.
            return await _context.KnowledgeBasePost
                .Where(x => x.Id == postId)
                .Select(x => x.Title.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)userLanguage).Text)
                .FirstOrDefaultAsync();
        }
    }
}
