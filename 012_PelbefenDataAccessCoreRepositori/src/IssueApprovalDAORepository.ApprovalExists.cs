/*
 * Checks whether an issue already has a matching approval, using one EF Core AnyAsync query on the
 * context's IssueApproval set per call. Both checks need a linked relation whose configuration
 * item equals the given id.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using WorkflowDTO = Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
    {
        /// <summary>
        /// True only if this person's approval on the issue is linked to the item; other approvers'
        /// rows don't count.
        /// </summary>
        public async Task<bool> ApprovalExistsAsync(Guid issueId, Guid personId, Guid configurationItemId)
        {
            return await _context.IssueApproval.AnyAsync(x =>
                x.IssueId == issueId && x.ApprovalById == personId && x.IssueApprovalRelation.Any(x => x.IssueRelation.ConfigurationItemId == configurationItemId));
        }
        /// <summary>
        /// Ignores the approver and counts only approvals on the issue whose result is false.
        /// </summary>
        public async Task<bool> ApprovalExistsAsync(Guid issueId, Guid configurationItemId)
        {
            // Relations with no configuration item never match.
            return await _context.IssueApproval.AnyAsync(x =>
                x.IssueId == issueId && x.ApprovalResult == false && x.IssueApprovalRelation.Any(x => x.IssueRelation.ConfigurationItemId.HasValue && x.IssueRelation.ConfigurationItemId == configurationItemId));
        }
    }
}
