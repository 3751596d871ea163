/*
 * Reuses the checklist template create fields to add an item to the issue given by IssueId.
 */
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands
{
    public class AddIssueChecklistItemToIssueCommand : CreateIssueChecklistItemTemplateCommand
    {
        public Guid IssueId { get; set; }
    }
}
