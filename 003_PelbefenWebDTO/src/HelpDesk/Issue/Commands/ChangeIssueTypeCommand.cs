/*
 * Update command carrying a non-nullable issue type id and a non-nullable category id, so the two
 * always travel together.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class ChangeIssueTypeCommand : UpdateCommand
{
    public Guid IssueTypeId { get; set; }
    public Guid IssueCategoryId { get; set; }
}
