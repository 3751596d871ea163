/*
 * Issue-asset condition create fields, plus the SLA definition the condition joins and its action
 * type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class CreateIssueAssetSLAConditionCommand : CreateIssueAssetConditionCommand
{
    /// <summary>
    /// An omitted Guid arrives as Guid.Empty, which [Required] accepts.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid SLADefinitionId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public SLAConditionActionType ActionType { get; set; }
}
