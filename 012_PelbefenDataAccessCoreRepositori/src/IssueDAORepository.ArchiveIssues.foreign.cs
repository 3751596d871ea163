using System.Linq.Expressions;
using LinqKit;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using System.Security.Cryptography;
using Z.Expressions;
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    /// <summary>
    /// Stamps the current UTC time as ArchivedDate and UpdatedDate on every issue whose Id is in
    /// issueIds, in one bulk database update. The comment parameter is not read here: the issue
    /// has no field to hold it.
    /// </summary>
    public async Task ArchiveIssues(Guid[] issueIds, string? comment, CancellationToken cancellationToken)
    {
        // A null array makes the null-conditional yield null, and null > 0 is false, so both null
        // and empty input return without touching the database.
        if (issueIds?.Length > 0)
        {
            // ExecuteUpdateAsync runs as a single UPDATE statement in the database. It skips the
            // change tracker, so tracked entities already loaded in this context keep their old
            // ArchivedDate and UpdatedDate. Ids that match no row are ignored rather than raising an error.
            await GetDbSetQuery()
                .Where(x => issueIds.Contains(x.Id))
                .ExecuteUpdateAsync(x => x.SetProperty(i => i.ArchivedDate, DateTime.UtcNow).SetProperty(i => i.UpdatedDate, DateTime.UtcNow), cancellationToken);
        }
    }
}
