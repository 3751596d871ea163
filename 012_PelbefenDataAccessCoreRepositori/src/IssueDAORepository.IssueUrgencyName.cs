/*
 * Looks up one issue's urgency name in the current user's language as a single query that returns
 * only the text.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Returns name of the Issue urgency in the user language.
        /// </summary>
        /// <param name="issueId">Id of the Issue</param>
        public async Task<string> GetIssueUrgencyNameAsync(Guid issueId)
        {
            // The query returns null when the issue does not exist or has no urgency set. It
            // matches the language by casting both enums to int, so the entry's language code and
            // _context.UserLanguage must use the same numeric values.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId && x.IssueUrgencyId.HasValue)
                .Select(x => x.IssueUrgency.Name.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)_context.UserLanguage))
                .Select(x => x.Text)
                .FirstOrDefaultAsync();
        }
    }
}
