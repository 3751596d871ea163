/*
 * Reads help-desk issue data for two views: how long one issue spent in each status, with rounded
 * percentages, and the localized name of an issue's type. Both run asynchronously against the EF
 * context. The status breakdown takes its language from the context's UserLanguage, while the
 * type-name lookup takes the language as an argument.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<IssueStatusStatisticViewWidgetDto> GetIssueStatusStatisticViewWidgetDataAsync(GetIssueStatusStatisticViewWidgetDataQuery dataQuery)
        {
            // Keeps only statuses with time above zero, ordered by the status OrderIndex; Name is
            // null when no entry matches the user's language.
            var issueStatusStatitistic = await _context.IssueStatusAggregationTime.Where(x => x.IssueId == dataQuery.IssueId && x.TimeInSeconds > 0).OrderBy(x => x.IssueStatus.OrderIndex)
                .Select(x => new IssueStatusStatisticWidgetDto()
                {
                    IssueStatusId = x.IssueStatusId,
                    Color = x.IssueStatus.Color,
                    Name = x.IssueStatus.Name.Entries.Where(x => (int)x.LanguageCode == (int)_context.UserLanguage).Select(x => x.Text).FirstOrDefault(),
                    Time = x.TimeInSeconds
                }).ToListAsync();

            var sum = issueStatusStatitistic.Sum(x => x.Time);

            // An empty list has a sum of zero, so this guard skips the division and Percentage is
            // left unset.
            if (sum > 0)
            {
                issueStatusStatitistic.ForEach(item =>
                {
                    // Example: times 30 and 90 give a sum of 120, so 25 and 75; three equal times
                    // each round to 33, totalling 99.
                    item.Percentage = (int)Math.Round((double)(100 * item.Time) / sum);
                });
            }

            var issueStatuses = new IssueStatusStatisticViewWidgetDto()
            {
                IssueStatuses = issueStatusStatitistic
            };

            return issueStatuses;
        }
        public async Task<string> GetIssueTypeNameForIdAsync(Guid issueId, LanguageCode userLanguage)
        {
            // Yields null when the issue is absent, has no type, or lacks a name entry in the
            // given language.
            var issueTypeName = await (from t in GetEntityRepository()
                                       where t.Id == issueId && t.IssueTypeId != null
                                       select t.IssueType.Name.Entries.FirstOrDefault(x => x.LanguageCode == userLanguage)
                          ).Select(x => x.Text).FirstOrDefaultAsync();

            return issueTypeName;
        }
    }
}
