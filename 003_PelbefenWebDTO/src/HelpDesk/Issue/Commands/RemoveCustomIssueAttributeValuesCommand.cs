/*
 * Delete command naming one issue and one attribute, both by non-nullable ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class RemoveCustomIssueAttributeValuesCommand : DeleteCommand
{
    public Guid IssueId { get; set; }
    public Guid AttributeId { get; set; }
    
}
