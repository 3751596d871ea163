/*
 * Reads Jira issue statuses from the context's status set, for list display and for name lookup.
 * GetAllForListAsync takes the whole set and has the inherited GetAllAsync load each status with
 * its FullPathName and that name's entries. It then maps each row to its Id and the path text in
 * the context's user language. GetJiraStatusName instead projects straight to one stored text for
 * a given language.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.JiraProject;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class JiraIssueStatusDAORepository(EntityContext context, IMapper mapper) : JiraDAORepository<JiraIssueStatus, JiraIssueStatusEF>(context, mapper)
    {
        protected override DbSet<JiraIssueStatusEF> GetEntityRepository() => _context.JiraIssueStatus;

        private IQueryable<JiraIssueStatusEF> CreateBaseQueryForGetAll(DataQuery dataQuery)
        {
            return GetEntityRepository();
        }
        public async Task<DataAccessResult<JiraIssueStatusListDto>> GetAllForListAsync(DataQuery dataQuery)
        {
            var q = CreateBaseQueryForGetAll(dataQuery);
            return await GetForListResult(q, dataQuery);
        }

        private async Task<DataAccessResult<JiraIssueStatusListDto>> GetForListResult(IQueryable<JiraIssueStatusEF> q, DataQuery dataQuery)
        {
            // These paths are added to the caller's DataQuery object itself, so they remain on it
            // after this call. The mapping below reads FullPathName and its entries.
            dataQuery.AddWith("FullPathName");
            dataQuery.AddWith("FullPathName.Entries");
            var result = await GetAllAsync(q, dataQuery);

            var convertedResult = result.Convert(x => new JiraIssueStatusListDto {
                Id = x.Id,
                FullPathName = x.FullPathName?.GetText(_context.UserLanguage),
            });
            return convertedResult;
        }

        public Task<string?> GetJiraStatusName(Guid id, LanguageCode userLanguage)
        {
            var q = GetEntityRepository().Where(x => x.Id == id)
                                        .Select(x => x.Name.Entries.First(y => y.LanguageCode == userLanguage))
                                        .Select(x => x.Text);
            // Yields null when no status has this id.
            return q.FirstOrDefaultAsync();
        }
    }
}
