using Microsoft.EntityFrameworkCore;
using Npgsql.Internal;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore.Query;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        public async Task<string> GetIssueNumber(Guid issueId, LanguageCode languageCode)
        {
            // When the ticket has a prefix, a separator is chosen from the prefix's last
            // character. If it ends in ".", ":" or "-", a space follows; otherwise a dot is added.
            // For example, prefix "INC" and number 42 give "INC.42", and prefix "INC-" gives "INC-
            // 42".
            var issueSubject = await _context.Issue.Where(x => x.Id == issueId)
                                                   .Select(x => x.IssueNoPrefix.Prefix +
                                                             (x.IssueNoPrefix.Prefix.EndsWith(".") ||
                                                              x.IssueNoPrefix.Prefix.EndsWith(":") ||
                                                              x.IssueNoPrefix.Prefix.EndsWith("-")
                                                               ? " "
                                                               : ".") +
                                                               x.Number)
                                                   .FirstOrDefaultAsync() ??
                                         await (from issue in GetEntityRepository()
                                                join issueType in _context.IssueType on issue.IssueTypeId equals issueType.Id
                                                join issuePrefix in _context.IssueNoPrefix on issueType.IssueNoPrefixId equals issuePrefix.Id into issuePrefiXb
                                                from issuePrefix in issuePrefiXb.DefaultIfEmpty()
                                                where issue.Id == issueId
                                                select (issuePrefix!.Prefix ?? issueType.DictionaryKey) +
                                                        (issuePrefix!.Prefix!.EndsWith(".") ||
                                                         issuePrefix.Prefix.EndsWith(":") ||
                                                         issuePrefix.Prefix.EndsWith("-")
                                                          ? " "
                                                          : ".") +
                                                        issue.Number).FirstOrDefaultAsync();

            return issueSubject;
        }
    }
}
