using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Chosen when both ids are non-nullable Guids. Callers holding Guid? values bind to the
        /// overload below instead.
        /// </summary>
        public async Task UpdateIssueAutoNumbers(Guid issueId, Guid issueTypeId, Guid issueCategoryId)
        {
            // All four numbers are obtained before any write. If one of these calls throws, the
            // issue row is left unchanged.
            int globalAuto = await GetLastIssueAutoNumberWithIncrement(null);
            int globalAutoByYear = await GetLastIssueAutoNumberByYearWithIncrement(null);
            int issueTypeAuto = await GetLastIssueTypeAutoNumberWithIncrement(issueTypeId);
            int issueCategoryAuto = await GetLastIssueCategoryAutoNumberWithIncrement(issueCategoryId);

            // ExecuteUpdateAsync runs straight away against the database and bypasses the change
            // tracker. A tracked Issue instance keeps its old values, and a later SaveChanges does
            // not include these writes. If issueId matches no row, nothing is updated and no error
            // is raised.
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumber, globalAuto));
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumberByYear, globalAutoByYear));
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumberByIssueType, issueTypeAuto));
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumberByIssueCategory, issueCategoryAuto));
        }

        public async Task UpdateIssueAutoNumbers(Guid issueId, Guid? issueTypeId, Guid? issueCategoryId)
        {
            int globalAuto = await GetLastIssueAutoNumberWithIncrement();
            int globalAutoByYear = await GetLastIssueAutoNumberByYearWithIncrement();
            int issueTypeAuto = issueTypeId.HasValue ? await GetLastIssueTypeAutoNumberWithIncrement(issueTypeId.Value) : 0;
            int issueCategoryAuto = issueCategoryId.HasValue ? await GetLastIssueCategoryAutoNumberWithIncrement(issueCategoryId.Value) : 0;

            // Each call is its own UPDATE statement. A failure partway leaves the earlier numbers
            // stored and the later ones unset.
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumber, globalAuto));
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumberByYear, globalAutoByYear));
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumberByIssueType, issueTypeAuto));
            await _context.Issue.Where(x => x.Id == issueId).ExecuteUpdateAsync(setters => setters.SetProperty(x => x.AutoNumberByIssueCategory, issueCategoryAuto));
        }
    }
}
