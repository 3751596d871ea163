/*
 * Create command whose only added member is an issue id, tagged Required with a message whose {0}
 * is replaced by the property's display name.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class AssignToMeIssueCommand : CreateCommand
{       
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid IssueId { get; set; }   
}
