/*
 * Looks up the display name of an issue's current workflow step in the context's user language.
 * Both methods take the same two steps. First they pick the issue's last stage action id under
 * some ordering. Then they read the localized name of the child node that carries that action.
 * They differ only in the date column used to pick the last action.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.Utilities;
using LinqKit;
using Pelbefen.Web.DTO;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Current workflow step display for an issue. 
        /// </summary>
        public async Task<string> GetCurrentWorkflowStepAsync(Guid issueId)
        {
            // Ordering ascending and taking the last row picks the most recently created action.
            // If the issue has no actions, actionId is its type's default and the next query is
            // unlikely to match.
            var actionId = await _context.IssueWorkflowStageAction
                .Where(x => x.IssueId == issueId)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.WorkflowStageActionId)
                .LastOrDefaultAsync();

            // Only the first matching connection is read. The result is null when no connection
            // matches.
            var text = await _context.WorkflowNodeConnection
                .Where(x => x.ChildNode.StageActionId.HasValue && x.ChildNode.StageActionId == actionId)
                .Select(x => x.ChildNode.Name.Entries
                    .FirstOrDefault(e => e.LanguageCode == _context.UserLanguage)!.Text)
                .FirstOrDefaultAsync();

            return text;
        }

        /// <summary>
        /// Current workflow step display for an issue, taking the most recently processed action.
        /// </summary>
        public async Task<string> GetCurrentWorkflowStepByProcessingDateAsync(Guid issueId)
        {
            // Same as above, but ordering by ProcessingDate, so the most recently processed action
            // wins.
            var actionId = await _context.IssueWorkflowStageAction
                .Where(x => x.IssueId == issueId)
                .OrderBy(x => x.ProcessingDate)
                .Select(x => x.WorkflowStageActionId)
                .LastOrDefaultAsync();

            var text = await _context.WorkflowNodeConnection
                .Where(x => x.ChildNode.StageActionId.HasValue && x.ChildNode.StageActionId == actionId)
                .Select(x => x.ChildNode.Name.Entries
                    .FirstOrDefault(e => e.LanguageCode == _context.UserLanguage)!.Text)
                .FirstOrDefaultAsync();

            return text;
        }
    }
}
