/*
 * Moves an issue to a new workflow stage and logs the change in its history. It reads the issue's
 * current stage and stops early if it would not change. Otherwise it looks up the old and new
 * stage names in the user's language and writes the new stage straight to the database. A history
 * entry is added only when that write hit a row.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, Entities.Models.IssueEF>
    {
        public async Task<int> SetIssueWorkflowStage(Guid workflowStageId, Guid issueId, Guid? workflowId, Guid? callingIdentityId)
        {
            var oldWorkflowStageId = await GetIssueWorkflowStageId(issueId);

            // An unchanged stage returns 0 without any further queries and without a history
            // entry.
            if (workflowStageId == oldWorkflowStageId)
                return 0;

            // Takes the first workflow node with the old stage id; the name is null when no node
            // matches.
            var EFConnectedTranslationName = await
            (
                from node in _context.WorkflowNode
                where node.StageId.HasValue && node.StageId == oldWorkflowStageId
                select node.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).FirstOrDefault().Text
            ).FirstOrDefaultAsync();

            var efnewTranslationName = await
            (
                from node in _context.WorkflowNode
                where node.StageId.HasValue && node.StageId == workflowStageId
                select node.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).FirstOrDefault().Text
            ).FirstOrDefaultAsync();

            int res = 0;
            // A non-null workflowId also moves the issue to that workflow; otherwise only the
            // stage changes.
            if (workflowId != null)
            {
                // ExecuteUpdateAsync sends a single UPDATE that bypasses the change tracker, so it
                // is applied at once and is not part of the later SaveChangesAsync.
                res =
                    await GetEntityRepository().Where(x => x.Id == issueId)
                      .ExecuteUpdateAsync(put =>
                          put
                          .SetProperty(p => p.WorkflowId, p => workflowId)
                          .SetProperty(p => p.WorkflowStageId, p => workflowStageId));
            }
            else
            {
                res =
                    await GetEntityRepository().Where(x => x.Id == issueId)
                       .ExecuteUpdateAsync(put =>
                           put
                           .SetProperty(p => p.WorkflowStageId, p => workflowStageId));
            }

            // Zero means no issue has this id, so no history is written.
            if (res > 0)
            {
                var systemCode = await QueryAttributeDefinitionId(SystemAttributeCode.IssueWorkflowStage);

                var issueHistory =
                    PrepareIssueHistory(issueId,
                                        systemCode,
                                        oldWorkflowStageId,
                                        EFConnectedTranslationName,
                                        workflowStageId,
                                        efnewTranslationName,
                                        AttributeChangeType.Update,
                                        callingIdentityId);

                await _context.IssueHistory.AddAsync(issueHistory);
                // The returned count becomes the number of entries SaveChangesAsync writes, not
                // the number of issue rows updated.
                res = await _context.SaveChangesAsync();
            }

            return res;
        }
    }
}
