/*
 * Shares CreateDictionaryConditionCommand with the issue dictionary SLA command and differs from
 * it only in its type name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class CreateIssueReporterOrganizationDictionarySLAConditionCommand : CreateDictionaryConditionCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid SLADefinitionId { get; set; }

    /// <summary>
    /// The default enum zero value passes [Required].
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public SLAConditionActionType ActionType { get; set; }
}
