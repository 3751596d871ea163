/*
 * Reporter-parameters condition create fields, plus the SLA definition id and the SLA action type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class CreateIssueReporterParamsSLAConditionCommand : CreateIssueReporterParamsConditionCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid SLADefinitionId { get; set; }

    /// <summary>
    /// ActionType is an enum and never null, so [Required] always passes.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public SLAConditionActionType ActionType { get; set; }
}
