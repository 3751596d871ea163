using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Returns the stage name only if Workflow and its Stage collection are loaded on the
        /// entity; otherwise it returns an empty string. A missing issue makes state null and
        /// throws.
        /// </summary>
        public async Task<string> GetWorkflowStageName(Guid issueId)
        {
            var state = await _context.Issue.Where(x => x.Id == issueId).FirstOrDefaultAsync();
            return state.Workflow == null ||
                   state.Workflow.Stage == null ||
                   state.Workflow.Stage.FirstOrDefault(x => x.Id == state.WorkflowStageId) == null ? string.Empty :
                   state.Workflow.Stage.FirstOrDefault(x => x.Id == state.WorkflowStageId).Name;
        }

        public async Task<DataAccessResult<IssueToEditDto>> GetToEditAsync(Guid id, DataQuery dataQuery)
        {
            string? workflowStageName = null;
            var issue = await base.GetByIdAsync(id);
            if (issue is object and not null)
            {
                if (issue.WorkflowStage is object and not null)
                {
                    // The domain model holds the stage id as a string, so it is parsed back to a
                    // Guid; a value that is not a valid Guid throws here.
                    var workflowStageEf = await _context.WorkflowStage.Where(x => x.Id == Guid.Parse(issue.WorkflowStage.Id)).FirstOrDefaultAsync();
                    if (workflowStageEf != null)
                    {
                        workflowStageName = workflowStageEf.Name;
                    }
                }

                DataAccessResult<IssueToEditDto> dataResult = new DataAccessResult<IssueToEditDto>();
                dataResult.Success = new List<IssueToEditDto>()
                {
                    new IssueToEditDto(issue, null, workflowStageName)
                };
                return dataResult;
            }
            else
            {
                // Returns an empty result (no Success items) when the issue is not found, instead
                // of null.
                return new DataAccessResult<IssueToEditDto>();
            }
        }
    }
}
