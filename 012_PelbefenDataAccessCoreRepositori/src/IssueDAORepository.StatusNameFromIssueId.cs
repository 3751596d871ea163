/*
 * Looks up the status name of one issue in the caller's language with a single database query,
 * projecting from the issue straight to the localized text.
 */
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Domain.Entities.Common;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, IssueEF>
    {

        public async Task<string?> GetStatusNameFromIssueIdAsync(Guid issueId, LanguageCode userLanguage)
        {
            // The IssueStatusId filter drops issues without a status, so such an issue gives no
            // row, like an unknown id, and FirstOrDefaultAsync yields null.
            var issueStatusName = await GetEntityRepository()
                .Where(x => x.Id == issueId && x.IssueStatusId != null)
                .Select(x => x.IssueStatus.Name.Entries.FirstOrDefault(e => e.LanguageCode == userLanguage))
                .Select(x => x.Text)
                .FirstOrDefaultAsync();

            // Callers must handle a null result.
            return issueStatusName;
        }
    }
}
