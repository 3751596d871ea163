/*
 * Resolves display text for a work log's type and its author, and recomputes a work log's recorded
 * time. Each method issues its own database queries through the shared context and needs no call
 * order. The type name is looked up in the context's current user language. The author name
 * prefers a display name over first and last names. The time update reads the stored work date
 * first and then writes the elapsed minutes in a separate bulk update.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
    {
        public async Task<string> GetWorklogTypeName(Guid worklogId)
        {
            var worklogTypeId = await _context.IssueWorkLogs.Where(x => x.Id == worklogId).Select(x => x.WorklogTypeId).FirstOrDefaultAsync();
            // A default Guid counts as no type, so the name lookup is skipped and an empty string
            // is returned.
            worklogTypeId = worklogTypeId == Guid.Empty ? (Guid?)null : worklogTypeId;
            if (worklogTypeId != null)
            {
                // Picks the name entry whose language code, compared as an int, equals the
                // context's user language.
                return await _context.WorklogTypes.Where(x => x.Id == worklogTypeId.Value).Select(x => x.Name.Entries.First(x => (int)x.LanguageCode == (int)this._context.UserLanguage).Text).FirstOrDefaultAsync();
            }
            else
            {
                return string.Empty;
            }
        }
        public async Task<string> GetAuthorName(Guid? id)
        {
            var author = await _context.Person
                .Where(x => x.Id == id)
                .Select(x => new
                {
                    x.FirstName,
                    x.LastName,
                    x.DisplayName
                })
                .FirstOrDefaultAsync();
            if (author == null)
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(author.DisplayName))
            {
                return author.DisplayName;
            }
            // A null part becomes empty in the interpolation, so FirstName "Ann" with a null
            // LastName gives "Ann ".
            return $"{author.FirstName} {author.LastName}";
        }
        public async Task<int> UpdateWorklogTime(Guid worklogId)
        {
            var workDateTime = DateTime.Now;
            var workDate = await this.GetEntityRepository().Where(x => x.Id == worklogId).Select(x => x.WorkDate).FirstOrDefaultAsync();
            // The elapsed minutes are truncated by the int cast: WorkDate 09:00 and now 10:30:45
            // store 90.
            var workTime = (int)(workDateTime - workDate).TotalMinutes;
            // Returns the number of rows updated, which is 0 when no work log has this id.
            return await this.GetEntityRepository().Where(x => x.Id == worklogId).ExecuteUpdateAsync(x => x.SetProperty(x => x.WorkTime, workTime));
        }
    }
}
