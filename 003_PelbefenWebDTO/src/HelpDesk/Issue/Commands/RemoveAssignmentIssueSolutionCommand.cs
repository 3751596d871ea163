/*
 * Delete command naming an issue and a knowledge base post, both by non-nullable ids. Both ids are
 * tagged Required with the same message pattern, whose {0} becomes the property's display name.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class RemoveAssignmentIssueSolutionCommand : DeleteCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid IssueId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid KnowledgeBasePostId { get; set; }
}
