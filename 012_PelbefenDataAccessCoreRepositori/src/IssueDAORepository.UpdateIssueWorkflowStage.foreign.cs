using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Metadata;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Sets the issue's workflow stage and records the old and new stage with the rule that
        /// caused the change. Returns zero when nothing was written.
        /// </summary>
        public async Task<int> UpdateIssueWorkflowStage(Guid workflowStageId, Guid issueId, Guid? workflowId, Guid? callingIdentityId)
        {
            int rowsUpdated = 0;
            
            var workflowStageIdNullable = await GetWorkflowStageId(issueId);
            var oldWorkflowStageId = workflowStageIdNullable;

            // A null current stage means the issue has no stage yet, so the else branch records no
            // old values.
            if (oldWorkflowStageId != null)
            {
                // The old stage name comes from the latest-matching history entry rather than the
                // stage table, so it is the name as recorded when the issue entered that stage; it
                // is null when no such entry exists.
                var oldWorkflowStageName = await _context.IssueHistory
                                       .Where(x => x.IssueId == issueId && x.NewWorkflowStageId == oldWorkflowStageId)
                                       .Select(x => x.NewWorkflowStageName)
                                       .FirstOrDefaultAsync();

                var newWorkflowStageName = await _context.WorkflowStage
                                           .Where(x => x.Id == workflowStageId)
                                           .Select(x => x.Name.Entries.First(x => x.LanguageCode == (int)_context.UserLanguage).Text)
                                           .FirstOrDefaultAsync();

                // A call with the same stage id still writes a row and a history entry when the
                // stored name differs from the current name in the user's language.
                if (workflowStageId != oldWorkflowStageId || oldWorkflowStageName != newWorkflowStageName)
                {
                    rowsUpdated = await _context.Issue
                                        .Where(x => x.Id == issueId)
                                        .ExecuteUpdateAsync(x => x
                                            .SetProperty(a => a.WorkflowStageId, workflowStageId));

                    if (rowsUpdated > 0)
                    {
                        var systemId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueWorkflow);

                        var issueHistory = PrepareIssueHistory(
                            issueId,
                            systemId,
                            oldWorkflowStageId,
                            oldWorkflowStageName,
                            workflowStageId,
                            newWorkflowStageName,
                            callingIdentityId: callingIdentityId,
                            ruleId: String.IsNullOrEmpty(oldWorkflowStageName) ? AppSettingsUtilities.SPECIAL_RULE_ID.ISSUE_CREATE 
                                                                               : AppSettingsUtilities.SPECIAL_RULE_ID.ISSUE_STAGE_UNSOLVED);

                        await _context.IssueHistory.AddAsync(issueHistory);
                        await _context.SaveChangesAsync();
                    }
                }
            }
            else
            {
                // The name is null when the stage id matches no row.
                var newWorkflowStageName = await _context.WorkflowStage
                                           .Where(x => x.Id == workflowStageId)
                                           .Select(x => x.Name.Entries.First(x => x.LanguageCode == (int)_context.UserLanguage).Text)
                                           .FirstOrDefaultAsync();

                rowsUpdated = await _context.Issue
                                        .Where(x => x.Id == issueId)
                                        .ExecuteUpdateAsync(x => x
                                            .SetProperty(a => a.WorkflowStageId, workflowStageId));
                
                if (rowsUpdated > 0)
                {
                    var systemId = await QueryAttributeDefinitionId(SystemAttributeCode.IssueWorkflow);

                    var issueHistory = PrepareIssueHistory(
                        issueId,
                        systemId,
                        null,
                        null,
                        workflowStageId,
                        newWorkflowStageName,
                        callingIdentityId: callingIdentityId,
                        ruleId: AppSettingsUtilities.SPECIAL_RULE_ID.ISSUE_CREATE);

                    await _context.IssueHistory.AddAsync(issueHistory);
                    await _context.SaveChangesAsync();
                }
            }

            return rowsUpdated;
        }
    }
}
