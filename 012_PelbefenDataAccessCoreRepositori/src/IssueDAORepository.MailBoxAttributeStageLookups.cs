/*
 * Reads single fields of one issue by id: its mailbox configuration and email id, the non-empty
 * string values of one attribute, and the localized name of its workflow stage. Each helper
 * projects only the needed columns, and the stage name takes a second query against the workflow
 * nodes.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        private async Task<(Guid? MailBoxConfigurationId, string? EmailId)?> GetMailBoxAndEmailIdAsync(Guid issueId)
        {
            var issue = await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => new { x.MailBoxConfigurationId, x.EmailId })
                .FirstOrDefaultAsync();

            // The nullable tuple lets callers tell a missing issue (null) from an issue whose two
            // fields are both null.
            return issue != null ? (issue.MailBoxConfigurationId, issue.EmailId) : null;
        }

        private async Task<List<string>> GetAttributeValuesAsync(Guid issueId, Guid attributeId)
        {
            List<string> result = await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AttributeValues
                    .Where(x => x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue))
                    .Select(x => x.StringValue)
                    .ToList())
                .FirstOrDefaultAsync();

            // When no issue matches, FirstOrDefaultAsync yields null rather than an empty list.
            return result;
        }

        private async Task<string?> GetWorkflowStageNameAsync(Guid issueId)
        {
            Guid? workflowStageId = await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.WorkflowStageId)
                .FirstOrDefaultAsync();

            // An issue without a stage gives an empty string, while a stage with no matching node
            // gives null.
            if (!workflowStageId.HasValue)
            {
                return "";
            }

            string? stageName = await _context.WorkflowNode
                .Where(x => x.StageId.HasValue && x.StageId == workflowStageId)
                .Select(x => x.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage)!.Text)
                .FirstOrDefaultAsync();

            return stageName;
        }
    }
}
