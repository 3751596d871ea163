/*
 * Reads a knowledge base post's title in the user's language and its archived and published state,
 * each method querying the post set by id. The title query is projected in the database, and the
 * state checks load the row read-only and derive a flag from whether a date is set.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        /// <summary>
        /// Picks the first title entry whose language code equals the requested one by numeric
        /// value and returns its text, or null when no post has the given id.
        /// </summary>
        public async Task<string?> GetTranslatedTitle(Guid postId, LanguageCode userLanguage)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == postId)
                .Select(x => x.Title.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)userLanguage))
                .Select(x => x!.Text)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// A missing post gives false, the same as a post with no archive date.
        /// </summary>
        public async Task<bool> IsArchivedAsync(Guid postId)
        {
            var entity = await GetEntityRepository()
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == postId);

            return entity?.ArchiveDate != null;
        }

        /// <summary>
        /// Published means a publish date is set; an unknown id also yields false.
        /// </summary>
        public async Task<bool> IsPublishedAsync(Guid postId)
        {
            var entity = await GetEntityRepository()
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == postId);

            return entity?.PublishDate != null;
        }

    }
}
