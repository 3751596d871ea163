using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;
using System.Runtime;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Takes the next global, yearly, per-type and per-category numbers and writes them onto
        /// one issue; the category id is stored even when null.
        /// </summary>
        public async Task AlterIdsAndAutonumbering(Guid issueId, Guid? issueTypeId, Guid? issueCategoryId)
        {
            // Alter AutoNumber =========================================================
            var globalAuto = await GetLastIssueAutoNumberWithIncrement(ConfigurationKey.LastIssueChangeAutoNumber);
            var globalAutoByYear = await GetLastIssueAutoNumberByYearWithIncrement(ConfigurationKey.LastIssueChangeAutoNumberByYear);
            // With no type or category id the matching number is stored as 0 and no counter is
            // advanced; the global and yearly counters always advance.
            var issueTypeAuto = issueTypeId.HasValue ? await GetLastIssueTypeAutoChangeNumberWithIncrement(issueTypeId.Value) : 0;
            var issueCategoryAuto = issueCategoryId.HasValue ? await GetLastIssueCategoryAutoChangeNumberWithIncrement(issueCategoryId.Value) : 0;

            // Each ExecuteUpdateAsync goes straight to the database outside the change tracker, so
            // tracked Issue entities keep their old values until reloaded.
            await _context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.IssueCategoryId, issueCategoryId)
                );
            // The numbers are taken before any write, so if a later update fails, the counters
            // have already moved on and those numbers are skipped.
            await _context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.GlobalAutoChangeNumber, x => (int?)globalAuto)
                );
            await _context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.GlobalAutoChangeNumberByYear, x => (int?)globalAutoByYear)
                );
            await _context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.IssueTypeAutoChangeNumber, x => (int?)issueTypeAuto)
                );
            await _context.Issue
                .Where(x => x.Id == issueId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.IssueCategoryAutoChangeNumber, x => (int?)issueCategoryAuto)
                );
        }
    }
}
