/*
 * Update command whose only added member is an optional issue status id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class UpdateStatusOfIssueCommand : UpdateCommand
{
    public Guid? IssueStatusId { get; set; }
}
