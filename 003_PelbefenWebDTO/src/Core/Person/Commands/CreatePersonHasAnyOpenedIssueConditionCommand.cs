/*
 * Input for creating a rule condition on whether a person has any opened issue, holding a RuleId,
 * a FieldName and a bool Value.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class CreatePersonHasAnyOpenedIssueConditionCommand : CreateConditionCommand
  {
    /// <summary>
    /// Being a non-nullable Guid, RuleId never fails Required; an unset value arrives as
    /// Guid.Empty.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid RuleId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string FieldName { get; set; }

    public bool Value { get; set; }
  }
}
